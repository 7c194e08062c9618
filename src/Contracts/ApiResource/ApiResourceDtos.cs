/*
 * Defines the shapes the API resource service exchanges. These are a full detail view with its
 * secrets, scopes, user claims and properties, a create input, an update input, and a filtered
 * paged list input, plus the small child records each list holds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Application.Dtos;
using Volo.Abp.ObjectExtending;

namespace Volo.Abp.IdentityServer.ApiResource.Dtos;

public class ApiResourceWithDetailsDto : ExtensibleEntityDto<Guid>
{
    public string Name { get; set; }

    public string DisplayName { get; set; }

    public string Description { get; set; }

    public bool Enabled { get; set; }

    public string AllowedAccessTokenSigningAlgorithms { get; set; }

    public bool ShowInDiscoveryDocument { get; set; }

    public List<ApiResourceSecretDto> Secrets { get; set; } = new();

    public List<ApiResourceScopeDto> Scopes { get; set; } = new();

    public List<ApiResourceClaimDto> UserClaims { get; set; } = new();

    public List<ApiResourcePropertyDto> Properties { get; set; } = new();
}

public class CreateApiResourceDto : ExtensibleObject
{
    /// <summary>
    /// Name is required only when creating; UpdateApiResourceDto has no Name, so an update cannot
    /// carry a new one.
    /// </summary>
    [Required]
    public string Name { get; set; }

    public string DisplayName { get; set; }

    public string Description { get; set; }

    public string AllowedAccessTokenSigningAlgorithms { get; set; }

    /// <summary>
    /// New resources default to being shown in discovery; the create input has no Enabled field and
    /// accepts no secrets, scopes or properties, only user claims.
    /// </summary>
    public bool ShowInDiscoveryDocument { get; set; } = true;

    public List<ApiResourceClaimDto> UserClaims { get; set; } = new();
}

public class UpdateApiResourceDto : ExtensibleObject
{
    public string DisplayName { get; set; }

    public string Description { get; set; }

    public bool Enabled { get; set; }

    public string AllowedAccessTokenSigningAlgorithms { get; set; }

    public bool ShowInDiscoveryDocument { get; set; }

    /// <summary>
    /// The update input carries all four child lists. Each list starts empty, so a DTO built
    /// without setting one holds an empty list, not null.
    /// </summary>
    public List<ApiResourceSecretDto> Secrets { get; set; } = new();

    public List<ApiResourceScopeDto> Scopes { get; set; } = new();

    public List<ApiResourceClaimDto> UserClaims { get; set; } = new();

    public List<ApiResourcePropertyDto> Properties { get; set; } = new();
}

public class GetApiResourceListInput : PagedAndSortedResultRequestDto
{
    public string Filter { get; set; }
}

public class ApiResourceSecretDto
{
    public string Type { get; set; }

    public string Value { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// Nullable, so a secret can be sent with no expiration at all.
    /// </summary>
    public DateTime? Expiration { get; set; }
}

public class ApiResourceScopeDto
{
    public string Scope { get; set; }
}

public class ApiResourceClaimDto
{
    public string Type { get; set; }
}

public class ApiResourcePropertyDto
{
    public string Key { get; set; }

    public string Value { get; set; }
}
