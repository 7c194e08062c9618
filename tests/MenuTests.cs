/*
 * Renders the host's main layout under bUnit and checks its navigation: a user granted the default
 * client, API resource and API scope permissions sees one link per page, and a user with none sees
 * no menu items.
 */
using System.Linq;
using Bunit;
using Volo.Abp.IdentityServer.Blazor.Host.Components;
using Xunit;

namespace Volo.Abp.IdentityServer.Blazor.Tests;

public class MenuTests
{
    [Fact]
    public void Main_menu_links_each_page_the_user_may_see()
    {
        using var context = TestHost.Create(
            IdentityServerPermissions.Client.Default,
            IdentityServerPermissions.ApiResource.Default,
            IdentityServerPermissions.ApiScope.Default);

        var layout = context.Render<MainLayout>();

        var links = layout.FindAll("nav a").Select(a => a.GetAttribute("href")).ToList();
        // Assert.Equal compares the sequences in order, so the menu must list the pages in exactly
        // this order.
        Assert.Equal(new[] { "/identityserver/clients", "/identityserver/api-resources", "/identityserver/api-scopes" }, links);
    }

    [Fact]
    public void Group_without_any_permitted_page_is_not_shown()
    {
        using var context = TestHost.Create();

        var layout = context.Render<MainLayout>();

        Assert.Empty(layout.FindAll("nav li"));
    }
}
