/*
 * Builds the logout and offline-access controls of the client edit form as hand-written
 * render-tree code. It renders a checkbox for offline access, and for each of the front-channel
 * and back-channel logout it renders a labelled URI text field and a session-required checkbox.
 * Each Render method opens a Blazorise component and passes it three things: the current value
 * read from EditingEntity, a callback to a matching Set method that writes the edited value back,
 * and an expression naming the same property. Labels and field contents are nested render
 * fragments that run when their parent component renders its child content. EditingEntity must be
 * non-null whenever any of these methods renders, since each one reads its properties.
 */
using System;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : AbpCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    /// <summary>
    /// The sequence numbers passed to the builder are fixed literals so the renderer can match
    /// frames between renders. Keep them constant, unique within each method, and increasing in the
    /// order the frames are added.
    /// </summary>
    private void RenderAllowOfflineAccessCheckbox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(711);
        builder.AddComponentParameter(712, "Checked", EditingEntity.AllowOfflineAccess);
        // Creating the callback with this as receiver makes the component re-render after
        // SetAllowOfflineAccess runs, so the checkbox reflects the stored value.
        builder.AddComponentParameter(713, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetAllowOfflineAccess));
        // The expression points at the same property as Checked, which lets Blazorise tie
        // validation state to that property.
        builder.AddComponentParameter(714, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.AllowOfflineAccess));
        // The label is passed as a fragment rather than a string, so its localized text is
        // produced when the checkbox renders its content.
        builder.AddAttribute(715, "ChildContent", new RenderFragment(RenderAllowOfflineAccessLabel));
        builder.CloseComponent();
    }

    private void SetAllowOfflineAccess(bool value)
    {
        EditingEntity.AllowOfflineAccess = value;
    }

    private void RenderAllowOfflineAccessLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(716, (string)L["AllowOfflineAccess"]);
    }

    private void RenderFrontChannelLogoutUriField(RenderTreeBuilder builder)
    {
        // Field only wraps the content. RenderFrontChannelLogoutUriFieldContent emits the label
        // first and then the editor inside it.
        builder.OpenComponent<Field>(721);
        builder.AddAttribute(722, "ChildContent", new RenderFragment(RenderFrontChannelLogoutUriFieldContent));
        builder.CloseComponent();
    }

    private void RenderFrontChannelLogoutUriFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(723);
        builder.AddAttribute(724, "ChildContent", new RenderFragment(RenderFrontChannelLogoutUriLabel));
        builder.CloseComponent();
        // This is whitespace text between the label and the editor and carries no data.
        builder.AddMarkupContent(726, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(727);
        // The current value is passed as-is, with no trimming or default applied.
        builder.AddComponentParameter(728, "Text", EditingEntity.FrontChannelLogoutUri);
        builder.AddComponentParameter(729, "TextChanged", EventCallback.Factory.Create<string>(this, SetFrontChannelLogoutUri));
        builder.AddComponentParameter(730, "TextExpression", (Expression<Func<string>>)(() => EditingEntity.FrontChannelLogoutUri));
        // ??= builds the validation-error fragment only on the first render that reaches it and
        // stores it in FeedbackFragmentCache.ValidationErrorFragment. Later renders and the
        // back-channel field reuse that same instance.
        builder.AddAttribute(731, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void RenderFrontChannelLogoutUriLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(725, (string)L["FrontChannelLogoutUri"]);
    }

    private void SetFrontChannelLogoutUri(string value)
    {
        // Stores the text unchanged, with no parsing or URI check in this method.
        EditingEntity.FrontChannelLogoutUri = value;
    }

    private void RenderFrontChannelLogoutSessionRequiredCheckbox(RenderTreeBuilder builder)
    {
        // This follows the same pattern as the offline-access checkbox, using its own sequence
        // numbers 736 to 740.
        builder.OpenComponent<Check<bool>>(736);
        builder.AddComponentParameter(737, "Checked", EditingEntity.FrontChannelLogoutSessionRequired);
        builder.AddComponentParameter(738, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetFrontChannelLogoutSessionRequired));
        builder.AddComponentParameter(739, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.FrontChannelLogoutSessionRequired));
        builder.AddAttribute(740, "ChildContent", new RenderFragment(RenderFrontChannelLogoutSessionRequiredLabel));
        builder.CloseComponent();
    }

    private void SetFrontChannelLogoutSessionRequired(bool value)
    {
        EditingEntity.FrontChannelLogoutSessionRequired = value;
    }

    private void RenderFrontChannelLogoutSessionRequiredLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(741, (string)L["FrontChannelLogoutSessionRequired"]);
    }

    private void RenderBackChannelLogoutUriField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(746);
        builder.AddAttribute(747, "ChildContent", new RenderFragment(RenderBackChannelLogoutUriFieldContent));
        builder.CloseComponent();
    }

    /// <summary>
    /// Mirrors the front-channel field content with sequence numbers 748 to 756 and bindings to
    /// BackChannelLogoutUri, and it shares the cached feedback fragment.
    /// </summary>
    private void RenderBackChannelLogoutUriFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(748);
        builder.AddAttribute(749, "ChildContent", new RenderFragment(RenderBackChannelLogoutUriLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(751, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(752);
        builder.AddComponentParameter(753, "Text", EditingEntity.BackChannelLogoutUri);
        builder.AddComponentParameter(754, "TextChanged", EventCallback.Factory.Create<string>(this, SetBackChannelLogoutUri));
        builder.AddComponentParameter(755, "TextExpression", (Expression<Func<string>>)(() => EditingEntity.BackChannelLogoutUri));
        builder.AddAttribute(756, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void RenderBackChannelLogoutUriLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(750, (string)L["BackChannelLogoutUri"]);
    }

    private void SetBackChannelLogoutUri(string value)
    {
        EditingEntity.BackChannelLogoutUri = value;
    }

    private void RenderBackChannelLogoutSessionRequiredCheckbox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(761);
        builder.AddComponentParameter(762, "Checked", EditingEntity.BackChannelLogoutSessionRequired);
        builder.AddComponentParameter(763, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetBackChannelLogoutSessionRequired));
        builder.AddComponentParameter(764, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.BackChannelLogoutSessionRequired));
        // Unlike the other checkboxes, its child content comes from RenderBackChannelLogoutText
        // rather than a method named after its own property.
        builder.AddAttribute(765, "ChildContent", new RenderFragment(RenderBackChannelLogoutText));
        builder.CloseComponent();
    }

    private void SetBackChannelLogoutSessionRequired(bool value)
    {
        // Writes only the flag and does not read or require BackChannelLogoutUri.
        EditingEntity.BackChannelLogoutSessionRequired = value;
    }
}
