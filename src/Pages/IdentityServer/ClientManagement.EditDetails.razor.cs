/*
 * Builds the client edit form as hand-written Blazor render-tree code. RenderClientForm lays out
 * the fields in display order, each wrapped in a Blazorise Validation or plain Field component,
 * and passes a child fragment that renders the label and input. Text inputs read their value from
 * EditingEntity on each render and write back through a small setter wired as TextChanged. Their
 * TextExpression names the same property so validation messages attach to it. All text inputs
 * share one cached Feedback fragment, and the form ends with the extension-property editor for
 * UpdateClientDto.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components.ObjectExtending;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Blazorise;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : AbpCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    /// <summary>
    /// Emits the fields top to bottom in on-screen order. Each sequence number is a fixed literal
    /// that Blazor's diff uses to match frames between renders, so a new element needs its own
    /// unused constant in order rather than a computed or reused one.
    /// </summary>
    private void RenderClientForm(RenderTreeBuilder builder)
    {
        // Validation wrappers receive MessageLocalizer.Localize, which turns a message key and its
        // arguments into the displayed text. The checkbox fields further down use a bare Field
        // with no Validation, so no per-field messages appear around them.
        builder.OpenComponent<Validation>(608);
        builder.AddComponentParameter(609, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(610, "ChildContent", new RenderFragment(RenderClientNameField));
        builder.CloseComponent();
        // Whitespace-only markup between sibling components keeps the spacing the layout expects;
        // it carries no content.
        builder.AddMarkupContent(624, "\r\n                                        ");
        builder.OpenComponent<Validation>(625);
        builder.AddComponentParameter(626, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(627, "ChildContent", new RenderFragment(RenderEditingDescriptionField));
        builder.CloseComponent();
        builder.AddMarkupContent(640, "\r\n                                        ");
        builder.OpenComponent<Validation>(641);
        builder.AddComponentParameter(642, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(643, "ChildContent", new RenderFragment(RenderClientUriField));
        builder.CloseComponent();
        builder.AddMarkupContent(656, "\r\n                                        ");
        builder.OpenComponent<Validation>(657);
        builder.AddComponentParameter(658, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(659, "ChildContent", new RenderFragment(RenderLogoUriFieldContainer));
        builder.CloseComponent();
        builder.AddMarkupContent(672, "\r\n                                        ");
        // Checkbox rows are rendered by BuildRequireConsentCheck and the following Build or Render
        // methods. Here they are only placed in order inside Field wrappers.
        builder.OpenComponent<Field>(673);
        builder.AddAttribute(674, "ChildContent", new RenderFragment(BuildRequireConsentCheck));
        builder.CloseComponent();
        builder.AddMarkupContent(681, "\r\n                                        ");
        builder.OpenComponent<Field>(682);
        builder.AddAttribute(683, "ChildContent", new RenderFragment(BuildRequireRequestObjectCheck));
        builder.CloseComponent();
        builder.AddMarkupContent(690, "\r\n                                        ");
        builder.OpenComponent<Field>(691);
        builder.AddAttribute(692, "ChildContent", new RenderFragment(BuildAllowRememberConsentCheck));
        builder.CloseComponent();
        builder.AddMarkupContent(699, "\r\n                                        ");
        builder.OpenComponent<Field>(700);
        builder.AddAttribute(701, "ChildContent", new RenderFragment(BuildEnabledCheck));
        builder.CloseComponent();
        builder.AddMarkupContent(708, "\r\n                                        ");
        builder.OpenComponent<Field>(709);
        builder.AddAttribute(710, "ChildContent", new RenderFragment(RenderAllowOfflineAccessCheckbox));
        builder.CloseComponent();
        builder.AddMarkupContent(717, "\r\n                                        ");
        builder.OpenComponent<Validation>(718);
        builder.AddComponentParameter(719, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(720, "ChildContent", new RenderFragment(RenderFrontChannelLogoutUriField));
        builder.CloseComponent();
        builder.AddMarkupContent(733, "\r\n                                        ");
        builder.OpenComponent<Field>(734);
        builder.AddAttribute(735, "ChildContent", new RenderFragment(RenderFrontChannelLogoutSessionRequiredCheckbox));
        builder.CloseComponent();
        builder.AddMarkupContent(742, "\r\n                                        ");
        builder.OpenComponent<Validation>(743);
        builder.AddComponentParameter(744, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(745, "ChildContent", new RenderFragment(RenderBackChannelLogoutUriField));
        builder.CloseComponent();
        builder.AddMarkupContent(758, "\r\n                                        ");
        builder.OpenComponent<Field>(759);
        builder.AddAttribute(760, "ChildContent", new RenderFragment(RenderBackChannelLogoutSessionRequiredCheckbox));
        builder.CloseComponent();
        builder.AddMarkupContent(767, "\r\n                                        ");
        builder.OpenComponent<Validation>(768);
        builder.AddComponentParameter(769, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(770, "ChildContent", new RenderFragment(RenderSigningAlgorithmsField));
        builder.CloseComponent();
        builder.AddMarkupContent(783, "\r\n                                        ");
        // Adds editors for extension properties defined on UpdateClientDto, bound to the same
        // EditingEntity as the fixed fields. EditModal selects the properties configured for the
        // edit dialog, and LH supplies the localizer for their labels.
        builder.OpenComponent<ExtensionProperties<UpdateClientDto, Volo.Abp.IdentityServer.Localization.AbpIdentityServerResource>>(784);
        builder.AddComponentParameter(785, "Entity", EditingEntity);
        builder.AddComponentParameter(786, "LH", MessageLocalizer);
        builder.AddComponentParameter(787, "ModalType", ExtensionPropertyModalType.EditModal);
        builder.CloseComponent();
    }

    /// <summary>
    /// Puts the label and input inside a Field so Blazorise lays them out together under the
    /// surrounding Validation.
    /// </summary>
    private void RenderClientNameField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(611);
        builder.AddAttribute(612, "ChildContent", new RenderFragment(RenderClientNameInput));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the label first, then the TextEdit, so the label sits above the box. Autofocus is
    /// set only on this input, so the client name gets focus when the form opens.
    /// </summary>
    private void RenderClientNameInput(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(613);
        builder.AddAttribute(614, "ChildContent", new RenderFragment(RenderClientNameLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(616, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(617);
        builder.AddComponentParameter(618, "Autofocus", true);
        // Text is read from EditingEntity on every render, so edits made elsewhere to the entity
        // show here on the next render.
        builder.AddComponentParameter(619, "Text", EditingEntity.ClientName);
        // EventCallback.Factory.Create with this as the receiver makes the page re-render after
        // SetEditingClientName runs.
        builder.AddComponentParameter(620, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingClientName));
        builder.AddComponentParameter(621, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingEntity.ClientName));
        // The feedback fragment is created once and stored in a static cache slot with ??=. Every
        // render then passes the same delegate instance, so Blazor sees the parameter as
        // unchanged.
        builder.AddAttribute(622, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    /// <summary>
    /// Looks up the label text by the key "ClientName" through L, so the caption follows the
    /// current UI culture.
    /// </summary>
    private void RenderClientNameLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(615, L["ClientName"]);
    }

    /// <summary>
    /// Stores the value exactly as received with no trimming or null check, so an empty box stores
    /// an empty string.
    /// </summary>
    private void SetEditingClientName(string value)
    {
        EditingEntity.ClientName = value;
    }

    /// <summary>
    /// Same wrapper pattern as RenderClientNameField, used for the description input.
    /// </summary>
    private void RenderEditingDescriptionField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(628);
        builder.AddAttribute(629, "ChildContent", new RenderFragment(RenderDescriptionInput));
        builder.CloseComponent();
    }

    /// <summary>
    /// Uses MemoEdit instead of TextEdit, so the description can span several lines. Otherwise it
    /// is wired like the client name field, without autofocus.
    /// </summary>
    private void RenderDescriptionInput(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(630);
        builder.AddAttribute(631, "ChildContent", new RenderFragment(RenderDescriptionLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(633, "\r\n                                                ");
        builder.OpenComponent<MemoEdit>(634);
        builder.AddComponentParameter(635, "Text", EditingEntity.Description);
        builder.AddComponentParameter(636, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingDescription));
        // This ties validation messages to Description. The expression must point to the same
        // property that SetEditingDescription writes.
        builder.AddComponentParameter(637, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingEntity.Description));
        // Reuses the cached feedback fragment set by the first field, so every field passes the
        // same delegate instance.
        builder.AddAttribute(638, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    /// <summary>
    /// The key "Description" is resolved through L on each render.
    /// </summary>
    private void RenderDescriptionLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(632, L["Description"]);
    }

    /// <summary>
    /// Writes the value as typed, the same way SetEditingClientName does.
    /// </summary>
    private void SetEditingDescription(string value)
    {
        EditingEntity.Description = value;
    }

    /// <summary>
    /// Same Field wrapper pattern, for the client URI input.
    /// </summary>
    private void RenderClientUriField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(644);
        builder.AddAttribute(645, "ChildContent", new RenderFragment(RenderClientUriInput));
        builder.CloseComponent();
    }

    /// <summary>
    /// Plain TextEdit bound to ClientUri. The form shown here does no URI-format check, so any text
    /// reaches EditingEntity and only the validation attached to the property can reject it.
    /// </summary>
    private void RenderClientUriInput(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(646);
        builder.AddAttribute(647, "ChildContent", new RenderFragment(RenderClientUriLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(649, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(650);
        builder.AddComponentParameter(651, "Text", EditingEntity.ClientUri);
        builder.AddComponentParameter(652, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingClientUri));
        // This expression must match the property written by SetEditingClientUri. If they differ, errors
        // would appear under a field whose value isn't the one being validated.
        builder.AddComponentParameter(653, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingEntity.ClientUri));
        // Same shared feedback fragment as the name and description inputs.
        builder.AddAttribute(654, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    /// <summary>
    /// Writes the text unchanged into ClientUri. An empty box stores an empty string.
    /// </summary>
    private void SetEditingClientUri(string value)
    {
        EditingEntity.ClientUri = value;
    }

    /// <summary>
    /// Wraps BuildLogoUriField in a Field. The Validation around it is opened by RenderClientForm,
    /// so this method only supplies the inner layout.
    /// </summary>
    private void RenderLogoUriFieldContainer(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(660);
        builder.AddAttribute(661, "ChildContent", new RenderFragment(BuildLogoUriField));
        builder.CloseComponent();
    }
}
