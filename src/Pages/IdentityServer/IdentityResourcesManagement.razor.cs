/*
 * Drives a Blazor page for listing, creating and editing identity resources on top of the ABP CRUD
 * page base. Claim type names come from the claim type service and fill AllIdentityClaimTypes,
 * while OwnedIdentityClaimTypes holds the ones chosen for the current resource. Opening the create
 * modal clears the owned list. Opening the edit modal fills the owned list from the fetched
 * resource and removes those entries from the full list. On create, the owned entries become the
 * new resource's user claims. Key/value properties are added and removed only on the entity being
 * edited.
 */
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.AspNetCore.Components.Messages;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.AspNetCore.Components.Web.Extensibility.TableColumns;
using Volo.Abp.AspNetCore.Components.Web.Theming.PageToolbars;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.ClaimType;
using Volo.Abp.IdentityServer.ClaimType.Dtos;
using Volo.Abp.IdentityServer.IdentityResource;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.UI.Navigation.Localization.Resource;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

[Route("/identityserver/identity-resources")]
[Authorize(IdentityServerPermissions.IdentityResource.Default)]
public partial class IdentityResourcesManagement : AbpCrudPageBase<IIdentityResourceAppService, IdentityResourceWithDetailsDto, Guid, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
{
    [Inject]
    protected IIdentityServerClaimTypeAppService ClaimTypeAppService { get; set; }

    [Inject]
    protected IUiMessageService UiMessageService { get; set; }

    /// <summary>
    /// Items use the claim type name as both values. The list is reloaded on init and each time a
    /// modal opens, so edit-mode pruning never carries over.
    /// </summary>
    protected List<AssignTabPanelItem> AllIdentityClaimTypes;

    protected List<AssignTabPanelItem> OwnedIdentityClaimTypes;

    /// <summary>
    /// Reset to "info" every time either modal opens.
    /// </summary>
    protected string SelectedTab;

    /// <summary>
    /// Holds the key/value typed into the edit form until it is validated and added.
    /// </summary>
    protected IdentityResourcePropertyDto EditingIdentityResourceProperty;

    private IStringLocalizer<AbpUiNavigationResource> navigationLocalizer;

    private AbpBlazorMessageLocalizerHelper<AbpIdentityServerResource> messageLocalizerHelper;

    private readonly PageToolbar pageToolbar = new PageToolbar();

    protected PageToolbar Toolbar => pageToolbar;

    protected List<TableColumn> IdentityResourceManagementTableColumns => TableColumns.Get<IdentityResourcesManagement>();

    protected bool IsCreateModalOpened { get; set; } = false;

    protected bool IsEditModalOpened { get; set; } = false;

    public IdentityResourcesManagement()
    {
        SelectedTab = "info";
        LocalizationResource = typeof(AbpIdentityServerResource);
        ObjectMapperContext = typeof(AbpIdentityServerBlazorModule);
        CreatePolicyName = IdentityServerPermissions.IdentityResource.Create;
        UpdatePolicyName = IdentityServerPermissions.IdentityResource.Update;
        DeletePolicyName = IdentityServerPermissions.IdentityResource.Delete;

        AllIdentityClaimTypes = new List<AssignTabPanelItem>();
        OwnedIdentityClaimTypes = new List<AssignTabPanelItem>();
        EditingIdentityResourceProperty = new IdentityResourcePropertyDto();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        await GetAllIdentityClaimTypes();
    }

    protected virtual async Task GetAllIdentityClaimTypes()
    {
        var claimTypes = await ClaimTypeAppService.GetListAsync();
        // Name is passed for both constructor arguments, matching how owned items are built from
        // claim types in the edit modal.
        AllIdentityClaimTypes = claimTypes.Select(x => new AssignTabPanelItem(x.Name, x.Name)).ToList();
    }

    protected override async Task OpenCreateModalAsync()
    {
        IsCreateModalOpened = true;
        OnSelectedTabChanged("info");
        // Clearing drops selections left over from an earlier create or edit.
        OwnedIdentityClaimTypes.Clear();
        // Reloading restores entries that an earlier edit modal removed from
        // AllIdentityClaimTypes.
        await GetAllIdentityClaimTypes();
        await base.OpenCreateModalAsync();
        // These defaults are set after the base call, so they land on the NewEntity the modal
        // shows.
        NewEntity.Enabled = true;
        NewEntity.ShowInDiscoveryDocument = true;
    }

    protected override Task CloseCreateModalAsync()
    {
        IsCreateModalOpened = false;
        return base.CloseCreateModalAsync();
    }

    protected override async Task OnCreatedEntityAsync()
    {
        await base.OnCreatedEntityAsync();
        IsCreateModalOpened = false;
    }

    protected override Task OnCreatingEntityAsync()
    {
        // Each owned item becomes one claim keyed by its Name; for example, owned items "email"
        // and "name" yield two UserClaims.
        NewEntity.UserClaims = OwnedIdentityClaimTypes.Select(x => new IdentityResourceClaimDto
        {
            Type = x.Name
        }).ToList();

        // New resources are always sent with no properties; properties can only be added through
        // the edit modal.
        NewEntity.Properties = new List<IdentityResourcePropertyDto>();

        return base.OnCreatingEntityAsync();
    }

    protected virtual void OnSelectedTabChanged(string name)
    {
        SelectedTab = name;
    }

    protected virtual async Task CreateStandardResources()
    {
        // If the user declines, nothing is created and the grid is left unchanged.
        if (await Message.Confirm(L["CreateStandardIdentityResourcesWarningMessage"]))
        {
            await AppService.CreateStandardResourcesAsync();
            // Refreshes the grid so the newly created standard resources appear.
            await GetEntitiesAsync();
            await Notify.Success(L["CreatedStandardIdentityResourcesSuccessfully"]);
        }
    }

    protected virtual async Task AddEditingIdentityResourceProperty()
    {
        // Either empty field shows a warning and returns before anything is added.
        if (EditingIdentityResourceProperty.Key.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Key"].Value]);
            return;
        }

        if (EditingIdentityResourceProperty.Value.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Value"].Value]);
            return;
        }

        // The ABP AddIfNotContains extension calls the factory and appends the result only when no
        // existing property matches the predicate.
        EditingEntity.Properties.AddIfNotContains(IsEditingProperty, CloneEditingPropertyAndReset);
    }
    protected virtual void RemoveEditingIdentityResourceProperty(IdentityResourcePropertyDto identityResourceProperty)
    {
        // List.Remove drops the first equal element and does nothing when no element matches.
        EditingEntity.Properties.Remove(identityResourceProperty);
    }

    protected override async Task OpenEditModalAsync(IdentityResourceWithDetailsDto entity)
    {
        IsEditModalOpened = true;
        OnSelectedTabChanged("info");
        // Reloads the full list before it is pruned below.
        await GetAllIdentityClaimTypes();
        EditingIdentityResourceProperty = new IdentityResourcePropertyDto();

        // Clears validation messages left over from a previous edit.
        EditValidationsRef?.ClearAll();

        // The permission check runs before the resource is fetched.
        await CheckUpdatePolicyAsync();

        // Fresh details are fetched rather than reusing the grid row.
        var entityDto = await AppService.GetAsync(entity.Id);

        EditingEntityId = entity.Id;

        EditingEntity = MapToEditingEntity(entityDto);

        OwnedIdentityClaimTypes = EditingEntity.UserClaims.Select(x => new AssignTabPanelItem(x.Type, x.Type)).ToList();

        // Removing owned types keeps each claim type in exactly one of the two lists.
        AllIdentityClaimTypes.RemoveAll(IsOwnedClaimType);

        // State is refreshed before the modal is shown, so it renders the newly loaded data.
        await InvokeAsync(StateHasChanged);
        await EditModal.Show();
    }

    protected override async Task OnUpdatedEntityAsync()
    {
        await base.OnUpdatedEntityAsync();
        // The flag is cleared only after the base update handling has completed.
        IsEditModalOpened = false;
    }

    protected override Task CloseEditModalAsync()
    {
        IsEditModalOpened = false;
        return base.CloseEditModalAsync();
    }
}
