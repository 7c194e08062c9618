/*
 * Builds by hand, with a RenderTreeBuilder, the part of the client edit form that covers identity
 * token signing algorithms, callback URIs, sign-out URIs and the local login checkbox. Each input
 * pairs a current value with a setter callback and an expression, so edits are written straight
 * back into EditingEntity or EditingClientModelView and the page then re-renders. Both URI
 * sections follow one pattern: a text box holds the URI being typed, an add button calls a handler
 * in this class, and a table with a delete button per row appears only when the list has entries.
 * Small RenderFragment methods and lambdas supply each Blazorise component's child content. The
 * integer sequence numbers let Blazor diff the tree between renders.
 */
using System;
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
    /// <summary>
    /// Emits only a localized string with no wrapping element, so whichever component receives this
    /// fragment decides where the text sits.
    /// </summary>
    private void RenderBackChannelLogoutText(RenderTreeBuilder builder)
    {
        builder.AddContent(766, L["BackChannelLogoutSessionRequired"]);
    }

    /// <summary>
    /// Field renders its ChildContent by calling RenderSigningAlgorithmsFieldContent, which lays
    /// out the label and the text box inside it.
    /// </summary>
    private void RenderSigningAlgorithmsField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(771);
        builder.AddAttribute(772, "ChildContent", new RenderFragment(RenderSigningAlgorithmsFieldContent));
        builder.CloseComponent();
    }

    private void RenderSigningAlgorithmsFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(773);
        builder.AddAttribute(774, "ChildContent", new RenderFragment(RenderSigningAlgorithmsLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(776, "\r\n                                                ");
        // Text, TextChanged and TextExpression together make a two-way binding. The box shows the
        // current value, each edit runs SetSigningAlgorithms, and the expression tells validation
        // which property this input stands for.
        builder.OpenComponent<TextEdit>(777);
        builder.AddComponentParameter(778, "Text", EditingEntity.AllowedIdentityTokenSigningAlgorithms);
        builder.AddComponentParameter(779, "TextChanged", EventCallback.Factory.Create<string>(this, SetSigningAlgorithms));
        builder.AddComponentParameter(780, "TextExpression", (Expression<Func<string>>)(() => EditingEntity.AllowedIdentityTokenSigningAlgorithms));
        // The Feedback slot holds a ValidationError, which shows messages for the property named
        // by TextExpression above.
        builder.AddAttribute(781, "Feedback", new RenderFragment(feedbackBuilder =>
        {
            feedbackBuilder.OpenComponent<ValidationError>(782);
            feedbackBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderSigningAlgorithmsLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(775, L["AllowedIdentityTokenSigningAlgorithms"]);
    }

    /// <summary>
    /// Writes directly into EditingEntity. The callback was created with this as its receiver, so
    /// the component re-renders after the handler returns and the box shows the stored value.
    /// </summary>
    private void SetSigningAlgorithms(string value)
    {
        EditingEntity.AllowedIdentityTokenSigningAlgorithms = value;
    }

    /// <summary>
    /// The heading comes first, then the input and add button inside a div, then the list table.
    /// The table sits outside the div, so it renders below the floated button.
    /// </summary>
    private void RenderCallbackUrlSection(RenderTreeBuilder builder)
    {
        builder.OpenElement(792, "h2");
        builder.AddContent(793, L["CallbackUrl"]);
        builder.CloseElement();
        builder.AddMarkupContent(794, "\r\n                                        ");
        builder.OpenElement(795, "div");
        // The clearfix class keeps the float-end button inside the div's box instead of letting it
        // spill into the table below.
        builder.AddAttribute(796, "class", "pt-3 pb-5 clearfix");
        builder.OpenComponent<Field>(797);
        builder.AddAttribute(798, "ChildContent", new RenderFragment(RenderEditingCallbackUrlField));
        builder.CloseComponent();
        builder.AddMarkupContent(807, "\r\n                                            ");
        builder.OpenComponent<Button>(808);
        builder.AddComponentParameter(809, "Color", Color.Success);
        builder.AddComponentParameter(810, "Class", "float-end mb-2");
        // Clicking runs AddEditingRedirectUri in this class. The text typed so far is available to
        // it on EditingClientModelView.CallbackUri, which SetCallbackUri keeps current.
        builder.AddComponentParameter(811, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingRedirectUri));
        builder.AddAttribute(812, "ChildContent", new RenderFragment(RenderAddRedirectUriButtonContent));
        builder.CloseComponent();
        builder.CloseElement();
        // When RedirectUris is empty, no table is emitted at all. The check runs again on every
        // render, so the table appears on the render that follows the first add.
        if (EditingClientModelView.RedirectUris.Any())
        {
            builder.OpenComponent<Table>(816);
            builder.AddComponentParameter(817, "responsive-sm", "true");
            builder.AddAttribute(818, "ChildContent", new RenderFragment(RenderRedirectUriTableBody));
            builder.CloseComponent();
        }
    }

    private void RenderEditingCallbackUrlField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(799);
        builder.AddAttribute(800, "ChildContent", new RenderFragment(RenderEditingCallbackUrlLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(802, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(803);
        // This box is bound to EditingClientModelView.CallbackUri rather than to EditingEntity, so
        // typing here does not touch the saved list by itself.
        builder.AddComponentParameter(804, "Text", EditingClientModelView.CallbackUri);
        builder.AddComponentParameter(805, "TextChanged", EventCallback.Factory.Create<string>(this, SetCallbackUri));
        builder.AddComponentParameter(806, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.CallbackUri));
        builder.CloseComponent();
    }

    private void RenderEditingCallbackUrlLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(801, L["Uri"]);
    }

    private void SetCallbackUri(string value)
    {
        EditingClientModelView.CallbackUri = value;
    }

    private void RenderAddRedirectUriButtonContent(RenderTreeBuilder builder)
    {
        // The icon is placed before the localized text inside the button, with no separator
        // between them.
        builder.OpenComponent<Icon>(813);
        builder.AddComponentParameter(814, "Class", "fa fa-plus");
        builder.CloseComponent();
        builder.AddContent(815, L["AddNew"]);
    }

    private void RenderRedirectUriTableBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableBody>(819);
        builder.AddAttribute(820, "ChildContent", new RenderFragment(RenderRedirectUriRows));
        builder.CloseComponent();
    }

    private void RenderRedirectUriRows(RenderTreeBuilder builder)
    {
        // The live list is walked on every render. In C# a foreach variable is fresh on each pass,
        // so each lambda below captures its own URI. With the list ["a", "b"], the second row's
        // button calls RemoveEditingRedirectUri("b").
        foreach (var redirectUri in EditingClientModelView.RedirectUris)
        {
            // Every row reuses the same sequence numbers and carries no key, so Blazor matches
            // rows from one render to the next by their position.
            builder.OpenComponent<TableRow>(821);
            builder.AddAttribute(822, "ChildContent", new RenderFragment(rowBuilder =>
            {
                rowBuilder.OpenComponent<TableRowCell>(823);
                rowBuilder.AddAttribute(824, "ChildContent", new RenderFragment(cellBuilder =>
                {
                    // The URI is added as text content, so Blazor HTML-encodes it instead of
                    // treating it as markup.
                    cellBuilder.AddContent(825, redirectUri);
                }));
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(826, "\r\n                                                            ");
                rowBuilder.OpenComponent<TableRowCell>(827);
                rowBuilder.AddAttribute(828, "ChildContent", new RenderFragment(cellBuilder =>
                {
                    cellBuilder.OpenComponent<Button>(829);
                    cellBuilder.AddComponentParameter(830, "Class", "btn btn-danger btn-sm float-end");
                    // The callback uses this as its receiver, so after RemoveEditingRedirectUri
                    // returns, the component re-renders and the table is rebuilt from the list's
                    // current state.
                    cellBuilder.AddComponentParameter(831, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingRedirectUri(redirectUri)));
                    cellBuilder.AddAttribute(832, "ChildContent", new RenderFragment(buttonBuilder =>
                    {
                        buttonBuilder.OpenComponent<Icon>(833);
                        buttonBuilder.AddComponentParameter(834, "Class", "fa fa-trash");
                        buttonBuilder.CloseComponent();
                    }));
                    cellBuilder.CloseComponent();
                }));
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// This section has the same shape as the callback section, but uses an h3, a small primary
    /// button and a different list. It ends with the local login checkbox, which is rendered
    /// whatever the sign-out list holds.
    /// </summary>
    private void RenderSignOutUrlSection(RenderTreeBuilder builder)
    {
        builder.OpenElement(839, "h3");
        builder.AddContent(840, L["SignoutUrl"]);
        builder.CloseElement();
        builder.AddMarkupContent(841, "\r\n                                        ");
        builder.OpenElement(842, "div");
        builder.AddAttribute(843, "class", "pt-3 pb-5 clearfix");
        builder.OpenComponent<Field>(844);
        builder.AddAttribute(845, "ChildContent", new RenderFragment(RenderPostLogoutRedirectUriField));
        builder.CloseComponent();
        builder.AddMarkupContent(854, "\r\n                                            ");
        builder.OpenComponent<Button>(855);
        builder.AddComponentParameter(856, "Color", Color.Primary);
        builder.AddComponentParameter(857, "Size", Size.Small);
        builder.AddComponentParameter(858, "Class", "float-end mb-2");
        // Clicking runs AddEditingSignOutUrl. The typed value is available to it on
        // EditingClientModelView.PostLogoutRedirectUri.
        builder.AddComponentParameter(859, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingSignOutUrl));
        builder.AddAttribute(860, "ChildContent", new RenderFragment(RenderAddSignOutUrlButtonContent));
        builder.CloseComponent();
        builder.CloseElement();
        // When PostLogoutRedirectUris is empty, no table is emitted, and the checkbox field below
        // follows straight after the input div.
        if (EditingClientModelView.PostLogoutRedirectUris.Any())
        {
            builder.OpenComponent<Table>(865);
            builder.AddComponentParameter(866, "responsive-sm", "true");
            builder.AddAttribute(867, "ChildContent", new RenderFragment(RenderSignOutUrlTableBody));
            builder.CloseComponent();
        }
        builder.OpenComponent<Field>(883);
        builder.AddAttribute(884, "ChildContent", new RenderFragment(RenderEnableLocalLoginField));
        builder.CloseComponent();
    }

    private void RenderPostLogoutRedirectUriField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(846);
        builder.AddAttribute(847, "ChildContent", new RenderFragment(RenderPostLogoutRedirectUriLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(849, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(850);
        // This box is bound to EditingClientModelView.PostLogoutRedirectUri, the typed sign-out
        // URI, and not to any EditingEntity property.
        builder.AddComponentParameter(851, "Text", EditingClientModelView.PostLogoutRedirectUri);
        builder.AddComponentParameter(852, "TextChanged", EventCallback.Factory.Create<string>(this, SetPostLogoutRedirectUri));
        builder.AddComponentParameter(853, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.PostLogoutRedirectUri));
        builder.CloseComponent();
    }

    private void RenderPostLogoutRedirectUriLabel(RenderTreeBuilder builder)
    {
        // Passing .Value hands over the plain string rather than the localized object. Both render
        // as the same text.
        builder.AddContent(848, L["Uri"].Value);
    }

    private void SetPostLogoutRedirectUri(string value)
    {
        EditingClientModelView.PostLogoutRedirectUri = value;
    }

    private void RenderAddSignOutUrlButtonContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Icon>(861);
        builder.AddComponentParameter(862, "Class", "fa fa-plus");
        builder.CloseComponent();
        // An explicit space separates the icon from the label here, whereas the callback section's
        // button has none.
        builder.AddContent(863, " ");
        builder.AddContent(864, L["AddNew"]);
    }

    private void RenderSignOutUrlTableBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableBody>(868);
        builder.AddAttribute(869, "ChildContent", new RenderFragment(RenderSignOutUrlRows));
        builder.CloseComponent();
    }

    private void RenderSignOutUrlRows(RenderTreeBuilder builder)
    {
        // As with the redirect rows, each pass captures its own signOutUrl, so each delete control
        // removes the entry shown in its own row.
        foreach (var signOutUrl in EditingClientModelView.PostLogoutRedirectUris)
        {
            builder.OpenComponent<TableRow>(870);
            builder.AddAttribute(871, "ChildContent", new RenderFragment(rowBuilder =>
            {
                rowBuilder.OpenComponent<TableRowCell>(872);
                rowBuilder.AddAttribute(873, "ChildContent", new RenderFragment(cellBuilder =>
                {
                    cellBuilder.AddContent(874, signOutUrl);
                }));
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(875, "\r\n                                                        ");
                rowBuilder.OpenComponent<TableRowCell>(876);
                rowBuilder.AddAttribute(877, "ChildContent", new RenderFragment(cellBuilder =>
                {
                    // Here the delete control is a plain span styled with button classes, and an
                    // onclick EventCallback calls RemoveEditingSignOutUrl. The callback section
                    // uses a Blazorise Button for the same job.
                    cellBuilder.OpenElement(878, "span");
                    cellBuilder.AddAttribute(879, "class", "btn btn-danger btn-sm float-end");
                    cellBuilder.AddAttribute(880, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingSignOutUrl(signOutUrl)));
                    cellBuilder.OpenComponent<Icon>(881);
                    cellBuilder.AddComponentParameter(882, "Class", "fa fa-trash");
                    cellBuilder.CloseComponent();
                    cellBuilder.CloseElement();
                }));
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    private void RenderEnableLocalLoginField(RenderTreeBuilder builder)
    {
        // The checkbox uses the same three-part binding as the text boxes (Checked,
        // CheckedChanged, CheckedExpression) and targets EditingEntity.EnableLocalLogin.
        builder.OpenComponent<Check<bool>>(885);
        builder.AddComponentParameter(886, "Checked", EditingEntity.EnableLocalLogin);
        builder.AddComponentParameter(887, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetEnableLocalLogin));
        builder.AddComponentParameter(888, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.EnableLocalLogin));
        builder.AddAttribute(889, "ChildContent", new RenderFragment(RenderEnableLocalLoginLabel));
        builder.CloseComponent();
    }

    /// <summary>
    /// Stores the new checkbox state on EditingEntity. As with the other setters, the page then
    /// re-renders through the EventCallback receiver.
    /// </summary>
    private void SetEnableLocalLogin(bool value)
    {
        EditingEntity.EnableLocalLogin = value;
    }

    private void RenderEnableLocalLoginLabel(RenderTreeBuilder builder)
    {
        // The localized label is passed as the checkbox's child content rather than through a
        // separate FieldLabel.
        builder.AddContent(890, L["EnableLocalLogin"]);
    }
}
