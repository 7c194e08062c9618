/*
 * Renders part of the API scope edit form by hand with a RenderTreeBuilder: the Enabled,
 * ShowInDiscoveryDocument and Emphasize checkboxes, and a properties section with key and value
 * inputs, an add button and a table of existing properties. Each input gets two-way binding. The
 * current value from EditingEntity or EditingApiScopeProperty goes in as a parameter, and a small
 * setter is wired as the changed callback to write the user's value back. Render methods nest by
 * passing other render methods as RenderFragment ChildContent. The properties section unfolds from
 * section to row, column, field and label. Sequence numbers are fixed per call site so Blazor's
 * diffing can match frames between renders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Blazorise;
using Volo.Abp.BlazoriseUI.Components.ObjectExtending;
using Volo.Abp.IdentityServer.ApiScope;
using Volo.Abp.IdentityServer.ApiScope.Dtos;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.BlazoriseUI;
using Microsoft.AspNetCore.Components.Web;
using Blazorise.DataGrid;
using Volo.Abp.AspNetCore.Components.Messages;
using Volo.Abp.Localization;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiScopesManagement : AbpCrudPageBase<IApiScopeAppService, ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
{
    /// <summary>
    /// Binds the Enabled checkbox. Checked carries the current value, CheckedChanged routes edits
    /// through SetEnabled, and CheckedExpression names the bound member for Blazorise's validation.
    /// RenderEnabledLabel supplies the label text.
    /// </summary>
    private void RenderEnabledCheckbox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(292);
        builder.AddComponentParameter(293, "Checked", EditingEntity.Enabled);
        builder.AddComponentParameter(294, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetEnabled));
        builder.AddComponentParameter(295, "CheckedExpression", (System.Linq.Expressions.Expression<Func<bool>>)(() => EditingEntity.Enabled));
        builder.AddAttribute(296, "ChildContent", (RenderFragment)RenderEnabledLabel);
        builder.CloseComponent();
    }

    /// <summary>
    /// Changed callback for the Enabled checkbox, writing straight onto the entity being edited.
    /// </summary>
    private void SetEnabled(bool value)
    {
        EditingEntity.Enabled = value;
    }


    /// <summary>
    /// Same binding pattern as the Enabled checkbox, here for ShowInDiscoveryDocument, using
    /// sequence numbers 301–305 and 306 in its label.
    /// </summary>
    private void RenderShowInDiscoveryCheckbox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(301);
        builder.AddComponentParameter(302, "Checked", EditingEntity.ShowInDiscoveryDocument);
        builder.AddComponentParameter(303, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetEditingShowInDiscoveryDocument));
        builder.AddComponentParameter(304, "CheckedExpression", (System.Linq.Expressions.Expression<Func<bool>>)(() => EditingEntity.ShowInDiscoveryDocument));
        builder.AddAttribute(305, "ChildContent", (RenderFragment)RenderEditingShowInDiscoveryLabel);
        builder.CloseComponent();
    }

    private void SetEditingShowInDiscoveryDocument(bool value)
    {
        EditingEntity.ShowInDiscoveryDocument = value;
    }

    /// <summary>
    /// Label text comes from the localizer, so it follows the current UI culture.
    /// </summary>
    private void RenderEditingShowInDiscoveryLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(306, L["ShowInDiscoveryDocument"].Value);
    }

    /// <summary>
    /// Binds Emphasize in the same way. Its label comes from RenderEmphasizeLabel.
    /// </summary>
    private void RenderEmphasizeCheckbox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(310);
        builder.AddComponentParameter(311, "Checked", EditingEntity.Emphasize);
        builder.AddComponentParameter(312, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetEmphasize));
        builder.AddComponentParameter(313, "CheckedExpression", (System.Linq.Expressions.Expression<Func<bool>>)(() => EditingEntity.Emphasize));
        builder.AddAttribute(314, "ChildContent", (RenderFragment)RenderEmphasizeLabel);
        builder.CloseComponent();
    }

    private void SetEmphasize(bool value)
    {
        EditingEntity.Emphasize = value;
    }


    /// <summary>
    /// Stores the list reference itself rather than a copy, so later changes the caller makes to
    /// that list also show in OwnedApiScopesClaimTypes.
    /// </summary>
    private void SetEditingOwnedApiScopesClaimTypes(List<AssignTabPanelItem> items)
    {
        OwnedApiScopesClaimTypes = items;
    }

    /// <summary>
    /// Like the owned-list setter, this keeps the caller's list reference for
    /// AllApiScopesClaimTypes.
    /// </summary>
    private void SetEditingAllApiScopesClaimTypes(List<AssignTabPanelItem> items)
    {
        AllApiScopesClaimTypes = items;
    }

    /// <summary>
    /// Lays out a heading, then a div holding the key/value input row and an add button. The table
    /// follows only when properties already exist.
    /// </summary>
    private void RenderPropertiesSection(RenderTreeBuilder builder)
    {
        builder.OpenElement(329, "h3");
        builder.AddContent(330, L["Properties"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(331, "\r\n                                        ");
        builder.OpenElement(332, "div");
        builder.AddAttribute(333, "class", "pt-3 pb-5 clearfix");
        builder.OpenComponent<Row>(334);
        builder.AddAttribute(335, "ChildContent", (RenderFragment)RenderPropertyColumns);
        builder.CloseComponent();
        // The sequence jumps from 335 to 363 because 336–362 are used by the nested column, field
        // and label fragments rendered inside the Row.
        builder.AddMarkupContent(363, "\r\n                                            ");
        builder.OpenComponent<Button>(364);
        builder.AddComponentParameter(365, "Color", Color.Primary);
        builder.AddComponentParameter(366, "Size", Size.Small);
        builder.AddComponentParameter(367, "Class", "float-end mb-2");
        // Clicking the button runs AddEditingApiScopeProperty, the step that takes the pending
        // key/value typed above.
        builder.AddComponentParameter(368, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingApiScopeProperty));
        builder.AddAttribute(369, "ChildContent", (RenderFragment)RenderAddNewButtonContent);
        builder.CloseComponent();
        builder.CloseElement();

        // The null-conditional chain turns a null EditingEntity or null Properties into null, and
        // comparing with true makes that false. So an empty, null or missing list renders no table
        // at all.
        if (EditingEntity?.Properties?.Any() == true)
        {
            builder.OpenComponent<Table>(374);
            builder.AddComponentParameter(375, "responsive-sm", "true");
            builder.AddAttribute(376, "ChildContent", (RenderFragment)RenderPropertiesTable);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Two columns side by side, one for the key input and one for the value input, each given the
    /// same size.
    /// </summary>
    private void RenderPropertyColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Column>(336);
        builder.AddComponentParameter(337, "size", "_6");
        builder.AddAttribute(338, "ChildContent", (RenderFragment)RenderKeyColumn);
        builder.CloseComponent();
        builder.AddMarkupContent(349, "\r\n                                                ");
        builder.OpenComponent<Column>(350);
        builder.AddComponentParameter(351, "size", "_6");
        builder.AddAttribute(352, "ChildContent", (RenderFragment)RenderValueColumn);
        builder.CloseComponent();
    }

    private void RenderKeyColumn(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(339);
        builder.AddAttribute(340, "ChildContent", (RenderFragment)RenderKeyField);
        builder.CloseComponent();
    }

    private void RenderKeyField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(341);
        builder.AddAttribute(342, "ChildContent", (RenderFragment)RenderKeyLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(344, "\r\n                                                        ");
        builder.OpenComponent<TextEdit>(345);
        // Binds to EditingApiScopeProperty, the pending property being typed, not to an entry in
        // EditingEntity.Properties.
        builder.AddComponentParameter(346, "Text", EditingApiScopeProperty.Key);
        builder.AddComponentParameter(347, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingPropertyKey));
        builder.AddComponentParameter(348, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingApiScopeProperty.Key));
        builder.CloseComponent();
    }

    private void RenderKeyLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(343, L["Key"].Value);
    }

    /// <summary>
    /// Changed callback for the key box. It only updates the pending property; nothing reaches the
    /// entity until the add button is clicked.
    /// </summary>
    private void SetEditingPropertyKey(string value)
    {
        EditingApiScopeProperty.Key = value;
    }

    private void RenderValueColumn(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(353);
        builder.AddAttribute(354, "ChildContent", (RenderFragment)RenderValueField);
        builder.CloseComponent();
    }

    /// <summary>
    /// Mirrors RenderKeyField with its own sequence numbers 355–362, bound to the pending
    /// property's Value.
    /// </summary>
    private void RenderValueField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(355);
        builder.AddAttribute(356, "ChildContent", (RenderFragment)RenderValueLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(358, "\r\n                                                        ");
        builder.OpenComponent<TextEdit>(359);
        builder.AddComponentParameter(360, "Text", EditingApiScopeProperty.Value);
        builder.AddComponentParameter(361, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingPropertyValue));
        builder.AddComponentParameter(362, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingApiScopeProperty.Value));
        builder.CloseComponent();
    }

    private void RenderValueLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(357, L["Value"].Value);
    }

    /// <summary>
    /// Changed callback for the value box. Like the key setter, it touches only the pending
    /// property.
    /// </summary>
    private void SetEditingPropertyValue(string value)
    {
        EditingApiScopeProperty.Value = value;
    }

    /// <summary>
    /// Button content is a plus icon, a literal space, then the localized AddNew text, in that
    /// order.
    /// </summary>
    private void RenderAddNewButtonContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Icon>(370);
        builder.AddComponentParameter(371, "Class", "fa fa-plus");
        builder.CloseComponent();
        builder.AddContent(372, " ");
        builder.AddContent(373, L["AddNew"].Value);
    }

    /// <summary>
    /// The header row comes from RenderHeaderRow and the body rows from RenderEditingProperties.
    /// This is reached only when the edited scope has at least one property.
    /// </summary>
    private void RenderPropertiesTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableHeader>(377);
        builder.AddAttribute(378, "ChildContent", (RenderFragment)RenderHeaderRow);
        builder.CloseComponent();
        builder.AddMarkupContent(390, "\r\n                                                ");
        builder.OpenComponent<TableBody>(391);
        builder.AddAttribute(392, "ChildContent", (RenderFragment)RenderEditingProperties);
        builder.CloseComponent();
    }
}
