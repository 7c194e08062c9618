/*
 * Builds part of the client edit form by hand as Blazor render trees: a CORS origin normalizer,
 * the user SSO lifetime, user code type and device code lifetime fields, and the PKCE and client
 * secret checkboxes. Each field builder opens a Blazorise component and passes it three things.
 * The first is the current value from EditingEntity. The second is a change callback that calls a
 * small setter writing the value back. The third is an expression naming the property so
 * validation can find it. Labels come from tiny builders that look up localized text through L.
 */
using System;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;
using Volo.Abp.PermissionManagement.Blazor.Components;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : AbpCrudPageBase<
    IClientAppService,
    ClientWithDetailsDto,
    Guid,
    GetClientListInput,
    CreateClientDto,
    UpdateClientDto
>
{
    private void OnQueryingCors(CancelEventArgs<string> eventArgs)
    {
        var url = eventArgs.CancelValue;
        // The authority check matters because "localhost:5000" parses as an absolute URI with
        // scheme "localhost" and an empty authority, so it must fall through to the branch that
        // adds a scheme.
        if (Uri.TryCreate(url, UriKind.Absolute, out var result) && result.Authority.Length > 0)
        {
            url = $"{result.Scheme}://{result.Authority}";
            eventArgs.Value = url;
            return;
        }

        if (Uri.TryCreate("http://" + url, UriKind.Absolute, out result))
        {
            url = $"{result.Scheme}://{result.Authority}";
            // The added scheme is kept, since a browser sends an origin with its scheme. Authority
            // keeps a non-default port, so "localhost:5000/x" becomes "http://localhost:5000".
            eventArgs.Value = url;
            return;
        }

        // Neither parse gave a usable URI, so the event is cancelled and Value is left unset.
        eventArgs.Cancel = true;
    }

    /// <summary>
    /// Writes the label and picker straight into the caller's builder, with no Field wrapper of its
    /// own, unlike the other field builders here.
    /// </summary>
    private void BuildUserSsoLifetimeField(RenderTreeBuilder builder)
    {
        // The integer sequence numbers are constant per position and let Blazor's diffing match
        // frames between renders. Keep them stable and distinct when editing these builders.
        builder.OpenComponent<FieldLabel>(1237);
        builder.AddAttribute(1238, "ChildContent", new RenderFragment(BuildUserSsoLifetimeLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(1240, "\r\n                                                ");
        builder.OpenComponent<NumericPicker<int?>>(1241);
        // The picker is typed int?, so clearing it stores null in UserSsoLifetime rather than
        // zero.
        builder.AddComponentParameter(1242, "Value", EditingEntity.UserSsoLifetime);
        // Creating the callback with this as receiver makes the page re-render after the setter
        // runs.
        builder.AddComponentParameter(1243, "ValueChanged", EventCallback.Factory.Create<int?>(this, SetUserSsoLifetime));
        // The expression lets validation tie messages to EditingEntity.UserSsoLifetime.
        builder.AddComponentParameter(1244, "ValueExpression", (Expression<Func<int?>>)(() => EditingEntity.UserSsoLifetime));
        // The feedback fragment is created once and cached in a shared static slot; each field
        // renders it within its own validation.
        builder.AddAttribute(1245, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void BuildUserSsoLifetimeLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(1239, L["UserSsoLifetime"].Value);
    }

    private void SetUserSsoLifetime(int? value)
    {
        // The new value goes straight into EditingEntity, which the later render reads back as
        // Value.
        EditingEntity.UserSsoLifetime = value;
    }

    private void BuildUserCodeTypeField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(1251);
        builder.AddAttribute(1252, "ChildContent", new RenderFragment(BuildUserCodeTypeFieldContent));
        builder.CloseComponent();
    }

    private void BuildUserCodeTypeFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(1253);
        builder.AddAttribute(1254, "ChildContent", new RenderFragment(BuildUserCodeTypeLabel));
        builder.CloseComponent();
        // Only adds whitespace between the label and the editor in the rendered markup.
        builder.AddMarkupContent(1256, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(1257);
        // Text and TextChanged form a two-way binding; without the callback, typed input would
        // never reach UserCodeType.
        builder.AddComponentParameter(1258, "Text", EditingEntity.UserCodeType);
        builder.AddComponentParameter(1259, "TextChanged", EventCallback.Factory.Create<string>(this, SetUserCodeType));
        builder.AddComponentParameter(1260, "TextExpression", (Expression<Func<string>>)(() => EditingEntity.UserCodeType));
        builder.AddAttribute(1261, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void BuildUserCodeTypeLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(1255, L["UserCodeType"].Value);
    }

    private void SetUserCodeType(string value)
    {
        EditingEntity.UserCodeType = value;
    }

    private void BuildDeviceCodeLifetimeField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(1267);
        builder.AddAttribute(1268, "ChildContent", new RenderFragment(BuildDeviceCodeLifetimeFieldContent));
        builder.CloseComponent();
    }

    private void BuildDeviceCodeLifetimeFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(1269);
        builder.AddAttribute(1270, "ChildContent", new RenderFragment(BuildDeviceCodeLifetimeLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(1272, "\r\n                                                ");
        // Unlike the SSO lifetime, this picker is non-nullable int, so DeviceCodeLifetime always
        // holds a number.
        builder.OpenComponent<NumericPicker<int>>(1273);
        builder.AddComponentParameter(1274, "Value", EditingEntity.DeviceCodeLifetime);
        builder.AddComponentParameter(1275, "ValueChanged", EventCallback.Factory.Create<int>(this, SetDeviceCodeLifetime));
        builder.AddComponentParameter(1276, "ValueExpression", (Expression<Func<int>>)(() => EditingEntity.DeviceCodeLifetime));
        builder.AddAttribute(1277, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void BuildDeviceCodeLifetimeLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(1271, L["DeviceCodeLifetime"].Value);
    }

    private void SetDeviceCodeLifetime(int value)
    {
        EditingEntity.DeviceCodeLifetime = value;
    }

    private void BuildRequirePkceCheck(RenderTreeBuilder builder)
    {
        // For checkboxes the localized label is passed as the Check's ChildContent instead of a
        // separate FieldLabel.
        builder.OpenComponent<Check<bool>>(1282);
        builder.AddComponentParameter(1283, "Checked", EditingEntity.RequirePkce);
        builder.AddComponentParameter(1284, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetRequirePkce));
        builder.AddComponentParameter(1285, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.RequirePkce));
        builder.AddAttribute(1286, "ChildContent", new RenderFragment(BuildRequirePkceLabel));
        builder.CloseComponent();
    }

    private void SetRequirePkce(bool value)
    {
        // Toggling the box writes the bool into EditingEntity.RequirePkce, which the next render
        // reads back as Checked.
        EditingEntity.RequirePkce = value;
    }

    private void BuildRequirePkceLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(1287, L["RequirePkce"].Value);
    }

    private void BuildRequireClientSecretCheck(RenderTreeBuilder builder)
    {
        // Same binding pattern as the PKCE check, with Checked, CheckedChanged and
        // CheckedExpression all tied to RequireClientSecret.
        builder.OpenComponent<Check<bool>>(1291);
        builder.AddComponentParameter(1292, "Checked", EditingEntity.RequireClientSecret);
        builder.AddComponentParameter(1293, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetRequireClientSecret));
        builder.AddComponentParameter(1294, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.RequireClientSecret));
        builder.AddAttribute(1295, "ChildContent", new RenderFragment(BuildRequireClientSecretLabel));
        builder.CloseComponent();
    }
}
