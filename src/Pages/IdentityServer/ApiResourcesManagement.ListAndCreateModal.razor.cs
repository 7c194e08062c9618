/*
 * Drives a management page for API resources on top of a generic CRUD page base. Before an update
 * is sent, state from the separate editors (owned claim types, scope names and the
 * discovery-document flag) is copied onto the entity being edited. Row actions for editing and
 * deleting are shown according to permission flags, and the page also sets up table columns and
 * breadcrumbs. The search filter and the create modal, with its info and claims tabs, are built by
 * hand as render-tree fragments. Helpers for the secret and property editors compare entries by
 * value and reset an editor while returning what it held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazorise;
using Volo.Abp.AspNetCore.Components.Web.Theming.PageToolbars;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.IdentityServer.ApiResource;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.AspNetCore.Components.Web.Extensibility.EntityActions;
using Volo.Abp.AspNetCore.Components.Web.Extensibility.TableColumns;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.AspNetCore.Components.Messages;
using Volo.Abp.IdentityServer.Localization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.UI.Navigation.Localization.Resource;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;


namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiResourcesManagement : AbpCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
{
    /// <summary>
    /// Injection goes through this property's setter, which stores the localizer in the
    /// navigationLocalizer field; the getter reads it back.
    /// </summary>
    [Inject]
    private IStringLocalizer<AbpUiNavigationResource> NavigationLocalizer
    {
        get => navigationLocalizer;
        set => navigationLocalizer = value;
    }

    /// <summary>
    /// Same pattern as above: the injected helper is kept in the messageLocalizer field.
    /// </summary>
    [Inject]
    private AbpBlazorMessageLocalizerHelper<AbpIdentityServerResource> MessageLocalizer
    {
        get => messageLocalizer;
        set => messageLocalizer = value;
    }

    protected override Task OnUpdatingEntityAsync()
    {
        // The owned claim types are sent. The list is rebuilt from scratch, so a type moved back to
        // the available side is dropped from the resource rather than kept from the loaded entity.
        EditingEntity.UserClaims = OwnedApiResourceClaimTypes.Select(x => new ApiResourceClaimDto { Type = x.Name }).ToList();
        // Each scope name becomes a new scope DTO, so the sent list matches EditingScopes exactly,
        // including its order and any duplicates.
        EditingEntity.Scopes = EditingScopes.Select(x => new ApiResourceScopeDto { Scope = x }).ToList();
        EditingEntity.ShowInDiscoveryDocument = EditingApiResourceShowInDiscoveryDocument;

        // The base update runs after the assignments so the request carries the edited claims,
        // scopes and flag rather than the values loaded with the entity.
        return base.OnUpdatingEntityAsync();
    }

    protected virtual void OnSelectedTabChanged(string name)
    {
        // SelectedTab is the value passed back into the Tabs component, so this keeps the two-way
        // binding in step.
        SelectedTab = name;
    }

    private bool HasOwnedClaimType(AssignTabPanelItem claimType)
    {
        // Ownership is decided by Name alone, so an available item counts as owned when any owned
        // entry has the same name.
        return OwnedApiResourceClaimTypes.Any(x => x.Name == claimType.Name);
    }

    private bool IsSameSecret(ApiResourceSecretDto secret)
    {
        // Only Type and Value are compared; two secrets that differ in other members still match.
        return secret.Type == EditingApiResourceSecret.Type && secret.Value == EditingApiResourceSecret.Value;
    }

    private ApiResourceSecretDto ResetSecretEditor()
    {
        // The editor's current values are mapped into the returned object before the editor field
        // is replaced below.
        var secret = ObjectMapper.Map<ApiResourceSecretDto, ApiResourceSecretDto>(EditingApiResourceSecret);
        // The new editor's Type defaults to the first secret-type item; First throws if that list
        // is empty.
        EditingApiResourceSecret = new ApiResourceSecretDto { Type = SelectSecretTypeItems.First().Value };
        return secret;
    }

    private bool IsSameProperty(ApiResourcePropertyDto property)
    {
        return EditingApiResourceProperty.Key == property.Key && EditingApiResourceProperty.Value == property.Value;
    }

    private ApiResourcePropertyDto ResetPropertyEditor()
    {
        var property = ObjectMapper.Map<ApiResourcePropertyDto, ApiResourcePropertyDto>(EditingApiResourceProperty);
        // Unlike the secret editor, the property editor starts with no default values.
        EditingApiResourceProperty = new ApiResourcePropertyDto();
        return property;
    }

    protected override ValueTask SetBreadcrumbItemsAsync()
    {
        // Breadcrumbs read Administration, then Identity Server, then API resources; only the
        // first comes from the navigation resource.
        BreadcrumbItems.Add(new(NavigationLocalizer["Menu:Administration"]));
        BreadcrumbItems.Add(new(L["Menu:IdentityServer"]));
        BreadcrumbItems.Add(new(L["ApiResources"]));
        return ValueTask.CompletedTask;
    }

    protected override string GetDeleteConfirmationMessage(ApiResourceWithDetailsDto entity)
    {
        // The entity is ignored, so every row gets the same warning text.
        return L["ApiResourcesDeletionWarningMessage"];
    }

    protected override ValueTask SetEntityActionsAsync()
    {
        // Actions are registered under this page type's key, and Visible is checked per row
        // against the current permission flags.
        EntityActions
            .Get<ApiResourcesManagement>()
            .AddRange(new EntityAction[]
            {
                new EntityAction
                {
                    Text = L["Edit"],
                    Visible = _ => HasUpdatePermission,
                    Clicked = async (data) =>
                    {
                        // The row data is cast to the details DTO before the edit modal opens with
                        // it.
                        await OpenEditModalAsync(data.As<ApiResourceWithDetailsDto>());
                    }
                },
                new EntityAction
                {
                    Text = L["Delete"],
                    Visible = _ => HasDeletePermission,
                    Clicked = async (data) => await DeleteEntityAsync(data.As<ApiResourceWithDetailsDto>()),
                    ConfirmationMessage = (data) => GetDeleteConfirmationMessage(data.As<ApiResourceWithDetailsDto>())
                }
            });

        // The base call comes after the actions are added.
        return base.SetEntityActionsAsync();
    }

    protected async override ValueTask SetTableColumnsAsync()
    {
        // Using nameof for Data keeps the column tied to the DTO property if it is renamed.
        ApiResourcesManagementTableColumns.Add(new TableColumn { Title = L["DisplayName"], Data = nameof(ApiResourceWithDetailsDto.DisplayName) });
        ApiResourcesManagementTableColumns.Add(new TableColumn { Title = L["Description"], Data = nameof(ApiResourceWithDetailsDto.Description) });

        // These columns are added before the base call, so they come ahead of anything the base
        // adds to the list.
        await base.SetTableColumnsAsync();
    }

    private void BuildCardBody(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals, so Blazor's diff can match frames between renders.
        // They must stay stable for each position in the code.
        builder.OpenComponent<CardBody>(7);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)BuildCardBodyContent);
        builder.CloseComponent();
    }

    private RenderFragment BuildFilterFieldsFragment(EditContext context)
    {
        // The edit context is not read, and the same horizontal field builder is returned for any
        // context.
        return BuildHorizontalField;
    }

    private void BuildHorizontalField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Fields>(13);
        builder.AddComponentParameter(14, "Horizontal", true);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)BuildAddons);
        builder.CloseComponent();
    }

    private void BuildAddons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Addons>(16);
        builder.AddAttribute(17, "ChildContent", (RenderFragment)BuildAddonPair);
        builder.CloseComponent();
    }

    private void BuildAddonPair(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Addon>(18);
        builder.AddComponentParameter(19, "AddonType", AddonType.Start);
        builder.AddAttribute(20, "ChildContent", (RenderFragment)BuildSearchTextEdit);
        builder.CloseComponent();
        // This whitespace markup only separates the two addons in the output.
        builder.AddMarkupContent(27, "\r\n                    ");
        builder.OpenComponent<Addon>(28);
        builder.AddComponentParameter(29, "AddonType", AddonType.End);
        builder.AddAttribute(30, "ChildContent", (RenderFragment)BuildSearchButtonAddon);
        builder.CloseComponent();
    }

    private void BuildSearchTextEdit(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TextEdit>(21);
        builder.AddComponentParameter(22, "Placeholder", (string)L["Search"]);
        builder.AddComponentParameter(23, "Autofocus", true);
        // Text shows GetListInput.Filter, and TextChanged writes edits back through SetFilter,
        // which forms a two-way binding.
        builder.AddComponentParameter(24, "Text", GetListInput.Filter);
        builder.AddComponentParameter(25, "TextChanged", EventCallback.Factory.Create<string>(this, SetFilter));
        // The expression identifies the bound field for form validation.
        builder.AddComponentParameter(26, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => GetListInput.Filter));
        builder.CloseComponent();
    }

    private void SetFilter(string filter)
    {
        // Only the filter value is stored, and no list reload is started here.
        GetListInput.Filter = filter;
    }

    private void BuildCreateModal(RenderTreeBuilder builder)
    {
        // Nothing is rendered while the create modal is closed, so its form and tabs exist only
        // while it is open.
        if (IsCreateModalOpened)
        {
            builder.OpenComponent<ModalContent>(50);
            builder.AddComponentParameter(51, "Centered", true);
            builder.AddComponentParameter(52, "Size", ModalSize.Large);
            builder.AddAttribute(53, "ChildContent", (RenderFragment)BuildCreateForm);
            builder.CloseComponent();
        }
    }

    private void BuildCreateForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Form>(54);
        builder.AddComponentParameter(55, "Class", "form-with-card");
        builder.AddComponentParameter(56, "id", "CreateForm");
        builder.AddAttribute(57, "ChildContent", (RenderFragment)BuildCreateModalContent);
        builder.CloseComponent();
    }

    private void BuildCreateModalContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ModalHeader>(58);
        builder.AddAttribute(59, "ChildContent", (RenderFragment)BuildCreateModalHeader);
        builder.CloseComponent();
        // Literal whitespace between header, body and footer affects only markup layout.
        builder.AddMarkupContent(66, "\r\n                    ");
        builder.OpenComponent<ModalBody>(67);
        builder.AddAttribute(68, "ChildContent", (RenderFragment)BuildTabs);
        builder.CloseComponent();
        builder.AddMarkupContent(180, "\r\n                    ");
        builder.OpenComponent<ModalFooter>(181);
        builder.AddAttribute(182, "ChildContent", (RenderFragment)BuildCreateModalFooter);
        builder.CloseComponent();
    }

    private void BuildCreateTitle(RenderTreeBuilder builder)
    {
        // The localized "Create" text is added as plain content.
        builder.AddContent(62, L["Create"].Value);
    }

    private void BuildTabs(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Tabs>(69);
        // SelectedTab and the OnSelectedTabChanged callback make the active tab a two-way bound
        // value.
        builder.AddComponentParameter(70, "SelectedTab", SelectedTab);
        builder.AddComponentParameter(71, "SelectedTabChanged", EventCallback.Factory.Create<string>(this, OnSelectedTabChanged));
        // With LazyReload, Blazorise renders only the active tab's content and rebuilds it on each
        // switch.
        builder.AddComponentParameter(72, "Mode", TabsMode.LazyReload);
        builder.AddAttribute(73, "Items", (RenderFragment)BuildTabItems);
        builder.AddAttribute(83, "Content", (RenderFragment)RenderCreateForm);
        builder.CloseComponent();
    }

    private void BuildTabItems(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Tab>(74);
        // "info" and "claims" are the values that SelectedTab holds, so any code that selects a
        // tab has to use these exact strings.
        builder.AddComponentParameter(75, "Name", "info");
        builder.AddAttribute(76, "ChildContent", (RenderFragment)BuildInfoTabLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(78, "\r\n                                ");
        builder.OpenComponent<Tab>(79);
        builder.AddComponentParameter(80, "Name", "claims");
        builder.AddAttribute(81, "ChildContent", (RenderFragment)BuildClaimsTabLabel);
        builder.CloseComponent();
    }

    private void BuildInfoTabLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(77, L["Info"].Value);
    }

    private void BuildClaimsTabLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(82, L["Claims"].Value);
    }
}
