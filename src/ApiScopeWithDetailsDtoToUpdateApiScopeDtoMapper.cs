/*
 * Turns an API scope's detail view into the update DTO. Mapperly supplies both Map bodies and
 * reports any target member that has no source. MapExtraProperties lets ABP copy extension
 * properties as well.
 */
using System.Diagnostics.CodeAnalysis;
using Riok.Mapperly.Abstractions;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.ObjectExtending;
using Volo.Abp.Mapperly;
using Volo.Abp.IdentityServer.ApiScope.Dtos;

namespace Volo.Abp.IdentityServer.Blazor;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target)]
[MapExtraProperties]
public partial class ApiScopeWithDetailsDtoToUpdateApiScopeDtoMapper : MapperBase<ApiScopeWithDetailsDto, UpdateApiScopeDto>
{
    /// <summary>
    /// The four flags Required, Enabled, Emphasize and ShowInDiscoveryDocument are carried over
    /// together with the display texts and the UserClaims and Properties collections. This overload
    /// returns a new UpdateApiScopeDto.
    /// </summary>
    [MapProperty(nameof(@ApiScopeWithDetailsDto.DisplayName), nameof(@UpdateApiScopeDto.DisplayName))]
    [MapProperty(nameof(@ApiScopeWithDetailsDto.Description), nameof(@UpdateApiScopeDto.Description))]
    [MapProperty(nameof(@ApiScopeWithDetailsDto.Required), nameof(@UpdateApiScopeDto.Required))]
    [MapProperty(nameof(@ApiScopeWithDetailsDto.Enabled), nameof(@UpdateApiScopeDto.Enabled))]
    [MapProperty(nameof(@ApiScopeWithDetailsDto.Emphasize), nameof(@UpdateApiScopeDto.Emphasize))]
    [MapProperty(nameof(@ApiScopeWithDetailsDto.ShowInDiscoveryDocument), nameof(@UpdateApiScopeDto.ShowInDiscoveryDocument))]
    [MapProperty(nameof(@ApiScopeWithDetailsDto.UserClaims), nameof(@UpdateApiScopeDto.UserClaims))]
    [MapProperty(nameof(@ApiScopeWithDetailsDto.Properties), nameof(@UpdateApiScopeDto.Properties))]
    public override partial UpdateApiScopeDto Map(ApiScopeWithDetailsDto source);

    /// <summary>
    /// Overwrites the members of an UpdateApiScopeDto the caller already holds.
    /// </summary>
    public override partial void Map(ApiScopeWithDetailsDto source, UpdateApiScopeDto destination);
}
