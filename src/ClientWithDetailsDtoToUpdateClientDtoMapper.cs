using System.Linq;
using Riok.Mapperly.Abstractions;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.Blazor;

#if NET9_0_OR_GREATER
[Mapper]
[Volo.Abp.Mapperly.MapExtraProperties]
public partial class ClientWithDetailsDtoToUpdateClientDtoMapper
    : Volo.Abp.Mapperly.MapperBase<ClientWithDetailsDto, UpdateClientDto>
{
    public override partial UpdateClientDto Map(ClientWithDetailsDto source);
    public override partial void Map(ClientWithDetailsDto source, UpdateClientDto destination);
    public override void AfterMap(ClientWithDetailsDto source, UpdateClientDto destination)
    {
        destination.AllowedGrantTypes = source.AllowedGrantTypes
            .Select(x => x.GrantType)
            .ToArray();

        destination.IdentityProviderRestrictions = source.IdentityProviderRestrictions
            .Select(x => x.Provider)
            .ToArray();

        destination.Scopes = source.AllowedScopes
            .Select(x => x.Scope)
            .ToArray();

        destination.AllowedCorsOrigins = source.AllowedCorsOrigins
            .Select(x => x.Origin)
            .ToArray();

        destination.RedirectUris = source.RedirectUris
            .Select(x => x.RedirectUri)
            .ToArray();

        destination.PostLogoutRedirectUris = source.PostLogoutRedirectUris
            .Select(x => x.PostLogoutRedirectUri)
            .ToArray();
    }
}
#endif
