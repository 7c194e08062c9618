/*
 * Checks that clicking an item in AssignTabPanel moves it to the other list. The panel changes the
 * caller's lists in place and raises both change callbacks with those same list objects, which is
 * why Assert.Same holds. A moved item is added at the end of its new list.
 */
using System.Collections.Generic;
using Bunit;
using Volo.Abp.IdentityServer.Blazor.Components;
using Xunit;

namespace Volo.Abp.IdentityServer.Blazor.Tests;

public class AssignTabPanelTests
{
    [Fact]
    public void Clicking_an_item_moves_it_and_raises_both_callbacks()
    {
        using var context = TestHost.Create();
        var assigned = new List<AssignTabPanelItem> { new("email", "Email") };
        // This item has a null display text, so its button shows the name "phone", which the text
        // check below relies on.
        var available = new List<AssignTabPanelItem> { new("phone", null) };
        List<AssignTabPanelItem> assignedRaised = null, availableRaised = null;

        var panel = context.Render<AssignTabPanel>(p => p
            .Add(x => x.AssignedItems, assigned)
            .Add(x => x.AvailableItems, available)
            .Add(x => x.AssignedItemsChanged, items => assignedRaised = items)
            .Add(x => x.AvailableItemsChanged, items => availableRaised = items));

        var phone = panel.Find("button.btn-outline-primary");
        Assert.Equal("phone", phone.TextContent.Trim());
        phone.Click();

        Assert.Equal(new[] { "email", "phone" }, assigned.ConvertAll(x => x.Name));
        Assert.Empty(available);
        Assert.Same(assigned, assignedRaised);
        Assert.Same(available, availableRaised);

        // Find returns the first assigned button, "email". It moves back to the available list,
        // leaving only "phone" assigned.
        panel.Find("button.btn-primary").Click();
        Assert.Equal(new[] { "phone" }, assigned.ConvertAll(x => x.Name));
        Assert.Equal(new[] { "email" }, available.ConvertAll(x => x.Name));
    }
}
