/*
 * Drives the rendered ApiResourcesManagement page through the PageDriver helpers and checks two
 * things: the rows the page shows, and the records held by the IApiResourceAppService taken from
 * the same test context. Each test builds its own context through Create. It seeds records through
 * the service, renders the page, acts on it, then asserts. Changes made after the first render are
 * checked with WaitForAssertion, which retries until the page has caught up. Edits follow a fixed
 * order: OpenEdit, fill the modal, then SaveEdit. SaveEdit waits for the modal to close before
 * reading the stored record. bUnit's JSInterop counts alert calls and scripts the answer to
 * confirm.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AngleSharp.Dom;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.IdentityServer.ApiResource;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.IdentityServer.ApiScope;
using Volo.Abp.IdentityServer.ApiScope.Dtos;
using Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;
using Xunit;

using static Volo.Abp.IdentityServer.Blazor.Tests.PageDriver;

namespace Volo.Abp.IdentityServer.Blazor.Tests;

public class ApiResourcesPageTests
{
    /// <summary>
    /// Create falls back to this full grant when it gets no arguments, so only the permission test
    /// narrows what the page may offer.
    /// </summary>
    private static readonly string[] AllPermissions =
    {
        IdentityServerPermissions.ApiResource.Default, IdentityServerPermissions.ApiResource.Create,
        IdentityServerPermissions.ApiResource.Update, IdentityServerPermissions.ApiResource.Delete
    };

    /// <summary>
    /// Hands back the context together with the service resolved from its container, so seeding and
    /// later checks go through the services the page is given. Every caller disposes the context
    /// with a using declaration.
    /// </summary>
    private static (BunitContext, IApiResourceAppService) Create(params string[] permissions)
    {
        var context = TestHost.Create(permissions.Length == 0 ? AllPermissions : permissions);
        return (context, context.Services.GetRequiredService<IApiResourceAppService>());
    }

    /// <summary>
    /// The display name is the name plus " api", and the list rows show it: seeding "r01" yields
    /// the row "r01 api".
    /// </summary>
    private static Task<ApiResourceWithDetailsDto> Seed(IApiResourceAppService service, string name) =>
        service.CreateAsync(new CreateApiResourceDto { Name = name, DisplayName = name + " api" });

    /// <summary>
    /// Fills the first two text inputs of the open modal and clicks its AddNew button. On the
    /// Secrets tab these inputs are value and description, and on the Properties tab they are key
    /// and value, so the active tab decides what they mean.
    /// </summary>
    private static void AddNew(IRenderedComponent<ApiResourcesManagement> page, string first, string second)
    {
        var inputs = page.FindAll(".modal input[type=text]");
        inputs[0].Change(first);
        inputs[1].Change(second);
        Button(page, "AddNew", ".modal").Click();
    }

    /// <summary>
    /// The wait lets the edit modal render before the caller queries its inputs; without it FindAll
    /// could return nothing. Every caller seeds exactly one resource, so there is a single row to
    /// edit.
    /// </summary>
    private static IRenderedComponent<ApiResourcesManagement> OpenEdit(BunitContext context)
    {
        var page = context.Render<ApiResourcesManagement>();
        Button(page, "Edit", "tbody").Click();
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".modal")));
        return page;
    }

    /// <summary>
    /// Waiting for the modal to close before reading the record by id ensures the asserted values
    /// are the ones stored, not the ones still in the form.
    /// </summary>
    private static async Task<ApiResourceWithDetailsDto> SaveEdit(IRenderedComponent<ApiResourcesManagement> page,
        IApiResourceAppService service, Guid id)
    {
        Button(page, "Save", ".modal").Click();
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".modal")));
        return await service.GetAsync(id);
    }

    [Fact]
    public async Task Lists_pages_sorts_and_filters_resources()
    {
        var (context, service) = Create();
        using var _ = context;
        for (var i = 1; i <= 12; i++)
        {
            // Zero padding makes the names r01 to r12 sort as strings in numeric order; unpadded,
            // "r10" would come before "r2".
            await Seed(service, $"r{i:00}");
        }

        var page = context.Render<ApiResourcesManagement>();
        // Twelve records with a page size of ten: the first page holds r01 to r10, and page 2
        // holds the remaining two.
        Assert.Equal(10, Rows(page).Length);

        ShowPage(page, 2);
        page.WaitForAssertion(() => Assert.Equal(new[] { "r11 api", "r12 api" }, Rows(page)));

        // The first click sorts ascending and the second descending, while the page stays at 2.
        // Descending order runs r12 down to r01, so positions 11 and 12 are r02 and r01.
        SortBy(page, "Name");
        SortBy(page, "Name");
        page.WaitForAssertion(() => Assert.Equal(new[] { "r02 api", "r01 api" }, Rows(page)));

        // The search narrows the list to the one record whose text contains "r07".
        Search(page, "r07");
        page.WaitForAssertion(() => Assert.Equal(new[] { "r07 api" }, Rows(page)));
    }

    [Fact]
    public async Task Creates_a_resource_with_its_fields_claims_and_extra_property()
    {
        var (context, service) = Create();
        using var _ = context;
        var page = context.Render<ApiResourcesManagement>();

        Button(page, "ApiResource:Add").Click();
        // The text inputs come in the order name, display name, description and signing
        // algorithms; the assertions below map them back. The row then shows the display name
        // "Orders".
        var inputs = page.FindAll(".modal input[type=text]");
        inputs[0].Change("orders");
        inputs[1].Change("Orders");
        inputs[2].Change("Order data");
        inputs[3].Change("RS256");
        // The Tier input is the extra property configured for the resource entity, and its value
        // is expected back in ExtraProperties["Tier"].
        page.Find(".modal input[name=Tier]").Change("gold");
        // The create form has a single checkbox, and clearing it is expected to save
        // ShowInDiscoveryDocument as false.
        page.Find(".modal input[type=checkbox]").Change(false);
        Tab(page, "Claims");
        // On the Claims tab each claim is a button that toggles that claim type for the resource.
        Button(page, "email", ".modal").Click();
        Button(page, "Save", ".modal").Click();

        page.WaitForAssertion(() => Assert.Equal(new[] { "Orders" }, Rows(page)));
        // Only one resource exists, so Single reads exactly the record the form created.
        var saved = (await service.GetListAsync(new GetApiResourceListInput())).Items.Single();
        Assert.Equal(("orders", "Order data", "RS256"), (saved.Name, saved.Description, saved.AllowedAccessTokenSigningAlgorithms));
        Assert.False(saved.ShowInDiscoveryDocument);
        Assert.Equal("email", Assert.Single(saved.UserClaims).Type);
        Assert.Equal("gold", saved.ExtraProperties["Tier"]);
        Assert.Empty(page.FindAll(".modal"));
    }

    [Fact]
    public async Task Edits_the_info_with_the_name_read_only()
    {
        var (context, service) = Create();
        using var _ = context;
        var resource = await Seed(service, "orders");
        var page = OpenEdit(context);

        // In the edit form the name input shows the stored name but is disabled, and the saved
        // Name stays "orders".
        var inputs = page.FindAll(".modal input[type=text]");
        Assert.Equal("orders", inputs[0].GetAttribute("value"));
        Assert.True(inputs[0].HasAttribute("disabled"));
        inputs[1].Change("Orders API");
        inputs[2].Change("All orders");
        inputs[3].Change("ES256");
        page.Find(".modal input[name=Tier]").Change("silver");
        // The edit form has two checkboxes, one more than the create form. Clearing both is
        // expected to store Enabled and ShowInDiscoveryDocument as false.
        var checks = page.FindAll(".modal input[type=checkbox]");
        checks[0].Change(false);
        checks[1].Change(false);

        var saved = await SaveEdit(page, service, resource.Id);
        Assert.Equal(new[] { "Orders API" }, Rows(page));
        Assert.Equal(("orders", "All orders", "ES256"), (saved.Name, saved.Description, saved.AllowedAccessTokenSigningAlgorithms));
        Assert.Equal((false, false), (saved.Enabled, saved.ShowInDiscoveryDocument));
        Assert.Equal("silver", saved.ExtraProperties["Tier"]);
    }

    [Fact]
    public async Task Edits_the_scopes_and_the_claims()
    {
        var (context, service) = Create();
        using var _ = context;
        // The scope select offers the API scopes that exist, so three scopes are created first for
        // the page to list.
        var scopes = context.Services.GetRequiredService<IApiScopeAppService>();
        foreach (var name in new[] { "read", "write", "admin" })
        {
            await scopes.CreateAsync(new CreateApiScopeDto { Name = name, DisplayName = name.ToUpperInvariant() });
        }

        var resource = await service.CreateAsync(new CreateApiResourceDto
        {
            Name = "orders", UserClaims = { new ApiResourceClaimDto { Type = "email" } }
        });
        var created = await service.GetAsync(resource.Id);
        // Enabled and the claims from the created record are passed again so the update leaves
        // them as they were and adds only the "read" scope. The modal therefore opens with one
        // scope and the email claim.
        await service.UpdateAsync(resource.Id, new UpdateApiResourceDto
        {
            Enabled = true, UserClaims = created.UserClaims, Scopes = { new ApiResourceScopeDto { Scope = "read" } }
        });
        var page = OpenEdit(context);

        // The multiple select marks each stored scope as a selected option; changing it replaces
        // the selection with write and admin.
        var select = page.Find(".modal select[multiple]");
        Assert.Equal(new[] { "read" }, select.QuerySelectorAll("option[selected]").Select(o => o.GetAttribute("value")));
        select.Change(new[] { "write", "admin" });
        Tab(page, "Claims");
        // Email was already chosen, so clicking it removes it, and clicking name adds name; only
        // name remains.
        Button(page, "email", ".modal").Click();
        Button(page, "name", ".modal").Click();

        var saved = await SaveEdit(page, service, resource.Id);
        Assert.Equal(new[] { "write", "admin" }, saved.Scopes.Select(s => s.Scope));
        Assert.Equal("name", Assert.Single(saved.UserClaims).Type);
    }

    [Fact]
    public async Task Adds_and_removes_secrets_and_warns_on_an_empty_type_or_value()
    {
        var (context, service) = Create();
        using var _ = context;
        var resource = await Seed(service, "orders");
        var page = OpenEdit(context);
        Tab(page, "Secrets");

        // A null type leaves the secret type select as it is. An empty string selects an empty
        // type, which is one of the two rejected cases.
        void Add(string type, string value, string description)
        {
            if (type != null)
            {
                page.Find(".modal select").Change(type);
            }

            AddNew(page, value, description);
        }

        // The first secret keeps the default type, which the saved text shows as SharedSecret. The
        // date is entered after s1 is added, so it becomes s2's expiration and s1 has none.
        Add(null, "s1", "first");
        page.Find(".modal input[type=date]").Change("2030-01-31");
        Add("X509Thumbprint", "s2", "second");
        Add("SharedSecret", "s3", "third");
        // Removing the third row drops s3, leaving s1 and s2.
        page.FindAll(".modal tbody tr")[2].QuerySelector(".btn-outline-danger")!.Click();
        // An empty value and, next, an empty type are each refused with an alert. That gives two
        // rows and two alert calls.
        Add("SharedSecret", "", "empty value");
        Add("", "s4", "empty type");
        Assert.Equal(2, page.FindAll(".modal tbody tr").Count);
        Assert.Equal(2, context.JSInterop.Invocations.Count(i => i.Identifier == "alert"));

        var saved = await SaveEdit(page, service, resource.Id);
        // A null expiration formats as empty, which leaves the trailing space in "SharedSecret s1
        // first ".
        Assert.Equal(new[] { "SharedSecret s1 first ", "X509Thumbprint s2 second 2030-01-31" },
            saved.Secrets.Select(s => $"{s.Type} {s.Value} {s.Description} {s.Expiration:yyyy-MM-dd}"));
    }

    [Fact]
    public async Task Adds_and_removes_properties_and_warns_on_an_empty_key_or_value()
    {
        var (context, service) = Create();
        using var _ = context;
        var resource = await Seed(service, "orders");
        var page = OpenEdit(context);
        Tab(page, "Properties");

        AddNew(page, "k1", "v1");
        AddNew(page, "k2", "v2");
        AddNew(page, "k3", "v3");
        // Removing row 1 drops k2, so k1 and k3 remain in their order.
        page.FindAll(".modal tbody tr")[1].QuerySelector(".btn-danger")!.Click();
        // A missing key and then a missing value are each refused with an alert and add no row.
        AddNew(page, "", "orphan");
        AddNew(page, "k4", "");
        Assert.Equal(2, page.FindAll(".modal tbody tr").Count);
        Assert.Equal(2, context.JSInterop.Invocations.Count(i => i.Identifier == "alert"));

        var saved = await SaveEdit(page, service, resource.Id);
        Assert.Equal(new[] { "k1=v1", "k3=v3" }, saved.Properties.Select(p => p.Key + "=" + p.Value));
    }

    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 1)]
    public async Task Deletes_a_resource_only_when_confirmed(bool confirmed, int remaining)
    {
        var (context, service) = Create();
        using var _ = context;
        await Seed(service, "orders");
        // The matcher accepts any arguments, so every confirm call returns the value under test.
        // True deletes the one record; false keeps it.
        context.JSInterop.Setup<bool>("confirm", _ => true).SetResult(confirmed);
        var page = context.Render<ApiResourcesManagement>();

        Button(page, "Delete", "tbody").Click();

        // Both the rendered rows and the service's TotalCount are checked, so the delete must
        // reach the store and not only the page.
        page.WaitForAssertion(() => Assert.Equal(remaining, Rows(page).Length));
        Assert.Equal(remaining, (await service.GetListAsync(new GetApiResourceListInput())).TotalCount);
    }

    [Fact]
    public async Task Offers_no_new_edit_or_delete_without_their_permissions()
    {
        var (context, service) = Create(IdentityServerPermissions.ApiResource.Default);
        using var _ = context;
        await Seed(service, "orders");

        var page = context.Render<ApiResourcesManagement>();

        Assert.Equal(new[] { "orders api" }, Rows(page));
        // With only the Default permission, the Add button is still rendered but disabled, while
        // Edit and Delete are absent.
        Assert.True(Button(page, "ApiResource:Add").HasAttribute("disabled"));
        Assert.DoesNotContain(page.FindAll("button"), b => b.TextContent.Trim() is "Edit" or "Delete");
    }
}
