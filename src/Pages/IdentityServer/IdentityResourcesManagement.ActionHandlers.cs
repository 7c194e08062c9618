/*
 * Adds action handlers to the identity resource CRUD page: an untyped delete entry point that
 * casts the row and defers to the base page's delete, and a confirmed action that has the app
 * service create the standard identity resources, reloads the entity list, then shows a success
 * notice.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Volo.Abp;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.ClaimType;
using Volo.Abp.IdentityServer.IdentityResource;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.ObjectExtending;
using Volo.Abp.BlazoriseUI.Components;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class IdentityResourcesManagement : AbpCrudPageBase<
    IIdentityResourceAppService, IdentityResourceWithDetailsDto,
    Guid, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
{
    /// <summary>
    /// Takes the row as a plain object and casts it with As to the details DTO before calling the
    /// typed base delete.
    /// </summary>
    protected async Task DeleteEntityAsync(object data)
    {
        await base.DeleteEntityAsync(data.As<IdentityResourceWithDetailsDto>());
    }
    
    private async Task OnCreateStandardIdentityResourcesClickedAsync()
    {
        var confirmMessage = await Message.Confirm(L["CreateStandardIdentityResourcesWarningMessage"]);
        // When the user declines, nothing is created and no notice appears.
        if (confirmMessage)
        {
            await AppService.CreateStandardResourcesAsync();
            // Reloads the entities so the new resources appear before the success message is
            // shown.
            await GetEntitiesAsync();
            
            await Notify.Success(L["CreatedStandardIdentityResourcesSuccessfully"]);
        }
    }
}
