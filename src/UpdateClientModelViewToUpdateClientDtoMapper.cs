/*
 * Turns the page's UpdateClientModelView back into an UpdateClientDto, mirroring the mapper that
 * builds the view from that DTO. Mapperly supplies both Map bodies and reports any DTO member that
 * has no source. As in that mapper, no MapExtraProperties attribute is applied.
 */
using System.Diagnostics.CodeAnalysis;
using Riok.Mapperly.Abstractions;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Mapperly;
using Volo.Abp.IdentityServer.Client.Dtos;
using Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

namespace Volo.Abp.IdentityServer.Blazor;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target)]
public partial class UpdateClientModelViewToUpdateClientDtoMapper : MapperBase<UpdateClientModelView, UpdateClientDto>
{
    /// <summary>
    /// Lists the same eight collection members as the forward mapper, in a different order. The
    /// order carries no meaning, because each attribute pairs one source member with one target
    /// member. This overload returns a new UpdateClientDto.
    /// </summary>
    [MapProperty(nameof(UpdateClientModelView.ClientSecrets), nameof(@UpdateClientDto.ClientSecrets))]
    [MapProperty(nameof(UpdateClientModelView.Claims), nameof(@UpdateClientDto.Claims))]
    [MapProperty(nameof(UpdateClientModelView.Properties), nameof(@UpdateClientDto.Properties))]
    [MapProperty(nameof(UpdateClientModelView.AllowedGrantTypes), nameof(@UpdateClientDto.AllowedGrantTypes))]
    [MapProperty(nameof(UpdateClientModelView.IdentityProviderRestrictions), nameof(@UpdateClientDto.IdentityProviderRestrictions))]
    [MapProperty(nameof(UpdateClientModelView.AllowedCorsOrigins), nameof(@UpdateClientDto.AllowedCorsOrigins))]
    [MapProperty(nameof(UpdateClientModelView.RedirectUris), nameof(@UpdateClientDto.RedirectUris))]
    [MapProperty(nameof(UpdateClientModelView.PostLogoutRedirectUris), nameof(@UpdateClientDto.PostLogoutRedirectUris))]
    public override partial UpdateClientDto Map(UpdateClientModelView source);

    /// <summary>
    /// Writes the view's values into an UpdateClientDto the caller already holds.
    /// </summary>
    public override partial void Map(UpdateClientModelView source, UpdateClientDto destination);
}
