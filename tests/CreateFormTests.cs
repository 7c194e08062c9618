/*
 * Runs one create flow against four management pages. It opens the create form, saves it empty,
 * and checks that each required field shows its message and that nothing is created. It then fills
 * those fields and saves again, expecting the modal to close and one row to appear. Required
 * labels end with " *", and the label text without that suffix locates the input.
 */
using System;
using System.Linq;
using Bunit;
using Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;
using Xunit;

using static Volo.Abp.IdentityServer.Blazor.Tests.PageDriver;

namespace Volo.Abp.IdentityServer.Blazor.Tests;

public class CreateFormTests
{
    [Theory]
    [InlineData(typeof(ApiScopesManagement), "NewApiScope", new[] { "Name *" })]
    [InlineData(typeof(IdentityResourcesManagement), "NewIdentityResource", new[] { "Name *" })]
    [InlineData(typeof(ApiResourcesManagement), "ApiResource:Add", new[] { "Name *" })]
    [InlineData(typeof(ClientManagement), "NewClient", new[] { "ClientId *", "ClientName *" })]
    public void An_empty_required_field_keeps_the_form_open_with_its_message_and_creates_nothing(Type pageType, string newButton, string[] requiredLabels)
    {
        using var context = TestHost.Create(
            IdentityServerPermissions.ApiScope.Default, IdentityServerPermissions.ApiScope.Create,
            IdentityServerPermissions.IdentityResource.Default, IdentityServerPermissions.IdentityResource.Create,
            IdentityServerPermissions.ApiResource.Default, IdentityServerPermissions.ApiResource.Create,
            IdentityServerPermissions.Client.Default, IdentityServerPermissions.Client.Create);
        // The page type is only known at run time, so it is rendered through a render tree builder
        // instead of Render<T>.
        var page = context.Render(builder =>
        {
            builder.OpenComponent(0, pageType);
            builder.CloseComponent();
        });

        Button(page, newButton).Click();
        Button(page, "Save", ".modal").Click();

        // The labels of all fields showing a validation message, in form order, must match the
        // required labels exactly.
        page.WaitForAssertion(() => Assert.Equal(requiredLabels,
            page.FindAll(".modal .invalid-feedback").Select(f => f.ParentElement!.QuerySelector("label")!.TextContent.Trim())));
        Assert.NotEmpty(page.FindAll(".modal"));
        Assert.Empty(Rows(page));

        foreach (var label in requiredLabels)
        {
            // For example, "ClientId *" becomes "ClientId".
            Input(page, label.TrimEnd(' ', '*')).Change("console");
        }

        Button(page, "Save", ".modal").Click();

        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".modal")));
        Assert.Single(Rows(page));
    }
}
