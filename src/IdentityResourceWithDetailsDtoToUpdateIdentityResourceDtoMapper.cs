/*
 * Turns an identity resource's detail view into the update DTO. Mapperly supplies both Map bodies
 * and reports any target member that has no source. MapExtraProperties lets ABP copy extension
 * properties as well.
 */
using System.Diagnostics.CodeAnalysis;
using Riok.Mapperly.Abstractions;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.ObjectExtending;
using Volo.Abp.Mapperly;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;

namespace Volo.Abp.IdentityServer.Blazor;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target)]
[MapExtraProperties]
public partial class IdentityResourceWithDetailsDtoToUpdateIdentityResourceDtoMapper : MapperBase<IdentityResourceWithDetailsDto, UpdateIdentityResourceDto>
{
    /// <summary>
    /// Unlike the API resource mapper, this one also maps Name. It is listed alongside the display
    /// texts, the four flags Enabled, Required, Emphasize and ShowInDiscoveryDocument, and the
    /// UserClaims and Properties collections. This overload returns a new
    /// UpdateIdentityResourceDto.
    /// </summary>
    [MapProperty(nameof(@IdentityResourceWithDetailsDto.Name), nameof(@UpdateIdentityResourceDto.Name))]
    [MapProperty(nameof(@IdentityResourceWithDetailsDto.DisplayName), nameof(@UpdateIdentityResourceDto.DisplayName))]
    [MapProperty(nameof(@IdentityResourceWithDetailsDto.Description), nameof(@UpdateIdentityResourceDto.Description))]
    [MapProperty(nameof(@IdentityResourceWithDetailsDto.Enabled), nameof(@UpdateIdentityResourceDto.Enabled))]
    [MapProperty(nameof(@IdentityResourceWithDetailsDto.Required), nameof(@UpdateIdentityResourceDto.Required))]
    [MapProperty(nameof(@IdentityResourceWithDetailsDto.Emphasize), nameof(@UpdateIdentityResourceDto.Emphasize))]
    [MapProperty(nameof(@IdentityResourceWithDetailsDto.ShowInDiscoveryDocument), nameof(@UpdateIdentityResourceDto.ShowInDiscoveryDocument))]
    [MapProperty(nameof(@IdentityResourceWithDetailsDto.UserClaims), nameof(@UpdateIdentityResourceDto.UserClaims))]
    [MapProperty(nameof(@IdentityResourceWithDetailsDto.Properties), nameof(@UpdateIdentityResourceDto.Properties))]
    public override partial UpdateIdentityResourceDto Map(IdentityResourceWithDetailsDto source);

    /// <summary>
    /// Writes the same members into an UpdateIdentityResourceDto the caller already holds.
    /// </summary>
    public override partial void Map(IdentityResourceWithDetailsDto source, UpdateIdentityResourceDto destination);
}
