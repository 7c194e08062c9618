using System.Collections.Generic;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

/// <summary>
/// The client edit form's list editors: the client's lists and the entry being typed for each.
/// It carries neither Scopes nor the scalar fields, so mapping it back leaves those edits alone.
/// </summary>
public class UpdateClientModelView
{
    public List<string> RedirectUris { get; set; } = new();

    public List<string> PostLogoutRedirectUris { get; set; } = new();

    public List<string> AllowedCorsOrigins { get; set; } = new();

    public List<string> AllowedGrantTypes { get; set; } = new();

    public List<string> IdentityProviderRestrictions { get; set; } = new();

    public List<ClientSecretDto> ClientSecrets { get; set; } = new();

    public List<ClientClaimDto> Claims { get; set; } = new();

    public List<ClientPropertyDto> Properties { get; set; } = new();

    public string CallbackUri { get; set; }

    public string PostLogoutRedirectUri { get; set; }

    public string CorsOrigin { get; set; }

    public string GrantType { get; set; }

    public string CustomGrantType { get; set; }

    public string Restriction { get; set; }

    public ClientSecretDto ClientSecret { get; set; } = new();

    public ClientClaimDto Claim { get; set; } = new();

    public ClientPropertyDto Property { get; set; } = new();
}
