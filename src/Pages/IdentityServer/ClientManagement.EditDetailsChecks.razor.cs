/*
 * Renders part of the client edit form: a text field for LogoUri and four Blazorise check boxes
 * for RequireConsent, RequireRequestObject, AllowRememberConsent and Enabled, each bound two-way
 * to EditingEntity. Every Build method writes a component into the render tree, and its label text
 * comes from a separate Build...Label fragment. Each Set... method is the change callback that
 * writes the new value back to EditingEntity. The integer sequence numbers give each tree position
 * a fixed identity that Blazor uses to diff renders, so they must stay constant and keep
 * increasing within each method.
 */
using System;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : AbpCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    /// <summary>
    /// Emits a FieldLabel followed by a TextEdit. The label is passed as a RenderFragment, so
    /// BuildLogoUriLabel runs only when FieldLabel renders its child content.
    /// </summary>
    private void BuildLogoUriField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(662);
        builder.AddAttribute(663, "ChildContent", new RenderFragment(BuildLogoUriLabel));
        builder.CloseComponent();
        // Whitespace markup between the label and the edit; it has its own sequence slot, so
        // changing it does not shift the neighbouring components.
        builder.AddMarkupContent(665, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(666);
        builder.AddComponentParameter(667, "Text", RuntimeHelpers.TypeCheck<string>(EditingEntity.LogoUri));
        // The callback's receiver is this page, so after SetLogoUri runs the page re-renders and
        // the Text parameter picks up the new value. The trailing LogoUri argument only lets the
        // helper infer the callback type.
        builder.AddComponentParameter(668, "TextChanged", RuntimeHelpers.TypeCheck<EventCallback<string>>(EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, new Action<string>(SetLogoUri), EditingEntity.LogoUri))));
        // The expression tells TextEdit which property it is bound to, which it can use to match
        // validation results to this field.
        builder.AddComponentParameter(669, "TextExpression", RuntimeHelpers.TypeCheck<Expression<Func<string>>>(() => EditingEntity.LogoUri));
        // The fragment is created only when the cached slot is null; later renders reuse that same
        // delegate instead of allocating a new one.
        builder.AddAttribute(670, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void BuildLogoUriLabel(RenderTreeBuilder builder)
    {
        // Shows the string found under the "LogoUri" key in L; sequence 664 falls between the
        // label's open and the edit's slots.
        builder.AddContent(664, (string)L["LogoUri"]);
    }

    private void SetLogoUri(string value)
    {
        // Stores the edited text unchanged; no trimming or checking happens here.
        EditingEntity.LogoUri = value;
    }

    /// <summary>
    /// Same binding pattern as the logo field, but with a Check&lt;bool&gt;. Its label goes in as
    /// ChildContent rather than as a separate FieldLabel.
    /// </summary>
    private void BuildRequireConsentCheck(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(675);
        builder.AddComponentParameter(676, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.RequireConsent));
        // Ticking or clearing the box calls SetRequireConsent, and the page then re-renders from
        // the updated entity.
        builder.AddComponentParameter(677, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, new Action<bool>(SetRequireConsent), EditingEntity.RequireConsent))));
        builder.AddComponentParameter(678, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.RequireConsent));
        builder.AddAttribute(679, "ChildContent", new RenderFragment(BuildRequireConsentLabel));
        builder.CloseComponent();
    }

    private void SetRequireConsent(bool value)
    {
        EditingEntity.RequireConsent = value;
    }

    private void BuildRequireConsentLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(680, (string)L["RequireConsent"]);
    }

    /// <summary>
    /// Binds RequireRequestObject through sequence numbers 684–689. The number blocks of these
    /// methods must not overlap.
    /// </summary>
    private void BuildRequireRequestObjectCheck(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(684);
        builder.AddComponentParameter(685, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.RequireRequestObject));
        builder.AddComponentParameter(686, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, new Action<bool>(SetRequireRequestObject), EditingEntity.RequireRequestObject))));
        builder.AddComponentParameter(687, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.RequireRequestObject));
        builder.AddAttribute(688, "ChildContent", new RenderFragment(BuildRequireRequestObjectLabel));
        builder.CloseComponent();
    }

    private void SetRequireRequestObject(bool value)
    {
        EditingEntity.RequireRequestObject = value;
    }

    private void BuildRequireRequestObjectLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(689, (string)L["RequireRequestObject"]);
    }

    /// <summary>
    /// Binds AllowRememberConsent in the same way, with sequence numbers 693–698.
    /// </summary>
    private void BuildAllowRememberConsentCheck(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(693);
        builder.AddComponentParameter(694, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.AllowRememberConsent));
        builder.AddComponentParameter(695, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, new Action<bool>(SetAllowRememberConsent), EditingEntity.AllowRememberConsent))));
        builder.AddComponentParameter(696, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.AllowRememberConsent));
        builder.AddAttribute(697, "ChildContent", new RenderFragment(BuildAllowRememberConsentLabel));
        builder.CloseComponent();
    }

    private void SetAllowRememberConsent(bool value)
    {
        EditingEntity.AllowRememberConsent = value;
    }

    private void BuildAllowRememberConsentLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(698, (string)L["AllowRememberConsent"]);
    }

    /// <summary>
    /// Binds Enabled in the same way, with sequence numbers 702–707.
    /// </summary>
    private void BuildEnabledCheck(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(702);
        builder.AddComponentParameter(703, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.Enabled));
        builder.AddComponentParameter(704, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, new Action<bool>(SetEnabled), EditingEntity.Enabled))));
        builder.AddComponentParameter(705, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.Enabled));
        builder.AddAttribute(706, "ChildContent", new RenderFragment(BuildEnabledLabel));
        builder.CloseComponent();
    }

    private void SetEnabled(bool value)
    {
        // Changes only the entity being edited; nothing is saved until the page's update flow
        // runs.
        EditingEntity.Enabled = value;
    }

    private void BuildEnabledLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(707, (string)L["Enabled"]);
    }
}
