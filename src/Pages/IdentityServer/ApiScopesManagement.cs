/*
 * An admin page for API scopes, built on a generic CRUD page base that is typed with the scope app
 * service, its DTOs and a Guid key. The page registers edit and delete row actions gated by
 * permission flags and defines grid columns whose first column shows those same actions. It builds
 * the render trees for the search box and the create modal by hand. The create modal has an "info"
 * tab that renders the new-entity form inside validations and a "claims" tab where claim types
 * move between an owned list and an available list. Small helpers match claims and handle the
 * property row being edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.AspNetCore.Components.Web.Extensibility.EntityActions;
using Volo.Abp.AspNetCore.Components.Web.Extensibility.TableColumns;
using Volo.Abp.AspNetCore.Components.Web.Theming.PageToolbars;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.UI.Navigation.Localization.Resource;
using Volo.Abp.ObjectExtending;
using Volo.Abp.IdentityServer.ApiScope;
using Volo.Abp.IdentityServer.ApiScope.Dtos;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class ApiScopesManagement : AbpCrudPageBase<
        IApiScopeAppService,
        ApiScopeWithDetailsDto,
        System.Guid,
        GetApiScopeListInput,
        CreateApiScopeDto,
        UpdateApiScopeDto>
    {
        /// <summary>
        /// Backing field for the injected NavigationLocalizer. It is null until the framework
        /// assigns the property after construction.
        /// </summary>
        private IStringLocalizer<AbpUiNavigationResource> navigationLocalizer;

        private AbpBlazorMessageLocalizerHelper<AbpIdentityServerResource> messageLocalizerHelper;

        [Inject]
        private IStringLocalizer<AbpUiNavigationResource> NavigationLocalizer
        {
            get { return navigationLocalizer; }
            set { navigationLocalizer = value; }
        }

        /// <summary>
        /// Blazor sets [Inject] properties through their setters, and private ones too, before
        /// lifecycle methods run, so the backing fields are filled by the time rendering starts.
        /// </summary>
        [Inject]
        private AbpBlazorMessageLocalizerHelper<AbpIdentityServerResource> MessageLocalizer
        {
            get { return messageLocalizerHelper; }
            set { messageLocalizerHelper = value; }
        }

        /// <summary>
        /// Matching is on Name alone with C# string equality, which is ordinal and case-sensitive,
        /// so "Email" and "email" count as different claims.
        /// </summary>
        private bool IsOwnedClaimType(AssignTabPanelItem x)
        {
            // A claim counts as owned when an owned entry has the same name; an empty owned list
            // always gives false.
            return OwnedApiScopesClaimTypes.Any(ic => ic.Name == x.Name);
        }

        /// <summary>
        /// Both Key and Value must match for an entry to count as already present. A property with
        /// the same key but a different value is reported as not existing, and two null keys
        /// compare equal.
        /// </summary>
        private bool IsEditedApiScopePropertyExisted(ApiScopePropertyDto x)
        {
            return EditingApiScopeProperty.Key == x.Key && EditingApiScopeProperty.Value == x.Value;
        }

        /// <summary>
        /// The mapping must run before the reset, or the returned item would come from the empty
        /// instance. After the swap, later edits in the form go to the new empty object and not to
        /// the one returned, so the next entry starts blank.
        /// </summary>
        private ApiScopePropertyDto TakeEditingProperty()
        {
            var item = ObjectMapper.Map<ApiScopePropertyDto, ApiScopePropertyDto>(EditingApiScopeProperty);

            EditingApiScopeProperty = new ApiScopePropertyDto();

            return item;
        }

        protected override ValueTask SetEntityActionsAsync()
        {
            // Actions are stored under the page type as key. SetTableColumnsAsync reads the same
            // key for the Actions column, so both must use ApiScopesManagement.
            EntityActions.Get<ApiScopesManagement>()
                .AddRange(new EntityAction[]
                    {
                        new()
                        {
                            // The Visible lambdas ignore the row and read the permission flags
                            // each time they run, so every row shows the same buttons.
                            Text = L["Edit"],
                            Visible = x => HasUpdatePermission,
                            Clicked = async data => await OpenEditModalAsync(data.As<ApiScopeWithDetailsDto>())
                        },
                        new()
                        {
                            Text = L["Delete"],
                            Visible = x => HasDeletePermission,
                            Clicked = async data => await DeleteEntityAsync(data.As<ApiScopeWithDetailsDto>()),
                            ConfirmationMessage = x => GetDeleteConfirmationMessage(x.As<ApiScopeWithDetailsDto>())
                        }
                    }
                );

            // The base call comes after the actions are added to the list.
            return base.SetEntityActionsAsync();
        }

        protected override ValueTask SetTableColumnsAsync()
        {
            // Data columns bind by property name through nameof, so renaming a DTO property keeps
            // them in step. The three text columns are sortable and the Actions column is not.
            ApiScopesManagementTableColumns.AddRange(new[]
                {
                    new TableColumn()
                    {
                        Title = L["Actions"],
                        Actions = EntityActions.Get<ApiScopesManagement>()
                    },
                    new TableColumn()
                    {
                        Title = L["Name"],
                        Data = nameof(ApiScopeWithDetailsDto.Name),
                        Sortable = true
                    },
                    new TableColumn()
                    {
                        Title = L["DisplayName"],
                        Data = nameof(ApiScopeWithDetailsDto.DisplayName),
                        Sortable = true
                    },
                    new TableColumn()
                    {
                        Title = L["Description"],
                        Data = nameof(ApiScopeWithDetailsDto.Description),
                        Sortable = true
                    }
                }
            );

            return base.SetTableColumnsAsync();
        }

        private void BuildCardBody(RenderTreeBuilder builder)
        {
            // These builders emit the markup of the page by hand. The sequence numbers are fixed
            // per call site, and render-tree diffing needs them to stay the same between renders,
            // so keep each number with its call when editing.
            builder.OpenComponent<CardBody>(7);
            builder.AddAttribute(8, "ChildContent", new RenderFragment(BuildCardBodyContent));
            builder.CloseComponent();
        }

        /// <summary>
        /// The formContext argument is not passed on. The fragment always renders the same
        /// horizontal fields row.
        /// </summary>
        private RenderFragment BuildFieldsFragment(EditContext formContext)
        {
            return new RenderFragment(BuildFields);
        }

        private void BuildFields(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Fields>(13);
            builder.AddComponentParameter(14, "Horizontal", true);
            builder.AddAttribute(15, "ChildContent", new RenderFragment(BuildAddons));
            builder.CloseComponent();
        }

        private void BuildAddons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Addons>(16);
            builder.AddAttribute(17, "ChildContent", new RenderFragment(BuildAddonFragments));
            builder.CloseComponent();
        }

        private void BuildAddonFragments(RenderTreeBuilder builder)
        {
            // The body addon holds the search box and the end addon holds BuildEndAddonContent.
            // The markup between them is only whitespace.
            builder.OpenComponent<Addon>(18);
            builder.AddComponentParameter(19, "AddonType", AddonType.Body);
            builder.AddAttribute(20, "ChildContent", new RenderFragment(BuildSearchTextEdit));
            builder.CloseComponent();
            builder.AddMarkupContent(27, "\r\n                    ");
            builder.OpenComponent<Addon>(28);
            builder.AddComponentParameter(29, "AddonType", AddonType.End);
            builder.AddAttribute(30, "ChildContent", new RenderFragment(BuildEndAddonContent));
            builder.CloseComponent();
        }

        private void BuildSearchTextEdit(RenderTreeBuilder builder)
        {
            // TextExpression tells the TextEdit which model member it is bound to. Text and
            // TextChanged together make a two-way binding on GetListInput.Filter.
            Expression<Func<string>> filterExpression = () => GetListInput.Filter;

            builder.OpenComponent<TextEdit>(21);
            builder.AddComponentParameter(22, "Placeholder", L["Search"].Value);
            builder.AddComponentParameter(23, "Autofocus", true);
            builder.AddComponentParameter(24, "Text", GetListInput.Filter);
            builder.AddComponentParameter(25, "TextChanged", EventCallback.Factory.Create<string>(this, SetFilterText));
            builder.AddComponentParameter(26, "TextExpression", filterExpression);
            builder.CloseComponent();
        }

        private void SetFilterText(string filter)
        {
            // Typing only stores the filter text. No list is fetched here.
            GetListInput.Filter = filter;
        }

        private void BuildCreateModal(RenderTreeBuilder builder)
        {
            // Content exists only while the modal is open, so each opening builds a fresh form
            // around the current NewEntity and nothing is rendered while it is closed.
            if (IsCreateModalOpened)
            {
                builder.OpenComponent<ModalContent>(50);
                builder.AddComponentParameter(51, "Centered", true);
                builder.AddComponentParameter(52, "Size", ModalSize.Large);
                builder.AddAttribute(53, "ChildContent", new RenderFragment(BuildCreateForm));
                builder.CloseComponent();
            }
        }

        private void BuildCreateForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Form>(54);
            builder.AddComponentParameter(55, "Class", "form-with-card");
            builder.AddComponentParameter(56, "id", "CreateForm");
            builder.AddAttribute(57, "ChildContent", new RenderFragment(BuildCreateFormContent));
            builder.CloseComponent();
        }

        private void BuildCreateFormContent(RenderTreeBuilder builder)
        {
            // The order is header, then a body holding the tabs, then a footer with the create
            // actions.
            builder.OpenComponent<ModalHeader>(58);
            builder.AddAttribute(59, "ChildContent", new RenderFragment(BuildCreateModalHeaderContent));
            builder.CloseComponent();
            builder.AddMarkupContent(66, "\r\n                    ");
            builder.OpenComponent<ModalBody>(67);
            builder.AddAttribute(68, "ChildContent", new RenderFragment(BuildSettingsTabs));
            builder.CloseComponent();
            builder.AddMarkupContent(186, "\r\n                    ");
            builder.OpenComponent<ModalFooter>(187);
            builder.AddAttribute(188, "ChildContent", new RenderFragment(BuildCreateModalFooterContent));
            builder.CloseComponent();
        }

        private void BuildCreateButtonText(RenderTreeBuilder builder)
        {
            // Label text for the create button, taken from the localizer.
            builder.AddContent(62, L["Create"].Value);
        }

        private void BuildSettingsTabs(RenderTreeBuilder builder)
        {
            // SelectedTab is bound two-way through OnSelectedTabChanged. In LazyReload mode only
            // the selected panel's content is rendered, and it is rebuilt on every switch, so the
            // state of unbound inputs is lost when the user changes tabs.
            builder.OpenComponent<Tabs>(69);
            builder.AddComponentParameter(70, "SelectedTab", SelectedTab);
            builder.AddComponentParameter(71, "SelectedTabChanged", EventCallback.Factory.Create<string>(this, OnSelectedTabChanged));
            builder.AddComponentParameter(72, "Mode", TabsMode.LazyReload);
            builder.AddAttribute(73, "Items", new RenderFragment(BuildTabItems));
            builder.AddAttribute(83, "Content", new RenderFragment(BuildValidations));
            builder.CloseComponent();
        }

        private void BuildTabItems(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Tab>(74);
            // The tab names "info" and "claims" must equal the TabPanel and AssignTabPanel names
            // in BuildClaimsTabPanels, or a tab will show no panel.
            builder.AddComponentParameter(75, "Name", "info");
            builder.AddAttribute(76, "ChildContent", new RenderFragment(BuildInfoTabText));
            builder.CloseComponent();
            builder.AddMarkupContent(78, "\r\n                                ");
            builder.OpenComponent<Tab>(79);
            builder.AddComponentParameter(80, "Name", "claims");
            builder.AddAttribute(81, "ChildContent", new RenderFragment(BuildClaimsTabText));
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

        private void BuildValidations(RenderTreeBuilder builder)
        {
            // Validation runs against NewEntity, and ValidateOnLoad false keeps errors hidden
            // until the user validates. The captured reference is handed to
            // SetCreateValidationsRef, which keeps the instance for later checks.
            builder.OpenComponent<Validations>(84);
            builder.AddComponentParameter(85, "Model", NewEntity);
            builder.AddComponentParameter(86, "ValidateOnLoad", false);
            builder.AddAttribute(87, "ChildContent", new RenderFragment(BuildClaimsTabPanels));
            builder.AddComponentReferenceCapture(185, SetCreateValidationsRef);
            builder.CloseComponent();
        }

        private void BuildClaimsTabPanels(RenderTreeBuilder builder)
        {
            // The info panel renders the new-entity form from RenderNewEntityForm inside the
            // validations scope.
            builder.OpenComponent<TabPanel>(88);
            builder.AddComponentParameter(89, "Name", "info");
            builder.AddAttribute(90, "ChildContent", new RenderFragment(RenderNewEntityForm));
            builder.CloseComponent();
            builder.AddMarkupContent(176, "\r\n                                    ");
            // The assign panel receives both claim lists and reports each change back through the
            // setter callbacks. This keeps OwnedApiScopesClaimTypes and AllApiScopesClaimTypes in
            // the page in step with what the user moves, and IsOwnedClaimType reads the owned
            // list.
            builder.OpenComponent<AssignTabPanel>(177);
            builder.AddComponentParameter(178, "Name", "claims");
            builder.AddComponentParameter(179, "AssignTitle", L["OwnedClaims"].Value);
            builder.AddComponentParameter(180, "AvailableTitle", L["NotOwnedClaims"].Value);
            builder.AddComponentParameter(181, "AssignedItems", OwnedApiScopesClaimTypes);
            builder.AddComponentParameter(182, "AssignedItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, SetOwnedApiScopesClaimTypes));
            builder.AddComponentParameter(183, "AvailableItems", AllApiScopesClaimTypes);
            builder.AddComponentParameter(184, "AvailableItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, SetAllApiScopesClaimTypes));
            builder.CloseComponent();
        }
    }
}
