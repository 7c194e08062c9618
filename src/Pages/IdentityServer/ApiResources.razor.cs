using System;
using System.Linq;
using System.Threading.Tasks;
using Blazorise;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.IdentityServer.ApiResource;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.IdentityServer.ApiScope.Dtos;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.ClaimType;
using Volo.Abp.IdentityServer.ClaimType.Dtos;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.PermissionManagement.Blazor.Components;
namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiResourcesManagement
{
    protected override async Task OpenEditModalAsync(ApiResourceWithDetailsDto entity)
    {
        IsEditModalOpened = true;
        OnSelectedTabChanged("info");
        await GetAllIdentityClaimTypes().ConfigureAwait(false);
        // Fresh property and secret inputs keep values typed for a previous resource out of this
        // dialog.
        EditingApiResourceProperty = new ApiResourcePropertyDto();
        EditingApiResourceSecret = new ApiResourceSecretDto { Type = "Shared Secret" };
        EditingApiResourceName = entity.Name;
        EditingApiResourceShowInDiscoveryDocument = entity.ShowInDiscoveryDocument;
        EditValidationsRef?.ClearAll();
        await CheckUpdatePolicyAsync().ConfigureAwait(false);
        var dto = await AppService.GetAsync(entity.Id).ConfigureAwait(false);
        // The id is taken from the passed entity rather than the loaded dto.
        EditingEntityId = entity.Id;
        EditingEntity = MapToEditingEntity(dto);
        OwnedApiResourceClaimTypes = EditingEntity.UserClaims.Select(x => new AssignTabPanelItem(x.Type, x.Type)).ToList();
        // Owned claims are taken out of the available list so each claim type appears only once
        // across the two assign panels. This relies on GetAllIdentityClaimTypes having refilled
        // the list first, above.
        AllApiResourceClaimTypes.RemoveAll(HasOwnedClaimType);
        EditingScopes = EditingEntity.Scopes.Select(x => x.Scope).ToList();
        // The lists change after awaits, so the page is told to re-render before the modal shows.
        await InvokeAsync(StateHasChanged).ConfigureAwait(false);
        await EditModal.Show().ConfigureAwait(false);
    }
}
