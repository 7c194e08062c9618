// Stand-in for the framework's permission management module: it registers the in-memory permission
// grants, the permission checker and the authorization that asks it.
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.Modularity;

namespace Volo.Abp.PermissionManagement.Blazor;

[DependsOn(typeof(AbpBlazoriseUIModule))]
public class AbpPermissionManagementBlazorModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var services = context.Services;
        services.AddAuthorizationCore();
        services.TryAddSingleton<PermissionGrantStore>();
        services.TryAddTransient<IPermissionChecker, PermissionChecker>();
        services.AddTransient<IAuthorizationHandler, PermissionRequirementHandler>();
        services.Replace(ServiceDescriptor.Singleton<IAuthorizationPolicyProvider, PermissionPolicyProvider>());
        services.Replace(ServiceDescriptor.Transient<IAuthorizationService, AbpAuthorizationService>());
    }
}
