/*
 * Builds the part of the identity-resource edit form that holds the description text box and the
 * Enabled, Required and Emphasize checkboxes, each bound two-way to a property of EditingEntity.
 * Each Render method opens a Blazorise component and passes it three things: the property's
 * current value, a change callback that calls the matching Set method to write the new value back,
 * and an expression naming the property for validation. A child fragment then supplies the label,
 * localized through L by resource key. Within each method the calls must stay in open, add, close
 * order.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Blazorise;
using Blazorise.DataGrid;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.IdentityResource;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;
using Volo.Abp.ObjectExtending;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class IdentityResourcesManagement : AbpCrudPageBase<IIdentityResourceAppService, IdentityResourceWithDetailsDto, Guid, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
    {
        /// <summary>
        /// Writes the typed text straight to EditingEntity with no trimming or null check, so an
        /// emptied box stores whatever value the input component reports.
        /// </summary>
        private void SetDisplayName(string value)
        {
            EditingEntity.DisplayName = value;
        }

        private void RenderDescriptionField(RenderTreeBuilder builder)
        {
            // The integer passed to each builder call is a render-tree sequence number that Blazor
            // uses to match nodes between renders, so each call site must keep its own fixed
            // value.
            builder.OpenComponent<Field>(290);
            builder.AddAttribute(291, "ChildContent", (RenderFragment)RenderDescriptionInput);
            builder.CloseComponent();
        }

        private void RenderDescriptionInput(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(292);
            builder.AddAttribute(293, "ChildContent", (RenderFragment)RenderDescriptionLabel);
            builder.CloseComponent();
            // Only whitespace between the label and the text box, so it affects spacing in the
            // markup alone.
            builder.AddMarkupContent(295, "\r\n                                                ");
            builder.OpenComponent<TextEdit>(296);
            // Text shows the current Description, and TextChanged sends each edit to
            // SetDescription, which updates EditingEntity and so the value shown on the next
            // render.
            builder.AddComponentParameter(297, "Text", RuntimeHelpers.TypeCheck<string>(EditingEntity.Description));
            builder.AddComponentParameter(298, "TextChanged", RuntimeHelpers.TypeCheck<EventCallback<string>>(EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, SetDescription, EditingEntity.Description))));
            // The expression points validation at EditingEntity.Description, so messages for that
            // property appear on this field.
            builder.AddComponentParameter(299, "TextExpression", RuntimeHelpers.TypeCheck<Expression<Func<string>>>(() => EditingEntity.Description));
            // The ??= builds the shared validation-error fragment on first use and stores it in
            // the cache, so later renders reuse the same delegate instead of creating a new one.
            builder.AddAttribute(300, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
            builder.CloseComponent();
        }

        private void RenderDescriptionLabel(RenderTreeBuilder builder)
        {
            // Looks up the label by resource key and casts the localized result to plain text.
            builder.AddContent(294, (string)L["Description"]);
        }

        private void SetDescription(string value)
        {
            EditingEntity.Description = value;
        }

        private void RenderEnabledCheck(RenderTreeBuilder builder)
        {
            // Uses the same binding pattern as the description field, but for a bool: Checked
            // reads Enabled, and CheckedChanged routes toggles to SetEnabled.
            builder.OpenComponent<Check<bool>>(305);
            builder.AddComponentParameter(306, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.Enabled));
            builder.AddComponentParameter(307, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, SetEnabled, EditingEntity.Enabled))));
            builder.AddComponentParameter(308, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.Enabled));
            builder.AddAttribute(309, "ChildContent", (RenderFragment)RenderEnabledLabel);
            builder.CloseComponent();
        }

        /// <summary>
        /// Called on each toggle, and it only changes the in-memory entity; nothing is saved until
        /// the form's save path runs.
        /// </summary>
        private void SetEnabled(bool value)
        {
            EditingEntity.Enabled = value;
        }

        private void RenderEnabledLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(310, (string)L["Enabled"]);
        }

        private void RenderRequiredCheck(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Check<bool>>(314);
            builder.AddComponentParameter(315, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.Required));
            builder.AddComponentParameter(316, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, SetRequired, EditingEntity.Required))));
            // Points validation at Required so errors for that property attach to this checkbox.
            builder.AddComponentParameter(317, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.Required));
            builder.AddAttribute(318, "ChildContent", (RenderFragment)RenderRequiredLabel);
            builder.CloseComponent();
        }

        private void SetRequired(bool value)
        {
            EditingEntity.Required = value;
        }

        private void RenderRequiredLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(319, (string)L["Required"]);
        }

        private void RenderEmphasizeCheck(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Check<bool>>(323);
            builder.AddComponentParameter(324, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.Emphasize));
            // Toggling calls SetEmphasize, which updates EditingEntity.Emphasize before the next
            // render reads it back through Checked.
            builder.AddComponentParameter(325, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, SetEmphasize, EditingEntity.Emphasize))));
            builder.AddComponentParameter(326, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.Emphasize));
            builder.AddAttribute(327, "ChildContent", (RenderFragment)RenderEditingEmphasizeLabel);
            builder.CloseComponent();
        }

        private void SetEmphasize(bool value)
        {
            EditingEntity.Emphasize = value;
        }

        private void RenderEditingEmphasizeLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(328, (string)L["Emphasize"]);
        }
    }
}
