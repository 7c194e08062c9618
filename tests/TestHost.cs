/*
 * Builds bUnit contexts that boot the host module and act as one signed-in user, whose permissions
 * are written to the grant store before the context is returned. The static constructor registers
 * the extension properties once per process, before any Create or Boot call can boot modules.
 */
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Bunit;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.IdentityServer.Blazor.Host;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectExtending;

namespace Volo.Abp.IdentityServer.Blazor.Tests;

/// <summary>Boots the host's modules into a bUnit context, signed in as a user with the given permissions.</summary>
public static class TestHost
{
    public const string UserName = "tester";

    static TestHost()
    {
        // Configured before any module boots in this process, as an application would.
        ObjectExtensionManager.Instance
            .AddModuleEntityProperty<string>("IdentityServer", "Client", "Tier")
            .AddModuleEntityProperty<string>("IdentityServer", "IdentityResource", "Tier")
            .AddModuleEntityProperty<string>("IdentityServer", "ApiResource", "Tier");
    }

    public static BunitContext Create(params string[] grantedPermissions)
    {
        var context = new BunitContext();
        // Loose mode makes unplanned JavaScript calls return defaults instead of failing the
        // render.
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        Boot(context.Services);
        // Added after Boot, so resolving a single provider yields this one.
        context.Services.AddSingleton<AuthenticationStateProvider>(new SignedInUser());
        var grants = context.Services.GetRequiredService<PermissionGrantStore>();
        foreach (var permission in grantedPermissions)
        {
            // Keyed by UserName, the same name as the SignedInUser claim, so permission checks for
            // that principal find these grants.
            grants.Set(PermissionChecker.UserProviderName, UserName, permission, true);
        }

        return context;
    }

    public static void Boot(IServiceCollection services) => services.AddAbpModule<HostModule>();

    private class SignedInUser : AuthenticationStateProvider
    {
        public override Task<AuthenticationState> GetAuthenticationStateAsync() => Task.FromResult(new AuthenticationState(
            new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, UserName) }, "Test"))));
    }
}
