using System.Collections.Generic;
using Volo.Abp.IdentityServer.Blazor.Components;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiResourcesManagement
{
    /// <summary>
    /// Claim types not yet owned, bound two-way to the claims tab's available list.
    /// </summary>
    protected List<AssignTabPanelItem> AllApiResourceClaimTypes;

    /// <summary>
    /// Claim types assigned to the new resource, bound two-way to the claims tab.
    /// </summary>
    protected List<AssignTabPanelItem> OwnedApiResourceClaimTypes;
}
