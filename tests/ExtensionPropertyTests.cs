/*
 * Checks how TestHost.Boot copies entity extension properties onto the create and update DTOs of
 * clients, identity resources and API resources. The test boots twice, adding an int property to
 * the client entity in between. Each DTO still ends up with exactly one property, Tier of type
 * string. ObjectExtensionManager.Instance is process-wide, so what this test adds remains for
 * later tests.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.IdentityServer.Client.Dtos;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;
using Volo.Abp.ObjectExtending;
using Xunit;

namespace Volo.Abp.IdentityServer.Blazor.Tests;

public class ExtensionPropertyTests
{
    [Fact]
    public void Configured_entity_properties_reach_the_create_and_update_dtos_once()
    {
        TestHost.Boot(new ServiceCollection());
        ObjectExtensionManager.Instance.AddModuleEntityProperty<int>("IdentityServer", "Client", "AddedLater");
        TestHost.Boot(new ServiceCollection());

        foreach (var dto in new[]
                 {
                     typeof(CreateClientDto), typeof(UpdateClientDto),
                     typeof(CreateIdentityResourceDto), typeof(UpdateIdentityResourceDto),
                     typeof(CreateApiResourceDto), typeof(UpdateApiResourceDto),
                 })
        {
            var property = Assert.Single(ObjectExtensionManager.Instance.GetProperties(dto));
            Assert.Equal(("Tier", typeof(string)), (property.Name, property.Type));
        }
    }
}
