// Stand-in for the framework's menu system: contributors registered in AbpNavigationOptions build a
// menu when the host's layout asks the menu manager for it; items whose permission the current
// user lacks, and groups left empty, are removed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Volo.Abp.Authorization.Permissions;

namespace Volo.Abp.UI.Navigation;

public class AbpNavigationOptions
{
    public List<IMenuContributor> MenuContributors { get; } = new();
}

public static class StandardMenus
{
    public const string Main = "Main";
}

public interface IMenuContributor
{
    Task ConfigureMenuAsync(MenuConfigurationContext context);
}

public class MenuConfigurationContext
{
    public MenuConfigurationContext(ApplicationMenu menu, IServiceProvider serviceProvider)
    {
        Menu = menu;
        ServiceProvider = serviceProvider;
    }

    public ApplicationMenu Menu { get; }

    public IServiceProvider ServiceProvider { get; }

    public IStringLocalizer GetLocalizer<TResource>() => ServiceProvider.GetRequiredService<IStringLocalizer<TResource>>();
}

public class ApplicationMenu
{
    public ApplicationMenu(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public List<ApplicationMenuItem> Items { get; } = new();

    public ApplicationMenu AddItem(ApplicationMenuItem item)
    {
        Items.Add(item);
        return this;
    }
}

public class ApplicationMenuItem
{
    /// <summary>
    /// There is no order argument, so items stay in the order the contributors add them; ABP sorts
    /// menu items by their order value.
    /// </summary>
    public ApplicationMenuItem(string name, string displayName, string url = null, string icon = null, string requiredPermissionName = null)
    {
        Name = name;
        DisplayName = displayName;
        Url = url;
        Icon = icon;
        RequiredPermissionName = requiredPermissionName;
    }

    public string Name { get; }

    public string DisplayName { get; }

    public string Url { get; }

    public string Icon { get; }

    public string RequiredPermissionName { get; }

    public List<ApplicationMenuItem> Items { get; } = new();

    public ApplicationMenuItem AddItem(ApplicationMenuItem item)
    {
        Items.Add(item);
        return this;
    }
}

public interface IMenuManager
{
    Task<ApplicationMenu> GetAsync(string name);
}

public class MenuManager : IMenuManager
{
    private readonly IServiceProvider _serviceProvider;
    private readonly AbpNavigationOptions _options;
    private readonly IPermissionChecker _permissionChecker;

    public MenuManager(IServiceProvider serviceProvider, IOptions<AbpNavigationOptions> options, IPermissionChecker permissionChecker)
    {
        _serviceProvider = serviceProvider;
        _options = options.Value;
        _permissionChecker = permissionChecker;
    }

    public async Task<ApplicationMenu> GetAsync(string name)
    {
        var menu = new ApplicationMenu(name);
        var context = new MenuConfigurationContext(menu, _serviceProvider);
        foreach (var contributor in _options.MenuContributors)
        {
            await contributor.ConfigureMenuAsync(context);
        }

        await RemoveDeniedAsync(menu.Items);
        return menu;
    }

    private async Task RemoveDeniedAsync(List<ApplicationMenuItem> items)
    {
        foreach (var item in items.ToList())
        {
            await RemoveDeniedAsync(item.Items);
            var denied = item.RequiredPermissionName != null && !await _permissionChecker.IsGrantedAsync(item.RequiredPermissionName);
            if (denied || (item.Url == null && item.Items.Count == 0))
            {
                items.Remove(item);
            }
        }
    }
}

/// <summary>Registers the menu manager that the host's layout asks for the main menu.</summary>
public class AbpUiNavigationModule : Volo.Abp.Modularity.AbpModule
{
    public override void ConfigureServices(Volo.Abp.Modularity.ServiceConfigurationContext context)
    {
        context.Services.AddTransient<IMenuManager, MenuManager>();
    }
}
