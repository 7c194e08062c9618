/*
 * Backs the admin page that lists, creates, edits and deletes identity resources, on top of the
 * generic CRUD page base and its identity resource app service. Injected localizers supply
 * breadcrumb and message text, and permission-gated Edit and Delete row actions call the base
 * open-edit and delete flows. Before an update is sent, the owned claim types are copied into the
 * editing entity. Markup is built by hand with RenderTreeBuilder methods that chain: each one
 * opens a component and passes the next method as its ChildContent. For example, CardBody leads to
 * Fields, then Addons, then the search box, and ModalContent leads to Form, then header, body and
 * footer, then Tabs, then Validations.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Blazorise;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.AspNetCore.Components.Web.Extensibility.EntityActions;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.IdentityResource;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.UI.Navigation.Localization.Resource;
using BreadcrumbItem = Volo.Abp.BlazoriseUI.BreadcrumbItem;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class IdentityResourcesManagement : AbpCrudPageBase<IIdentityResourceAppService, IdentityResourceWithDetailsDto, Guid, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
{
    /// <summary>
    /// Injected by Blazor, and read when the breadcrumb's Administration entry is built.
    /// </summary>
    [Inject]
    private IStringLocalizer<AbpUiNavigationResource> NavigationLocalizer
    {
        get { return navigationLocalizer; }
        set { navigationLocalizer = value; }
    }

    [Inject]
    private AbpBlazorMessageLocalizerHelper<AbpIdentityServerResource> MessageLocalizer
    {
        get { return messageLocalizerHelper; }
        set { messageLocalizerHelper = value; }
    }

    /// <summary>
    /// Replaces the entity's UserClaims with one claim per owned claim type, taking the claim's
    /// Type from the item's Name. Owned types "email" and "name" give two claims of those types,
    /// whatever list the entity held before. This runs before the base update, so the service
    /// receives the rebuilt list.
    /// </summary>
    protected override Task OnUpdatingEntityAsync()
    {
        EditingEntity.UserClaims = OwnedIdentityClaimTypes.Select(x => new IdentityResourceClaimDto { Type = x.Name }).ToList();

        return base.OnUpdatingEntityAsync();
    }

    /// <summary>
    /// Adds the items in display order, Administration then IdentityServer then IdentityResources,
    /// and then lets the base finish.
    /// </summary>
    protected override ValueTask SetBreadcrumbItemsAsync()
    {
        BreadcrumbItems.Add(new BreadcrumbItem(NavigationLocalizer["Menu:Administration"].Value));
        BreadcrumbItems.Add(new BreadcrumbItem(L["Menu:IdentityServer"].Value));
        BreadcrumbItems.Add(new BreadcrumbItem(L["IdentityResources"].Value));

        return base.SetBreadcrumbItemsAsync();
    }

    /// <summary>
    /// Registers the row actions under this page's type. Both Visible checks ignore the row and
    /// look only at the page-wide permission flags. Delete asks for confirmation before it calls
    /// DeleteEntityAsync.
    /// </summary>
    protected override ValueTask SetEntityActionsAsync()
    {
        EntityActions.Get<IdentityResourcesManagement>()
            .AddRange(new EntityAction[]
            {
                new()
                {
                    Text = L["Edit"],
                    Visible = _ => HasUpdatePermission,
                    Clicked = async (data) => { await OpenEditModalAsync(data.As<IdentityResourceWithDetailsDto>()); }
                },
                new()
                {
                    Text = L["Delete"],
                    Visible = entity => HasDeletePermission,
                    Clicked = async (data) => await DeleteEntityAsync(data.As<IdentityResourceWithDetailsDto>()),
                    ConfirmationMessage = entity => GetDeleteConfirmationMessage(entity.As<IdentityResourceWithDetailsDto>())
                }
            });

        return base.SetEntityActionsAsync();
    }

    /// <summary>
    /// Ignores the entity and returns the same localized warning for every row.
    /// </summary>
    protected override string GetDeleteConfirmationMessage(
        IdentityResourceWithDetailsDto entity)
    {
        return L["IdentityResourcesDeletionWarningMessage"];
    }

    /// <summary>
    /// Matches on both Key and Value rather than on object identity. So a row with the same key but
    /// a different value is not treated as the one being edited.
    /// </summary>
    private bool IsEditingProperty(IdentityResourcePropertyDto property)
    {
        return EditingIdentityResourceProperty.Key == property.Key && EditingIdentityResourceProperty.Value == property.Value;
    }

    /// <summary>
    /// The current property passes through ObjectMapper before the field is pointed at a fresh
    /// empty DTO. This leaves the property inputs blank for the next entry.
    /// </summary>
    private IdentityResourcePropertyDto CloneEditingPropertyAndReset()
    {
        var property = ObjectMapper.Map<IdentityResourcePropertyDto, IdentityResourcePropertyDto>(EditingIdentityResourceProperty);
        EditingIdentityResourceProperty = new IdentityResourcePropertyDto();
        return property;
    }

    /// <summary>
    /// Compares by Name only, so any owned entry with the same name counts, whatever else differs.
    /// </summary>
    private bool IsOwnedClaimType(AssignTabPanelItem claim)
    {
        return OwnedIdentityClaimTypes.Any(ownedClaim => ownedClaim.Name == claim.Name);
    }

    /// <summary>
    /// Sequence numbers passed to the builder must stay constant for each call site, because
    /// Blazor's diffing matches frames across renders by them.
    /// </summary>
    private void BuildCardBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardBody>(7);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)BuildCardBodyContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// The EditContext is not used; every call returns the same BuildFields fragment.
    /// </summary>
    private RenderFragment BuildFieldsFragment(EditContext context)
    {
        return BuildFields;
    }

    private void BuildFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Fields>(13);
        builder.AddComponentParameter(14, "Horizontal", true);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)BuildAddons);
        builder.CloseComponent();
    }

    private void BuildAddons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Addons>(16);
        builder.AddAttribute(17, "ChildContent", (RenderFragment)BuildAddonsContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Two addons share one group. The Body addon holds the search box and the End addon holds the
    /// search button.
    /// </summary>
    private void BuildAddonsContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Addon>(18);
        builder.AddComponentParameter(19, "AddonType", AddonType.Body);
        builder.AddAttribute(20, "ChildContent", (RenderFragment)BuildSearchBox);
        builder.CloseComponent();

        builder.OpenComponent<Addon>(28);
        builder.AddComponentParameter(29, "AddonType", AddonType.End);
        builder.AddAttribute(30, "ChildContent", (RenderFragment)BuildSearchButton);
        builder.CloseComponent();
    }

    /// <summary>
    /// Binds the box two ways: Text reads GetListInput.Filter, TextChanged writes it through
    /// SetFilter, and TextExpression identifies the bound field.
    /// </summary>
    private void BuildSearchBox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TextEdit>(21);
        builder.AddComponentParameter(22, "Placeholder", L["Search"].Value);
        builder.AddComponentParameter(23, "Autofocus", true);
        builder.AddComponentParameter(24, "Text", GetListInput.Filter);
        builder.AddComponentParameter(25, "TextChanged", EventCallback.Factory.Create<string>(this, SetFilter));
        builder.AddComponentParameter(26, "TextExpression", (Expression<Func<string>>)(() => GetListInput.Filter));
        builder.CloseComponent();
    }

    /// <summary>
    /// Only stores the text; nothing here reloads the list.
    /// </summary>
    private void SetFilter(string filter)
    {
        GetListInput.Filter = filter;
    }

    /// <summary>
    /// Renders nothing while the modal is closed, so the form and its validations exist only while
    /// it is open.
    /// </summary>
    private void BuildCreateModal(RenderTreeBuilder builder)
    {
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

    /// <summary>
    /// Header, body and footer are rendered in that order inside the create form.
    /// </summary>
    private void BuildCreateModalContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ModalHeader>(58);
        builder.AddAttribute(59, "ChildContent", (RenderFragment)BuildCreateModalHeader);
        builder.CloseComponent();

        builder.OpenComponent<ModalBody>(67);
        builder.AddAttribute(68, "ChildContent", (RenderFragment)BuildCreateModalBody);
        builder.CloseComponent();

        builder.OpenComponent<ModalFooter>(192);
        builder.AddAttribute(193, "ChildContent", (RenderFragment)BuildCreateModalFooter);
        builder.CloseComponent();
    }

    private void BuildCreateButtonText(RenderTreeBuilder builder)
    {
        builder.AddContent(62, L["Create"].Value);
    }

    /// <summary>
    /// The selected tab is bound two ways through SelectedTab and OnSelectedTabChanged. LazyReload
    /// means only the selected tab's content is rendered.
    /// </summary>
    private void BuildCreateModalBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Tabs>(69);
        builder.AddComponentParameter(70, "SelectedTab", SelectedTab);
        builder.AddComponentParameter(71, "SelectedTabChanged", EventCallback.Factory.Create<string>(this, OnSelectedTabChanged));
        builder.AddComponentParameter(72, "Mode", TabsMode.LazyReload);
        builder.AddAttribute(73, "Items", (RenderFragment)BuildTabItems);
        builder.AddAttribute(83, "Content", (RenderFragment)BuildCreateTabsContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// The names "info" and "claims" are the values SelectedTab takes, so panels and selection
    /// logic must use the same strings.
    /// </summary>
    private void BuildTabItems(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Tab>(74);
        builder.AddComponentParameter(75, "Name", "info");
        builder.AddAttribute(76, "ChildContent", (RenderFragment)BuildInfoTabText);
        builder.CloseComponent();

        builder.OpenComponent<Tab>(79);
        builder.AddComponentParameter(80, "Name", "claims");
        builder.AddAttribute(81, "ChildContent", (RenderFragment)BuildClaimsTabText);
        builder.CloseComponent();
    }

    private void BuildInfoTabText(RenderTreeBuilder builder)
    {
        builder.AddContent(77, L["Info"].Value);
    }

    private void BuildClaimsTabText(RenderTreeBuilder builder)
    {
        builder.AddContent(82, L["Claims"].Value);
    }

    /// <summary>
    /// Validates NewEntity, but not on load, so an empty form is not flagged as invalid when it
    /// opens. The component reference is handed to SetCreateValidationsRef, which gives the page
    /// access to this Validations instance.
    /// </summary>
    private void BuildCreateTabsContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Validations>(84);
        builder.AddComponentParameter(85, "Model", NewEntity);
        builder.AddComponentParameter(86, "ValidateOnLoad", false);
        builder.AddAttribute(87, "ChildContent", (RenderFragment)BuildTabPanels);
        builder.AddComponentReferenceCapture(190, SetCreateValidationsRef);
        builder.CloseComponent();
    }
}
