/*
 * Builds the body of the edit modal for an API resource on a CRUD page. BuildEditForm lays out the
 * fields in a fixed order and hands each one a child-content delegate, and those delegates build a
 * label and an input. Each input shows a value from EditingEntity or another page member, and it
 * writes user changes back through a small setter passed as the change callback, which keeps the
 * form and the edited object in step. EditingEntity must be set before these builders run, because
 * its properties are read directly on every render.
 */
using System;
using System.Collections.Generic;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components.ObjectExtending;
using Volo.Abp.IdentityServer.ApiResource;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.IdentityServer.Localization;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiResourcesManagement : AbpCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
{
    /// <summary>
    /// Each builder call takes a sequence number that marks a position in the render tree, which
    /// Blazor compares between renders. These numbers must stay constant for a given call and must
    /// rise within a method. Gaps are allowed, and the nested builders use the numbers in between,
    /// for example 249 to 258 inside BuildNameField.
    /// </summary>
    private void BuildEditForm(RenderTreeBuilder builder)
    {
        // Name and the two checkboxes sit in a plain Field. Display name, description and signing
        // algorithms are each wrapped in a Validation, which receives MessageLocalizer.Localize to
        // translate its messages.
        builder.OpenComponent<Field>(247);
        builder.AddAttribute(248, "ChildContent", (RenderFragment)BuildNameField);
        builder.CloseComponent();
        builder.AddMarkupContent(259, "\r\n                                        ");
        builder.OpenComponent<Validation>(260);
        builder.AddComponentParameter(261, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(262, "ChildContent", (RenderFragment)BuildDisplayNameField);
        builder.CloseComponent();
        builder.AddMarkupContent(276, "\r\n                                        ");
        builder.OpenComponent<Validation>(277);
        builder.AddComponentParameter(278, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(279, "ChildContent", (RenderFragment)BuildDescriptionField);
        builder.CloseComponent();
        builder.AddMarkupContent(292, "\r\n                                        ");
        builder.OpenComponent<Validation>(293);
        builder.AddComponentParameter(294, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(295, "ChildContent", (RenderFragment)BuildAllowedSigningAlgorithmsField);
        builder.CloseComponent();
        builder.AddMarkupContent(308, "\r\n                                        ");
        builder.OpenComponent<Field>(309);
        builder.AddAttribute(310, "ChildContent", (RenderFragment)BuildEnabledCheckbox);
        builder.CloseComponent();
        builder.AddMarkupContent(317, "\r\n                                        ");
        builder.OpenComponent<Field>(318);
        builder.AddAttribute(319, "ChildContent", (RenderFragment)BuildShowInDiscoveryCheckbox);
        builder.CloseComponent();
        builder.AddMarkupContent(326, "\r\n                                        ");
        // The Scopes caption is written as plain localized text rather than through a FieldLabel.
        builder.AddContent(327, (string)L["Scopes"]);
        builder.AddMarkupContent(328, "\r\n                                        ");
        // This multiple selection binds the chosen scope names to EditingScopes. Each change
        // arrives as a read-only list through SetEditingScopes, and RenderScopeItems supplies the
        // options.
        builder.OpenComponent<Select<string>>(329);
        builder.AddComponentParameter(330, "Multiple", true);
        builder.AddComponentParameter(331, "SelectedValues", EditingScopes);
        builder.AddComponentParameter(332, "SelectedValuesChanged", EventCallback.Factory.Create<IReadOnlyList<string>>(this, SetEditingScopes));
        builder.AddComponentParameter(333, "SelectedValuesExpression", (System.Linq.Expressions.Expression<Func<IReadOnlyList<string>>>)(() => EditingScopes));
        builder.AddAttribute(334, "ChildContent", (RenderFragment)RenderScopeItems);
        builder.CloseComponent();
        builder.AddMarkupContent(339, "\r\n                                        ");
        // Extra properties defined for the resource are rendered here for EditingEntity in
        // edit-modal mode, using the same localizer as the validation messages.
        builder.OpenComponent<ExtensionProperties<UpdateApiResourceDto, AbpIdentityServerResource>>(340);
        builder.AddComponentParameter(341, "Entity", EditingEntity);
        builder.AddComponentParameter(342, "LH", MessageLocalizer);
        builder.AddComponentParameter(343, "ModalType", ExtensionPropertyModalType.EditModal);
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds the name label and text box. The box is disabled, so the name is shown but cannot be
    /// changed here, even though its change callback is still wired to EditingApiResourceName.
    /// </summary>
    private void BuildNameField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(249);
        builder.AddAttribute(250, "ChildContent", (RenderFragment)BuildNameLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(253, "\r\n                                            ");
        builder.OpenComponent<TextEdit>(254);
        builder.AddComponentParameter(255, "Disabled", true);
        builder.AddComponentParameter(256, "Text", EditingApiResourceName);
        builder.AddComponentParameter(257, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingApiResourceName));
        // The expression names the bound member, so Blazorise can tie the input to the value it
        // edits.
        builder.AddComponentParameter(258, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingApiResourceName));
        builder.CloseComponent();
    }

    private void BuildNameLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(251, (string)L["Name"]);
        // The asterisk after the localized caption marks the name as required.
        builder.AddContent(252, " *");
    }

    private void SetEditingApiResourceName(string value)
    {
        EditingApiResourceName = value;
    }

    /// <summary>
    /// Display name, description and signing algorithms share a two-level pattern. An outer method
    /// opens the Field inside its Validation, and a Content method builds the label, the bound
    /// TextEdit and the shared feedback fragment.
    /// </summary>
    private void BuildDisplayNameField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(263);
        builder.AddAttribute(264, "ChildContent", (RenderFragment)BuildDisplayNameFieldContent);
        builder.CloseComponent();
    }

    private void BuildDisplayNameFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(265);
        builder.AddAttribute(266, "ChildContent", (RenderFragment)BuildDisplayNameLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(268, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(269);
        // Autofocus places the cursor in display name, the first editable box of the form, when it
        // is rendered.
        builder.AddComponentParameter(270, "Autofocus", true);
        builder.AddComponentParameter(271, "Text", EditingEntity.DisplayName);
        builder.AddComponentParameter(272, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingDisplayName));
        builder.AddComponentParameter(273, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingEntity.DisplayName));
        // The feedback fragment is built once and kept in a shared static slot, so every render
        // reuses the same delegate instead of allocating a new one; each field renders it within
        // its own validation.
        builder.AddAttribute(274, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void BuildDisplayNameLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(267, (string)L["DisplayName"]);
    }

    /// <summary>
    /// Writes straight onto EditingEntity, the same object that the Text parameter reads, so the
    /// next render shows the typed value.
    /// </summary>
    private void SetEditingDisplayName(string value)
    {
        EditingEntity.DisplayName = value;
    }

    private void BuildDescriptionField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(280);
        builder.AddAttribute(281, "ChildContent", (RenderFragment)BuildDescriptionFieldContent);
        builder.CloseComponent();
    }

    private void BuildDescriptionFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(282);
        builder.AddAttribute(283, "ChildContent", (RenderFragment)BuildDescriptionLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(285, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(286);
        // Description has no Autofocus, so display name is the only box that takes focus.
        builder.AddComponentParameter(287, "Text", EditingEntity.Description);
        builder.AddComponentParameter(288, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingDescription));
        builder.AddComponentParameter(289, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingEntity.Description));
        // Reuses the cached feedback fragment, in the same way as display name.
        builder.AddAttribute(290, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void BuildDescriptionLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(284, (string)L["Description"]);
    }

    private void SetEditingDescription(string value)
    {
        EditingEntity.Description = value;
    }

    private void BuildAllowedSigningAlgorithmsField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(296);
        builder.AddAttribute(297, "ChildContent", (RenderFragment)BuildAllowedSigningAlgorithmsFieldContent);
        builder.CloseComponent();
    }

    private void BuildAllowedSigningAlgorithmsFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(298);
        builder.AddAttribute(299, "ChildContent", (RenderFragment)BuildAllowedSigningAlgorithmsLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(301, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(302);
        // The allowed algorithms are edited as one free-text string. The form does no splitting or
        // checking of its own beyond the Validation around it.
        builder.AddComponentParameter(303, "Text", EditingEntity.AllowedAccessTokenSigningAlgorithms);
        builder.AddComponentParameter(304, "TextChanged", EventCallback.Factory.Create<string>(this, SetAllowedAccessTokenSigningAlgorithms));
        builder.AddComponentParameter(305, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingEntity.AllowedAccessTokenSigningAlgorithms));
        // Reuses the cached feedback fragment, in the same way as display name.
        builder.AddAttribute(306, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void BuildAllowedSigningAlgorithmsLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(300, (string)L["AllowedAccessTokenSigningAlgorithms"]);
    }

    /// <summary>
    /// Stores the edited algorithms string on EditingEntity exactly as typed, with no trimming or
    /// parsing.
    /// </summary>
    private void SetAllowedAccessTokenSigningAlgorithms(string value)
    {
        EditingEntity.AllowedAccessTokenSigningAlgorithms = value;
    }
}
