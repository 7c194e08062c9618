/*
 * Builds by hand the Blazor render tree for part of the client edit form: the client secret table
 * rows, the API resource section and the token fields. The API resource section splits every entry
 * of AllApiResources into an Assigned card or an Available card, depending on whether
 * AssignedApiResourceScopes holds any scope for it. Clicks and selections go through
 * EventCallbacks created with this component as receiver, so each handler is followed by a
 * re-render that moves the resource between cards. The numeric arguments are render-tree sequence
 * numbers; each position must keep its own fixed number, because the renderer diffs the tree by
 * them.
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
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : AbpCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    /// <summary>
    /// Whitespace-only markup placed between sibling cells; it changes only the text nodes between
    /// elements, not their layout or behaviour.
    /// </summary>
    private const string CellSeparator = "\r\n                                                                            ";
    private const string TokenFieldSeparator = "\r\n                                        ";

    /// <summary>
    /// Emits one TableRow per entry in EditingClientModelView.ClientSecrets, with cells for type, a
    /// masked value, description, expiration and a delete button; with no secrets, no rows are
    /// emitted.
    /// </summary>
    private void RenderClientSecretRows(RenderTreeBuilder builder)
    {
        // Each iteration has its own clientSecret variable, so every row's click lambda removes
        // the secret of that row and not the last one in the loop.
        foreach (var clientSecret in EditingClientModelView.ClientSecrets)
        {
            builder.OpenComponent<TableRow>(1045);
            builder.AddAttribute(1046, "ChildContent", new RenderFragment(rowBuilder =>
            {
                rowBuilder.OpenComponent<TableRowCell>(1047);
                rowBuilder.AddAttribute(1048, "ChildContent", new RenderFragment(cellBuilder => cellBuilder.AddContent(1049, clientSecret.Type)));
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(1050, CellSeparator);

                rowBuilder.OpenComponent<TableRowCell>(1051);
                rowBuilder.AddComponentParameter(1052, "Class", "text-truncate");
                rowBuilder.AddComponentParameter(1053, "Style", "max-width: 150px;");
                // The secret's value is never written to the markup; a fixed mask is shown in its
                // place.
                rowBuilder.AddAttribute(1054, "ChildContent", new RenderFragment(cellBuilder => cellBuilder.AddContent(1055, "******")));
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(1056, CellSeparator);

                rowBuilder.OpenComponent<TableRowCell>(1057);
                // text-truncate with a 150px max width clips long descriptions to one line instead
                // of widening the table.
                rowBuilder.AddComponentParameter(1058, "Class", "text-truncate");
                rowBuilder.AddComponentParameter(1059, "Style", "max-width: 150px;");
                rowBuilder.AddAttribute(1060, "ChildContent", new RenderFragment(cellBuilder => cellBuilder.AddContent(1061, clientSecret.Description)));
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(1062, CellSeparator);

                rowBuilder.OpenComponent<TableRowCell>(1063);
                rowBuilder.AddAttribute(1064, "ChildContent", new RenderFragment(cellBuilder => cellBuilder.AddContent(1065, clientSecret.Expiration)));
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(1066, CellSeparator);

                rowBuilder.OpenComponent<TableRowCell>(1067);
                rowBuilder.AddAttribute(1068, "ChildContent", new RenderFragment(cellBuilder =>
                {
                    cellBuilder.OpenElement(1069, "span");
                    cellBuilder.AddAttribute(1070, "class", "btn btn-outline-danger float-end");
                    // Because this component is the receiver, it re-renders after
                    // RemoveEditingClientSecret runs, and the removed row disappears.
                    cellBuilder.AddAttribute(1071, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingClientSecret(clientSecret)));
                    cellBuilder.OpenComponent<Icon>(1072);
                    cellBuilder.AddComponentParameter(1073, "Class", "fa fa-trash");
                    cellBuilder.CloseComponent();
                    cellBuilder.CloseElement();
                }));
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Renders the localized heading and a Row holding two half-width columns, assigned on the left
    /// and available on the right.
    /// </summary>
    private void RenderEditingApiResourcesSection(RenderTreeBuilder builder)
    {
        builder.OpenElement(1088, "h2");
        builder.AddContent(1089, L["ApiResources"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(1090, "\r\n                                    ");
        builder.OpenComponent<Row>(1091);
        builder.AddAttribute(1092, "ChildContent", new RenderFragment(RenderApiResourceColumns));
        builder.CloseComponent();
    }

    private void RenderApiResourceColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Column>(1093);
        // "_6" is the Blazorise column size; two _6 columns together fill one 12-unit row.
        builder.AddComponentParameter(1094, "size", "_6");
        builder.AddAttribute(1095, "ChildContent", new RenderFragment(RenderEditingAssignedApiResourcesCard));
        builder.CloseComponent();
        // The gap from 1095 to 1131 leaves room for the sequence numbers used by the assigned
        // card's nested fragments.
        builder.AddMarkupContent(1131, "\r\n                                        ");
        builder.OpenComponent<Column>(1132);
        builder.AddComponentParameter(1133, "size", "_6");
        builder.AddAttribute(1134, "ChildContent", new RenderFragment(RenderEditingAvailableApiResourcesCard));
        builder.CloseComponent();
    }

    private void RenderEditingAssignedApiResourcesCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(1096);
        builder.AddAttribute(1097, "ChildContent", new RenderFragment(RenderAssignedCardContent));
        builder.CloseComponent();
    }

    private void RenderAssignedCardContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardHeader>(1098);
        builder.AddAttribute(1099, "ChildContent", new RenderFragment(RenderAssignedCardHeader));
        builder.CloseComponent();
        builder.AddMarkupContent(1101, "\r\n                                                ");
        builder.OpenComponent<CardBody>(1102);
        builder.AddComponentParameter(1103, "Class", "custom-body");
        builder.AddAttribute(1104, "ChildContent", new RenderFragment(RenderAssignedApiResourceDropdowns));
        builder.CloseComponent();
    }

    private void RenderAssignedCardHeader(RenderTreeBuilder builder)
    {
        builder.AddContent(1100, L["Assigned"].Value);
    }

    /// <summary>
    /// Lists only resources with at least one assigned scope; RenderAvailableApiResourceButtons
    /// uses the negated test, so for the same state each resource shows in exactly one of the two
    /// cards.
    /// </summary>
    private void RenderAssignedApiResourceDropdowns(RenderTreeBuilder builder)
    {
        foreach (var apiResource in AllApiResources)
        {
            // The lookup runs for every resource in AllApiResources with no guard, so
            // AssignedApiResourceScopes is indexed by every resource name.
            if (!AssignedApiResourceScopes[apiResource.Name].Any())
            {
                continue;
            }

            builder.OpenComponent<Dropdown>(1105);
            builder.AddAttribute(1106, "ChildContent", new RenderFragment(dropdownBuilder =>
            {
                dropdownBuilder.OpenComponent<Button>(1107);
                dropdownBuilder.AddComponentParameter(1108, "Class", "btn btn-block btn-primary btn-sm mb-2 mt-0 text-truncate text-start");
                // The main button passes null as the scope list to
                // OnSelectedApiResourceScopesChangedAsync, unlike the select below, which passes
                // the chosen values.
                dropdownBuilder.AddComponentParameter(1109, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSelectedApiResourceScopesChangedAsync(apiResource.Name, null)));
                dropdownBuilder.AddAttribute(1110, "ChildContent", new RenderFragment(buttonBuilder =>
                {
                    buttonBuilder.OpenComponent<Icon>(1111);
                    buttonBuilder.AddComponentParameter(1112, "Class", "fa-arrow-right");
                    buttonBuilder.CloseComponent();
                    buttonBuilder.AddContent(1113, " ");
                    // Falls back to the technical Name when DisplayName is null or empty, so a
                    // button never has a blank label.
                    buttonBuilder.AddContent(1114, apiResource.DisplayName.IsNullOrEmpty() ? apiResource.Name : apiResource.DisplayName);
                }));
                dropdownBuilder.CloseComponent();
                dropdownBuilder.AddMarkupContent(1115, "\r\n                                                                ");

                dropdownBuilder.OpenComponent<DropdownToggle>(1116);
                dropdownBuilder.AddComponentParameter(1117, "Class", "btn-primary btn-sm mb-2 mt-0");
                // Split makes the toggle a separate arrow beside the main button, so clicking the
                // label and opening the scope menu are two different actions.
                dropdownBuilder.AddComponentParameter(1118, "Split", true);
                dropdownBuilder.CloseComponent();
                dropdownBuilder.AddMarkupContent(1119, "\r\n                                                                ");

                dropdownBuilder.OpenComponent<DropdownMenu>(1120);
                dropdownBuilder.AddAttribute(1121, "ChildContent", new RenderFragment(menuBuilder =>
                {
                    // Read inside the menu fragment, so the current assigned list is taken each
                    // time the menu content renders, not once per loop pass.
                    IReadOnlyList<string> selectedValues = AssignedApiResourceScopes[apiResource.Name];

                    menuBuilder.OpenComponent<Select<string>>(1122);
                    menuBuilder.AddComponentParameter(1123, "SelectedValues", selectedValues);
                    // Sends the whole new selection for this resource; for a resource with scopes
                    // read and write where the user unticks write, values is [read].
                    menuBuilder.AddComponentParameter(1124, "SelectedValuesChanged", EventCallback.Factory.Create<IReadOnlyList<string>>(this, values => OnSelectedApiResourceScopesChangedAsync(apiResource.Name, values)));
                    menuBuilder.AddComponentParameter(1125, "Multiple", true);
                    menuBuilder.AddAttribute(1126, "ChildContent", new RenderFragment(selectBuilder =>
                    {
                        // One option per scope of the resource; option value and label are both
                        // the scope name.
                        foreach (var scope in apiResource.Scopes)
                        {
                            selectBuilder.OpenComponent<SelectItem<string>>(1127);
                            selectBuilder.AddComponentParameter(1128, "Value", scope.Scope);
                            selectBuilder.AddAttribute(1129, "ChildContent", new RenderFragment(itemBuilder => itemBuilder.AddContent(1130, scope.Scope)));
                            selectBuilder.CloseComponent();
                        }
                    }));
                    menuBuilder.CloseComponent();
                }));
                dropdownBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    private void RenderEditingAvailableApiResourcesCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(1135);
        builder.AddAttribute(1136, "ChildContent", new RenderFragment(RenderAvailableCardContent));
        builder.CloseComponent();
    }

    private void RenderAvailableCardContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardHeader>(1137);
        builder.AddAttribute(1138, "ChildContent", new RenderFragment(RenderAvailableCardHeader));
        builder.CloseComponent();
        builder.AddMarkupContent(1140, "\r\n                                                ");
        builder.OpenComponent<CardBody>(1141);
        builder.AddComponentParameter(1142, "Class", "custom-body");
        builder.AddAttribute(1143, "ChildContent", new RenderFragment(RenderAvailableApiResourceButtons));
        builder.CloseComponent();
    }

    private void RenderAvailableCardHeader(RenderTreeBuilder builder)
    {
        builder.AddContent(1139, L["Available"].Value);
    }

    /// <summary>
    /// Renders one outline button per resource that has no assigned scope yet.
    /// </summary>
    private void RenderAvailableApiResourceButtons(RenderTreeBuilder builder)
    {
        foreach (var apiResource in AllApiResources)
        {
            if (AssignedApiResourceScopes[apiResource.Name].Any())
            {
                continue;
            }

            builder.OpenComponent<Button>(1144);
            builder.AddComponentParameter(1145, "Class", "btn btn-block btn-outline-primary btn-sm mb-2 mt-0 text-truncate text-start");
            // Clicking assigns every scope of the resource at once: a resource with scopes read
            // and write passes [read, write]. After the re-render the resource meets the Assigned
            // card's test and moves there.
            builder.AddComponentParameter(1146, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSelectedApiResourceScopesChangedAsync(apiResource.Name, apiResource.Scopes.Select(by => by.Scope).ToList())));
            builder.AddAttribute(1147, "ChildContent", new RenderFragment(buttonBuilder =>
            {
                buttonBuilder.OpenComponent<Icon>(1148);
                buttonBuilder.AddComponentParameter(1149, "Class", "fa-arrow-left");
                buttonBuilder.CloseComponent();
                buttonBuilder.AddContent(1150, " ");
                buttonBuilder.AddContent(1151, apiResource.DisplayName.IsNullOrEmpty() ? apiResource.Name : apiResource.DisplayName);
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Lays out the Tokens heading followed by eleven fields in a fixed order, each wrapped in a
    /// Validation or a plain Field, with whitespace markup between them.
    /// </summary>
    private void RenderTokenValidationFields(RenderTreeBuilder builder)
    {
        // Uses sequence, sequence + 1 and sequence + 2, so each call needs three free numbers; the
        // gaps between call sites also leave room for the numbers used inside the child fragments.
        void AddValidation(int sequence, RenderFragment childContent)
        {
            builder.OpenComponent<Validation>(sequence);
            // Routes validation message keys and arguments through MessageLocalizer.Localize, so
            // errors appear in the user's language.
            builder.AddComponentParameter(sequence + 1, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
            builder.AddAttribute(sequence + 2, "ChildContent", childContent);
            builder.CloseComponent();
        }

        // Plain wrapper with no Validation, used for the checkbox-style fields; it needs two free
        // sequence numbers.
        void AddField(int sequence, RenderFragment childContent)
        {
            builder.OpenComponent<Field>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", childContent);
            builder.CloseComponent();
        }

        builder.OpenElement(1156, "h3");
        builder.AddContent(1157, L["Tokens"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(1158, TokenFieldSeparator);
        AddValidation(1159, RenderAccessTokenLifetimeValidation);
        builder.AddMarkupContent(1174, TokenFieldSeparator);
        AddValidation(1175, RenderSecretValidationField);
        builder.AddMarkupContent(1190, TokenFieldSeparator);
        AddValidation(1191, BuildConsentLifetimeField);
        builder.AddMarkupContent(1206, TokenFieldSeparator);
        AddValidation(1207, BuildPairWiseSubjectSaltField);
        builder.AddMarkupContent(1222, TokenFieldSeparator);
        // AddField is used for the check fields here and below, so those fields get no validation
        // wrapper or localized messages.
        AddField(1223, BuildIncludeJwtIdCheck);
        builder.AddMarkupContent(1231, TokenFieldSeparator);
        AddValidation(1232, BuildFieldWrapper);
        builder.AddMarkupContent(1247, TokenFieldSeparator);
        AddValidation(1248, BuildUserCodeTypeField);
        builder.AddMarkupContent(1263, TokenFieldSeparator);
        AddValidation(1264, BuildDeviceCodeLifetimeField);
        builder.AddMarkupContent(1279, TokenFieldSeparator);
        AddField(1280, BuildRequirePkceCheck);
        builder.AddMarkupContent(1288, TokenFieldSeparator);
        AddField(1289, BuildRequireClientSecretCheck);
        builder.AddMarkupContent(1297, TokenFieldSeparator);
        AddField(1298, BuildAllowAccessTokensViaBrowserCheck);
    }

    private void RenderAccessTokenLifetimeValidation(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(1162);
        builder.AddAttribute(1163, "ChildContent", new RenderFragment(RenderAccessTokenLifetimeField));
        builder.CloseComponent();
    }

    /// <summary>
    /// Binds EditingEntity.AccessTokenLifetime both ways through Value, ValueChanged and
    /// ValueExpression, which is how the numeric picker shows the current value and writes edits
    /// back.
    /// </summary>
    private void RenderAccessTokenLifetimeField(RenderTreeBuilder builder)
    {
        // ValueExpression identifies the model property for the surrounding Validation, so its
        // messages attach to AccessTokenLifetime.
        Expression<Func<int>> valueExpression = () => EditingEntity.AccessTokenLifetime;

        builder.OpenComponent<FieldLabel>(1164);
        builder.AddAttribute(1165, "ChildContent", new RenderFragment(RenderAccessTokenLifetimeLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(1167, "\r\n                                                ");
        builder.OpenComponent<NumericPicker<int>>(1168);
        // Value is read from the entity on every render, so a change made elsewhere to
        // EditingEntity shows up after the next render.
        builder.AddComponentParameter(1169, "Value", EditingEntity.AccessTokenLifetime);
        builder.AddComponentParameter(1170, "ValueChanged", EventCallback.Factory.Create<int>(this, SetAccessTokenLifetime));
        builder.AddComponentParameter(1171, "ValueExpression", valueExpression);
        // ??= builds the feedback fragment only on the first render and stores it, so later
        // renders and other fields reuse the same delegate.
        builder.AddAttribute(1172, "Feedback", FeedbackFragmentCache.ValidationErrorFragment ??= new RenderFragment(FeedbackFragmentCache.Instance.RenderValidationError));
        builder.CloseComponent();
    }

    private void RenderAccessTokenLifetimeLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(1166, L["AccessTokenLifetime"].Value);
    }

    /// <summary>
    /// ValueChanged handler; because the callback's receiver is this component, a re-render follows
    /// each assignment.
    /// </summary>
    private void SetAccessTokenLifetime(int value)
    {
        EditingEntity.AccessTokenLifetime = value;
    }

    /// <summary>
    /// Same Field-inside-Validation pattern as the lifetime field, with BuildAccessTokenTypeField
    /// supplying the content.
    /// </summary>
    private void RenderSecretValidationField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(1178);
        builder.AddAttribute(1179, "ChildContent", new RenderFragment(BuildAccessTokenTypeField));
        builder.CloseComponent();
    }
}
