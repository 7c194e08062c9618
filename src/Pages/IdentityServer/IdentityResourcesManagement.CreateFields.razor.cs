/*
 * Builds the create-form body for identity resources as a hand-written Blazor render tree. There
 * is an "info" tab with validated text fields for the new resource's name, display name and
 * description, four checkbox fields and the extension properties, plus a "claims" tab for
 * assigning claim types. Each text field reads its value from NewEntity on every render and writes
 * edits back through a small setter method. The two claim lists live on the page and are replaced
 * wholesale whenever the assign panel reports a change. Sequence numbers passed to the builder
 * must stay constant per call site so Blazor's diffing can match frames between renders.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components.ObjectExtending;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.IdentityResource;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;
using Volo.Abp.IdentityServer.Localization;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class IdentityResourcesManagement : AbpCrudPageBase<IIdentityResourceAppService, IdentityResourceWithDetailsDto, Guid, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
{
    /// <summary>
    /// Emits two sibling tab panels, and their Name values identify which tab is which. The info
    /// panel's body is delegated to BuildInfoValidation so that its content is rebuilt each time
    /// the fragment renders.
    /// </summary>
    private void BuildTabPanels(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.TabPanel>(88);
        builder.AddComponentParameter(89, "Name", "info");
        builder.AddAttribute(90, "ChildContent", new RenderFragment(BuildInfoValidation));
        builder.CloseComponent();
        builder.OpenComponent<AssignTabPanel>(182);
        builder.AddComponentParameter(183, "Name", "claims");
        // Titles are resolved through the localizer at render time, so they follow the current UI
        // culture on each render.
        builder.AddComponentParameter(184, "AssignTitle", L["OwnedClaims"].Value);
        builder.AddComponentParameter(185, "AvailableTitle", L["NotOwnedClaims"].Value);
        builder.AddComponentParameter(186, "AssignedItems", OwnedIdentityClaimTypes);
        // The assign panel receives each list as a value and reports changes through a callback
        // that reassigns the page's property. Both callbacks need wiring or moved items would snap
        // back on the next render, because the panel would be handed the old list again. The page
        // is the callback receiver, so Blazor treats the change as an event on this page.
        builder.AddComponentParameter(187, "AssignedItemsChanged",
            EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, values => OwnedIdentityClaimTypes = values));
        builder.AddComponentParameter(188, "AvailableItems", AllIdentityClaimTypes);
        builder.AddComponentParameter(189, "AvailableItemsChanged",
            EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, values => AllIdentityClaimTypes = values));
        builder.CloseComponent();
    }

    /// <summary>
    /// Only the three text fields are wrapped in Validation components, each sharing the same
    /// message localizer delegate, while the four checkbox fields sit in plain Field wrappers
    /// without per-field validation.
    /// </summary>
    private void BuildInfoValidation(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.Validation>(91);
        builder.AddComponentParameter(92, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(93, "ChildContent", new RenderFragment(BuildNameField));
        builder.CloseComponent();
        builder.OpenComponent<Blazorise.Validation>(109);
        builder.AddComponentParameter(110, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(111, "ChildContent", new RenderFragment(BuildNewEntityDisplayNameField));
        builder.CloseComponent();
        builder.OpenComponent<Blazorise.Validation>(125);
        builder.AddComponentParameter(126, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(127, "ChildContent", new RenderFragment(BuildDescriptionField));
        builder.CloseComponent();
        builder.OpenComponent<Blazorise.Field>(141);
        builder.AddAttribute(142, "ChildContent", new RenderFragment(BuildEnabledCheckbox));
        builder.CloseComponent();
        builder.OpenComponent<Blazorise.Field>(150);
        builder.AddAttribute(151, "ChildContent", new RenderFragment(BuildRequiredCheckbox));
        builder.CloseComponent();
        builder.OpenComponent<Blazorise.Field>(159);
        builder.AddAttribute(160, "ChildContent", new RenderFragment(BuildEmphasizeCheckbox));
        builder.CloseComponent();
        builder.OpenComponent<Blazorise.Field>(168);
        builder.AddAttribute(169, "ChildContent", new RenderFragment(BuildShowInDiscoveryDocumentCheckbox));
        builder.CloseComponent();
        // Renders extra properties defined for the identity resource object extension, bound to
        // the same NewEntity instance and flagged as the create modal so that only properties
        // visible on creation appear.
        builder.OpenComponent<ExtensionProperties<CreateIdentityResourceDto, AbpIdentityServerResource>>(177);
        builder.AddComponentParameter(178, "Entity", NewEntity);
        builder.AddComponentParameter(179, "LH", MessageLocalizer);
        builder.AddComponentParameter(180, "ModalType", ExtensionPropertyModalType.CreateModal);
        builder.CloseComponent();
    }

    /// <summary>
    /// The Field wrapper is split into its own method so it can be passed as the ChildContent
    /// fragment of the Validation opened in BuildInfoValidation.
    /// </summary>
    private void BuildNameField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.Field>(94);
        builder.AddAttribute(95, "ChildContent", new RenderFragment(BuildNewEntityNameFieldContent));
        builder.CloseComponent();
    }

    private void BuildNewEntityNameFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.FieldLabel>(96);
        builder.AddAttribute(97, "ChildContent", new RenderFragment(BuildNewEntityNameLabel));
        builder.CloseComponent();
        builder.OpenComponent<Blazorise.TextEdit>(101);
        // Only the name input takes autofocus, so it receives focus when the create form opens.
        builder.AddComponentParameter(102, "Autofocus", true);
        builder.AddComponentParameter(103, "Text", NewEntity.Name);
        // Text is read from NewEntity.Name on each render and edits flow back through
        // SetNewEntityName. Dropping the callback would make the input revert to the stored value
        // on the next render.
        builder.AddComponentParameter(104, "TextChanged", EventCallback.Factory.Create<string>(this, SetNewEntityName));
        // The expression identifies the bound property, so the surrounding Validation can
        // associate its messages with NewEntity.Name.
        builder.AddComponentParameter(105, "TextExpression", (Expression<Func<string>>)(() => NewEntity.Name));
        // The feedback fragment is created once and cached on the shared FeedbackFragmentCache holder, so
        // every render reuses the same delegate instead of allocating a new one; the ??= pattern
        // only builds it when the cached field is still null.
        builder.AddAttribute(106, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void BuildNewEntityNameLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(98, L["Name"].Value);
        // The trailing asterisk marks the name as a required field. The display name and
        // description labels carry no such marker.
        builder.AddContent(99, " *");
    }

    /// <summary>
    /// Plain setter used as the TextChanged handler. It mutates NewEntity in place, so the same
    /// object that ExtensionProperties and the save logic see is updated.
    /// </summary>
    private void SetNewEntityName(string value)
    {
        NewEntity.Name = value;
    }

    /// <summary>
    /// Follows the same Validation, Field and content nesting as the name field, but has no
    /// autofocus and no required marker.
    /// </summary>
    private void BuildNewEntityDisplayNameField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.Field>(112);
        builder.AddAttribute(113, "ChildContent", new RenderFragment(BuildNewEntityDisplayNameFieldContent));
        builder.CloseComponent();
    }

    private void BuildNewEntityDisplayNameFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.FieldLabel>(114);
        builder.AddAttribute(115, "ChildContent", new RenderFragment(BuildDisplayNameLabel));
        builder.CloseComponent();
        builder.OpenComponent<Blazorise.TextEdit>(118);
        builder.AddComponentParameter(119, "Text", NewEntity.DisplayName);
        builder.AddComponentParameter(120, "TextChanged", EventCallback.Factory.Create<string>(this, SetNewEntityDisplayName));
        builder.AddComponentParameter(121, "TextExpression", (Expression<Func<string>>)(() => NewEntity.DisplayName));
        // Reuses the cached feedback fragment already set up for the name field, so all three text
        // inputs share one delegate.
        builder.AddAttribute(122, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void BuildDisplayNameLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(116, L["DisplayName"].Value);
    }

    private void SetNewEntityDisplayName(string value)
    {
        NewEntity.DisplayName = value;
    }

    /// <summary>
    /// Built the same way as the display name field, with the description bound through its own
    /// setter and label method.
    /// </summary>
    private void BuildDescriptionField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.Field>(128);
        builder.AddAttribute(129, "ChildContent", new RenderFragment(BuildDescriptionFieldContent));
        builder.CloseComponent();
    }

    private void BuildDescriptionFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.FieldLabel>(130);
        builder.AddAttribute(131, "ChildContent", new RenderFragment(BuildDescriptionLabel));
        builder.CloseComponent();
        builder.OpenComponent<Blazorise.TextEdit>(134);
        // A TextEdit renders a single-line input, so the description is entered on one line like
        // the other two fields.
        builder.AddComponentParameter(135, "Text", NewEntity.Description);
        builder.AddComponentParameter(136, "TextChanged", EventCallback.Factory.Create<string>(this, SetNewEntityDescription));
        builder.AddComponentParameter(137, "TextExpression", (Expression<Func<string>>)(() => NewEntity.Description));
        builder.AddAttribute(138, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void BuildDescriptionLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(132, L["Description"].Value);
    }

    /// <summary>
    /// Last of the three setters. Each one only assigns its property, and any validation is left to
    /// the Validation wrapper around the field.
    /// </summary>
    private void SetNewEntityDescription(string value)
    {
        NewEntity.Description = value;
    }
}
