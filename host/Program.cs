/*
 * Builds and runs the host web app. It registers Razor components with interactive server
 * rendering and the HostModule. After Build it grants the administrator every permission, then
 * sets up the request pipeline and maps the routable components.
 */
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.AspNetCore.Components.Web.Theming.Routing;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.IdentityServer.Blazor.Host;
using Volo.Abp.IdentityServer.Blazor.Host.Components;
using Volo.Abp.Modularity;

var builder = WebApplication.CreateBuilder(args);

// Serves the framework's scripts from the build output in every environment, not only Development.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddAbpModule<HostModule>();

var app = builder.Build();

// The signed-in administrator holds every permission that the modules define.
var grants = app.Services.GetRequiredService<PermissionGrantStore>();
// The modules' ConfigureServices fill this list (the contracts module adds every dotted constant),
// so reading it after Build sees every defined name; grants written here exist before the first
// request.
foreach (var permission in app.Services.GetRequiredService<IOptions<AbpPermissionOptions>>().Value.Permissions)
{
    grants.Set(PermissionChecker.UserProviderName, HostModule.AdministratorName, permission, true);
}

// Authentication runs before authorization so that policies are evaluated against the
// administrator principal rather than an empty one.
app.UseAuthentication();
app.UseAuthorization();
app.UseAntiforgery();
app.MapStaticAssets();
// The extra assemblies from the router options make page components in module assemblies routable,
// not only those in the host.
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(app.Services.GetRequiredService<IOptions<AbpRouterOptions>>().Value.AdditionalAssemblies.ToArray());

app.Run();
