/*
 * Pairs a Name with a DisplayName for one entry of AssignTabPanel; both remain settable after
 * construction.
 */
namespace Volo.Abp.IdentityServer.Blazor.Components;

public class AssignTabPanelItem
{
    public AssignTabPanelItem(string name, string displayName)
    {
        Name = name;
        DisplayName = displayName;
    }

    public string Name { get; set; }

    public string DisplayName { get; set; }
}
