using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Blazorise;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.ApiScope;
using Volo.Abp.IdentityServer.ApiScope.Dtos;
using Volo.Abp.IdentityServer.Blazor.Components;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiScopesManagement : AbpCrudPageBase<
    IApiScopeAppService, 
    ApiScopeWithDetailsDto, 
    Guid,
    GetApiScopeListInput, 
    CreateApiScopeDto,
    UpdateApiScopeDto>
{
    /// <summary>
    /// Opens the edit dialog: reloads the scope from the service rather than trusting the list row,
    /// then fills the claim-type panels.
    /// </summary>
    protected override async Task OpenEditModalAsync(ApiScopeWithDetailsDto entity)
    {
        IsEditModalOpened = true;
        OnSelectedTabChanged("info");
        // Loads the full claim-type list before the owned types are computed, so the removal below
        // filters a fresh list.
        await GetAllApiScopesClaimTypes().ConfigureAwait(false);
        
        EditingApiScopeProperty = new ApiScopePropertyDto();
        EditValidationsRef?.ClearAll();
        await CheckUpdatePolicyAsync().ConfigureAwait(false);

        var apiScopeDto = await AppService.GetAsync(entity.Id).ConfigureAwait(false);
        EditingEntityId = entity.Id;
        EditingEntity = MapToEditingEntity(apiScopeDto);
        
        OwnedApiScopesClaimTypes = EditingEntity.UserClaims
            .Select(x => new AssignTabPanelItem(x.Type, x.Type)).ToList();
        // Owned types must be set first, since IsOwnedClaimType is what removes them from the
        // assignable list.
        AllApiScopesClaimTypes.RemoveAll(IsOwnedClaimType);
        // Re-renders before showing the dialog so it opens with the loaded values.
        await InvokeAsync(StateHasChanged).ConfigureAwait(false);
        await EditModal.Show().ConfigureAwait(false);
    }
}
