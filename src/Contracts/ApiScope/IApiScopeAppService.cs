using System;
using Volo.Abp.Application.Services;
using Volo.Abp.IdentityServer.ApiScope.Dtos;

namespace Volo.Abp.IdentityServer.ApiScope;

public interface IApiScopeAppService
    : ICrudAppService<ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
{
}
