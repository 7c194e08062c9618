/*
 * Defines the shapes the identity resource service exchanges: a detail view with user claims and
 * properties, create and update inputs, a filtered paged list input, and the claim and property
 * records.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Application.Dtos;
using Volo.Abp.ObjectExtending;

namespace Volo.Abp.IdentityServer.IdentityResource.Dtos;

public class IdentityResourceWithDetailsDto : ExtensibleEntityDto<Guid>
{
    public string Name { get; set; }

    public string DisplayName { get; set; }

    public string Description { get; set; }

    public bool Enabled { get; set; }

    public bool Required { get; set; }

    public bool Emphasize { get; set; }

    public bool ShowInDiscoveryDocument { get; set; }

    public List<IdentityResourceClaimDto> UserClaims { get; set; } = new();

    public List<IdentityResourcePropertyDto> Properties { get; set; } = new();
}

public class CreateIdentityResourceDto : ExtensibleObject
{
    /// <summary>
    /// Required on create only; on update, Name is optional and may be null.
    /// </summary>
    [Required]
    public string Name { get; set; }

    public string DisplayName { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// On create, Enabled and ShowInDiscoveryDocument default to true; Required and Emphasize
    /// default to false.
    /// </summary>
    public bool Enabled { get; set; } = true;

    public bool Required { get; set; }

    public bool Emphasize { get; set; }

    public bool ShowInDiscoveryDocument { get; set; } = true;

    public List<IdentityResourceClaimDto> UserClaims { get; set; } = new();

    public List<IdentityResourcePropertyDto> Properties { get; set; } = new();
}

public class UpdateIdentityResourceDto : ExtensibleObject
{
    /// <summary>
    /// Unlike the API resource and API scope update inputs, this one carries Name.
    /// </summary>
    public string Name { get; set; }

    public string DisplayName { get; set; }

    public string Description { get; set; }

    public bool Enabled { get; set; }

    public bool Required { get; set; }

    public bool Emphasize { get; set; }

    public bool ShowInDiscoveryDocument { get; set; }

    /// <summary>
    /// The lists start empty, so a DTO built without setting them sends empty lists rather than
    /// null.
    /// </summary>
    public List<IdentityResourceClaimDto> UserClaims { get; set; } = new();

    public List<IdentityResourcePropertyDto> Properties { get; set; } = new();
}

public class GetIdentityResourceListInput : PagedAndSortedResultRequestDto
{
    public string Filter { get; set; }
}

public class IdentityResourceClaimDto
{
    public string Type { get; set; }
}

public class IdentityResourcePropertyDto
{
    public string Key { get; set; }

    public string Value { get; set; }
}
