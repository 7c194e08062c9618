/*
 * Defines the shapes the API scope service exchanges: a detail view with user claims and
 * properties, create and update inputs, a filtered paged list input, and the claim and property
 * records.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Application.Dtos;
using Volo.Abp.ObjectExtending;

namespace Volo.Abp.IdentityServer.ApiScope.Dtos;

public class ApiScopeWithDetailsDto : ExtensibleEntityDto<Guid>
{
    public string Name { get; set; }

    public string DisplayName { get; set; }

    public string Description { get; set; }

    public bool Required { get; set; }

    public bool Enabled { get; set; }

    public bool Emphasize { get; set; }

    public bool ShowInDiscoveryDocument { get; set; }

    public List<ApiScopeClaimDto> UserClaims { get; set; } = new();

    public List<ApiScopePropertyDto> Properties { get; set; } = new();
}

public class CreateApiScopeDto : ExtensibleObject
{
    /// <summary>
    /// Required only on create; the update input has no Name at all.
    /// </summary>
    [Required]
    public string Name { get; set; }

    public string DisplayName { get; set; }

    public string Description { get; set; }

    public bool Required { get; set; }

    /// <summary>
    /// On create, Enabled and ShowInDiscoveryDocument default to true, while Required and Emphasize
    /// default to false.
    /// </summary>
    public bool Enabled { get; set; } = true;

    public bool Emphasize { get; set; }

    public bool ShowInDiscoveryDocument { get; set; } = true;

    public List<ApiScopeClaimDto> UserClaims { get; set; } = new();

    public List<ApiScopePropertyDto> Properties { get; set; } = new();
}

public class UpdateApiScopeDto : ExtensibleObject
{
    public string DisplayName { get; set; }

    public string Description { get; set; }

    public bool Required { get; set; }

    public bool Enabled { get; set; }

    public bool Emphasize { get; set; }

    public bool ShowInDiscoveryDocument { get; set; }

    /// <summary>
    /// Both lists start empty, so a DTO built without setting them sends empty lists rather than
    /// null.
    /// </summary>
    public List<ApiScopeClaimDto> UserClaims { get; set; } = new();

    public List<ApiScopePropertyDto> Properties { get; set; } = new();
}

public class GetApiScopeListInput : PagedAndSortedResultRequestDto
{
    public string Filter { get; set; }
}

public class ApiScopeClaimDto
{
    public string Type { get; set; }
}

public class ApiScopePropertyDto
{
    public string Key { get; set; }

    public string Value { get; set; }
}
