/*
 * Moves one item between the assigned and available lists given as parameters, changing those
 * lists in place, then passes both lists back to the parent through the matching changed
 * callbacks.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;

namespace Volo.Abp.IdentityServer.Blazor.Components;

public partial class AssignTabPanel
{
    [Parameter]
    public string Name { get; set; }

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string AssignTitle { get; set; }

    [Parameter]
    public string AvailableTitle { get; set; }

    [Parameter]
    public List<AssignTabPanelItem> AssignedItems { get; set; }

    [Parameter]
    public List<AssignTabPanelItem> AvailableItems { get; set; }

    [Parameter]
    public EventCallback<List<AssignTabPanelItem>> AssignedItemsChanged { get; set; }

    [Parameter]
    public EventCallback<List<AssignTabPanelItem>> AvailableItemsChanged { get; set; }

    /// <summary>
    /// Remove matches by reference because AssignTabPanelItem does not override Equals, so item
    /// must be the same instance held in the source list.
    /// </summary>
    protected virtual void MoveItem(bool toAssigned, AssignTabPanelItem item)
    {
        if (toAssigned)
        {
            AssignedItems.Add(item);
            AvailableItems.Remove(item);
        }
        else
        {
            AvailableItems.Add(item);
            AssignedItems.Remove(item);
        }

        // Both callbacks fire on every move, since each move changes both lists.
        AssignedItemsChanged.InvokeAsync(AssignedItems);
        AvailableItemsChanged.InvokeAsync(AvailableItems);
    }
}
