/*
 * Blazor admin page that lists, creates, edits and deletes API scopes through the CRUD base and
 * IApiScopeAppService, with each action gated by a permission policy. Claim type names are loaded
 * into AllApiScopesClaimTypes, and the claims chosen for a scope are kept in
 * OwnedApiScopesClaimTypes. That owned list is copied into the DTO's UserClaims just before a
 * create or update is sent. Opening the create modal clears the owned list. Opening the edit modal
 * loads the scope again by id, fills the owned list from its claims and filters the available
 * list. Custom properties are added to the scope from a draft object, EditingApiScopeProperty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Components;
using Blazorise;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.AspNetCore.Components.Web.Extensibility.TableColumns;
using Volo.Abp.AspNetCore.Components.Web.Theming.PageToolbars;
using Volo.Abp.AspNetCore.Components.Messages;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.IdentityServer.ApiScope;
using Volo.Abp.IdentityServer.ApiScope.Dtos;
using Volo.Abp.IdentityServer.ClaimType;
using Volo.Abp.UI.Navigation.Localization.Resource;
using Microsoft.AspNetCore.Authorization;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize(IdentityServerPermissions.ApiScope.Default)]
public partial class ApiScopesManagement : AbpCrudPageBase<
    IApiScopeAppService,
    ApiScopeWithDetailsDto,
    Guid,
    GetApiScopeListInput,
    CreateApiScopeDto,
    UpdateApiScopeDto>
{
    [Inject]
    protected IIdentityServerClaimTypeAppService ClaimTypeAppService { get; set; } = default!;

    [Inject]
    protected IUiMessageService UiMessageService { get; set; } = default!;

    /// <summary>
    /// Stays false until SetPermissionsAsync has run.
    /// </summary>
    protected bool HasViewChangeHistoryPermission { get; set; }

    public ApiScopesManagement()
    {
        // The CRUD base checks the policy names set below for the create, update and delete
        // actions.
        LocalizationResource = typeof(AbpIdentityServerResource);
        ObjectMapperContext = typeof(AbpIdentityServerBlazorModule);
        CreatePolicyName = IdentityServerPermissions.ApiScope.Create;
        UpdatePolicyName = IdentityServerPermissions.ApiScope.Update;
        DeletePolicyName = IdentityServerPermissions.ApiScope.Delete;
    }

    protected override async Task OnInitializedAsync()
    {
        // Base initialization runs first, and then the claim types are loaded once so the assign
        // panel has choices before any modal opens.
        await base.OnInitializedAsync().ConfigureAwait(false);
        await GetAllApiScopesClaimTypes().ConfigureAwait(false);
    }

    protected override async Task SetPermissionsAsync()
    {
        await base.SetPermissionsAsync().ConfigureAwait(false);
        // For example, the permission checked is
        // "AuditLogging.ViewChangeHistory:Volo.Abp.IdentityServer.ApiScopes.ApiScope".
        HasViewChangeHistoryPermission = await AuthorizationService
            .IsGrantedAsync("AuditLogging.ViewChangeHistory:" + EntityTypeFullName)
            .ConfigureAwait(false);
    }

    protected virtual async Task GetAllApiScopesClaimTypes()
    {
        var input = await ClaimTypeAppService.GetListAsync().ConfigureAwait(false);

        // The claim name is both the text and the value of each item. The list is replaced, not
        // merged, so calling this again undoes any filtering done by the edit modal.
        AllApiScopesClaimTypes = input.Select(x => new AssignTabPanelItem(x.Name, x.Name)).ToList();
    }

    protected override async Task OpenCreateModalAsync()
    {
        IsCreateModalOpened = true;
        OnSelectedTabChanged("info");

        // A new scope starts with no claims, and reloading brings back types that an earlier edit
        // removed from the available list.
        OwnedApiScopesClaimTypes.Clear();
        await GetAllApiScopesClaimTypes().ConfigureAwait(false);
        await base.OpenCreateModalAsync().ConfigureAwait(false);
    }

    protected override async Task OnCreatedEntityAsync()
    {
        await base.OnCreatedEntityAsync().ConfigureAwait(false);
        IsCreateModalOpened = false;
    }

    protected override Task CloseCreateModalAsync()
    {
        IsCreateModalOpened = false;
        return base.CloseCreateModalAsync();
    }

    protected override Task OnCreatingEntityAsync()
    {
        // The owned list is the only source of claims, so any UserClaims already on NewEntity are
        // overwritten. A new scope is always sent with no properties.
        NewEntity.UserClaims = OwnedApiScopesClaimTypes.Select(x => new ApiScopeClaimDto()
        {
            Type = x.Name
        }).ToList();
        NewEntity.Properties = new List<ApiScopePropertyDto>();
        return base.OnCreatingEntityAsync();
    }

    protected override async Task OpenEditModalAsync(ApiScopeWithDetailsDto entity)
    {
        IsEditModalOpened = true;
        OnSelectedTabChanged("info");

        // The full list is reloaded first, because the filtering step below removes items from it.
        await GetAllApiScopesClaimTypes().ConfigureAwait(false);
        EditingApiScopeProperty = new ApiScopePropertyDto();
        // The validations reference can be null before the modal has rendered, hence the
        // null-conditional call.
        EditValidationsRef?.ClearAll();
        await CheckUpdatePolicyAsync().ConfigureAwait(false);

        // The scope is fetched again by id, so the form holds the server's current claims and
        // properties and not the row copy.
        var entityDto = await AppService.GetAsync(entity.Id).ConfigureAwait(false);
        EditingEntityId = entity.Id;
        EditingEntity = MapToEditingEntity(entityDto);
        // The claims tab merges into AssignedClaims, so it starts empty for each scope opened.
        AssignedClaims.Clear();

        OwnedApiScopesClaimTypes = EditingEntity.UserClaims.Select(x => new AssignTabPanelItem(x.Type, x.Type)).ToList();

        // Removes each item that IsOwnedClaimType matches. This only works on the freshly reloaded
        // list.
        AllApiScopesClaimTypes.RemoveAll(IsOwnedClaimType);

        // State is refreshed through InvokeAsync because the awaits above use
        // ConfigureAwait(false) and may resume off the renderer's context. The modal then shows
        // the new data.
        await InvokeAsync(StateHasChanged).ConfigureAwait(false);

        await EditModal.Show().ConfigureAwait(false);
    }

    protected override async Task OnUpdatedEntityAsync()
    {
        await base.OnUpdatedEntityAsync().ConfigureAwait(false);
        IsEditModalOpened = false;
    }

    protected override Task CloseEditModalAsync()
    {
        IsEditModalOpened = false;
        return base.CloseEditModalAsync();
    }

    protected virtual async Task AddEditingApiScopeProperty()
    {
        // The key is checked before the value. On the first missing field a warning naming it is
        // shown and nothing is added. IsNullOrEmpty lets a key made only of whitespace through.
        if (EditingApiScopeProperty.Key.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Key"].Value!]).ConfigureAwait(false);
            return;
        }

        if (EditingApiScopeProperty.Value.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Value"].Value!]).ConfigureAwait(false);
            return;
        }

        // A key that is already present is not added again and its existing value is kept. A copy
        // of the draft is added and the draft starts blank again, so each add keeps its own entry.
        EditingEntity.Properties.AddIfNotContains(
            propertyDto => propertyDto.Key == EditingApiScopeProperty.Key,
            TakeEditingProperty
        );
    }

    protected virtual void RemoveEditingApiScopeProperty(ApiScopePropertyDto apiScopeProperty)
    {
        // Removes the given property from the list; if it is not there, nothing changes.
        EditingEntity.Properties.Remove(apiScopeProperty);
    }

    protected override Task OnUpdatingEntityAsync()
    {
        // As on create, the owned list replaces the scope's claims entirely. A scope with no owned
        // claims is saved with an empty list.
        EditingEntity.UserClaims = OwnedApiScopesClaimTypes.Select(x => new ApiScopeClaimDto()
        {
            Type = x.Name
        }).ToList();
        return base.OnUpdatingEntityAsync();
    }

    protected virtual void OnSelectedTabChanged(string name)
    {
        // Both modal openers reset this to "info", so each modal opens on its first tab.
        SelectedTab = name;
    }

    protected override ValueTask SetBreadcrumbItemsAsync()
    {
        // Gives the trail Administration, Identity Server, API scopes. The first label comes from
        // the navigation resource and the others from this page's resource.
        BreadcrumbItems.Add(new BreadcrumbItem(NavigationLocalizer["Menu:Administration"]));
        BreadcrumbItems.Add(new BreadcrumbItem(L["Menu:IdentityServer"]));
        BreadcrumbItems.Add(new BreadcrumbItem(L["ApiScopes"]));
        return base.SetBreadcrumbItemsAsync();
    }

    protected override string GetDeleteConfirmationMessage(ApiScopeWithDetailsDto entity)
    {
        // The same warning is shown whichever scope is being deleted.
        return L["ApiScopesDeletionWarningMessage"];
    }

    /// <summary>
    /// Forms the suffix of the change-history permission name checked in SetPermissionsAsync.
    /// </summary>
    protected const string EntityTypeFullName = "Volo.Abp.IdentityServer.ApiScopes.ApiScope";

    protected List<AssignTabPanelItem> AllApiScopesClaimTypes = new List<AssignTabPanelItem>();

    protected List<AssignTabPanelItem> OwnedApiScopesClaimTypes = new List<AssignTabPanelItem>();

    /// <summary>
    /// Draft bound to the property inputs. AddEditingApiScopeProperty reads its Key and Value.
    /// </summary>
    protected ApiScopePropertyDto EditingApiScopeProperty = new ApiScopePropertyDto();

    /// <summary>
    /// Columns are looked up by this page's type each time the property is read.
    /// </summary>
    protected List<TableColumn> ApiScopesManagementTableColumns => TableColumns.Get<ApiScopesManagement>();

    protected string SelectedTab = "info";

    protected bool IsCreateModalOpened { get; set; }

    protected bool IsEditModalOpened { get; set; }

    protected PageToolbar Toolbar { get; } = new PageToolbar();
}
