using System.Collections.Generic;
using Volo.Abp.IdentityServer.ApiResource;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.Localization;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiResourcesManagement
{
    /// <summary>
    /// Both lists are replaced wholesale by the claims panel's change callbacks, and the create and
    /// edit modals share them.
    /// </summary>
    protected List<AssignTabPanelItem> AllApiResourceClaimTypes;

    protected List<AssignTabPanelItem> OwnedApiResourceClaimTypes;

    /// <summary>
    /// Gates rendering of the edit modal content.
    /// </summary>
    protected bool IsEditModalOpened { get; set; }
}
