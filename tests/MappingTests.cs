/*
 * Checks the object mappings registered for the Blazor module. Detail DTOs must become update
 * DTOs, and child DTOs must copy into new instances. The mapper comes from a service collection
 * booted by TestHost. xUnit creates a new class instance per test, so each test gets a freshly
 * built provider.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.IdentityServer.ApiScope.Dtos;
using Volo.Abp.IdentityServer.Client.Dtos;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;
using Volo.Abp.ObjectMapping;
using Xunit;

namespace Volo.Abp.IdentityServer.Blazor.Tests;

public class MappingTests
{
    /// <summary>
    /// Mapper for AbpIdentityServerBlazorModule; every test maps through it.
    /// </summary>
    private readonly IObjectMapper _mapper;

    public MappingTests()
    {
        var services = new ServiceCollection();
        TestHost.Boot(services);
        _mapper = services.BuildServiceProvider().GetRequiredService<IObjectMapper<AbpIdentityServerBlazorModule>>();
    }

    [Fact]
    public void Client_details_become_update_string_arrays()
    {
        // The client details hold child DTO collections, while the update DTO holds plain strings.
        var client = new ClientWithDetailsDto
        {
            ClientName = "Console",
            AllowedGrantTypes = { new ClientGrantTypeDto { GrantType = "client_credentials" } },
            AllowedScopes = { new ClientScopeDto { Scope = "openid" }, new ClientScopeDto { Scope = "api" } },
            RedirectUris = { new ClientRedirectUriDto { RedirectUri = "https://app/cb" } },
            PostLogoutRedirectUris = { new ClientPostLogoutRedirectUriDto { PostLogoutRedirectUri = "https://app/out" } },
            AllowedCorsOrigins = { new ClientCorsOriginDto { Origin = "https://app" } },
            IdentityProviderRestrictions = { new ClientIdPRestrictionDto { Provider = "Google" } },
        };

        // Each child collection becomes the strings it carries, in order; for example, the two
        // scope DTOs become "openid" and "api".
        var update = _mapper.Map<ClientWithDetailsDto, UpdateClientDto>(client);

        Assert.Equal("Console", update.ClientName);
        Assert.Equal(new[] { "client_credentials" }, update.AllowedGrantTypes);
        Assert.Equal(new[] { "openid", "api" }, update.Scopes);
        Assert.Equal(new[] { "https://app/cb" }, update.RedirectUris);
        Assert.Equal(new[] { "https://app/out" }, update.PostLogoutRedirectUris);
        Assert.Equal(new[] { "https://app" }, update.AllowedCorsOrigins);
        Assert.Equal(new[] { "Google" }, update.IdentityProviderRestrictions);
    }

    [Fact]
    public void Resource_and_scope_details_become_update_dtos_with_collections_and_extra_properties()
    {
        // API resources, API scopes and identity resources keep their child collections as DTOs on
        // update. ExtraProperties carries over by key, as the Tier values show.
        var apiResource = new ApiResourceWithDetailsDto
        {
            DisplayName = "Orders",
            Secrets = { new ApiResourceSecretDto { Type = "SharedSecret", Value = "s" } },
            Scopes = { new ApiResourceScopeDto { Scope = "orders" } },
            UserClaims = { new ApiResourceClaimDto { Type = "role" } },
            Properties = { new ApiResourcePropertyDto { Key = "k", Value = "v" } },
        };
        apiResource.ExtraProperties["Tier"] = "gold";
        var apiScope = new ApiScopeWithDetailsDto
        {
            DisplayName = "Orders scope",
            Required = true,
            UserClaims = { new ApiScopeClaimDto { Type = "email" } },
            Properties = { new ApiScopePropertyDto { Key = "k", Value = "v" } },
        };
        apiScope.ExtraProperties["Tier"] = "silver";
        var identityResource = new IdentityResourceWithDetailsDto
        {
            Name = "profile",
            Emphasize = true,
            UserClaims = { new IdentityResourceClaimDto { Type = "name" } },
            Properties = { new IdentityResourcePropertyDto { Key = "k", Value = "v" } },
        };
        identityResource.ExtraProperties["Tier"] = "bronze";

        var resourceUpdate = _mapper.Map<ApiResourceWithDetailsDto, UpdateApiResourceDto>(apiResource);
        var scopeUpdate = _mapper.Map<ApiScopeWithDetailsDto, UpdateApiScopeDto>(apiScope);
        var identityUpdate = _mapper.Map<IdentityResourceWithDetailsDto, UpdateIdentityResourceDto>(identityResource);

        Assert.Equal("Orders", resourceUpdate.DisplayName);
        Assert.Equal("s", Assert.Single(resourceUpdate.Secrets).Value);
        Assert.Equal("orders", Assert.Single(resourceUpdate.Scopes).Scope);
        Assert.Equal("role", Assert.Single(resourceUpdate.UserClaims).Type);
        Assert.Equal("v", Assert.Single(resourceUpdate.Properties).Value);
        Assert.Equal("gold", resourceUpdate.ExtraProperties["Tier"]);

        Assert.True(scopeUpdate.Required);
        Assert.Equal("email", Assert.Single(scopeUpdate.UserClaims).Type);
        Assert.Equal("k", Assert.Single(scopeUpdate.Properties).Key);
        Assert.Equal("silver", scopeUpdate.ExtraProperties["Tier"]);

        Assert.Equal("profile", identityUpdate.Name);
        Assert.True(identityUpdate.Emphasize);
        Assert.Equal("name", Assert.Single(identityUpdate.UserClaims).Type);
        Assert.Equal("v", Assert.Single(identityUpdate.Properties).Value);
        Assert.Equal("bronze", identityUpdate.ExtraProperties["Tier"]);
    }

    [Fact]
    public void Copy_mappers_give_new_equal_instances()
    {
        // One expiration is shared so the nullable DateTime on both secret types is compared by
        // value.
        var expiration = new DateTime(2030, 1, 2);
        AssertCopy(new ClientSecretDto { Type = "SharedSecret", Value = "v", Description = "d", Expiration = expiration });
        AssertCopy(new ClientClaimDto { Type = "role", Value = "admin" });
        AssertCopy(new ClientPropertyDto { Key = "k", Value = "v" });
        AssertCopy(new ApiResourceSecretDto { Type = "SharedSecret", Value = "v", Description = "d", Expiration = expiration });
        AssertCopy(new ApiResourcePropertyDto { Key = "k", Value = "v" });
        AssertCopy(new ApiResourceScopeDto { Scope = "orders" });
        AssertCopy(new ApiScopePropertyDto { Key = "k", Value = "v" });
        AssertCopy(new IdentityResourcePropertyDto { Key = "k", Value = "v" });
    }

    /// <summary>
    /// Maps a DTO onto its own type and checks that the result is a different object. Every public
    /// property must be equal under Assert.Equal. The DTOs used here hold only strings and a
    /// nullable DateTime, which compare by value.
    /// </summary>
    private void AssertCopy<T>(T source)
    {
        var copy = _mapper.Map<T, T>(source);

        Assert.NotSame(source, copy);
        foreach (var property in typeof(T).GetProperties())
        {
            Assert.Equal(property.GetValue(source), property.GetValue(copy));
        }
    }
}
