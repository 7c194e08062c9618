/*
 * Drives the rendered ApiScopesManagement page the same way as the API resource tests. Records are
 * seeded through IApiScopeAppService, the page is worked through the PageDriver helpers, and both
 * the rows and the stored records are asserted. Each test owns a context from Create and disposes
 * it, and waits with WaitForAssertion wherever the page updates after an action. Unlike the
 * resource tests, these open tabs by matching nav-link text.
 */
using System.Linq;
using System.Threading.Tasks;
using AngleSharp.Dom;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.IdentityServer.ApiScope;
using Volo.Abp.IdentityServer.ApiScope.Dtos;
using Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;
using Xunit;

using static Volo.Abp.IdentityServer.Blazor.Tests.PageDriver;

namespace Volo.Abp.IdentityServer.Blazor.Tests;

public class ApiScopesPageTests
{
    /// <summary>
    /// Create uses this full grant when called without arguments, so only the permission test
    /// passes a narrower list.
    /// </summary>
    private static readonly string[] AllPermissions =
    {
        IdentityServerPermissions.ApiScope.Default, IdentityServerPermissions.ApiScope.Create,
        IdentityServerPermissions.ApiScope.Update, IdentityServerPermissions.ApiScope.Delete
    };

    private static (BunitContext, IApiScopeAppService) Create(params string[] permissions)
    {
        var context = TestHost.Create(permissions.Length == 0 ? AllPermissions : permissions);
        return (context, context.Services.GetRequiredService<IApiScopeAppService>());
    }

    /// <summary>
    /// Reads the created scope back by id, so callers get the record as the service stores it. Its
    /// display name is the name plus " scope", and the rows show that name.
    /// </summary>
    private static async Task<ApiScopeWithDetailsDto> Seed(IApiScopeAppService service, string name)
    {
        var created = await service.CreateAsync(new CreateApiScopeDto { Name = name, DisplayName = name + " scope" });
        return await service.GetAsync(created.Id);
    }

    [Fact]
    public async Task Lists_pages_sorts_and_filters_scopes()
    {
        var (context, service) = Create();
        using var _ = context;
        // Names are zero-padded (s01 to s12) so they sort as strings in numeric order. Twelve
        // records fill one page of ten plus a second page of two.
        for (var i = 1; i <= 12; i++)
        {
            await Seed(service, $"s{i:00}");
        }

        var page = context.Render<ApiScopesManagement>();
        Assert.Equal(10, Rows(page).Length);

        ShowPage(page, 2);
        page.WaitForAssertion(() => Assert.Equal(new[] { "s11 scope", "s12 scope" }, Rows(page)));

        // The first click sorts ascending and the second descending, and the page stays at 2.
        // Descending order runs s12 down to s01, so page 2 shows s02 then s01.
        SortBy(page, "DisplayName");
        SortBy(page, "DisplayName");
        page.WaitForAssertion(() => Assert.Equal(new[] { "s02 scope", "s01 scope" }, Rows(page)));

        // Only one scope contains "s07", so the search leaves a single row.
        Search(page, "s07");
        page.WaitForAssertion(() => Assert.Equal(new[] { "s07 scope" }, Rows(page)));
    }

    [Fact]
    public async Task Creates_a_scope_with_its_flags_and_claims()
    {
        var (context, service) = Create();
        using var _ = context;
        var page = context.Render<ApiScopesManagement>();

        Button(page, "NewApiScope").Click();
        // The create form's text inputs are name, display name and description, and the row then
        // shows the display name "Orders".
        var inputs = page.FindAll(".modal input[type=text]");
        inputs[0].Change("orders");
        inputs[1].Change("Orders");
        inputs[2].Change("Order data");
        // Enabled is the only flag saved as false, and checks[1] is the only box set to false. The
        // third box is left untouched yet its flag is saved true, so one of the flags starts
        // checked.
        var checks = page.FindAll(".modal input[type=checkbox]");
        checks[0].Change(true);
        checks[1].Change(false);
        checks[3].Change(true);
        // The tab is opened by its link text; bUnit handles the click synchronously, so the claim
        // buttons are there for the next step.
        page.FindAll(".modal a.nav-link").Single(a => a.TextContent == "Claims").Click();
        Button(page, "email", ".modal").Click();
        Button(page, "Save", ".modal").Click();

        page.WaitForAssertion(() => Assert.Equal(new[] { "Orders" }, Rows(page)));
        var saved = (await service.GetListAsync(new GetApiScopeListInput())).Items.Single();
        Assert.Equal(("orders", "Order data"), (saved.Name, saved.Description));
        Assert.Equal((true, false, true, true), (saved.Required, saved.Enabled, saved.ShowInDiscoveryDocument, saved.Emphasize));
        Assert.Equal("email", Assert.Single(saved.UserClaims).Type);
        Assert.Empty(page.FindAll(".modal"));
    }

    [Fact]
    public async Task Edits_a_scope_and_its_claims()
    {
        var (context, service) = Create();
        using var _ = context;
        // The scope starts with the email claim, so the edit below removes it and adds name.
        var scope = await service.CreateAsync(new CreateApiScopeDto
        {
            Name = "orders", DisplayName = "Orders", UserClaims = { new ApiScopeClaimDto { Type = "email" } }
        });
        var page = context.Render<ApiScopesManagement>();

        Button(page, "Edit", "tbody").Click();
        // In the scope edit form the first text input holds the display name. The wait also covers
        // the modal not being rendered yet.
        page.WaitForAssertion(() => Assert.Equal("Orders", page.Find(".modal input[type=text]").GetAttribute("value")));
        page.Find(".modal input[type=text]").Change("Orders API");
        // Checking the first box is expected to save Required as true.
        page.FindAll(".modal input[type=checkbox]")[0].Change(true);
        page.FindAll(".modal a.nav-link").Single(a => a.TextContent == "Claims").Click();
        // Clicking email removes the claim it already has, and clicking name adds one, so name is
        // the single saved claim.
        Button(page, "email", ".modal").Click();
        Button(page, "name", ".modal").Click();
        Button(page, "Save", ".modal").Click();

        page.WaitForAssertion(() => Assert.Equal(new[] { "Orders API" }, Rows(page)));
        var saved = await service.GetAsync(scope.Id);
        Assert.True(saved.Required);
        Assert.Equal("name", Assert.Single(saved.UserClaims).Type);
    }

    [Fact]
    public async Task Adds_and_removes_properties_and_warns_on_an_empty_key()
    {
        var (context, service) = Create();
        using var _ = context;
        var scope = await Seed(service, "orders");
        var page = context.Render<ApiScopesManagement>();
        Button(page, "Edit", "tbody").Click();
        // The click sits inside WaitForAssertion so it is retried until the modal and its
        // Properties tab exist; Single throws until then.
        page.WaitForAssertion(() => page.FindAll(".modal a.nav-link").Single(a => a.TextContent == "Properties").Click());

        foreach (var (key, value) in new[] { ("k1", "v1"), ("k2", "v2"), ("k3", "v3") })
        {
            var inputs = page.FindAll(".modal input[type=text]");
            inputs[0].Change(key);
            inputs[1].Change(value);
            Button(page, "AddNew", ".modal").Click();
        }

        // Removing row 1 drops k2, leaving k1 and k3.
        page.FindAll(".modal tbody tr")[1].QuerySelector(".btn-danger")!.Click();
        // Only the value is filled in. The key input is expected to be empty after the previous
        // add, so this add is refused with an alert and the row count stays at two.
        page.FindAll(".modal input[type=text]")[1].Change("orphan");
        Button(page, "AddNew", ".modal").Click();
        Assert.Equal(2, page.FindAll(".modal tbody tr").Count);
        context.JSInterop.VerifyInvoke("alert");

        Button(page, "Save", ".modal").Click();
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".modal")));
        var saved = await service.GetAsync(scope.Id);
        Assert.Equal(new[] { "k1=v1", "k3=v3" }, saved.Properties.Select(p => p.Key + "=" + p.Value));
    }

    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 1)]
    public async Task Deletes_a_scope_only_when_confirmed(bool confirmed, int remaining)
    {
        var (context, service) = Create();
        using var _ = context;
        await Seed(service, "orders");
        // The matcher takes any arguments, so the scripted answer decides whether the one seeded
        // scope is deleted (true, none left) or kept (false, one left).
        context.JSInterop.Setup<bool>("confirm", _ => true).SetResult(confirmed);
        var page = context.Render<ApiScopesManagement>();

        Button(page, "Delete", "tbody").Click();

        page.WaitForAssertion(() => Assert.Equal(remaining, Rows(page).Length));
        Assert.Equal(remaining, (await service.GetListAsync(new GetApiScopeListInput())).TotalCount);
    }

    [Fact]
    public async Task Hides_new_edit_and_delete_without_their_permissions()
    {
        var (context, service) = Create(IdentityServerPermissions.ApiScope.Default);
        using var _ = context;
        await Seed(service, "orders");

        var page = context.Render<ApiScopesManagement>();

        Assert.Equal(new[] { "orders scope" }, Rows(page));
        // Without their permissions the NewApiScope, Edit and Delete buttons are not rendered at
        // all, whereas the API resources page renders its Add button disabled.
        Assert.DoesNotContain(page.FindAll("button"), b => b.TextContent.Trim() is "NewApiScope" or "Edit" or "Delete");
    }
}
