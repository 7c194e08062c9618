/*
 * Builds the create-client form's basic fields by hand with a RenderTreeBuilder: client id, client
 * name, description, client URI, and a wrapper Field whose content comes from
 * BuildNewClientLogoUriField. Each editor uses the same two-way binding loop. Text reads a
 * NewEntity property, TextChanged sends edits to a small setter that writes the property back, and
 * TextExpression names that property so validation can attach its messages. Fields are built from
 * nested RenderFragment callbacks: a Field method hands its child content to an editor method,
 * which delegates the label text.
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
    /// Renders the client id label and text box with no surrounding Field, unlike the other
    /// editors. It is the only editor with Autofocus, so the cursor lands here when the form opens.
    /// </summary>
    private void RenderClientIdField(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals and must stay unique and ascending, because Blazor's
        // diff matches frames by them across renders. Changing or reusing them can make updates
        // land on the wrong element.
        builder.OpenComponent<FieldLabel>(123);
        builder.AddAttribute(124, "ChildContent", new RenderFragment(RenderClientIdLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(127, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(128);
        builder.AddComponentParameter(129, "Autofocus", true);
        builder.AddComponentParameter(130, "Text", NewEntity.ClientId);
        // Passing this as the receiver binds the callback to this page. SetClientId stores the
        // edit in NewEntity.ClientId, and the next render feeds it back through Text.
        builder.AddComponentParameter(131, "TextChanged", EventCallback.Factory.Create<string>(this, SetClientId));
        // The expression points at the same property as Text, so validation messages for ClientId
        // attach to this editor.
        builder.AddComponentParameter(132, "TextExpression", (Expression<Func<string>>)(() => NewEntity.ClientId));
        // ??= creates the feedback fragment only when the cached slot is null. Later renders, and
        // the other three editors, reuse that one instance.
        builder.AddAttribute(133, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void RenderClientIdLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(125, L["ClientId"]);
        // The asterisk marks the field as required in its label. Only ClientId and ClientName get
        // it here.
        builder.AddContent(126, " *");
    }

    private void SetClientId(string value)
    {
        // Runs on each TextChanged and only stores the value. Nothing is trimmed or checked here.
        NewEntity.ClientId = value;
    }

    private void RenderNewClientNameField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(139);
        builder.AddAttribute(140, "ChildContent", new RenderFragment(RenderClientNameEditor));
        builder.CloseComponent();
    }

    private void RenderClientNameEditor(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(141);
        builder.AddAttribute(142, "ChildContent", new RenderFragment(RenderNewClientNameLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(145, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(146);
        builder.AddComponentParameter(147, "Text", NewEntity.ClientName);
        builder.AddComponentParameter(148, "TextChanged", EventCallback.Factory.Create<string>(this, SetClientName));
        builder.AddComponentParameter(149, "TextExpression", (Expression<Func<string>>)(() => NewEntity.ClientName));
        builder.AddAttribute(150, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void RenderNewClientNameLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(143, L["ClientName"]);
        builder.AddContent(144, " *");
    }

    private void SetClientName(string value)
    {
        NewEntity.ClientName = value;
    }

    private void RenderDescriptionField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(156);
        builder.AddAttribute(157, "ChildContent", new RenderFragment(RenderDescriptionEditor));
        builder.CloseComponent();
    }

    private void RenderDescriptionEditor(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(158);
        builder.AddAttribute(159, "ChildContent", new RenderFragment(RenderNewClientDescriptionLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(161, "\r\n                                                ");
        // MemoEdit gives a multi-line box for the description. Its binding works the same way as
        // the TextEdit fields.
        builder.OpenComponent<MemoEdit>(162);
        builder.AddComponentParameter(163, "Text", NewEntity.Description);
        builder.AddComponentParameter(164, "TextChanged", EventCallback.Factory.Create<string>(this, SetDescription));
        builder.AddComponentParameter(165, "TextExpression", (Expression<Func<string>>)(() => NewEntity.Description));
        builder.AddAttribute(166, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void RenderNewClientDescriptionLabel(RenderTreeBuilder builder)
    {
        // There is no asterisk here, so the description is shown as optional, as is the client
        // URI.
        builder.AddContent(160, L["Description"]);
    }

    private void SetDescription(string value)
    {
        NewEntity.Description = value;
    }

    private void RenderNewClientUriField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(172);
        builder.AddAttribute(173, "ChildContent", new RenderFragment(RenderClientUriEditor));
        builder.CloseComponent();
    }

    private void RenderClientUriEditor(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(174);
        builder.AddAttribute(175, "ChildContent", new RenderFragment(RenderClientUriLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(177, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(178);
        builder.AddComponentParameter(179, "Text", NewEntity.ClientUri);
        builder.AddComponentParameter(180, "TextChanged", EventCallback.Factory.Create<string>(this, SetClientUri));
        builder.AddComponentParameter(181, "TextExpression", (Expression<Func<string>>)(() => NewEntity.ClientUri));
        builder.AddAttribute(182, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void RenderClientUriLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(176, L["ClientUri"]);
    }

    private void SetClientUri(string value)
    {
        NewEntity.ClientUri = value;
    }

    /// <summary>
    /// Wraps the output of BuildNewClientLogoUriField in a Field, the same wrapper the name,
    /// description and URI editors use.
    /// </summary>
    private void RenderFieldGroup(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(188);
        builder.AddAttribute(189, "ChildContent", new RenderFragment(BuildNewClientLogoUriField));
        builder.CloseComponent();
    }
}
