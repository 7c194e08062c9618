/*
 * Declares the identity resource service. It offers Guid-keyed CRUD and paged listing,
 * GetAllListAsync, which returns an unpaged list, and CreateStandardResourcesAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;

namespace Volo.Abp.IdentityServer.IdentityResource;

public interface IIdentityResourceAppService
    : ICrudAppService<IdentityResourceWithDetailsDto, Guid, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
{
    Task<List<IdentityResourceWithDetailsDto>> GetAllListAsync();

    /// <summary>Adds the standard OpenID Connect identity resources that are missing.</summary>
    Task CreateStandardResourcesAsync();
}
