/*
 * Exercises the IdentityResourcesManagement page through bUnit. It covers listing and paging,
 * creating and editing resources with their flags, claims, properties and Tier extra property,
 * deleting with confirmation, and adding the standard resources. Results are checked by reading
 * resources back through IIdentityResourceAppService.
 */
using System.Linq;
using System.Threading.Tasks;
using AngleSharp.Dom;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;
using Volo.Abp.IdentityServer.IdentityResource;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;
using Xunit;

using static Volo.Abp.IdentityServer.Blazor.Tests.PageDriver;

namespace Volo.Abp.IdentityServer.Blazor.Tests;

public class IdentityResourcesPageTests
{
    /// <summary>
    /// Grants the four identity resource permissions and answers every confirm with true unless a
    /// test sets another result.
    /// </summary>
    private static (BunitContext, IIdentityResourceAppService) Create()
    {
        var context = TestHost.Create(IdentityServerPermissions.IdentityResource.Default, IdentityServerPermissions.IdentityResource.Create,
            IdentityServerPermissions.IdentityResource.Update, IdentityServerPermissions.IdentityResource.Delete);
        context.JSInterop.Setup<bool>("confirm", _ => true).SetResult(true);
        return (context, context.Services.GetRequiredService<IIdentityResourceAppService>());
    }

    [Fact]
    public async Task Lists_pages_and_filters_resources()
    {
        var (context, service) = Create();
        using var _ = context;
        // Eleven resources fill page one with ten rows and leave r11 alone on page two.
        for (var i = 1; i <= 11; i++)
        {
            await service.CreateAsync(new CreateIdentityResourceDto { Name = $"r{i:00}" });
        }

        var page = context.Render<IdentityResourcesManagement>();
        Assert.Equal(10, Rows(page).Length);
        ShowPage(page, 2);
        page.WaitForAssertion(() => Assert.Equal(new[] { "r11" }, Rows(page)));

        // "r0" matches r01 to r09 but not r10 or r11, giving nine rows.
        Search(page, "r0");
        page.WaitForAssertion(() => Assert.Equal(9, Rows(page).Length));
    }

    [Fact]
    public async Task Creates_a_resource_with_flags_claims_and_extra_property()
    {
        var (context, service) = Create();
        using var _ = context;
        var page = context.Render<IdentityResourcesManagement>();

        Button(page, "NewIdentityResource").Click();
        // Text inputs are found by position: name, display name, then description.
        var inputs = page.FindAll(".modal input[type=text]");
        inputs[0].Change("badge");
        inputs[1].Change("Badge");
        inputs[2].Change("Badge number");
        page.Find(".modal input[name=Tier]").Change("gold");
        // Going by the saved result, the checkboxes are Enabled, Required, Emphasize and
        // ShowInDiscoveryDocument in that order. They are set to false, true, true and false.
        var checks = page.FindAll(".modal input[type=checkbox]");
        checks[0].Change(false);
        checks[1].Change(true);
        checks[2].Change(true);
        checks[3].Change(false);
        Tab(page, "Claims");
        Button(page, "email", ".modal").Click();
        Button(page, "Save", ".modal").Click();

        page.WaitForAssertion(() => Assert.Equal(new[] { "badge" }, Rows(page)));
        var saved = (await service.GetAllListAsync()).Single();
        Assert.Equal(("Badge", "Badge number", "gold"), (saved.DisplayName, saved.Description, saved.ExtraProperties["Tier"]));
        Assert.Equal((false, true, true, false), (saved.Enabled, saved.Required, saved.Emphasize, saved.ShowInDiscoveryDocument));
        Assert.Equal("email", Assert.Single(saved.UserClaims).Type);
    }

    [Fact]
    public async Task Edits_fields_claims_and_properties()
    {
        var (context, service) = Create();
        using var _ = context;
        var resource = await service.CreateAsync(new CreateIdentityResourceDto
        {
            Name = "badge", DisplayName = "Badge", UserClaims = { new IdentityResourceClaimDto { Type = "email" } }
        });
        var page = context.Render<IdentityResourcesManagement>();

        Button(page, "Edit", "tbody").Click();
        // Waits until the edit form shows the stored name before changing anything.
        page.WaitForAssertion(() => Assert.Equal("badge", page.Find(".modal input[type=text]").GetAttribute("value")));
        page.FindAll(".modal input[type=text]")[1].Change("Badge no.");
        page.Find(".modal input[name=Tier]").Change("silver");
        // The third checkbox is Emphasize.
        page.FindAll(".modal input[type=checkbox]")[2].Change(true);
        Tab(page, "Claims");
        // The already assigned email claim shows as a primary button; clicking name then adds a
        // second claim.
        Assert.Equal("email", page.Find(".modal .btn-primary.text-truncate").TextContent.Trim());
        Button(page, "name", ".modal").Click();
        Tab(page, "Properties");
        // The third entry has no key, so it raises an alert and adds no row. Deleting the first
        // row afterwards leaves only k2.
        foreach (var (key, value) in new[] { ("k1", "v1"), ("k2", "v2"), ("", "v3") })
        {
            var inputs = page.FindAll(".modal input[type=text]");
            inputs[0].Change(key);
            inputs[1].Change(value);
            Button(page, "AddNew", ".modal").Click();
        }

        context.JSInterop.VerifyInvoke("alert");
        page.FindAll(".modal tbody tr")[0].QuerySelector(".btn-danger")!.Click();
        Button(page, "Save", ".modal").Click();

        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".modal")));
        var saved = await service.GetAsync(resource.Id);
        Assert.Equal(("Badge no.", true, "silver"), (saved.DisplayName, saved.Emphasize, saved.ExtraProperties["Tier"]));
        Assert.Equal(new[] { "email", "name" }, saved.UserClaims.Select(c => c.Type));
        Assert.Equal(new[] { "k2=v2" }, saved.Properties.Select(p => p.Key + "=" + p.Value));
    }

    [Fact]
    public async Task Deletes_a_resource_only_when_confirmed()
    {
        var (context, service) = Create();
        using var _ = context;
        await service.CreateAsync(new CreateIdentityResourceDto { Name = "badge" });
        // Confirm now answers false, so the first delete leaves the resource in place.
        context.JSInterop.Setup<bool>("confirm", _ => true).SetResult(false);
        var page = context.Render<IdentityResourcesManagement>();

        Button(page, "Delete", "tbody").Click();
        Assert.Single(await service.GetAllListAsync());

        context.JSInterop.Setup<bool>("confirm", _ => true).SetResult(true);
        Button(page, "Delete", "tbody").Click();
        page.WaitForAssertion(() => Assert.Empty(Rows(page)));
        Assert.Empty(await service.GetAllListAsync());
    }

    [Fact]
    public async Task Creates_the_standard_resources_once()
    {
        var (context, service) = Create();
        using var _ = context;
        // A resource named email already exists with its own display name.
        await service.CreateAsync(new CreateIdentityResourceDto { Name = "email", DisplayName = "Mine" });
        var page = context.Render<IdentityResourcesManagement>();

        // The first click adds the four missing standard resources next to the existing email,
        // giving five rows.
        Button(page, "CreateStandardResources").Click();
        page.WaitForAssertion(() => Assert.Equal(5, Rows(page).Length));
        Button(page, "CreateStandardResources").Click();

        // The two clicks raise two alerts in total. The sorted name check below shows the second
        // click added no duplicates.
        page.WaitForAssertion(() => Assert.Equal(2, context.JSInterop.Invocations.Count(i => i.Identifier == "alert")));
        var all = await service.GetAllListAsync();
        Assert.Equal(new[] { "address", "email", "openid", "phone", "profile" }, all.Select(r => r.Name).OrderBy(n => n));
        // The existing email resource keeps its own display name instead of the standard one.
        Assert.Equal("Mine", all.Single(r => r.Name == "email").DisplayName);
        Assert.Contains("sub", all.Single(r => r.Name == "openid").UserClaims.Select(c => c.Type));
    }
}
