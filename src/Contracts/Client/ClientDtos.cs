/*
 * Defines the shapes the client service exchanges. The detail view holds every client setting and
 * wraps each child collection in a one-field or few-field record. The create input is small: it
 * takes identity, consent and secret flags, one callback URL, one logout URL, secrets and scope
 * names. The update input takes the full setting list. It passes single-value collections as plain
 * string arrays and keeps the multi-field ones (secrets, claims, properties) as records.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Application.Dtos;
using Volo.Abp.ObjectExtending;

namespace Volo.Abp.IdentityServer.Client.Dtos;

/// <summary>
/// Each child collection here is a list of records, even where the record holds a single string,
/// such as ClientScopeDto.
/// </summary>
public class ClientWithDetailsDto : ExtensibleEntityDto<Guid>
{
    public string ClientId { get; set; }

    public string ClientName { get; set; }

    public string Description { get; set; }

    public string ClientUri { get; set; }

    public string LogoUri { get; set; }

    public bool Enabled { get; set; }

    public string ProtocolType { get; set; }

    public string ClientClaimsPrefix { get; set; }

    public bool RequireClientSecret { get; set; }

    public bool RequireConsent { get; set; }

    public bool AllowRememberConsent { get; set; }

    public bool RequirePkce { get; set; }

    public bool RequireRequestObject { get; set; }

    public bool AllowAccessTokensViaBrowser { get; set; }

    public string FrontChannelLogoutUri { get; set; }

    public bool FrontChannelLogoutSessionRequired { get; set; }

    public string BackChannelLogoutUri { get; set; }

    public bool BackChannelLogoutSessionRequired { get; set; }

    public bool AllowOfflineAccess { get; set; }

    public string AllowedIdentityTokenSigningAlgorithms { get; set; }

    public int AccessTokenLifetime { get; set; }

    /// <summary>
    /// Nullable, unlike AccessTokenLifetime, so a client may have no consent lifetime set.
    /// </summary>
    public int? ConsentLifetime { get; set; }

    public int AccessTokenType { get; set; }

    public bool EnableLocalLogin { get; set; }

    public bool IncludeJwtId { get; set; }

    public bool AlwaysSendClientClaims { get; set; }

    public string PairWiseSubjectSalt { get; set; }

    public int? UserSsoLifetime { get; set; }

    public string UserCodeType { get; set; }

    public int DeviceCodeLifetime { get; set; }

    public List<ClientScopeDto> AllowedScopes { get; set; } = new();

    public List<ClientSecretDto> ClientSecrets { get; set; } = new();

    public List<ClientGrantTypeDto> AllowedGrantTypes { get; set; } = new();

    public List<ClientCorsOriginDto> AllowedCorsOrigins { get; set; } = new();

    public List<ClientRedirectUriDto> RedirectUris { get; set; } = new();

    public List<ClientPostLogoutRedirectUriDto> PostLogoutRedirectUris { get; set; } = new();

    public List<ClientIdPRestrictionDto> IdentityProviderRestrictions { get; set; } = new();

    public List<ClientClaimDto> Claims { get; set; } = new();

    public List<ClientPropertyDto> Properties { get; set; } = new();
}

public class CreateClientDto : ExtensibleObject
{
    /// <summary>
    /// ClientId and ClientName are both required on create. UpdateClientDto has no ClientId, so the
    /// ClientId cannot be sent in an update.
    /// </summary>
    [Required]
    public string ClientId { get; set; }

    [Required]
    public string ClientName { get; set; }

    public string Description { get; set; }

    public string ClientUri { get; set; }

    public string LogoUri { get; set; }

    public bool RequireConsent { get; set; }

    /// <summary>
    /// No initializer, so a new client is disabled unless the caller sets this. The resource and
    /// scope create inputs default Enabled to true.
    /// </summary>
    public bool Enabled { get; set; }

    public string ProtocolType { get; set; }

    public bool RequireClientSecret { get; set; }

    public bool AllowOfflineAccess { get; set; }

    public bool AllowRememberConsent { get; set; }

    public string ClientClaimsPrefix { get; set; }

    /// <summary>
    /// Create takes one callback URL and one logout URL as plain strings, while the detail and
    /// update shapes hold lists of redirect and post-logout redirect URIs.
    /// </summary>
    public string CallbackUrl { get; set; }

    public string LogoutUrl { get; set; }

    /// <summary>
    /// Secrets and scope names default to empty arrays, so a create with neither sends empty
    /// arrays, not null.
    /// </summary>
    public ClientSecretDto[] Secrets { get; set; } = Array.Empty<ClientSecretDto>();

    public string[] Scopes { get; set; } = Array.Empty<string>();
}

public class UpdateClientDto : ExtensibleObject
{
    public string ClientName { get; set; }

    public string Description { get; set; }

    public string ClientUri { get; set; }

    public string LogoUri { get; set; }

    public bool Enabled { get; set; }

    public bool RequireClientSecret { get; set; }

    public bool RequireConsent { get; set; }

    public bool AllowRememberConsent { get; set; }

    public bool RequirePkce { get; set; }

    public bool RequireRequestObject { get; set; }

    public bool AllowAccessTokensViaBrowser { get; set; }

    public string FrontChannelLogoutUri { get; set; }

    public bool FrontChannelLogoutSessionRequired { get; set; }

    public string BackChannelLogoutUri { get; set; }

    public bool BackChannelLogoutSessionRequired { get; set; }

    public bool AllowOfflineAccess { get; set; }

    public string AllowedIdentityTokenSigningAlgorithms { get; set; }

    public int AccessTokenLifetime { get; set; }

    public int? ConsentLifetime { get; set; }

    public int AccessTokenType { get; set; }

    public bool EnableLocalLogin { get; set; }

    public bool IncludeJwtId { get; set; }

    public bool AlwaysSendClientClaims { get; set; }

    public string PairWiseSubjectSalt { get; set; }

    public int? UserSsoLifetime { get; set; }

    public string UserCodeType { get; set; }

    public int DeviceCodeLifetime { get; set; }

    /// <summary>
    /// These six collections are plain string arrays here, while the detail view wraps each in a
    /// one-field record, so mapping must convert between the two shapes in each direction.
    /// </summary>
    public string[] Scopes { get; set; } = Array.Empty<string>();

    public string[] AllowedGrantTypes { get; set; } = Array.Empty<string>();

    public string[] AllowedCorsOrigins { get; set; } = Array.Empty<string>();

    public string[] RedirectUris { get; set; } = Array.Empty<string>();

    public string[] PostLogoutRedirectUris { get; set; } = Array.Empty<string>();

    public string[] IdentityProviderRestrictions { get; set; } = Array.Empty<string>();

    /// <summary>
    /// Secrets, claims and properties stay as records because each carries more than one field.
    /// </summary>
    public List<ClientSecretDto> ClientSecrets { get; set; } = new();

    public List<ClientClaimDto> Claims { get; set; } = new();

    public List<ClientPropertyDto> Properties { get; set; } = new();
}

public class GetClientListInput : PagedAndSortedResultRequestDto
{
    public string Filter { get; set; }
}

public class ClientSecretDto
{
    public string Type { get; set; }

    public string Value { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// Nullable, so a client secret may have no expiration.
    /// </summary>
    public DateTime? Expiration { get; set; }
}

public class ClientClaimDto
{
    public string Type { get; set; }

    public string Value { get; set; }
}

public class ClientPropertyDto
{
    public string Key { get; set; }

    public string Value { get; set; }
}

public class ClientScopeDto
{
    public string Scope { get; set; }
}

public class ClientGrantTypeDto
{
    public string GrantType { get; set; }
}

public class ClientCorsOriginDto
{
    public string Origin { get; set; }
}

public class ClientRedirectUriDto
{
    public string RedirectUri { get; set; }
}

public class ClientPostLogoutRedirectUriDto
{
    public string PostLogoutRedirectUri { get; set; }
}

public class ClientIdPRestrictionDto
{
    public string Provider { get; set; }
}
