using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Linq.Expressions;
using Blazorise;
using Blazorise.DataGrid;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.IdentityServer.ApiScope;
using Volo.Abp.IdentityServer.ApiScope.Dtos;
using Volo.Abp.IdentityServer.Blazor.Components;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.ApiScope")]
public partial class ApiScopesManagement : AbpCrudPageBase<IApiScopeAppService, ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
{
    /// <summary>
    /// Bound two-way to the claims tab's available list; the assign panel moves items between this
    /// list and the owned list, so both change together.
    /// </summary>
    protected List<AssignTabPanelItem> AllApiScopesClaimTypes;

    /// <summary>
    /// Claim types currently assigned to the scope being edited, shown as the owned list in the
    /// claims tab.
    /// </summary>
    protected List<AssignTabPanelItem> OwnedApiScopesClaimTypes;
}
