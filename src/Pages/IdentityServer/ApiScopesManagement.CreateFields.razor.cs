/*
 * Renders the create form of the API scope page as a nested tree of Blazorise components bound to
 * NewEntity. It renders Name, DisplayName and Description text inputs, each inside a Validation
 * block, then a Required checkbox and three more checkbox Fields. Each input reads its property
 * from NewEntity and writes changes back through a one-line setter called by its change callback.
 * NewEntity is therefore the form state shared by every render method and setter here. The nesting
 * runs from form to Validation to Field, then to a label and an editor whose TextExpression lets
 * the Validation match messages to that property.
 */
using System;
using System.Collections.Generic;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.ApiScope;
using Volo.Abp.IdentityServer.ApiScope.Dtos;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiScopesManagement :
        AbpCrudPageBase<
            IApiScopeAppService,
            ApiScopeWithDetailsDto,
            Guid,
            GetApiScopeListInput,
            CreateApiScopeDto,
            UpdateApiScopeDto>
{
    /// <summary>
    /// Emits the fields in display order, with whitespace markup between them. Only the three text
    /// fields get a Validation wrapper, so only they can show error messages. The integer passed to
    /// each builder call is Blazor's sequence number, which the diff uses to match frames between
    /// renders. These numbers must stay fixed and unique within a method; reusing or reordering
    /// them can make the diff rebuild components instead of updating them.
    /// </summary>
    private void RenderNewEntityForm(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Blazorise.Validation>(91);
        // Validation calls this delegate with a message and its arguments to get the text it
        // shows, so error messages pass through the page's localization.
        __builder.AddComponentParameter(92, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        __builder.AddAttribute(93, "ChildContent", new RenderFragment(RenderNameField));
        __builder.CloseComponent();
        __builder.AddMarkupContent(108, "\r\n                                        ");
        __builder.OpenComponent<Blazorise.Validation>(109);
        __builder.AddComponentParameter(110, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        __builder.AddAttribute(111, "ChildContent", new RenderFragment(RenderDisplayNameField));
        __builder.CloseComponent();
        __builder.AddMarkupContent(124, "\r\n                                        ");
        __builder.OpenComponent<Blazorise.Validation>(125);
        __builder.AddComponentParameter(126, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        __builder.AddAttribute(127, "ChildContent", new RenderFragment(RenderDescriptionField));
        __builder.CloseComponent();
        __builder.AddMarkupContent(140, "\r\n                                        ");
        __builder.OpenComponent<Blazorise.Field>(141);
        __builder.AddAttribute(142, "ChildContent", new RenderFragment(RenderRequiredField));
        __builder.CloseComponent();
        __builder.AddMarkupContent(149, "\r\n                                        ");
        __builder.OpenComponent<Blazorise.Field>(150);
        // The Enabled, ShowInDiscovery and Emphasize checkboxes use the same plain Field wrapper
        // as Required, with no Validation around them.
        __builder.AddAttribute(151, "ChildContent", new RenderFragment(RenderNewEntityEnabledCheckbox));
        __builder.CloseComponent();
        __builder.AddMarkupContent(158, "\r\n                                        ");
        __builder.OpenComponent<Blazorise.Field>(159);
        __builder.AddAttribute(160, "ChildContent", new RenderFragment(RenderNewEntityShowInDiscoveryCheckbox));
        __builder.CloseComponent();
        __builder.AddMarkupContent(167, "\r\n                                        ");
        __builder.OpenComponent<Blazorise.Field>(168);
        __builder.AddAttribute(169, "ChildContent", new RenderFragment(RenderNewEntityEmphasizeCheckbox));
        __builder.CloseComponent();
    }

    private void RenderNameField(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Blazorise.Field>(94);
        __builder.AddAttribute(95, "ChildContent", new RenderFragment(RenderNameEditor));
        __builder.CloseComponent();
    }

    private void RenderNameEditor(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Blazorise.FieldLabel>(96);
        __builder.AddAttribute(97, "ChildContent", new RenderFragment(RenderNameLabel));
        __builder.CloseComponent();
        __builder.AddMarkupContent(100, "\r\n                                                ");
        __builder.OpenComponent<Blazorise.TextEdit>(101);
        // Only the Name input sets Autofocus, so the cursor lands on the first field when the form
        // appears.
        __builder.AddComponentParameter(102, "Autofocus", RuntimeHelpers.TypeCheck<bool>(true));
        __builder.AddComponentParameter(103, "Text", RuntimeHelpers.TypeCheck<string>(NewEntity.Name));
        // Two-way binding: on each text change the callback passes the new string to
        // SetNewEntityName. Because the callback is created with this as its receiver, the page
        // re-renders afterward and the input shows the updated value.
        __builder.AddComponentParameter(104, "TextChanged", RuntimeHelpers.TypeCheck<EventCallback<string>>(EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, SetNewEntityName, NewEntity.Name))));
        // The expression points at NewEntity.Name itself, which the enclosing Validation uses to
        // identify the field whose messages it displays.
        __builder.AddComponentParameter(105, "TextExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<string>>>(() => NewEntity.Name));
        // The feedback fragment is created once and cached in a shared static slot through ??=, so
        // renders reuse the same delegate instead of allocating a new one; each field renders it
        // within its own validation.
        __builder.AddAttribute(106, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        __builder.CloseComponent();
    }

    private void RenderNameLabel(RenderTreeBuilder __builder)
    {
        // The Name label adds " *" after the localized text, the only label here that marks its
        // field as required. The text and the marker are two separate content frames.
        __builder.AddContent(98, (string)L["Name"]);
        __builder.AddContent(99, " *");
    }

    /// <summary>
    /// Runs only through the TextChanged callback; it just stores the value, and the re-render
    /// comes from the callback.
    /// </summary>
    private void SetNewEntityName(string value)
    {
        NewEntity.Name = value;
    }

    private void RenderDisplayNameField(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Blazorise.Field>(112);
        __builder.AddAttribute(113, "ChildContent", new RenderFragment(RenderDisplayNameEditor));
        __builder.CloseComponent();
    }

    private void RenderDisplayNameEditor(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Blazorise.FieldLabel>(114);
        __builder.AddAttribute(115, "ChildContent", new RenderFragment(RenderDisplayNameLabel));
        __builder.CloseComponent();
        __builder.AddMarkupContent(117, "\r\n                                                ");
        __builder.OpenComponent<Blazorise.TextEdit>(118);
        // This input has the same binding as the Name input, but without Autofocus.
        __builder.AddComponentParameter(119, "Text", RuntimeHelpers.TypeCheck<string>(NewEntity.DisplayName));
        __builder.AddComponentParameter(120, "TextChanged", RuntimeHelpers.TypeCheck<EventCallback<string>>(EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, SetNewEntityDisplayName, NewEntity.DisplayName))));
        __builder.AddComponentParameter(121, "TextExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<string>>>(() => NewEntity.DisplayName));
        // This field reuses the same cached feedback fragment as the Name input, so all three text
        // fields share one delegate.
        __builder.AddAttribute(122, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        __builder.CloseComponent();
    }

    private void RenderDisplayNameLabel(RenderTreeBuilder __builder)
    {
        // This label has no " *" marker.
        __builder.AddContent(116, (string)L["DisplayName"]);
    }

    private void SetNewEntityDisplayName(string value)
    {
        // Called with every new DisplayName text from the input's change callback.
        NewEntity.DisplayName = value;
    }

    private void RenderDescriptionField(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Blazorise.Field>(128);
        __builder.AddAttribute(129, "ChildContent", new RenderFragment(RenderDescriptionEditor));
        __builder.CloseComponent();
    }

    private void RenderDescriptionEditor(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Blazorise.FieldLabel>(130);
        __builder.AddAttribute(131, "ChildContent", new RenderFragment(RenderDescriptionLabel));
        __builder.CloseComponent();
        __builder.AddMarkupContent(133, "\r\n                                                ");
        __builder.OpenComponent<Blazorise.TextEdit>(134);
        // This input binds to NewEntity.Description, with the same change and validation wiring as
        // DisplayName.
        __builder.AddComponentParameter(135, "Text", RuntimeHelpers.TypeCheck<string>(NewEntity.Description));
        __builder.AddComponentParameter(136, "TextChanged", RuntimeHelpers.TypeCheck<EventCallback<string>>(EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, SetNewEntityDescription, NewEntity.Description))));
        __builder.AddComponentParameter(137, "TextExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<string>>>(() => NewEntity.Description));
        __builder.AddAttribute(138, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        __builder.CloseComponent();
    }

    private void RenderDescriptionLabel(RenderTreeBuilder __builder)
    {
        __builder.AddContent(132, (string)L["Description"]);
    }

    private void SetNewEntityDescription(string value)
    {
        // This assignment is the only place in this form where Description changes.
        NewEntity.Description = value;
    }

    private void RenderRequiredField(RenderTreeBuilder __builder)
    {
        // A boolean checkbox bound to NewEntity.Required. Its label is rendered as the checkbox's
        // own ChildContent rather than as a separate FieldLabel. No Validation wraps it, so
        // CheckedExpression gives the field an identity, but no error message is rendered here.
        __builder.OpenComponent<Blazorise.Check<bool>>(143);
        __builder.AddComponentParameter(144, "Checked", RuntimeHelpers.TypeCheck<bool>(NewEntity.Required));
        // Toggling the box passes the new bool to SetNewEntityRequired; the callback's receiver
        // re-renders the page so the box reflects NewEntity.Required.
        __builder.AddComponentParameter(145, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, SetNewEntityRequired, NewEntity.Required))));
        __builder.AddComponentParameter(146, "CheckedExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<bool>>>(() => NewEntity.Required));
        __builder.AddAttribute(147, "ChildContent", new RenderFragment(RenderRequiredLabel));
        __builder.CloseComponent();
    }

    private void SetNewEntityRequired(bool value)
    {
        // This setter stores the checkbox state; it runs only from CheckedChanged.
        NewEntity.Required = value;
    }

    private void RenderRequiredLabel(RenderTreeBuilder __builder)
    {
        // The label text is just the localized "Required", with no marker.
        __builder.AddContent(148, (string)L["Required"]);
    }
}
