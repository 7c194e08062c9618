/*
 * Drives the ClientManagement page through bUnit the way a user would, using the PageDriver
 * helpers to click buttons, fill inputs and switch tabs. It then reads the saved client back
 * through IClientAppService to check what reached the store. Each test builds its own context from
 * TestHost, seeds data through the app services before rendering, and disposes the context at the
 * end. Browser alert and confirm calls go through bUnit's JSInterop, so tests count warnings there
 * and set the answer to confirmations there.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.IdentityServer.ApiResource;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;
using Volo.Abp.IdentityServer.IdentityResource;
using Xunit;

using static Volo.Abp.IdentityServer.Blazor.Tests.PageDriver;

namespace Volo.Abp.IdentityServer.Blazor.Tests;

public class ClientsPageTests
{
    /// <summary>
    /// Every client permission, granted when a test asks for none.
    /// </summary>
    private static readonly string[] AllPermissions =
    {
        IdentityServerPermissions.Client.Default, IdentityServerPermissions.Client.Create,
        IdentityServerPermissions.Client.Update, IdentityServerPermissions.Client.Delete,
        IdentityServerPermissions.Client.ManagePermissions
    };

    /// <summary>
    /// Passes the given permission names to TestHost.Create, or all client permissions when the
    /// list is empty. Returns the context together with the client app service resolved from it.
    /// The caller owns the context and must dispose it.
    /// </summary>
    private static (BunitContext, IClientAppService) Create(params string[] permissions)
    {
        var context = TestHost.Create(permissions.Length == 0 ? AllPermissions : permissions);
        return (context, context.Services.GetRequiredService<IClientAppService>());
    }

    /// <summary>The identity resources "openid", "profile", ..., and API resources "orders" and "stock" with two scopes each.</summary>
    private static async Task SeedResources(BunitContext context)
    {
        // Creates the standard identity resources. The page shows them by display text; clicking
        // "Your user identifier" yields the openid scope in the tests below.
        await context.Services.GetRequiredService<IIdentityResourceAppService>().CreateStandardResourcesAsync();
        var apiResources = context.Services.GetRequiredService<IApiResourceAppService>();
        foreach (var name in new[] { "orders", "stock" })
        {
            var resource = await apiResources.CreateAsync(new CreateApiResourceDto { Name = name, DisplayName = name + " API" });
            // Scopes are attached by a second, update call. DisplayName is sent again so the
            // resource keeps its " API" text, which the ApiResources tab buttons are found by.
            await apiResources.UpdateAsync(resource.Id, new UpdateApiResourceDto
            {
                DisplayName = name + " API",
                Scopes = { new ApiResourceScopeDto { Scope = name + ".read" }, new ApiResourceScopeDto { Scope = name + ".write" } }
            });
        }
    }

    /// <summary>
    /// Creates a bare client whose name is its id plus " app".
    /// </summary>
    private static Task<ClientWithDetailsDto> Seed(IClientAppService service, string clientId) =>
        service.CreateAsync(new CreateClientDto { ClientId = clientId, ClientName = clientId + " app" });

    /// <summary>Opens the tab, adds each entry (its fields, then AddNew), then removes the first row.</summary>
    private static void AddAndRemove(IRenderedComponent<ClientManagement> page, string tab, params (string Label, string Value)[][] entries)
    {
        // Opens the tab first, so the labels typed below are looked up while that tab is active.
        Tab(page, tab);
        foreach (var entry in entries)
        {
            foreach (var (label, value) in entry)
            {
                Input(page, label).Change(value);
            }

            Button(page, "AddNew").Click();
        }

        // Deleting the first row leaves the later entries, so the saved client shows which entries
        // survived. The selector accepts either danger button style.
        page.FindAll(".tab-pane tbody tr")[0].QuerySelector(".btn-danger, .btn-outline-danger")!.Click();
    }

    [Fact]
    public async Task Lists_pages_sorts_and_filters_clients()
    {
        var (context, service) = Create();
        using var _ = context;
        await SeedResources(context);
        // Creates twelve clients with zero-padded ids, so text order matches numeric order. The
        // second page of ten then holds exactly two clients.
        for (var i = 1; i <= 12; i++)
        {
            await Seed(service, $"c{i:00}");
        }

        var page = context.Render<ClientManagement>();
        // The first page shows ten of the twelve.
        Assert.Equal(10, Rows(page).Length);

        ShowPage(page, 2);
        page.WaitForAssertion(() => Assert.Equal(new[] { "c11", "c12" }, Rows(page)));

        // Two clicks sort ClientId descending while the grid stays on page 2. In the order c12
        // down to c01, positions 11 and 12 are c02 and c01.
        SortBy(page, "ClientId");
        SortBy(page, "ClientId");
        page.WaitForAssertion(() => Assert.Equal(new[] { "c02", "c01" }, Rows(page)));

        // The search narrows the list to the single matching client.
        Search(page, "c07");
        page.WaitForAssertion(() => Assert.Equal(new[] { "c07" }, Rows(page)));
    }

    [Fact]
    public async Task Creates_a_client_with_its_fields_secrets_and_scopes()
    {
        var (context, service) = Create();
        using var _ = context;
        await SeedResources(context);
        var page = context.Render<ClientManagement>();

        // Opens the create modal. The inputs below are filled on its first tab, then on the Uris
        // and Secrets tabs.
        Button(page, "NewClient").Click();
        Input(page, "ClientId").Change("spa");
        Input(page, "ClientName").Change("Shop");
        Input(page, "Description").Change("The shop front");
        Input(page, "ClientUri").Change("https://shop");
        Input(page, "LogoUri").Change("https://shop/logo.png");
        Input(page, "RequireConsent").Change(true);
        Input(page, "Enabled").Change(true);
        Input(page, "ProtocolType").Change("oidc");
        Input(page, "AllowOfflineAccess").Change(true);
        Input(page, "ClientClaimsPrefix").Change("client_");
        Tab(page, "Uris");
        Input(page, "CallbackUrl").Change("https://shop/signin");
        Input(page, "LogoutUrl").Change("https://shop/signout");
        Tab(page, "Secrets");
        // The description is typed before any value, so the first AddNew has no value.
        Input(page, "Description").Change("no value");
        Button(page, "AddNew").Click();
        // A secret without a value raises an alert and adds no row. The description stays in the
        // form and is saved with the next, successful add.
        context.JSInterop.VerifyInvoke("alert");
        Assert.Empty(page.FindAll(".modal tbody tr"));
        Input(page, "Value").Change("s3cret");
        Button(page, "AddNew").Click();
        Assert.Single(page.FindAll(".modal tbody tr"));
        Tab(page, "IdentityResources");
        // Clicking an identity resource button assigns it; this one becomes the openid scope.
        Button(page, "Your user identifier").Click();
        Tab(page, "ApiResources");
        Button(page, "orders API").Click();
        // Picking only orders.write in the scope list keeps orders.read out of the client's
        // scopes.
        page.Find(".modal select[multiple]").Change(new[] { "orders.write" });
        // Saving closes the modal and adds the new client to the grid, which the assertions below
        // wait for.
        Button(page, "Save").Click();

        page.WaitForAssertion(() => Assert.Equal(new[] { "spa" }, Rows(page)));
        Assert.Empty(page.FindAll(".modal"));
        // The client's id is read from the list because the page, not the test, created the
        // client.
        var saved = await service.GetAsync((await service.GetListAsync(new GetClientListInput())).Items.Single().Id);
        Assert.Equal(("Shop", "The shop front", "https://shop", "https://shop/logo.png", "oidc", "client_"),
            (saved.ClientName, saved.Description, saved.ClientUri, saved.LogoUri, saved.ProtocolType, saved.ClientClaimsPrefix));
        Assert.Equal((true, true, true, false), (saved.RequireConsent, saved.Enabled, saved.AllowOfflineAccess, saved.RequireClientSecret));
        Assert.Equal("https://shop/signin", Assert.Single(saved.RedirectUris).RedirectUri);
        Assert.Equal("https://shop/signout", Assert.Single(saved.PostLogoutRedirectUris).PostLogoutRedirectUri);
        var secret = Assert.Single(saved.ClientSecrets);
        // The type was never typed, so "SharedSecret" comes from the form's own default.
        Assert.Equal(("SharedSecret", "s3cret", "no value"), (secret.Type, secret.Value, secret.Description));
        Assert.Equal(new[] { "openid", "orders.write" }, saved.AllowedScopes.Select(s => s.Scope));
    }

    [Fact]
    public async Task Edits_details_and_token_logout_and_consent_settings()
    {
        var (context, service) = Create();
        using var _ = context;
        await SeedResources(context);
        var client = await Seed(service, "spa");
        // Seeds values the edit form must load, plus redirect URIs and scopes that no step
        // touches. The test thereby also checks that a save keeps lists it did not edit.
        await service.UpdateAsync(client.Id, new UpdateClientDto
        {
            ClientName = "Shop", FrontChannelLogoutUri = "https://shop/front", AccessTokenLifetime = 3600,
            RedirectUris = new[] { "https://shop/signin" }, Scopes = new[] { "openid" }
        });
        var page = context.Render<ClientManagement>();

        Button(page, "Edit", "tbody").Click();
        // The form loads the client asynchronously, so the test waits for the stored name before
        // typing over it.
        page.WaitForAssertion(() => Assert.Equal("Shop", Input(page, "ClientName").GetAttribute("value")));
        Assert.Equal("https://shop/front", Input(page, "FrontChannelLogoutUri").GetAttribute("value"));
        Input(page, "ClientName").Change("Shop front");
        Input(page, "Description").Change("The shop");
        Input(page, "RequireConsent").Change(true);
        Input(page, "BackChannelLogoutUri").Change("https://shop/back");
        Input(page, "BackChannelLogoutSessionRequired").Change(true);
        Tab(page, "Signout");
        Input(page, "EnableLocalLogin").Change(true);
        Tab(page, "Tokens");
        // The stored lifetime shows as the text "3600". The typed "600" and "30" come back as ints
        // after the save.
        Assert.Equal("3600", Input(page, "AccessTokenLifetime").GetAttribute("value"));
        Input(page, "AccessTokenLifetime").Change("600");
        Input(page, "ConsentLifetime").Change("30");
        Input(page, "RequirePkce").Change(true);
        Input(page, "RequireClientSecret").Change(true);
        Tab(page, "Claims");
        Input(page, "AlwaysSendClientClaims").Change(true);
        Button(page, "Save").Click();

        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".modal")));
        var saved = await service.GetAsync(client.Id);
        Assert.Equal(("Shop front", "The shop", "https://shop/front", "https://shop/back"),
            (saved.ClientName, saved.Description, saved.FrontChannelLogoutUri, saved.BackChannelLogoutUri));
        Assert.Equal((true, true, true, true, true, true),
            (saved.RequireConsent, saved.BackChannelLogoutSessionRequired, saved.EnableLocalLogin, saved.RequirePkce, saved.RequireClientSecret, saved.AlwaysSendClientClaims));
        Assert.Equal((600, (int?)30), (saved.AccessTokenLifetime, saved.ConsentLifetime));
        Assert.Equal("https://shop/signin", Assert.Single(saved.RedirectUris).RedirectUri);
        Assert.Equal("openid", Assert.Single(saved.AllowedScopes).Scope);
    }

    [Fact]
    public async Task Edits_each_list_of_a_client()
    {
        var (context, service) = Create();
        using var _ = context;
        var client = await Seed(service, "spa");
        var page = context.Render<ClientManagement>();
        // The edit button is looked up inside the table body, so it belongs to the seeded client's
        // row.
        Button(page, "Edit", "tbody").Click();

        // Each call adds two or three entries on one tab and deletes the first, so only the later
        // entries should reach the store.
        AddAndRemove(page, "Callback", new[] { ("Uri", "https://a/1") }, new[] { ("Uri", "https://a/2") });
        AddAndRemove(page, "Signout", new[] { ("Uri", "https://b/1") }, new[] { ("Uri", "https://b/2") });
        AddAndRemove(page, "CORS", new[] { ("Uri", "https://c1") }, new[] { ("Uri", "https://c2") });
        // The expiration is typed as text and is saved as midnight of that date.
        AddAndRemove(page, "Secrets", new[] { ("Type", "SharedSecret"), ("Value", "v1"), ("Description", "d1") },
            new[] { ("Type", "X509Thumbprint"), ("Value", "v2"), ("Description", "d2"), ("Expiration", "2030-01-31") });
        AddAndRemove(page, "Claims", new[] { ("Type", "t1"), ("Value", "v1") }, new[] { ("Type", "t2"), ("Value", "v2") });
        // The custom grant type is stored by its typed value, urn:mine. Deleting the first row
        // drops implicit and keeps password.
        AddAndRemove(page, "GrantTypes", new[] { ("Grant Type", "implicit") }, new[] { ("Grant Type", "custom"), ("Value", "urn:mine") },
            new[] { ("Grant Type", "password") });
        AddAndRemove(page, "IdentityProviderRestrictions", new[] { ("Restrictions", "Google") }, new[] { ("Restrictions", "GitHub") });
        AddAndRemove(page, "Properties", new[] { ("Key", "k1"), ("Value", "v1") }, new[] { ("Key", "k2"), ("Value", "v2") });
        Button(page, "Save").Click();

        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".modal")));
        var saved = await service.GetAsync(client.Id);
        Assert.Equal("https://a/2", Assert.Single(saved.RedirectUris).RedirectUri);
        Assert.Equal("https://b/2", Assert.Single(saved.PostLogoutRedirectUris).PostLogoutRedirectUri);
        Assert.Equal("https://c2", Assert.Single(saved.AllowedCorsOrigins).Origin);
        var secret = Assert.Single(saved.ClientSecrets);
        Assert.Equal(("X509Thumbprint", "v2", "d2", (DateTime?)new DateTime(2030, 1, 31)), (secret.Type, secret.Value, secret.Description, secret.Expiration));
        Assert.Equal(new[] { "t2=v2" }, saved.Claims.Select(c => c.Type + "=" + c.Value));
        Assert.Equal(new[] { "urn:mine", "password" }, saved.AllowedGrantTypes.Select(g => g.GrantType));
        Assert.Equal("GitHub", Assert.Single(saved.IdentityProviderRestrictions).Provider);
        Assert.Equal(new[] { "k2=v2" }, saved.Properties.Select(p => p.Key + "=" + p.Value));
    }

    /// <summary>
    /// Typed CORS text is reduced to scheme, host and port. The path and query are dropped, and a
    /// host typed without a scheme gets http. Text that cannot be parsed adds nothing and does not
    /// block the save.
    /// </summary>
    [Theory]
    [InlineData("https://app.example.com/path?q=1", "https://app.example.com")]
    [InlineData("localhost:5000/x", "http://localhost:5000")]
    [InlineData("not a url", null)]
    public async Task A_cors_origin_is_stored_as_its_origin_and_unparsable_text_is_not_added(string typed, string stored)
    {
        var (context, service) = Create();
        using var _ = context;
        var client = await Seed(service, "spa");
        var page = context.Render<ClientManagement>();
        Button(page, "Edit", "tbody").Click();
        Tab(page, "CORS");
        Input(page, "Uri").Change(typed);
        Button(page, "AddNew").Click();
        Button(page, "Save").Click();

        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".modal")));
        var saved = await service.GetAsync(client.Id);
        // A null expected value means the list must stay empty.
        Assert.Equal(stored == null ? Array.Empty<string>() : new[] { stored }, saved.AllowedCorsOrigins.Select(o => o.Origin));
    }

    /// <summary>
    /// AddNew with nothing typed adds no row on any list tab. The second value is the number of
    /// alert calls the tab makes, which is zero for Callback, CORS and GrantTypes.
    /// </summary>
    [Theory]
    [InlineData("Callback", 0)]
    [InlineData("CORS", 0)]
    [InlineData("Secrets", 1)]
    [InlineData("Claims", 1)]
    [InlineData("GrantTypes", 0)]
    [InlineData("IdentityProviderRestrictions", 1)]
    [InlineData("Properties", 1)]
    public async Task An_empty_entry_adds_nothing_and_warns_where_the_code_does(string tab, int warnings)
    {
        var (context, service) = Create();
        using var _ = context;
        await Seed(service, "spa");
        var page = context.Render<ClientManagement>();
        Button(page, "Edit", "tbody").Click();
        Tab(page, tab);
        // For GrantTypes, "custom" is chosen so the entry needs a value, and that value is left
        // empty.
        if (tab == "GrantTypes")
        {
            Input(page, "Grant Type").Change("custom");
        }

        Button(page, "AddNew").Click();

        Assert.Empty(page.FindAll(".tab-pane tbody tr"));
        Assert.Equal(warnings, context.JSInterop.Invocations.Count(i => i.Identifier == "alert"));
    }

    [Fact]
    public async Task Edits_identity_resources_and_api_scopes_into_the_client_scopes()
    {
        var (context, service) = Create();
        using var _ = context;
        await SeedResources(context);
        var client = await Seed(service, "spa");
        // The client starts with openid and both orders scopes.
        await service.UpdateAsync(client.Id, new UpdateClientDto { Scopes = new[] { "openid", "orders.read", "orders.write" } });
        var page = context.Render<ClientManagement>();
        Button(page, "Edit", "tbody").Click();

        Tab(page, "IdentityResources");
        // Clicking an assigned resource unassigns it, so openid goes and profile is added.
        Button(page, "Your user identifier").Click();
        Button(page, "User profile").Click();
        Tab(page, "ApiResources");
        // The API tab marks the client's existing orders scopes as selected.
        Assert.Equal(new[] { "orders.read", "orders.write" }, page.FindAll(".tab-pane option[selected]").Select(o => o.TextContent));
        // Assigning stock and unassigning orders drops both orders scopes. The dropdown is then
        // opened and only stock.write is picked from stock's scope list.
        Button(page, "stock API").Click();
        Button(page, "orders API").Click();
        page.Find(".tab-pane .dropdown-toggle").Click();
        page.Find(".tab-pane select[multiple]").Change(new[] { "stock.write" });
        Button(page, "Save").Click();

        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".modal")));
        var saved = await service.GetAsync(client.Id);
        // Only profile and stock.write are saved, in that order.
        Assert.Equal(new[] { "profile", "stock.write" }, saved.AllowedScopes.Select(s => s.Scope));
    }

    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 1)]
    public async Task Deletes_a_client_only_when_confirmed(bool confirmed, int remaining)
    {
        var (context, service) = Create();
        using var _ = context;
        await Seed(service, "spa");
        // Confirm answers with the theory's value. On false, both the grid and the store still
        // hold the client.
        context.JSInterop.Setup<bool>("confirm", _ => true).SetResult(confirmed);
        var page = context.Render<ClientManagement>();

        Button(page, "Delete", "tbody").Click();

        page.WaitForAssertion(() => Assert.Equal(remaining, Rows(page).Length));
        Assert.Equal(remaining, (await service.GetListAsync(new GetClientListInput())).TotalCount);
    }

    [Fact]
    public async Task Permissions_action_grants_permissions_to_the_client_and_shows_them_again()
    {
        var (context, service) = Create();
        using var _ = context;
        await Seed(service, "spa");
        var page = context.Render<ClientManagement>();

        Button(page, "Permissions", "tbody").Click();
        // The permission dialog is titled with the client id and starts with nothing checked.
        Assert.Contains("spa", page.Find(".permission-management .modal-title").TextContent);
        Assert.DoesNotContain(page.FindAll(".permission-management input"), i => i.HasAttribute("checked"));
        page.FindAll(".permission-management label").Single(l => l.TextContent.Trim() == IdentityServerPermissions.ApiScope.Default)
            .QuerySelector("input")!.Change(true);
        Button(page, "Save", ".permission-management").Click();
        Assert.Empty(page.FindAll(".permission-management"));
        // The grant is stored under provider name "C" with the client id as its key.
        Assert.True(context.Services.GetRequiredService<PermissionGrantStore>().IsGranted("C", "spa", IdentityServerPermissions.ApiScope.Default));

        // Reopening the dialog reads the grant back, so exactly that one checkbox is checked.
        Button(page, "Permissions", "tbody").Click();
        var @checked = page.FindAll(".permission-management input[checked]");
        Assert.Equal(IdentityServerPermissions.ApiScope.Default, Assert.Single(@checked).ParentElement!.TextContent.Trim());
    }

    [Fact]
    public async Task Hides_the_row_actions_without_their_permissions()
    {
        // With only the default permission the client still lists, but no buttons render in its
        // row.
        var (context, service) = Create(IdentityServerPermissions.Client.Default);
        using var _ = context;
        await Seed(service, "spa");

        var page = context.Render<ClientManagement>();

        Assert.Equal(new[] { "spa" }, Rows(page));
        Assert.Empty(page.FindAll("tbody button"));
    }
}
