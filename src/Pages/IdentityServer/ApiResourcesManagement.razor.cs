/*
 * Provides an admin page for creating, editing and deleting API resources, built on ABP's generic
 * CRUD page and guarded by the API resource permissions. On start it loads every claim type and
 * every API scope so the modals can offer them as choices. Claim types are held as two lists: the
 * full available set and the set owned by the resource being edited, which becomes the DTO's user
 * claims on create. The edit path reloads the entity from the service, rebuilds those lists and
 * the scope names, and resets the secret and property input rows. Add and remove handlers for
 * secrets and properties change only the in-memory EditingEntity collections. Open-state flags for
 * both modals are set on open and cleared on close or after a successful save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Volo.Abp.AspNetCore.Components.Messages;
using Microsoft.Extensions.Localization;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.AspNetCore.Components.Web.Extensibility.TableColumns;
using Volo.Abp.AspNetCore.Components.Web.Theming.PageToolbars;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.IdentityServer.ApiResource;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.IdentityServer.ApiScope;
using Volo.Abp.IdentityServer.ApiScope.Dtos;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.ClaimType;
using Volo.Abp.IdentityServer.ClaimType.Dtos;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.UI.Navigation.Localization.Resource;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize(IdentityServerPermissions.ApiResource.Default)]
public partial class ApiResourcesManagement : AbpCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
{
    /// <summary>
    /// Tab shown first; both modal openers pass "info" to OnSelectedTabChanged so each opening
    /// starts on this tab.
    /// </summary>
    protected string SelectedTab = "info";

    [Inject]
    protected IIdentityServerClaimTypeAppService ClaimTypeAppService { get; set; } = default!;

    [Inject]
    protected IApiScopeAppService ApiScopeAppService { get; set; } = default!;

    [Inject]
    protected IUiMessageService UiMessageService { get; set; } = default!;

    /// <summary>
    /// Claim types offered for assignment; the edit path reloads it and then removes the ones
    /// already owned.
    /// </summary>
    protected List<AssignTabPanelItem> AllApiResourceClaimTypes;
    protected List<AssignTabPanelItem> OwnedApiResourceClaimTypes;
    /// <summary>
    /// Scope choices: each entry's name is the scope's display name and its value is the scope's
    /// Name.
    /// </summary>
    protected List<NameValue> SelectScopeItems = new();
    protected ApiResourcePropertyDto EditingApiResourceProperty;
    protected ApiResourceSecretDto EditingApiResourceSecret;
    /// <summary>
    /// Secret types offered in the secret editor. The value "SharedSecret" matches the type that
    /// new secret rows default to.
    /// </summary>
    protected List<NameValue> SelectSecretTypeItems;

    protected IReadOnlyList<string> EditingScopes;

    protected string EditingApiResourceName;

    protected bool EditingApiResourceShowInDiscoveryDocument;

    private IStringLocalizer<AbpUiNavigationResource> navigationLocalizer;

    private AbpBlazorMessageLocalizerHelper<AbpIdentityServerResource> messageLocalizer;

    protected PageToolbar Toolbar { get; } = new();

    /// <summary>
    /// Columns come from the TableColumns registry, keyed by this page's type.
    /// </summary>
    protected List<TableColumn> ApiResourcesManagementTableColumns => TableColumns.Get<ApiResourcesManagement>();

    protected bool IsCreateModalOpened { get; set; }

    protected bool IsEditModalOpened { get; set; }

    public ApiResourcesManagement()
    {
        // Sets localization, object mapping and the per-action permission names that the base CRUD
        // page checks.
        LocalizationResource = typeof(AbpIdentityServerResource);
        ObjectMapperContext = typeof(AbpIdentityServerBlazorModule);

        CreatePolicyName = IdentityServerPermissions.ApiResource.Create;
        UpdatePolicyName = IdentityServerPermissions.ApiResource.Update;
        DeletePolicyName = IdentityServerPermissions.ApiResource.Delete;

        SelectSecretTypeItems = new List<NameValue>()
        {
            new("Shared Secret", "SharedSecret"),
            new("X509 Thumbprint", "X509Thumbprint")
        };
        AllApiResourceClaimTypes = new List<AssignTabPanelItem>();
        OwnedApiResourceClaimTypes = new List<AssignTabPanelItem>();
        EditingApiResourceProperty = new ApiResourcePropertyDto();
        EditingApiResourceSecret = new ApiResourceSecretDto
        {
            Type = "SharedSecret"
        };
        EditingScopes = new List<string>();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        await GetAllIdentityClaimTypes();

        // Scopes are fetched once here, not on each modal open, so scopes added later appear only
        // after the page is reloaded.
        var items = await ApiScopeAppService.GetAllListAsync();
        SelectScopeItems = items.Select(x => new NameValue(x.DisplayName, x.Name)).ToList();
    }

    protected virtual async Task GetAllIdentityClaimTypes()
    {
        var claimTypesResult = await ClaimTypeAppService.GetListAsync();
        // Replaces the list with a new one each call, so earlier removals of owned claim types do
        // not carry over between modal openings.
        AllApiResourceClaimTypes = claimTypesResult.Select(x => new AssignTabPanelItem(x.Name, x.Name)).ToList();
    }

    protected override async Task OpenCreateModalAsync()
    {
        IsCreateModalOpened = true;
        OnSelectedTabChanged("info");
        // A new resource owns no claim types yet, so the full reloaded list stays available.
        OwnedApiResourceClaimTypes.Clear();
        await GetAllIdentityClaimTypes();
        await base.OpenCreateModalAsync();
    }

    protected override async Task OnCreatedEntityAsync()
    {
        await base.OnCreatedEntityAsync();
        // Runs after the base handler finishes; if that throws, the flag stays set.
        IsCreateModalOpened = false;
    }

    protected override Task CloseCreateModalAsync()
    {
        IsCreateModalOpened = false;

        return base.CloseCreateModalAsync();
    }

    protected override Task OnCreatingEntityAsync()
    {
        // Overwrites any user claims already on NewEntity, using only the claim type names the
        // user assigned in the modal.
        NewEntity.UserClaims = OwnedApiResourceClaimTypes.Select(x => new ApiResourceClaimDto { Type = x.Name })
            .ToList();

        return base.OnCreatingEntityAsync();
    }

    protected override async Task OpenEditModalAsync(ApiResourceWithDetailsDto entity)
    {
        IsEditModalOpened = true;
        OnSelectedTabChanged("info");
        await GetAllIdentityClaimTypes();
        // Resets the secret and property input rows so text typed for another resource does not
        // carry over. Each new secret defaults to the "SharedSecret" type.
        EditingApiResourceProperty = new ApiResourcePropertyDto();
        EditingApiResourceSecret = new ApiResourceSecretDto
        {
            Type = "SharedSecret"
        };
        EditingApiResourceName = entity.Name;
        EditingApiResourceShowInDiscoveryDocument = entity.ShowInDiscoveryDocument;

        EditValidationsRef?.ClearAll();
        await CheckUpdatePolicyAsync();

        // Fetches the resource again by Id rather than using the grid row, so the form shows the
        // stored details.
        var entityDto = await AppService.GetAsync(entity.Id);

        EditingEntityId = entity.Id;
        EditingEntity = MapToEditingEntity(entityDto);
        // Rebuilds the owned list from the fetched entity; name and value are both the claim type.
        OwnedApiResourceClaimTypes = EditingEntity.UserClaims.Select(x => new AssignTabPanelItem(x.Type, x.Type))
            .ToList();
        // Runs on the list just reloaded above and after the owned list is rebuilt. Example: with
        // available types A, B, C and owned B, the available list shrinks to A and C.
        AllApiResourceClaimTypes.RemoveAll(HasOwnedClaimType);
        EditingScopes = EditingEntity.Scopes.Select(x => x.Scope).ToList();
        // Re-renders with the new editing data before the modal is shown, so it does not open with
        // the previous resource's values.
        await InvokeAsync(StateHasChanged);
        await EditModal.Show();
    }

    protected override async Task OnUpdatedEntityAsync()
    {
        await base.OnUpdatedEntityAsync();
        IsEditModalOpened = false;
    }

    protected override Task CloseEditModalAsync()
    {
        IsEditModalOpened = false;

        return base.CloseEditModalAsync();
    }

    protected virtual async Task AddEditingSecret()
    {
        // Type defaults to "SharedSecret" but can be cleared in the editor; when it is empty, a
        // localized warning names the missing field and nothing is added.
        if (EditingApiResourceSecret.Type.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Type"].Value]);
            return;
        }

        if (EditingApiResourceSecret.Value.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Value"].Value]);
            return;
        }

        // Under ABP's AddIfNotContains, the item from ResetSecretEditor is added only when no
        // existing secret matches IsSameSecret, so duplicates are skipped.
        EditingEntity.Secrets.AddIfNotContains(IsSameSecret, ResetSecretEditor);
    }

    protected virtual void RemoveEditingSecret(ApiResourceSecretDto secret)
    {
        // Changes only the in-memory list; the removal is saved only when the edit form is
        // submitted.
        EditingEntity.Secrets.Remove(secret);
    }

    protected virtual async Task AddEditingApiResourceProperty()
    {
        // Both key and value must be non-empty; the first empty one triggers a warning and the
        // method returns without changing the list.
        if (EditingApiResourceProperty.Key.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Key"].Value]);
            return;
        }

        if (EditingApiResourceProperty.Value.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Value"].Value]);
            return;
        }

        // Adds the item from ResetPropertyEditor only if no existing property matches
        // IsSameProperty.
        EditingEntity.Properties.AddIfNotContains(IsSameProperty, ResetPropertyEditor);
    }

    protected virtual void RemoveEditingApiResourceProperty(ApiResourcePropertyDto apiResourceProperty)
    {
        EditingEntity.Properties.Remove(apiResourceProperty);
    }
}
