/*
 * Builds part of the API resource edit form as hand-written render-tree code. It renders an
 * Enabled checkbox, a show-in-discovery checkbox and scope select options. It also renders a
 * secrets card whose fields edit a pending secret, followed by a table of the entity's existing
 * secrets. Each Build method opens a Blazorise component, passes it the current value, a change
 * callback and an expression for the bound property, then hands its ChildContent to the next
 * method down, so the tree nests through delegates rather than markup. The setters write back into
 * EditingEntity, EditingApiResourceSecret and other fields shared with the rest of the partial
 * class, and every Open call is closed before its method returns.
 */
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SelectRendering;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.ApiResource;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.IdentityServer.Blazor.Components;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiResourcesManagement : AbpCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
{
    /// <summary>
    /// Renders the Enabled checkbox as a Check&lt;bool&gt; bound both ways: Checked supplies the
    /// current EditingEntity.Enabled and CheckedChanged routes user toggles to SetEditingEnabled.
    /// The expression lambda lets the component identify the property it edits. The sequence
    /// numbers 311 to 315 must stay fixed constants so the renderer's diff can match these frames
    /// across renders.
    /// </summary>
    private void BuildEnabledCheckbox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(311);
        builder.AddComponentParameter(312, "Checked", EditingEntity.Enabled);
        builder.AddComponentParameter(313, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetEditingEnabled));
        builder.AddComponentParameter(314, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.Enabled));
        // Casting the method group to RenderFragment makes the label a child fragment that the
        // Check component renders, rather than content emitted inline here.
        builder.AddAttribute(315, "ChildContent", (RenderFragment)RenderEnabledLabel);
        builder.CloseComponent();
    }

    /// <summary>
    /// Writes straight into EditingEntity, so the new value is what Checked reads back on the next
    /// render.
    /// </summary>
    private void SetEditingEnabled(bool enabled)
    {
        EditingEntity.Enabled = enabled;
    }

    /// <summary>
    /// The label text comes from the localizer, and Value takes the resolved string, which
    /// AddContent emits as text.
    /// </summary>
    private void RenderEnabledLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(316, L["Enabled"].Value);
    }

    /// <summary>
    /// Follows the same pattern as the Enabled checkbox, but binds to the page field
    /// EditingApiResourceShowInDiscoveryDocument, so this value is held on the page rather than on
    /// EditingEntity.
    /// </summary>
    private void BuildShowInDiscoveryCheckbox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(320);
        builder.AddComponentParameter(321, "Checked", EditingApiResourceShowInDiscoveryDocument);
        builder.AddComponentParameter(322, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetShowInDiscoveryDocument));
        builder.AddComponentParameter(323, "CheckedExpression", (Expression<Func<bool>>)(() => EditingApiResourceShowInDiscoveryDocument));
        builder.AddAttribute(324, "ChildContent", (RenderFragment)RenderShowInDiscoveryLabel);
        builder.CloseComponent();
    }

    private void SetShowInDiscoveryDocument(bool showInDiscoveryDocument)
    {
        EditingApiResourceShowInDiscoveryDocument = showInDiscoveryDocument;
    }

    private void RenderShowInDiscoveryLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(325, L["ShowInDiscoveryDocument"].Value);
    }

    /// <summary>
    /// Replaces the scope list reference with the one supplied by the caller; the lists are not
    /// merged here.
    /// </summary>
    private void SetEditingScopes(IReadOnlyList<string> scopes)
    {
        EditingScopes = scopes;
    }

    /// <summary>
    /// Emits one select item per entry in SelectScopeItems, using Value as the option value and
    /// Name as the visible text. The same sequence numbers 335 to 338 are reused on each pass of
    /// the loop. With no keys, options are matched by position when the list changes, and an empty
    /// SelectScopeItems emits nothing.
    /// </summary>
    private void RenderScopeItems(RenderTreeBuilder builder)
    {
        foreach (var item in SelectScopeItems)
        {
            SelectItemRenderers.AddSelectItem<string>(builder, 335, 336, item.Value, 337, itemBuilder =>
            {
                itemBuilder.AddContent(338, item.Name);
            });
        }
    }

    /// <summary>
    /// Both claim type setters replace a list reference wholesale, keeping the owned claim types
    /// and the full set of claim types in separate fields.
    /// </summary>
    private void SetOwnedApiResourceClaimTypes(List<AssignTabPanelItem> items)
    {
        OwnedApiResourceClaimTypes = items;
    }

    private void SetAllApiResourceClaimTypes(List<AssignTabPanelItem> items)
    {
        AllApiResourceClaimTypes = items;
    }

    /// <summary>
    /// Always renders the card holding the new-secret form, then adds a Table listing secrets only
    /// when the edited entity already has at least one.
    /// </summary>
    private void BuildSecretsCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(357);
        builder.AddComponentParameter(358, "Class", "bg-light shadow-none mb-3");
        builder.AddAttribute(359, "ChildContent", (RenderFragment)BuildSecretsCardBody);
        builder.CloseComponent();

        // The null-conditional chain makes a null EditingEntity or null Secrets evaluate as null
        // == true, which is false, so the table is skipped instead of throwing.
        if (EditingEntity?.Secrets?.Any() == true)
        {
            // The sequence numbers jump from 359 to 429 because 360 to 428 belong to the nested
            // card fragments. Each frame keeps its own fixed number even though they are built in
            // separate methods.
            builder.OpenComponent<Table>(429);
            builder.AddComponentParameter(430, "hoverable-rows", "true");
            builder.AddComponentParameter(431, "responsive-sm", "true");
            builder.AddAttribute(432, "ChildContent", (RenderFragment)BuildSecretsTable);
            builder.CloseComponent();
        }
    }

    private void BuildSecretsCardBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardBody>(360);
        builder.AddAttribute(361, "ChildContent", (RenderFragment)BuildSecretsRow);
        builder.CloseComponent();
    }

    /// <summary>
    /// Lays out the secret input columns, then adds a small primary button floated right. Its
    /// Clicked callback runs AddEditingSecret with the mouse event arguments.
    /// </summary>
    private void BuildSecretsRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Row>(362);
        builder.AddAttribute(363, "ChildContent", (RenderFragment)BuildSecretColumns);
        builder.CloseComponent();
        // This markup carries only the whitespace placed between the row and the button.
        builder.AddMarkupContent(418, "\r\n                                                ");
        builder.OpenComponent<Button>(419);
        builder.AddComponentParameter(420, "Color", Color.Primary);
        builder.AddComponentParameter(421, "Size", Size.Small);
        builder.AddComponentParameter(422, "Class", "float-end");
        builder.AddComponentParameter(423, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingSecret));
        builder.AddAttribute(424, "ChildContent", (RenderFragment)RenderAddNewSecretButtonContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Splits the form into two half-width columns of size _6 each: one holds type and value, the
    /// other description and expiration.
    /// </summary>
    private void BuildSecretColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Column>(364);
        builder.AddComponentParameter(365, "size", "_6");
        builder.AddAttribute(366, "ChildContent", (RenderFragment)BuildSecretTypeAndValueFields);
        builder.CloseComponent();
        builder.AddMarkupContent(393, "\r\n                                                    ");
        builder.OpenComponent<Column>(394);
        builder.AddComponentParameter(395, "size", "_6");
        builder.AddAttribute(396, "ChildContent", (RenderFragment)BuildDescriptionAndExpirationFields);
        builder.CloseComponent();
    }

    private void BuildSecretTypeAndValueFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(367);
        builder.AddAttribute(368, "ChildContent", (RenderFragment)BuildSecretTypeField);
        builder.CloseComponent();
        builder.AddMarkupContent(382, "\r\n                                                        ");
        builder.OpenComponent<Field>(383);
        builder.AddAttribute(384, "ChildContent", (RenderFragment)BuildSecretValueField);
        builder.CloseComponent();
    }

    /// <summary>
    /// The type is chosen from a Select&lt;string&gt; whose SelectedValue reads
    /// EditingApiResourceSecret.Type and whose change callback writes it back. Its options come
    /// from RenderSecretTypeOptions.
    /// </summary>
    private void BuildSecretTypeField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(369);
        builder.AddAttribute(370, "ChildContent", (RenderFragment)RenderTypeLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(372, "\r\n                                                            ");
        builder.OpenComponent<Select<string>>(373);
        builder.AddComponentParameter(374, "SelectedValue", EditingApiResourceSecret.Type);
        builder.AddComponentParameter(375, "SelectedValueChanged", EventCallback.Factory.Create<string>(this, SetEditingSecretType));
        builder.AddComponentParameter(376, "SelectedValueExpression", (Expression<Func<string>>)(() => EditingApiResourceSecret.Type));
        builder.AddAttribute(377, "ChildContent", (RenderFragment)RenderSecretTypeOptions);
        builder.CloseComponent();
    }

    private void RenderTypeLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(371, L["Type"].Value);
    }

    /// <summary>
    /// This setter and the ones for value, description and expiration all mutate the single
    /// EditingApiResourceSecret instance in place rather than creating a new secret.
    /// </summary>
    private void SetEditingSecretType(string type)
    {
        EditingApiResourceSecret.Type = type;
    }

    /// <summary>
    /// Uses the same per-item loop as the scope options, over SelectSecretTypeItems with sequence
    /// numbers 378 to 381. An empty list leaves the select with no options.
    /// </summary>
    private void RenderSecretTypeOptions(RenderTreeBuilder builder)
    {
        foreach (var item in SelectSecretTypeItems)
        {
            SelectItemRenderers.AddSelectItem<string>(builder, 378, 379, item.Value, 380, itemBuilder =>
            {
                itemBuilder.AddContent(381, item.Name);
            });
        }
    }

    /// <summary>
    /// The secret value is a free-text TextEdit bound to EditingApiResourceSecret.Value through
    /// Text, TextChanged and TextExpression.
    /// </summary>
    private void BuildSecretValueField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(385);
        builder.AddAttribute(386, "ChildContent", (RenderFragment)RenderValueLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(388, "\r\n                                                            ");
        builder.OpenComponent<TextEdit>(389);
        builder.AddComponentParameter(390, "Text", EditingApiResourceSecret.Value);
        builder.AddComponentParameter(391, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingSecretValue));
        builder.AddComponentParameter(392, "TextExpression", (Expression<Func<string>>)(() => EditingApiResourceSecret.Value));
        builder.CloseComponent();
    }

    private void RenderValueLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(387, L["Value"].Value);
    }

    private void SetEditingSecretValue(string value)
    {
        EditingApiResourceSecret.Value = value;
    }

    /// <summary>
    /// Stacks two fields in the right-hand column, description above expiration, mirroring the type
    /// and value pair on the left.
    /// </summary>
    private void BuildDescriptionAndExpirationFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(397);
        builder.AddAttribute(398, "ChildContent", (RenderFragment)BuildSecretDescriptionField);
        builder.CloseComponent();
        builder.AddMarkupContent(407, "\r\n                                                        ");
        builder.OpenComponent<Field>(408);
        builder.AddAttribute(409, "ChildContent", (RenderFragment)BuildSecretExpirationField);
        builder.CloseComponent();
    }

    /// <summary>
    /// The description uses the same TextEdit binding as the value, on
    /// EditingApiResourceSecret.Description.
    /// </summary>
    private void BuildSecretDescriptionField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(399);
        builder.AddAttribute(400, "ChildContent", (RenderFragment)RenderDescriptionLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(402, "\r\n                                                            ");
        builder.OpenComponent<TextEdit>(403);
        builder.AddComponentParameter(404, "Text", EditingApiResourceSecret.Description);
        builder.AddComponentParameter(405, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingSecretDescription));
        builder.AddComponentParameter(406, "TextExpression", (Expression<Func<string>>)(() => EditingApiResourceSecret.Description));
        builder.CloseComponent();
    }

    private void RenderDescriptionLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(401, L["Description"].Value);
    }

    private void SetEditingSecretDescription(string description)
    {
        EditingApiResourceSecret.Description = description;
    }

    /// <summary>
    /// DateEdit is typed DateTime?, so the field can hold no date, and SetEditingSecretExpiration
    /// accepts null as a valid expiration.
    /// </summary>
    private void BuildSecretExpirationField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(410);
        builder.AddAttribute(411, "ChildContent", (RenderFragment)RenderExpirationLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(413, "\r\n                                                            ");
        builder.OpenComponent<DateEdit<DateTime?>>(414);
        builder.AddComponentParameter(415, "Date", EditingApiResourceSecret.Expiration);
        builder.AddComponentParameter(416, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, SetEditingSecretExpiration));
        builder.AddComponentParameter(417, "DateExpression", (Expression<Func<DateTime?>>)(() => EditingApiResourceSecret.Expiration));
        builder.CloseComponent();
    }

    private void RenderExpirationLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(412, L["Expiration"].Value);
    }

    private void SetEditingSecretExpiration(DateTime? expiration)
    {
        EditingApiResourceSecret.Expiration = expiration;
    }

    /// <summary>
    /// The button content is an icon with the fa fa-plus class followed by the localized AddNew
    /// text.
    /// </summary>
    private void RenderAddNewSecretButtonContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Icon>(425);
        builder.AddComponentParameter(426, "Class", "fa fa-plus");
        builder.CloseComponent();
        builder.AddMarkupContent(427, "\r\n                                                    ");
        builder.AddContent(428, L["AddNew"].Value);
    }

    /// <summary>
    /// The table content is a header built here and a body whose rows are produced by
    /// RenderSecretRows.
    /// </summary>
    private void BuildSecretsTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableHeader>(433);
        builder.AddAttribute(434, "ChildContent", (RenderFragment)BuildSecretsTableHeader);
        builder.CloseComponent();
        builder.AddMarkupContent(454, "\r\n                                                ");
        builder.OpenComponent<TableBody>(455);
        builder.AddAttribute(456, "ChildContent", (RenderFragment)RenderSecretRows);
        builder.CloseComponent();
    }

    private void BuildSecretsTableHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableRow>(435);
        builder.AddAttribute(436, "ChildContent", (RenderFragment)BuildSecretsTableHeaderRow);
        builder.CloseComponent();
    }

    /// <summary>
    /// The header cells run in the order Type, Value, Description and Expiration, followed by a
    /// fifth cell that is opened and closed with no content.
    /// </summary>
    private void BuildSecretsTableHeaderRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableHeaderCell>(437);
        builder.AddAttribute(438, "ChildContent", (RenderFragment)RenderTypeHeader);
        builder.CloseComponent();
        builder.AddMarkupContent(440, "\r\n                                                        ");
        builder.OpenComponent<TableHeaderCell>(441);
        builder.AddAttribute(442, "ChildContent", (RenderFragment)RenderValueHeader);
        builder.CloseComponent();
        builder.AddMarkupContent(444, "\r\n                                                        ");
        builder.OpenComponent<TableHeaderCell>(445);
        builder.AddAttribute(446, "ChildContent", (RenderFragment)RenderDescriptionHeader);
        builder.CloseComponent();
        builder.AddMarkupContent(448, "\r\n                                                        ");
        builder.OpenComponent<TableHeaderCell>(449);
        builder.AddAttribute(450, "ChildContent", (RenderFragment)RenderExpirationHeader);
        builder.CloseComponent();
        builder.AddMarkupContent(452, "\r\n                                                        ");
        builder.OpenComponent<TableHeaderCell>(453);
        builder.CloseComponent();
    }

    /// <summary>
    /// Each header text is looked up through the same localizer keys as the form labels, so a label
    /// and its column heading stay in step.
    /// </summary>
    private void RenderTypeHeader(RenderTreeBuilder builder)
    {
        builder.AddContent(439, L["Type"].Value);
    }

    private void RenderValueHeader(RenderTreeBuilder builder)
    {
        builder.AddContent(443, L["Value"].Value);
    }

    private void RenderDescriptionHeader(RenderTreeBuilder builder)
    {
        builder.AddContent(447, L["Description"].Value);
    }

    private void RenderExpirationHeader(RenderTreeBuilder builder)
    {
        builder.AddContent(451, L["Expiration"].Value);
    }
}
