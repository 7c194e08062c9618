/*
 * Builds the Blazor render tree for the identity-resource edit modal by hand, as a chain of
 * RenderTreeBuilder methods that each render one layer and hand the next layer to a
 * RenderFragment. Control runs from the modal shell through the form, header, body and footer,
 * into a three-tab control whose panels all sit inside one Validations component bound to
 * EditingEntity. Text fields write back into EditingEntity through small setter methods, and the
 * claims panel keeps two page lists in sync through change callbacks. Each numeric argument is a
 * sequence number the renderer uses to match output between renders, so each call site's number
 * must stay fixed.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Blazorise;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.BlazoriseUI.Components.ObjectExtending;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.IdentityResource;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.ObjectExtending;
using Volo.Abp.ObjectMapping;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class IdentityResourcesManagement
{
    private void BuildEditModal(RenderTreeBuilder builder)
    {
        // Nothing is rendered while the modal is closed, so the nested builders that read
        // EditingEntity are only reached once the modal is open.
        if (IsEditModalOpened)
        {
            builder.OpenComponent<ModalContent>(207);
            builder.AddComponentParameter(208, "Centered", true);
            builder.AddComponentParameter(209, "Size", ModalSize.Large);
            // ChildContent is a RenderFragment delegate, so BuildEditForm runs only when
            // ModalContent renders its children, not at this point.
            builder.AddAttribute(210, "ChildContent", new RenderFragment(BuildEditForm));
            builder.CloseComponent();
        }
    }

    private void BuildEditForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Form>(211);
        builder.AddComponentParameter(212, "Class", "form-with-card");
        // The id "EditForm" lets elements outside the form's markup refer to this form by id.
        builder.AddComponentParameter(213, "id", "EditForm");
        builder.AddAttribute(214, "ChildContent", new RenderFragment(BuildEditModalContent));
        builder.CloseComponent();
    }

    private void BuildEditModalContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ModalHeader>(215);
        builder.AddAttribute(216, "ChildContent", new RenderFragment(BuildEditModalHeader));
        builder.CloseComponent();
        // Whitespace-only markup placed between the header and body components.
        builder.AddMarkupContent(223, "\r\n                    ");
        builder.OpenComponent<ModalBody>(224);
        builder.AddAttribute(225, "ChildContent", new RenderFragment(BuildEditTabs));
        builder.CloseComponent();
        // The jump in sequence numbers leaves room for the positions used inside the body's tab
        // tree.
        builder.AddMarkupContent(438, "\r\n                    ");
        builder.OpenComponent<ModalFooter>(439);
        builder.AddAttribute(440, "ChildContent", new RenderFragment(BuildEditModalFooter));
        builder.CloseComponent();
    }

    private void BuildEditModalTitle(RenderTreeBuilder builder)
    {
        // Reads the localized string's Value, so the text shown follows the current UI culture on
        // each render.
        builder.AddContent(219, L["Edit"].Value);
    }

    private void BuildEditTabs(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Tabs>(226);
        builder.AddComponentParameter(227, "SelectedTab", SelectedTab);
        // SelectedTab and OnSelectedTabChanged form a two-way binding: clicking a tab raises the
        // callback, which lets the page update SelectedTab for the next render.
        builder.AddComponentParameter(228, "SelectedTabChanged", EventCallback.Factory.Create<string>(this, new Action<string>(OnSelectedTabChanged)));
        // LazyReload mode defers rendering a tab panel until its tab is selected.
        builder.AddComponentParameter(229, "Mode", TabsMode.LazyReload);
        builder.AddAttribute(230, "Items", new RenderFragment(BuildEditTabItems));
        // Content gets the Validations wrapper, which in turn renders all three tab panels, so one
        // validation scope spans every tab.
        builder.AddAttribute(245, "Content", new RenderFragment(BuildEditValidations));
        builder.CloseComponent();
    }

    private void BuildEditTabItems(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Tab>(231);
        // Each Tab Name ("info", "claims", "properties") must equal the Name of its TabPanel in
        // BuildInfoTabPanel and the values held in SelectedTab, or the tab would show no panel.
        builder.AddComponentParameter(232, "Name", "info");
        builder.AddAttribute(233, "ChildContent", new RenderFragment(BuildInfoTabTitle));
        builder.CloseComponent();
        builder.AddMarkupContent(235, "\r\n                                ");
        builder.OpenComponent<Tab>(236);
        builder.AddComponentParameter(237, "Name", "claims");
        builder.AddAttribute(238, "ChildContent", new RenderFragment(BuildClaimsTabTitle));
        builder.CloseComponent();
        builder.AddMarkupContent(240, "\r\n                                ");
        builder.OpenComponent<Tab>(241);
        builder.AddComponentParameter(242, "Name", "properties");
        builder.AddAttribute(243, "ChildContent", new RenderFragment(BuildPropertiesTabTitle));
        builder.CloseComponent();
    }

    private void BuildInfoTabTitle(RenderTreeBuilder builder)
    {
        builder.AddContent(234, L["Info"].Value);
    }

    private void BuildClaimsTabTitle(RenderTreeBuilder builder)
    {
        builder.AddContent(239, L["Claims"].Value);
    }

    private void BuildPropertiesTabTitle(RenderTreeBuilder builder)
    {
        builder.AddContent(244, L["Properties"].Value);
    }

    private void BuildEditValidations(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Validations>(246);
        // The validators check EditingEntity, the same object the text fields write into.
        builder.AddComponentParameter(247, "Model", EditingEntity);
        // With ValidateOnLoad off, no error messages appear when the modal first opens; checks run
        // only as fields change or when validation is requested.
        builder.AddComponentParameter(248, "ValidateOnLoad", false);
        builder.AddAttribute(249, "ChildContent", new RenderFragment(BuildInfoTabPanel));
        // After render, the Validations instance is passed to SetEditValidations, giving the page
        // a handle to the component.
        builder.AddComponentReferenceCapture(437, SetEditValidations);
        builder.CloseComponent();
    }

    private void BuildInfoTabPanel(RenderTreeBuilder builder)
    {
        // Despite its name, this method renders all three panels: info, claims and properties.
        builder.OpenComponent<TabPanel>(250);
        builder.AddComponentParameter(251, "Name", "info");
        builder.AddAttribute(252, "ChildContent", new RenderFragment(BuildEditFormFields));
        builder.CloseComponent();
        builder.AddMarkupContent(343, "\r\n                                    ");
        builder.OpenComponent<AssignTabPanel>(344);
        builder.AddComponentParameter(345, "Name", "claims");
        // The string cast turns the localized string into its text before it is passed as a
        // parameter.
        builder.AddComponentParameter(346, "AssignTitle", (string)L["OwnedClaims"]);
        builder.AddComponentParameter(347, "AvailableTitle", (string)L["NotOwnedClaims"]);
        // Owned and available claim types are separate lists; moving an item raises both change
        // callbacks, which store the new lists through SetOwnedIdentityClaimTypes and
        // SetAllIdentityClaimTypes.
        builder.AddComponentParameter(348, "AssignedItems", OwnedIdentityClaimTypes);
        builder.AddComponentParameter(349, "AssignedItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, new Action<List<AssignTabPanelItem>>(SetOwnedIdentityClaimTypes)));
        builder.AddComponentParameter(350, "AvailableItems", AllIdentityClaimTypes);
        builder.AddComponentParameter(351, "AvailableItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, new Action<List<AssignTabPanelItem>>(SetAllIdentityClaimTypes)));
        builder.CloseComponent();
        builder.AddMarkupContent(352, "\r\n                                    ");
        builder.OpenComponent<TabPanel>(353);
        builder.AddComponentParameter(354, "Name", "properties");
        builder.AddAttribute(355, "ChildContent", new RenderFragment(RenderPropertiesSection));
        builder.CloseComponent();
    }

    private void BuildEditFormFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Validation>(253);
        // Each Validation gets MessageLocalizer.Localize so the messages it shows are translated.
        builder.AddComponentParameter(254, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(255, "ChildContent", new RenderFragment(BuildEditingNameField));
        builder.CloseComponent();
        builder.AddMarkupContent(270, "\r\n                                        ");
        builder.OpenComponent<Validation>(271);
        builder.AddComponentParameter(272, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(273, "ChildContent", new RenderFragment(BuildDisplayNameField));
        builder.CloseComponent();
        builder.AddMarkupContent(286, "\r\n                                        ");
        builder.OpenComponent<Validation>(287);
        builder.AddComponentParameter(288, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(289, "ChildContent", new RenderFragment(RenderDescriptionField));
        builder.CloseComponent();
        builder.AddMarkupContent(302, "\r\n                                        ");
        // The enabled, required, emphasize and show-in-discovery checkboxes sit in plain Field
        // wrappers with no Validation, so they carry no validation messages.
        builder.OpenComponent<Field>(303);
        builder.AddAttribute(304, "ChildContent", new RenderFragment(RenderEnabledCheck));
        builder.CloseComponent();
        builder.AddMarkupContent(311, "\r\n                                        ");
        builder.OpenComponent<Field>(312);
        builder.AddAttribute(313, "ChildContent", new RenderFragment(RenderRequiredCheck));
        builder.CloseComponent();
        builder.AddMarkupContent(320, "\r\n                                        ");
        builder.OpenComponent<Field>(321);
        builder.AddAttribute(322, "ChildContent", new RenderFragment(RenderEmphasizeCheck));
        builder.CloseComponent();
        builder.AddMarkupContent(329, "\r\n                                        ");
        builder.OpenComponent<Field>(330);
        builder.AddAttribute(331, "ChildContent", new RenderFragment(RenderShowInDiscoveryCheckbox));
        builder.CloseComponent();
        builder.AddMarkupContent(338, "\r\n                                        ");
        // Renders any extra properties configured for UpdateIdentityResourceDto, bound to the same
        // EditingEntity; the EditModal type selects which of those properties the edit modal
        // shows.
        builder.OpenComponent<ExtensionProperties<UpdateIdentityResourceDto, AbpIdentityServerResource>>(339);
        builder.AddComponentParameter(340, "Entity", EditingEntity);
        builder.AddComponentParameter(341, "LH", MessageLocalizer);
        builder.AddComponentParameter(342, "ModalType", ExtensionPropertyModalType.EditModal);
        builder.CloseComponent();
    }

    private void BuildEditingNameField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(256);
        builder.AddAttribute(257, "ChildContent", new RenderFragment(BuildNameFieldContent));
        builder.CloseComponent();
    }

    private void BuildNameFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(258);
        builder.AddAttribute(259, "ChildContent", new RenderFragment(BuildNameLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(262, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(263);
        // Only the Name box takes focus when the modal opens.
        builder.AddComponentParameter(264, "Autofocus", true);
        // Text gives the box its current value; TextChanged carries edits back, making a two-way
        // binding.
        builder.AddComponentParameter(265, "Text", EditingEntity.Name);
        builder.AddComponentParameter(266, "TextChanged", EventCallback.Factory.Create<string>(this, new Action<string>(SetEditingEntityName)));
        // TextExpression names the bound property so the surrounding Validation can tie messages
        // for EditingEntity.Name to this box.
        builder.AddComponentParameter(267, "TextExpression", (Expression<Func<string>>)(() => EditingEntity.Name));
        // The ??= creates the error-feedback fragment on first use and stores it in
        // FeedbackFragmentCache, so later renders and the DisplayName box reuse the same delegate.
        builder.AddAttribute(268, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void BuildNameLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(260, (string)L["Name"]);
        // The appended asterisk marks Name as required in the label.
        builder.AddContent(261, " *");
    }

    private void SetEditingEntityName(string value)
    {
        // Writes straight into EditingEntity, which the Text parameter reads on the next render,
        // so the box and the model stay in step.
        EditingEntity.Name = value;
    }

    private void BuildDisplayNameField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(274);
        builder.AddAttribute(275, "ChildContent", new RenderFragment(BuildDisplayNameFieldContent));
        builder.CloseComponent();
    }

    private void BuildDisplayNameFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(276);
        builder.AddAttribute(277, "ChildContent", new RenderFragment(BuildEditingDisplayNameLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(279, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(280);
        // DisplayName has no Autofocus and no asterisk in its label.
        builder.AddComponentParameter(281, "Text", EditingEntity.DisplayName);
        builder.AddComponentParameter(282, "TextChanged", EventCallback.Factory.Create<string>(this, new Action<string>(SetDisplayName)));
        builder.AddComponentParameter(283, "TextExpression", (Expression<Func<string>>)(() => EditingEntity.DisplayName));
        // Reuses the feedback fragment already cached for the Name box, or creates and caches it
        // if this box renders first.
        builder.AddAttribute(284, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void BuildEditingDisplayNameLabel(RenderTreeBuilder builder)
    {
        // Same string cast as the Name label, with no required marker.
        builder.AddContent(278, (string)L["DisplayName"]);
    }
}
