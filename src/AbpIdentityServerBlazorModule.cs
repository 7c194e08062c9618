/*
 * Sets up the IdentityServer Blazor UI: it registers a Mapperly object mapper, adds a menu
 * contributor, exposes this assembly's pages to the router and puts UI texts under the module's
 * localization. After every module has configured services, it applies extension properties to the
 * create and update DTOs of clients, identity resources and API resources, once per process.
 */
using Localization.Resources.AbpUi;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.AspNetCore.Components.Web.Theming.Routing;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.IdentityServer.Blazor.Navigation;
using Volo.Abp.IdentityServer.Client.Dtos;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.Localization;
using Volo.Abp.Mapperly;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectExtending.Modularity;
using Volo.Abp.PermissionManagement.Blazor;
using Volo.Abp.Threading;
using Volo.Abp.UI.Navigation;

namespace Volo.Abp.IdentityServer.Blazor;

[DependsOn(
        typeof(AbpIdentityServerApplicationContractsModule),
        typeof(AbpMapperlyModule),
        typeof(AbpPermissionManagementBlazorModule))]
public class AbpIdentityServerBlazorModule : AbpModule
{
    /// <summary>
    /// Because this runner is static, every instance of this module shares it, so the block in
    /// PostConfigureServices runs at most once even if the module is configured several times.
    /// </summary>
    private static readonly OneTimeRunner OneTimeRunner = new OneTimeRunner();

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Registers a Mapperly-based object mapper with this module type as its context.
        context.Services.AddMapperlyObjectMapper<AbpIdentityServerBlazorModule>();

        Configure<AbpNavigationOptions>(options =>
        {
            options.MenuContributors.Add(new AbpIdentityServerMenuContributor());
        });

        Configure<AbpRouterOptions>(options =>
        {
            // Lets the Blazor router find the routable components compiled into this assembly.
            options.AdditionalAssemblies.Add(typeof(AbpIdentityServerBlazorModule).Assembly);
        });

        Configure<AbpLocalizationOptions>(options =>
        {
            // Adding AbpUiResource as a base type lets keys missing from the IdentityServer
            // resource resolve from the shared UI texts.
            options.Resources
                .Get<AbpIdentityServerResource>()
                .AddBaseTypes(
                    typeof(AbpUiResource)
                );
        });
    }

    public override void PostConfigureServices(ServiceConfigurationContext context)
    {
        // This runs in post-configure so that extension settings made in other modules'
        // ConfigureServices are already in place.
        OneTimeRunner.Run(() =>
        {
            // Copies the extra properties configured for the "IdentityServer" module's Client
            // entity onto its create and update DTO types, so the UI can show them.
            ModuleExtensionConfigurationHelper.ApplyEntityConfigurationToUi(
                "IdentityServer", "Client",
                new[] { typeof(CreateClientDto) },
                new[] { typeof(UpdateClientDto) });
            ModuleExtensionConfigurationHelper.ApplyEntityConfigurationToUi(
                "IdentityServer", "IdentityResource",
                new[] { typeof(CreateIdentityResourceDto) },
                new[] { typeof(UpdateIdentityResourceDto) });
            ModuleExtensionConfigurationHelper.ApplyEntityConfigurationToUi(
                "IdentityServer", "ApiResource",
                new[] { typeof(CreateApiResourceDto) },
                new[] { typeof(UpdateApiResourceDto) });
        });
    }
}
