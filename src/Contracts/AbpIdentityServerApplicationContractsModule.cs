/*
 * Registers the module's localization resource and adds every dotted permission-name constant from
 * IdentityServerPermissions to the permission options, which the host reads at startup to grant
 * them to the administrator.
 */
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;

namespace Volo.Abp.IdentityServer;

[DependsOn(typeof(AbpLocalizationModule))]
public class AbpIdentityServerApplicationContractsModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        Configure<AbpLocalizationOptions>(options =>
        {
            options.Resources.Add<AbpIdentityServerResource>();
        });

        Configure<AbpPermissionOptions>(options =>
        {
            options.AddFromConstants(typeof(IdentityServerPermissions));
        });
    }
}
