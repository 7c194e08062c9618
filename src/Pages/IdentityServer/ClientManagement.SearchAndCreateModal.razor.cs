/*
 * Builds by hand, through RenderTreeBuilder calls, the client list's search box and the modal form
 * for creating a new client. RenderCreateModal is the entry point: it emits nothing unless
 * IsCreateModalOpened is set, and otherwise nests a modal, a form and a header, body and footer,
 * each passed on as a RenderFragment delegate. The body holds tabs whose Tab names pair them with
 * the TabPanels rendered under a Validations component bound to NewEntity. Edits flow back through
 * EventCallback setters into GetListInput, the assigned-resource lists and the selected tab.
 */
using System;
using System.Linq.Expressions;
using Blazorise;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.AspNetCore.Components.Web.Theming.PageToolbars;
using Volo.Abp.IdentityServer.Blazor.Components;
using System.Collections.Generic;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.ObjectExtending;
using Volo.Abp.BlazoriseUI.Components.ObjectExtending;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class ClientManagement : AbpCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
    {
        /// <summary>
        /// Emits a TextEdit bound to GetListInput.Filter, with Text, TextChanged and TextExpression
        /// giving the same result as a two-way bind. The numeric first arguments here and below are
        /// sequence numbers that Blazor's diffing uses to match frames between renders, so each
        /// must stay fixed for its call site.
        /// </summary>
        private void RenderSearchField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TextEdit>(21);
            builder.AddComponentParameter(22, "Placeholder", (string)L["Search"]);
            builder.AddComponentParameter(23, "Autofocus", true);
            builder.AddComponentParameter(24, "Text", GetListInput.Filter);
            // A callback created with this as receiver makes the page re-render after
            // SetListFilter runs, so the box shows the stored value.
            builder.AddComponentParameter(25, "TextChanged", EventCallback.Factory.Create<string>(this, SetListFilter));
            builder.AddComponentParameter(26, "TextExpression", (Expression<Func<string>>)(() => GetListInput.Filter));
            builder.CloseComponent();
        }

        /// <summary>
        /// Only stores the typed text in the list input; it does not reload the list itself.
        /// </summary>
        private void SetListFilter(string value)
        {
            GetListInput.Filter = value;
        }

        /// <summary>
        /// While the modal is closed nothing is emitted, so the whole create form and its child
        /// components' state drop out of the render tree until it opens again.
        /// </summary>
        private void RenderCreateModal(RenderTreeBuilder builder)
        {
            if (IsCreateModalOpened)
            {
                builder.OpenComponent<ModalContent>(50);
                builder.AddComponentParameter(51, "Centered", true);
                builder.AddComponentParameter(52, "Size", ModalSize.Large);
                // Child content is supplied as a method group cast to RenderFragment, the same
                // pattern every nested level below uses.
                builder.AddAttribute(53, "ChildContent", (RenderFragment)RenderCreateForm);
                builder.CloseComponent();
            }
        }

        private void RenderCreateForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Form>(54);
            builder.AddComponentParameter(55, "Class", "form-with-card");
            // The form id lets markup outside the form, such as a footer submit button, target it
            // by id.
            builder.AddComponentParameter(56, "id", "CreateForm");
            builder.AddAttribute(57, "ChildContent", (RenderFragment)RenderCreateModalContent);
            builder.CloseComponent();
        }

        private void RenderCreateModalContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ModalHeader>(58);
            builder.AddAttribute(59, "ChildContent", (RenderFragment)RenderCreateModalHeader);
            builder.CloseComponent();
            // These markup strings are only whitespace between sibling components and change
            // nothing visible.
            builder.AddMarkupContent(66, "\r\n                    ");
            builder.OpenComponent<ModalBody>(67);
            builder.AddAttribute(68, "ChildContent", (RenderFragment)RenderClientTabs);
            builder.CloseComponent();
            builder.AddMarkupContent(461, "\r\n                    ");
            builder.OpenComponent<ModalFooter>(462);
            builder.AddAttribute(463, "ChildContent", (RenderFragment)RenderCreateModalFooter);
            builder.CloseComponent();
        }

        /// <summary>
        /// SelectedTab and SelectedTabChanged together track the active tab in
        /// CreateClientSelectedTab. LazyReload makes Blazorise render panel content only for the
        /// selected tab, which is why the panels are built on demand.
        /// </summary>
        private void RenderClientTabs(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Tabs>(69);
            builder.AddComponentParameter(70, "SelectedTab", CreateClientSelectedTab);
            builder.AddComponentParameter(71, "SelectedTabChanged", EventCallback.Factory.Create<string>(this, OnCreateClientSelectedTabChanged));
            builder.AddComponentParameter(72, "Mode", TabsMode.LazyReload);
            // Items holds the tab headers and Content holds the panels; a header and a panel match
            // through the same Name string.
            builder.AddAttribute(73, "Items", (RenderFragment)RenderClientTabItems);
            builder.AddAttribute(110, "Content", (RenderFragment)RenderClientValidations);
            builder.CloseComponent();
        }

        /// <summary>
        /// Lays out three plain tabs and then a Resources dropdown holding the identity and API
        /// resource tabs. Renaming any Name here means renaming the TabPanel with the same Name in
        /// RenderCreateTabPanels.
        /// </summary>
        private void RenderClientTabItems(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Tab>(74);
            builder.AddComponentParameter(75, "Name", "basic");
            builder.AddAttribute(76, "ChildContent", (RenderFragment)RenderBasicTabTitle);
            builder.CloseComponent();
            builder.AddMarkupContent(78, "\r\n                                ");
            builder.OpenComponent<Tab>(79);
            builder.AddComponentParameter(80, "Name", "uris");
            builder.AddAttribute(81, "ChildContent", (RenderFragment)RenderUrisTabTitle);
            builder.CloseComponent();
            builder.AddMarkupContent(83, "\r\n                                ");
            builder.OpenComponent<Tab>(84);
            builder.AddComponentParameter(85, "Name", "secrets");
            builder.AddAttribute(86, "ChildContent", (RenderFragment)RenderSecretsTabTitle);
            builder.CloseComponent();
            builder.AddMarkupContent(88, "\r\n                                ");
            builder.OpenElement(89, "li");
            builder.AddAttribute(90, "class", "nav-item dropdown");
            builder.OpenElement(91, "span");
            builder.AddAttribute(92, "class", "nav-link dropdown-toggle");
            builder.AddAttribute(93, "role", "button");
            // Clicking the toggle calls ChangeCreateResourcesDropDownState, whose
            // CreateResourcesDropDownState value is appended to the menu's class below to change
            // how the menu is shown.
            builder.AddAttribute(94, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeCreateResourcesDropDownState));
            builder.AddContent(95, (string)L["Resources"]);
            builder.CloseElement();
            builder.AddMarkupContent(96, "\r\n                                    ");
            builder.OpenElement(97, "div");
            builder.AddAttribute(98, "class", "dropdown-menu " + CreateResourcesDropDownState);
            builder.OpenComponent<Tab>(99);
            builder.AddComponentParameter(100, "Name", "identityResources");
            // The two resource tabs call the same handler, so choosing one of them also changes
            // the dropdown state.
            builder.AddComponentParameter(101, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeCreateResourcesDropDownState));
            builder.AddAttribute(102, "ChildContent", (RenderFragment)RenderIdentityResourcesTabTitle);
            builder.CloseComponent();
            builder.AddMarkupContent(104, "\r\n                                        ");
            builder.OpenComponent<Tab>(105);
            builder.AddComponentParameter(106, "Name", "apiResources");
            builder.AddComponentParameter(107, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeCreateResourcesDropDownState));
            builder.AddAttribute(108, "ChildContent", (RenderFragment)RenderApiResourcesTabTitle);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Each title method writes one localized string as a tab header.
        /// </summary>
        private void RenderBasicTabTitle(RenderTreeBuilder builder)
        {
            builder.AddContent(77, L["Basic"].Value);
        }

        private void RenderUrisTabTitle(RenderTreeBuilder builder)
        {
            builder.AddContent(82, L["Uris"].Value);
        }

        private void RenderSecretsTabTitle(RenderTreeBuilder builder)
        {
            builder.AddContent(87, L["Secrets"].Value);
        }

        private void RenderIdentityResourcesTabTitle(RenderTreeBuilder builder)
        {
            builder.AddContent(103, L["IdentityResources"].Value);
        }

        private void RenderApiResourcesTabTitle(RenderTreeBuilder builder)
        {
            builder.AddContent(109, L["ApiResources"].Value);
        }

        /// <summary>
        /// Wraps every panel in one Validations component over NewEntity, so fields on all tabs
        /// validate against the new client DTO.
        /// </summary>
        private void RenderClientValidations(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Validations>(111);
            builder.AddComponentParameter(112, "Model", NewEntity);
            // With ValidateOnLoad false, no errors show until the user edits a field or validation
            // is run explicitly.
            builder.AddComponentParameter(113, "ValidateOnLoad", false);
            builder.AddAttribute(114, "ChildContent", (RenderFragment)RenderCreateTabPanels);
            // Hands the Validations instance to SetCreateValidationsRef once it is rendered, so
            // code outside the render tree can run validation before saving.
            builder.AddComponentReferenceCapture(460, SetCreateValidationsRef);
            builder.CloseComponent();
        }

        /// <summary>
        /// Each Name must equal a Tab name from RenderClientTabItems, or that tab shows no panel.
        /// </summary>
        private void RenderCreateTabPanels(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TabPanel>(115);
            builder.AddComponentParameter(116, "Name", "basic");
            builder.AddAttribute(117, "ChildContent", (RenderFragment)RenderBasicValidations);
            builder.CloseComponent();
            builder.AddMarkupContent(214, "\r\n                                    ");
            builder.OpenComponent<TabPanel>(215);
            builder.AddComponentParameter(216, "Name", "uris");
            builder.AddAttribute(217, "ChildContent", (RenderFragment)BuildUrlValidations);
            builder.CloseComponent();
            builder.AddMarkupContent(249, "\r\n                                    ");
            builder.OpenComponent<TabPanel>(250);
            builder.AddComponentParameter(251, "Name", "secrets");
            builder.AddAttribute(252, "ChildContent", (RenderFragment)BuildNewClientSecretsCard);
            builder.CloseComponent();
            builder.AddMarkupContent(382, "\r\n                                    ");
            // The identity-resource panel is an AssignTabPanel with two lists. Each list is bound
            // both ways, so moving an item between Assigned and Available pushes both updated
            // lists back through their setters.
            builder.OpenComponent<AssignTabPanel>(383);
            builder.AddComponentParameter(384, "Name", "identityResources");
            builder.AddComponentParameter(385, "Title", (string)L["IdentityResources"]);
            builder.AddComponentParameter(386, "AssignTitle", (string)L["Assigned"]);
            builder.AddComponentParameter(387, "AvailableTitle", (string)L["Available"]);
            builder.AddComponentParameter(388, "AssignedItems", AssignedIdentityResources);
            builder.AddComponentParameter(389, "AssignedItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, SetAssignedIdentityResources));
            builder.AddComponentParameter(390, "AvailableItems", AllIdentityResources);
            builder.AddComponentParameter(391, "AvailableItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, SetAllIdentityResources));
            builder.CloseComponent();
            builder.AddMarkupContent(392, "\r\n                                    ");
            builder.OpenComponent<TabPanel>(393);
            builder.AddComponentParameter(394, "Name", "apiResources");
            builder.AddAttribute(395, "ChildContent", (RenderFragment)BuildApiResourcesTab);
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps each basic field in its own Validation, so errors appear next to that field, with
        /// messages translated by MessageLocalizer.Localize.
        /// </summary>
        private void RenderBasicValidations(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Validation>(118);
            builder.AddComponentParameter(119, "MessageLocalizer", (Func<string, IEnumerable<string>, string>)MessageLocalizer.Localize);
            builder.AddAttribute(120, "ChildContent", (RenderFragment)RenderValidationField);
            builder.CloseComponent();
            builder.AddMarkupContent(135, "\r\n                                        ");
            builder.OpenComponent<Validation>(136);
            builder.AddComponentParameter(137, "MessageLocalizer", (Func<string, IEnumerable<string>, string>)MessageLocalizer.Localize);
            builder.AddAttribute(138, "ChildContent", (RenderFragment)RenderNewClientNameField);
            builder.CloseComponent();
            builder.AddMarkupContent(152, "\r\n                                        ");
            builder.OpenComponent<Validation>(153);
            builder.AddComponentParameter(154, "MessageLocalizer", (Func<string, IEnumerable<string>, string>)MessageLocalizer.Localize);
            builder.AddAttribute(155, "ChildContent", (RenderFragment)RenderDescriptionField);
            builder.CloseComponent();
            builder.AddMarkupContent(168, "\r\n                                        ");
            builder.OpenComponent<Validation>(169);
            builder.AddComponentParameter(170, "MessageLocalizer", (Func<string, IEnumerable<string>, string>)MessageLocalizer.Localize);
            builder.AddAttribute(171, "ChildContent", (RenderFragment)RenderNewClientUriField);
            builder.CloseComponent();
            builder.AddMarkupContent(184, "\r\n                                        ");
            builder.OpenComponent<Validation>(185);
            builder.AddComponentParameter(186, "MessageLocalizer", (Func<string, IEnumerable<string>, string>)MessageLocalizer.Localize);
            builder.AddAttribute(187, "ChildContent", (RenderFragment)RenderFieldGroup);
            builder.CloseComponent();
            builder.AddMarkupContent(200, "\r\n                                        ");
            // The require-consent field sits in a Field with no Validation around it, so no
            // validation messages show for it.
            builder.OpenComponent<Field>(201);
            builder.AddAttribute(202, "ChildContent", (RenderFragment)BuildRequireConsentField);
            builder.CloseComponent();
            // The settings fields come from RenderCreateSettingsFields, added as a nested
            // fragment.
            builder.AddContent(203, (RenderFragment)RenderCreateSettingsFields);
            builder.AddMarkupContent(209, "\r\n                                        ");
            // Renders inputs for any extension properties defined on CreateClientDto and binds
            // them to NewEntity; the CreateModal type tells the component which modal it is
            // rendering for.
            builder.OpenComponent<ExtensionProperties<CreateClientDto, AbpIdentityServerResource>>(210);
            builder.AddComponentParameter(211, "Entity", NewEntity);
            builder.AddComponentParameter(212, "LH", MessageLocalizer);
            builder.AddComponentParameter(213, "ModalType", ExtensionPropertyModalType.CreateModal);
            builder.CloseComponent();
        }

        /// <summary>
        /// Supplies the Field layout for the client id input inside the first Validation of the
        /// basic panel.
        /// </summary>
        private void RenderValidationField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Field>(121);
            builder.AddAttribute(122, "ChildContent", (RenderFragment)RenderClientIdField);
            builder.CloseComponent();
        }
    }
}
