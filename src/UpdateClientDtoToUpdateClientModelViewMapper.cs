/*
 * Moves a client's update DTO into UpdateClientModelView, the page model type from
 * Pages.IdentityServer. The companion mapper turns that view back into an UpdateClientDto.
 * Mapperly supplies both Map bodies and reports any view member that has no source. The
 * MapExtraProperties attribute used on the resource and scope mappers is absent here.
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
public partial class UpdateClientDtoToUpdateClientModelViewMapper : MapperBase<UpdateClientDto, UpdateClientModelView>
{
    /// <summary>
    /// The collection members are named explicitly: redirect and post-logout URIs, secrets, claims,
    /// grant types, identity provider restrictions, CORS origins and properties. Members with
    /// matching names are otherwise left to Mapperly. This overload returns a new view.
    /// </summary>
    [MapProperty(nameof(@UpdateClientDto.RedirectUris), nameof(UpdateClientModelView.RedirectUris))]
    [MapProperty(nameof(@UpdateClientDto.ClientSecrets), nameof(UpdateClientModelView.ClientSecrets))]
    [MapProperty(nameof(@UpdateClientDto.Claims), nameof(UpdateClientModelView.Claims))]
    [MapProperty(nameof(@UpdateClientDto.AllowedGrantTypes), nameof(UpdateClientModelView.AllowedGrantTypes))]
    [MapProperty(nameof(@UpdateClientDto.IdentityProviderRestrictions), nameof(UpdateClientModelView.IdentityProviderRestrictions))]
    [MapProperty(nameof(@UpdateClientDto.PostLogoutRedirectUris), nameof(UpdateClientModelView.PostLogoutRedirectUris))]
    [MapProperty(nameof(@UpdateClientDto.AllowedCorsOrigins), nameof(UpdateClientModelView.AllowedCorsOrigins))]
    [MapProperty(nameof(@UpdateClientDto.Properties), nameof(UpdateClientModelView.Properties))]
    public override partial UpdateClientModelView Map(UpdateClientDto source);

    /// <summary>
    /// Fills an UpdateClientModelView the caller already holds, rather than creating one.
    /// </summary>
    public override partial void Map(UpdateClientDto source, UpdateClientModelView destination);
}
