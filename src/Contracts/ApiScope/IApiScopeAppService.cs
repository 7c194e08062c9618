/*
 * Declares the API scope service: Guid-keyed CRUD and paged listing, plus GetAllListAsync, which
 * returns a plain list instead of a paged result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using Volo.Abp.IdentityServer.ApiScope.Dtos;

namespace Volo.Abp.IdentityServer.ApiScope;

public interface IApiScopeAppService
    : ICrudAppService<ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
{
    Task<List<ApiScopeWithDetailsDto>> GetAllListAsync();
}
