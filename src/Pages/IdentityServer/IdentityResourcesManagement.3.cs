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
using Volo.Abp.PermissionManagement.Blazor.Components;
using Volo.Abp.BlazoriseUI.Components;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

[Route("/identityserver/identity-resources")]
[Authorize(IdentityServerPermissions.IdentityResource.Default)]
public partial class IdentityResourcesManagement : AbpCrudPageBase<
    IIdentityResourceAppService, IdentityResourceWithDetailsDto,
    Guid, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
{
    /// <summary>
    /// Opens the edit modal on the info tab. The full resource is loaded again by Id rather than
    /// taken from the grid row, so its assigned claim types are current.
    /// </summary>
    protected override async Task OpenEditModalAsync(IdentityResourceWithDetailsDto entity)
    {
        IsEditModalOpened = true;
        OnSelectedTabChanged("info");

        await GetAllIdentityClaimTypes();

        EditingIdentityResourceProperty = new IdentityResourcePropertyDto();

        EditValidationsRef?.ClearAll();
        
        await CheckUpdatePolicyAsync();

        var entityDto = await AppService.GetAsync(entity.Id);

        EditingEntityId = entity.Id; 
        EditingEntity = MapToEditingEntity(entityDto);

        OwnedIdentityClaimTypes = EditingEntity.UserClaims.Select(x => new AssignTabPanelItem(x.Type, x.Type)).ToList();
        // Removes claim types that ShouldExcludeClaimType rejects. This runs only after
        // OwnedIdentityClaimTypes is built from EditingEntity, because that list is the input it
        // checks against.
        AllIdentityClaimTypes.RemoveAll(ShouldExcludeClaimType);

        // Re-renders before the modal is shown, so it opens with the loaded values.
        await InvokeAsync(StateHasChanged);
        await EditModal.Show();
    }

    protected async Task DeleteEntityAsync(object data)
    {
        // The grid hands over an untyped row. Casting it lets the base delete flow run with the
        // typed DTO.
        await base.DeleteEntityAsync(data.As<IdentityResourceWithDetailsDto>());
    }
    
    private async Task OnCreateStandardIdentityResourcesClickedAsync()
    {
        var confirmMessage = await Message.Confirm(L["CreateStandardIdentityResourcesWarningMessage"]);
        // Nothing is created unless the user confirms the warning.
        if (confirmMessage)
        {
            await AppService.CreateStandardResourcesAsync();
            // The list is reloaded before the success notice, so the new resources are visible
            // when it appears.
            await GetEntitiesAsync();
            
            await Notify.Success(L["CreatedStandardIdentityResourcesSuccessfully"]);
        }
    }
}
