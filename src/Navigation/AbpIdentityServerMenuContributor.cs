/*
 * Adds an IdentityServer group to the main menu, with four links to the client, API resource, API
 * scope and identity resource pages. Each link is tied to its section's Default permission name,
 * and each caption comes from the module's localization resource.
 */
using System.Threading.Tasks;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.UI.Navigation;

namespace Volo.Abp.IdentityServer.Blazor.Navigation;

/// <summary>Adds the IdentityServer pages to the main menu, each under the permission that guards it.</summary>
public class AbpIdentityServerMenuContributor : IMenuContributor
{
    public Task ConfigureMenuAsync(MenuConfigurationContext context)
    {
        // Menus other than the main one are returned untouched.
        if (context.Menu.Name != StandardMenus.Main)
        {
            return Task.CompletedTask;
        }

        // The captions are localization keys in AbpIdentityServerResource, such as
        // "Menu:IdentityServer" and "Clients".
        var l = context.GetLocalizer<AbpIdentityServerResource>();

        // The group item carries no permission of its own. Each child needs its section's Default
        // name; the Create, Update and Delete names are not checked here.
        context.Menu.AddItem(
            new ApplicationMenuItem(AbpIdentityServerMenuNames.GroupName, l["Menu:IdentityServer"])
                .AddItem(new ApplicationMenuItem(AbpIdentityServerMenuNames.Clients, l["Clients"],
                    "/identityserver/clients", requiredPermissionName: IdentityServerPermissions.Client.Default))
                .AddItem(new ApplicationMenuItem(AbpIdentityServerMenuNames.ApiResources, l["ApiResources"],
                    "/identityserver/api-resources", requiredPermissionName: IdentityServerPermissions.ApiResource.Default))
                .AddItem(new ApplicationMenuItem(AbpIdentityServerMenuNames.ApiScopes, l["ApiScopes"],
                    "/identityserver/api-scopes", requiredPermissionName: IdentityServerPermissions.ApiScope.Default))
                .AddItem(new ApplicationMenuItem(AbpIdentityServerMenuNames.IdentityResources, l["IdentityResources"],
                    "/identityserver/identity-resources", requiredPermissionName: IdentityServerPermissions.IdentityResource.Default)));

        return Task.CompletedTask;
    }
}
