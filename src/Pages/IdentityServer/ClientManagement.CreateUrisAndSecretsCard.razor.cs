/*
 * Hand-built render logic for part of a new-client form: a logo URI field, a require-consent
 * checkbox, callback and logout URL fields each wrapped in a Validation, and a secrets card with a
 * secrets table added when any secrets exist. Each input reads a NewEntity property as its value,
 * writes edits back through a small setter, and passes an expression naming that property.
 * Builders nest through RenderFragment delegates, so each Build or Render method opens a component
 * and hands its ChildContent to the next method down. The integer passed with each builder call is
 * that call site's sequence number, which Blazor's diffing uses to match frames between renders,
 * so it must stay fixed and increase within each method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : AbpCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    private void BuildNewClientLogoUriField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(190);
        builder.AddAttribute(191, "ChildContent", new RenderFragment(RenderLogoUriLabel));
        builder.CloseComponent();
        // Literal whitespace between the label and the input, kept only so the rendered markup
        // spacing matches; it carries no behaviour.
        builder.AddMarkupContent(193, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(194);
        builder.AddComponentParameter(195, "Text", NewEntity.LogoUri);
        // Creating the callback with this as receiver ties the edit to this page, so
        // SetNewClientLogoUri updates NewEntity and the following render feeds the new value back
        // through Text, closing the two-way binding.
        builder.AddComponentParameter(196, "TextChanged", EventCallback.Factory.Create<string>(this, SetNewClientLogoUri));
        // The expression identifies NewEntity.LogoUri as the bound member so validation can attach
        // messages to this specific field rather than to the form as a whole.
        builder.AddComponentParameter(197, "TextExpression", (Expression<Func<string>>)(() => NewEntity.LogoUri));
        // The ??= builds the shared feedback fragment on first use and stores it, so this field
        // and the URL fields below all reuse one delegate instead of allocating a new one per
        // render.
        builder.AddAttribute(198, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void RenderLogoUriLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(192, L["LogoUri"].Value);
    }

    private void SetNewClientLogoUri(string value)
    {
        NewEntity.LogoUri = value;
    }

    private void BuildRequireConsentField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(203);
        // Checked, CheckedChanged and CheckedExpression follow the same value, setter and
        // expression pattern as the text fields, here for the boolean RequireConsent.
        builder.AddComponentParameter(204, "Checked", NewEntity.RequireConsent);
        builder.AddComponentParameter(205, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetNewClientRequireConsent));
        builder.AddComponentParameter(206, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.RequireConsent));
        builder.AddAttribute(207, "ChildContent", new RenderFragment(RenderRequireConsentLabel));
        builder.CloseComponent();
    }

    private void SetNewClientRequireConsent(bool value)
    {
        NewEntity.RequireConsent = value;
    }

    private void RenderRequireConsentLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(208, L["RequireConsent"].Value);
    }

    private void BuildUrlValidations(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Validation>(218);
        // Passing MessageLocalizer.Localize lets the Validation turn a message key plus its
        // arguments into the displayed error text.
        builder.AddComponentParameter(219, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(220, "ChildContent", new RenderFragment(RenderCallbackUrlValidation));
        builder.CloseComponent();
        // The two Validation components are siblings, so the callback URL and logout URL are
        // validated independently and an error in one does not mark the other.
        builder.AddMarkupContent(233, "\r\n                                        ");
        builder.OpenComponent<Validation>(234);
        builder.AddComponentParameter(235, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
        builder.AddAttribute(236, "ChildContent", new RenderFragment(RenderLogoutUrlValidation));
        builder.CloseComponent();
    }

    private void RenderCallbackUrlValidation(RenderTreeBuilder builder)
    {
        // Validation wraps a Field, which in turn holds the label and TextEdit built by
        // RenderCallbackUrlField; the validation state then shows through the TextEdit's Feedback
        // fragment.
        builder.OpenComponent<Field>(221);
        builder.AddAttribute(222, "ChildContent", new RenderFragment(RenderCallbackUrlField));
        builder.CloseComponent();
    }

    private void RenderCallbackUrlField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(223);
        builder.AddAttribute(224, "ChildContent", new RenderFragment(RenderCallbackUrlLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(226, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(227);
        builder.AddComponentParameter(228, "Text", NewEntity.CallbackUrl);
        builder.AddComponentParameter(229, "TextChanged", EventCallback.Factory.Create<string>(this, SetCallbackUrl));
        builder.AddComponentParameter(230, "TextExpression", (Expression<Func<string>>)(() => NewEntity.CallbackUrl));
        // Reuses the cached feedback fragment set up by whichever field rendered first.
        builder.AddAttribute(231, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void RenderCallbackUrlLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(225, L["CallbackUrl"].Value);
    }

    private void SetCallbackUrl(string value)
    {
        // Writes straight into NewEntity, so whatever NewEntity holds when the form is submitted
        // is what the user last typed here.
        NewEntity.CallbackUrl = value;
    }

    private void RenderLogoutUrlValidation(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(237);
        builder.AddAttribute(238, "ChildContent", new RenderFragment(RenderLogoutUrlField));
        builder.CloseComponent();
    }

    private void RenderLogoutUrlField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(239);
        builder.AddAttribute(240, "ChildContent", new RenderFragment(RenderLogoutUrlLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(242, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(243);
        builder.AddComponentParameter(244, "Text", NewEntity.LogoutUrl);
        // Same binding pattern as the callback URL, targeting NewEntity.LogoutUrl.
        builder.AddComponentParameter(245, "TextChanged", EventCallback.Factory.Create<string>(this, SetLogoutUrl));
        builder.AddComponentParameter(246, "TextExpression", (Expression<Func<string>>)(() => NewEntity.LogoutUrl));
        builder.AddAttribute(247, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void RenderLogoutUrlLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(241, L["LogoutUrl"].Value);
    }

    private void SetLogoutUrl(string value)
    {
        NewEntity.LogoutUrl = value;
    }

    private void BuildNewClientSecretsCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(253);
        // The card always renders, even with no secrets, because it holds the inputs and the
        // button used to add the first secret.
        builder.AddComponentParameter(254, "Class", "bg-light shadow-none mb-3");
        builder.AddAttribute(255, "ChildContent", new RenderFragment(RenderSecretsCardBody));
        builder.CloseComponent();
        // The table is emitted only when ClientSecrets has at least one entry; with an empty
        // collection the output ends after the card, and the table appears on a later render once
        // the collection has contents.
        if (ClientSecrets.Any())
        {
            builder.OpenComponent<Table>(325);
            builder.AddComponentParameter(326, "hoverable-rows", "true");
            builder.AddComponentParameter(327, "responsive-sm", "true");
            builder.AddAttribute(328, "ChildContent", new RenderFragment(BuildNewClientSecretsTable));
            builder.CloseComponent();
        }
    }

    private void RenderSecretsCardBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardBody>(256);
        builder.AddAttribute(257, "ChildContent", new RenderFragment(RenderSecretsRow));
        builder.CloseComponent();
    }

    private void RenderSecretsRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Row>(258);
        builder.AddAttribute(259, "ChildContent", new RenderFragment(RenderSecretsColumns));
        builder.CloseComponent();
        builder.AddMarkupContent(314, "\r\n                                                ");
        builder.OpenComponent<Button>(315);
        builder.AddComponentParameter(316, "Color", Color.Primary);
        builder.AddComponentParameter(317, "Size", Size.Small);
        builder.AddComponentParameter(318, "Class", "float-end");
        // Clicking runs AddClientSecret with this page as receiver, so any change it makes to
        // ClientSecrets is picked up by the Any() check in BuildNewClientSecretsCard on the
        // following render.
        builder.AddComponentParameter(319, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddClientSecret));
        builder.AddAttribute(320, "ChildContent", new RenderFragment(BuildAddNewSecretButtonContent));
        builder.CloseComponent();
    }

    private void RenderSecretsColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Column>(260);
        // Both columns get the same size, placing the secret type and value inputs side by side
        // with the description and expiration inputs.
        builder.AddComponentParameter(261, "size", "_6");
        builder.AddAttribute(262, "ChildContent", new RenderFragment(BuildNewClientSecretTypeAndValueFields));
        builder.CloseComponent();
        builder.AddMarkupContent(289, "\r\n                                                    ");
        builder.OpenComponent<Column>(290);
        builder.AddComponentParameter(291, "size", "_6");
        builder.AddAttribute(292, "ChildContent", new RenderFragment(BuildClientSecretDescriptionAndExpirationFields));
        builder.CloseComponent();
    }
}
