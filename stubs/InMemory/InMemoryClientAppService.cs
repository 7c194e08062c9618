// Stand-in for the IdentityServer application layer and its database: the clients. Creation turns
// the create form's scopes, secrets, callback and logout URLs into the client's lists.
using Riok.Mapperly.Abstractions;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.InMemory;

[Mapper(UseDeepCloning = true)]
public partial class InMemoryClientAppService
    : InMemoryCrudAppService<ClientWithDetailsDto, GetClientListInput, CreateClientDto, UpdateClientDto>, IClientAppService
{
    protected override partial ClientWithDetailsDto Copy(ClientWithDetailsDto record);

    protected override ClientWithDetailsDto FromCreate(CreateClientDto input)
    {
        var record = MapCreate(input);
        if (!string.IsNullOrEmpty(input.CallbackUrl))
        {
            record.RedirectUris.Add(ToRedirectUri(input.CallbackUrl));
        }

        if (!string.IsNullOrEmpty(input.LogoutUrl))
        {
            record.PostLogoutRedirectUris.Add(ToPostLogoutRedirectUri(input.LogoutUrl));
        }

        return record;
    }

    [MapProperty(nameof(CreateClientDto.Scopes), nameof(ClientWithDetailsDto.AllowedScopes))]
    [MapProperty(nameof(CreateClientDto.Secrets), nameof(ClientWithDetailsDto.ClientSecrets))]
    private partial ClientWithDetailsDto MapCreate(CreateClientDto input);

    [MapProperty(nameof(UpdateClientDto.Scopes), nameof(ClientWithDetailsDto.AllowedScopes))]
    protected override partial void ApplyUpdate(UpdateClientDto input, ClientWithDetailsDto record);

    private static ClientScopeDto ToScope(string scope) => new() { Scope = scope };

    private static ClientGrantTypeDto ToGrantType(string grantType) => new() { GrantType = grantType };

    private static ClientCorsOriginDto ToCorsOrigin(string origin) => new() { Origin = origin };

    private static ClientRedirectUriDto ToRedirectUri(string redirectUri) => new() { RedirectUri = redirectUri };

    private static ClientPostLogoutRedirectUriDto ToPostLogoutRedirectUri(string postLogoutRedirectUri) => new() { PostLogoutRedirectUri = postLogoutRedirectUri };

    private static ClientIdPRestrictionDto ToIdPRestriction(string provider) => new() { Provider = provider };
}
