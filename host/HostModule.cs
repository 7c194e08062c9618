/*
 * Sets up the demo host's services. It pulls in the IdentityServer Blazor module and navigation as
 * dependencies and registers an in-memory IdentityServer. Authentication uses a single scheme
 * whose handler signs every request in under the name in AdministratorName. Program grants that
 * same name every defined permission at startup, so this constant is what lets the pages'
 * permission checks pass.
 */
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Volo.Abp.IdentityServer.InMemory;
using Volo.Abp.Modularity;
using Volo.Abp.UI.Navigation;

namespace Volo.Abp.IdentityServer.Blazor.Host;

[DependsOn(typeof(AbpIdentityServerBlazorModule), typeof(AbpUiNavigationModule))]
public class HostModule : AbpModule
{
    public const string AdministratorName = "admin";

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Making this scheme the default means UseAuthentication runs it on every request, and no
        // sign-in challenge ever happens.
        context.Services.AddAuthentication(AdministratorAuthenticationHandler.SchemeName)
            .AddScheme<AuthenticationSchemeOptions, AdministratorAuthenticationHandler>(AdministratorAuthenticationHandler.SchemeName, null);
        context.Services.AddCascadingAuthenticationState();
        context.Services.AddInMemoryIdentityServer();
    }
}

/// <summary>
/// Stand-in for the sign-in service: every request is signed in as the administrator, whose
/// permissions the host grants at start.
/// </summary>
public class AdministratorAuthenticationHandler : AuthenticationHandler<AuthenticationSchemeOptions>
{
    public const string SchemeName = "Administrator";

    public AdministratorAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder)
        : base(options, logger, encoder)
    {
    }

    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        // Passing the scheme name as the authentication type makes IsAuthenticated true; the
        // permission checker refuses any identity that is not authenticated.
        var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, HostModule.AdministratorName) }, SchemeName);
        return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(identity), SchemeName)));
    }
}
