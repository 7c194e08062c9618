/*
 * Declares the API resource service: Guid-keyed create, read, update, delete and paged listing,
 * plus GetAllListAsync, which returns a plain list instead of a paged result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using Volo.Abp.IdentityServer.ApiResource.Dtos;

namespace Volo.Abp.IdentityServer.ApiResource;

public interface IApiResourceAppService
    : ICrudAppService<ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
{
    Task<List<ApiResourceWithDetailsDto>> GetAllListAsync();
}
