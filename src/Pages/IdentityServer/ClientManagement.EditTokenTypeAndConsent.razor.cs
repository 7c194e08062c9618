/*
 * Builds part of the client edit form as Blazor render-tree frames, each bound two-way to
 * EditingEntity: a numeric access token type, a nullable numeric consent lifetime, a text
 * pair-wise subject salt and a JWT id checkbox. Each Build method opens a Blazorise component and
 * passes it three things: the entity's current value, a change callback that calls the matching
 * Set method, and an expression naming the property. Label text comes from the localizer L through
 * small Render methods passed as child content.
 */
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.ObjectMapping;
using Volo.Abp.PermissionManagement.Blazor.Components;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : AbpCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    /// <summary>
    /// Emits the label and picker straight into the caller's builder with no Field of its own, so
    /// any grouping Field must come from the caller.
    /// </summary>
    private void BuildAccessTokenTypeField(RenderTreeBuilder builder)
    {
        // Sequence numbers must stay constant and increasing within each method; the renderer
        // matches frames between renders by them, so reusing or reordering them would pair the
        // wrong frames.
        builder.OpenComponent<FieldLabel>(1180);
        builder.AddAttribute(1181, "ChildContent", new RenderFragment(RenderAccessTokenTypeLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(1183, "\r\n                                                ");
        builder.OpenComponent<NumericPicker<int>>(1184);
        // Value is read fresh on every render, so the picker always shows what the entity
        // currently holds.
        builder.AddComponentParameter(1185, "Value", RuntimeHelpers.TypeCheck<int>(EditingEntity.AccessTokenType));
        // The callback's receiver is this component, so after SetAccessTokenType runs the
        // component re-renders; picking 1 stores 1 on the entity and the next render passes 1 back
        // as Value.
        builder.AddComponentParameter(1186, "ValueChanged", RuntimeHelpers.TypeCheck<EventCallback<int>>(EventCallback.Factory.Create<int>(this, RuntimeHelpers.CreateInferredEventCallback<int>(this, SetAccessTokenType, EditingEntity.AccessTokenType))));
        // The expression identifies EditingEntity.AccessTokenType, which lets validation attach
        // messages for that property to this picker.
        builder.AddComponentParameter(1187, "ValueExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<int>>>(() => EditingEntity.AccessTokenType));
        // The ??= creates the validation feedback fragment only the first time and stores it, so
        // every field here reuses that one delegate instead of allocating a new one per render.
        builder.AddAttribute(1188, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void RenderAccessTokenTypeLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(1182, L["AccessTokenType"]);
    }

    private void SetAccessTokenType(int value)
    {
        EditingEntity.AccessTokenType = value;
    }

    private void BuildConsentLifetimeField(RenderTreeBuilder builder)
    {
        // Wrapping in Field groups the label, picker and feedback into one form field, unlike the
        // access token type field.
        builder.OpenComponent<Field>(1194);
        builder.AddAttribute(1195, "ChildContent", new RenderFragment(BuildConsentLifetimeFieldContent));
        builder.CloseComponent();
    }

    private void BuildConsentLifetimeFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(1196);
        builder.AddAttribute(1197, "ChildContent", new RenderFragment(RenderConsentLifetimeLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(1199, "\r\n                                                ");
        // The nullable type lets the user clear the picker; clearing sends null through
        // SetConsentLifetime, which stores null on the entity.
        builder.OpenComponent<NumericPicker<int?>>(1200);
        builder.AddComponentParameter(1201, "Value", RuntimeHelpers.TypeCheck<int?>(EditingEntity.ConsentLifetime));
        builder.AddComponentParameter(1202, "ValueChanged", RuntimeHelpers.TypeCheck<EventCallback<int?>>(EventCallback.Factory.Create<int?>(this, RuntimeHelpers.CreateInferredEventCallback<int?>(this, SetConsentLifetime, EditingEntity.ConsentLifetime))));
        builder.AddComponentParameter(1203, "ValueExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<int?>>>(() => EditingEntity.ConsentLifetime));
        builder.AddAttribute(1204, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void RenderConsentLifetimeLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(1198, L["ConsentLifetime"]);
    }

    private void SetConsentLifetime(int? value)
    {
        EditingEntity.ConsentLifetime = value;
    }

    private void BuildPairWiseSubjectSaltField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(1210);
        builder.AddAttribute(1211, "ChildContent", new RenderFragment(BuildPairWiseSubjectSaltFieldContent));
        builder.CloseComponent();
    }

    private void BuildPairWiseSubjectSaltFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(1212);
        builder.AddAttribute(1213, "ChildContent", new RenderFragment(RenderPairWiseSubjectSaltLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(1215, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(1216);
        // Same binding pattern as the pickers, but through the TextEdit's Text parameters, so the
        // entity's string is shown and written back unchanged.
        builder.AddComponentParameter(1217, "Text", RuntimeHelpers.TypeCheck<string>(EditingEntity.PairWiseSubjectSalt));
        builder.AddComponentParameter(1218, "TextChanged", RuntimeHelpers.TypeCheck<EventCallback<string>>(EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, SetPairWiseSubjectSalt, EditingEntity.PairWiseSubjectSalt))));
        builder.AddComponentParameter(1219, "TextExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<string>>>(() => EditingEntity.PairWiseSubjectSalt));
        builder.AddAttribute(1220, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void RenderPairWiseSubjectSaltLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(1214, L["PairWiseSubjectSalt"]);
    }

    private void SetPairWiseSubjectSalt(string value)
    {
        // Stores exactly what the editor reports, with no trimming or checks.
        EditingEntity.PairWiseSubjectSalt = value;
    }

    private void BuildIncludeJwtIdCheck(RenderTreeBuilder builder)
    {
        // The checkbox takes its label as ChildContent instead of a separate FieldLabel, so the
        // localized text renders as part of the check itself.
        builder.OpenComponent<Check<bool>>(1225);
        builder.AddComponentParameter(1226, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.IncludeJwtId));
        // Toggling the box calls SetIncludeJwtId with the new state and re-renders, so Checked
        // then reflects the stored value.
        builder.AddComponentParameter(1227, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, SetIncludeJwtId, EditingEntity.IncludeJwtId))));
        builder.AddComponentParameter(1228, "CheckedExpression", RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<Func<bool>>>(() => EditingEntity.IncludeJwtId));
        builder.AddAttribute(1229, "ChildContent", new RenderFragment(RenderIncludeJwtIdLabel));
        builder.CloseComponent();
    }

    private void SetIncludeJwtId(bool value)
    {
        EditingEntity.IncludeJwtId = value;
    }

    private void RenderIncludeJwtIdLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(1230, L["IncludeJwtId"]);
    }

    private void BuildFieldWrapper(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(1235);
        // BuildUserSsoLifetimeField runs as the Field's child content, writing its frames into the
        // Field's builder rather than this one.
        builder.AddAttribute(1236, "ChildContent", new RenderFragment(BuildUserSsoLifetimeField));
        builder.CloseComponent();
    }
}
