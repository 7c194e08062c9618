/*
 * Copies an API resource's detail view into the update DTO, so an update can start from the
 * resource's current values. Mapperly supplies both Map bodies. The class-level strategy reports
 * any target member that is left without a source, and MapExtraProperties has ABP's Mapperly
 * support carry extension properties across as well.
 */
using System.Diagnostics.CodeAnalysis;
using Riok.Mapperly.Abstractions;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.ObjectExtending;
using Volo.Abp.Mapperly;
using Volo.Abp.IdentityServer.ApiResource.Dtos;

namespace Volo.Abp.IdentityServer.Blazor;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target)]
[MapExtraProperties]
public partial class ApiResourceWithDetailsDtoToUpdateApiResourceDtoMapper : MapperBase<ApiResourceWithDetailsDto, UpdateApiResourceDto>
{
    /// <summary>
    /// Each attribute pins a source member to the target member of the same name, including the
    /// Secrets, Scopes, UserClaims and Properties collections. This overload builds and returns a
    /// new UpdateApiResourceDto.
    /// </summary>
    [MapProperty(nameof(@ApiResourceWithDetailsDto.DisplayName), nameof(@UpdateApiResourceDto.DisplayName))]
    [MapProperty(nameof(@ApiResourceWithDetailsDto.Description), nameof(@UpdateApiResourceDto.Description))]
    [MapProperty(nameof(@ApiResourceWithDetailsDto.AllowedAccessTokenSigningAlgorithms), nameof(@UpdateApiResourceDto.AllowedAccessTokenSigningAlgorithms))]
    [MapProperty(nameof(@ApiResourceWithDetailsDto.Enabled), nameof(@UpdateApiResourceDto.Enabled))]
    [MapProperty(nameof(@ApiResourceWithDetailsDto.Secrets), nameof(@UpdateApiResourceDto.Secrets))]
    [MapProperty(nameof(@ApiResourceWithDetailsDto.Scopes), nameof(@UpdateApiResourceDto.Scopes))]
    [MapProperty(nameof(@ApiResourceWithDetailsDto.UserClaims), nameof(@UpdateApiResourceDto.UserClaims))]
    [MapProperty(nameof(@ApiResourceWithDetailsDto.Properties), nameof(@UpdateApiResourceDto.Properties))]
    public override partial UpdateApiResourceDto Map(ApiResourceWithDetailsDto source);

    /// <summary>
    /// Writes the same members into a destination the caller already holds, instead of allocating a
    /// new one.
    /// </summary>
    public override partial void Map(ApiResourceWithDetailsDto source, UpdateApiResourceDto destination);
}
