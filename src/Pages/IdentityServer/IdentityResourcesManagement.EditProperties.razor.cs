/*
 * Builds part of the identity-resource edit form by hand with RenderTreeBuilder calls: the "show
 * in discovery document" checkbox and an editor for the resource's key/value properties. Each
 * render method opens a Blazorise component, passes it a bound value and a change callback, and
 * hands its nested content to another method as a RenderFragment. The content nests from section
 * to row, column, field, label and input. The checkbox reads and writes EditingEntity. The two
 * text inputs work on the separate EditingIdentityResourceProperty draft. The table lists
 * EditingEntity.Properties with a remove button on each row. SetEditValidations and SetEditModal
 * cast and store component references passed in as object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Volo.Abp.IdentityServer.Blazor.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Volo.Abp.IdentityServer.IdentityResource;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;
using System;
using System.Threading.Tasks;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using Blazorise;
namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class IdentityResourcesManagement : AbpCrudPageBase<IIdentityResourceAppService, IdentityResourceWithDetailsDto, Guid,
    GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
{
    /// <summary>
    /// Binds the checkbox both ways: Checked pushes the current flag in, CheckedChanged writes the
    /// user's choice back, and CheckedExpression names the bound member for validation. The integer
    /// arguments are render tree sequence numbers. Blazor's diff matches frames by them, so each
    /// one must stay fixed for its call site and must not be renumbered casually.
    /// </summary>
    private void RenderShowInDiscoveryCheckbox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(332);
        // EditingEntity is read without a null check, so an entity must already be loaded when
        // this renders.
        builder.AddComponentParameter(333, "Checked", EditingEntity.ShowInDiscoveryDocument);
        builder.AddComponentParameter(334, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetShowInDiscoveryDocument));
        builder.AddComponentParameter(335, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.ShowInDiscoveryDocument));
        // The method group converts to a RenderFragment, so the localized label renders as the
        // checkbox's child content.
        builder.AddAttribute(336, "ChildContent", (RenderFragment)RenderShowInDiscoveryLabel);
        builder.CloseComponent();
    }

    private void SetShowInDiscoveryDocument(bool value)
    {
        EditingEntity.ShowInDiscoveryDocument = value;
    }

    private void RenderShowInDiscoveryLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(337, (string)L["ShowInDiscoveryDocument"]);
    }

    /// <summary>
    /// Lays out a heading, then a row holding the key and value inputs, then an Add New button,
    /// then the table of existing entries. The click handler is wrapped as a Func&lt;Task&gt;, so
    /// the EventCallback awaits AddEditingIdentityResourceProperty and re-renders the component
    /// afterwards.
    /// </summary>
    private void RenderPropertiesSection(RenderTreeBuilder builder)
    {
        builder.OpenElement(356, "h3");
        builder.AddContent(357, (string)L["Properties"]);
        builder.CloseElement();
        // Pure whitespace markup that keeps spacing between elements. It has no effect on
        // behaviour.
        builder.AddMarkupContent(358, "\r\n                                        ");
        builder.OpenElement(359, "div");
        builder.AddAttribute(360, "class", "pt-3 pb-5 clearfix");
        builder.OpenComponent<Row>(361);
        builder.AddAttribute(362, "ChildContent", (RenderFragment)RenderPropertyColumns);
        builder.CloseComponent();
        builder.AddMarkupContent(390, "\r\n                                            ");
        builder.OpenComponent<Button>(391);
        builder.AddComponentParameter(392, "Color", Color.Primary);
        builder.AddComponentParameter(393, "Size", Size.Small);
        builder.AddComponentParameter(394, "Class", "float-end mb-2");
        builder.AddComponentParameter(395, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(AddEditingIdentityResourceProperty)));
        builder.AddAttribute(396, "ChildContent", (RenderFragment)RenderAddNewButtonContent);
        builder.CloseComponent();
        builder.CloseElement();

        // Comparing with true makes a null entity, a null Properties list and an empty list all
        // skip the table. For example, Properties = [] gives Any() false, so no header-only table
        // is drawn.
        if (EditingEntity?.Properties?.Any() == true)
        {
            builder.OpenComponent<Table>(401);
            builder.AddComponentParameter(402, "responsive-sm", "true");
            builder.AddAttribute(403, "ChildContent", (RenderFragment)RenderPropertiesTable);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Places two equal columns side by side, the key input first and the value input second.
    /// </summary>
    private void RenderPropertyColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Column>(363);
        builder.AddComponentParameter(364, "size", "_6");
        builder.AddAttribute(365, "ChildContent", (RenderFragment)RenderKeyColumn);
        builder.CloseComponent();
        builder.AddMarkupContent(376, "\r\n                                                ");
        builder.OpenComponent<Column>(377);
        builder.AddComponentParameter(378, "size", "_6");
        builder.AddAttribute(379, "ChildContent", (RenderFragment)RenderValueColumn);
        builder.CloseComponent();
    }

    private void RenderKeyColumn(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(366);
        builder.AddAttribute(367, "ChildContent", (RenderFragment)RenderKeyField);
        builder.CloseComponent();
    }

    /// <summary>
    /// Pairs a label with a TextEdit bound to the draft's Key. Each change goes through
    /// SetEditingPropertyKey, which stores the text on EditingIdentityResourceProperty rather than
    /// on any row already in the list.
    /// </summary>
    private void RenderKeyField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(368);
        builder.AddAttribute(369, "ChildContent", (RenderFragment)RenderKeyLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(371, "\r\n                                                        ");
        builder.OpenComponent<TextEdit>(372);
        builder.AddComponentParameter(373, "Text", EditingIdentityResourceProperty.Key);
        builder.AddComponentParameter(374, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingPropertyKey));
        // The expression tells the form which member the input edits, so validation messages
        // attach to the right field.
        builder.AddComponentParameter(375, "TextExpression", (Expression<Func<string>>)(() => EditingIdentityResourceProperty.Key));
        builder.CloseComponent();
    }

    private void RenderKeyLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(370, L["Key"].Value);
    }

    /// <summary>
    /// Writes straight to the draft, so EditingIdentityResourceProperty must be non-null whenever
    /// the input can fire.
    /// </summary>
    private void SetEditingPropertyKey(string value)
    {
        EditingIdentityResourceProperty.Key = value;
    }

    private void RenderValueColumn(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(380);
        builder.AddAttribute(381, "ChildContent", (RenderFragment)RenderValueField);
        builder.CloseComponent();
    }

    /// <summary>
    /// Mirrors RenderKeyField for the draft's Value, with its own sequence numbers 382 to 389.
    /// </summary>
    private void RenderValueField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(382);
        builder.AddAttribute(383, "ChildContent", (RenderFragment)RenderValueLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(385, "\r\n                                                        ");
        builder.OpenComponent<TextEdit>(386);
        builder.AddComponentParameter(387, "Text", EditingIdentityResourceProperty.Value);
        builder.AddComponentParameter(388, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingPropertyValue));
        builder.AddComponentParameter(389, "TextExpression", (Expression<Func<string>>)(() => EditingIdentityResourceProperty.Value));
        builder.CloseComponent();
    }

    private void RenderValueLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(384, L["Value"].Value);
    }

    private void SetEditingPropertyValue(string value)
    {
        EditingIdentityResourceProperty.Value = value;
    }

    /// <summary>
    /// Draws a plus icon, a single space and the localized caption inside the Add New button.
    /// </summary>
    private void RenderAddNewButtonContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Icon>(397);
        builder.AddComponentParameter(398, "Class", "fa fa-plus");
        builder.CloseComponent();
        builder.AddContent(399, " ");
        builder.AddContent(400, (string)L["AddNew"]);
    }

    /// <summary>
    /// The header comes first and the body second. Each is delegated to its own fragment so the
    /// table component controls where they render.
    /// </summary>
    private void RenderPropertiesTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableHeader>(404);
        builder.AddAttribute(405, "ChildContent", (RenderFragment)RenderPropertiesTableHeader);
        builder.CloseComponent();
        builder.AddMarkupContent(417, "\r\n                                                ");
        builder.OpenComponent<TableBody>(418);
        builder.AddAttribute(419, "ChildContent", (RenderFragment)RenderPropertiesTableBody);
        builder.CloseComponent();
    }

    private void RenderPropertiesTableHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableRow>(406);
        builder.AddAttribute(407, "ChildContent", (RenderFragment)RenderPropertiesHeaderRow);
        builder.CloseComponent();
    }

    private void RenderPropertiesHeaderRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableHeaderCell>(408);
        builder.AddAttribute(409, "ChildContent", (RenderFragment)RenderKeyHeaderCell);
        builder.CloseComponent();
        builder.AddMarkupContent(411, "\r\n                                                        ");
        builder.OpenComponent<TableHeaderCell>(412);
        builder.AddAttribute(413, "ChildContent", (RenderFragment)RenderValueHeaderCell);
        builder.CloseComponent();
        builder.AddMarkupContent(415, "\r\n                                                        ");
        // This third header cell is left empty on purpose. It sits above the column that holds
        // each row's delete button.
        builder.OpenComponent<TableHeaderCell>(416);
        builder.CloseComponent();
    }

    private void RenderKeyHeaderCell(RenderTreeBuilder builder)
    {
        builder.AddContent(410, (string)L["Key"]);
    }

    private void RenderValueHeaderCell(RenderTreeBuilder builder)
    {
        builder.AddContent(414, (string)L["Value"]);
    }

    /// <summary>
    /// Emits one TableRow per property in list order. The foreach variable is a fresh variable on
    /// each iteration, so every row's lambdas capture their own property. A click on the third
    /// row's button therefore removes the third property. Reusing sequence numbers 420 to 436 on
    /// every iteration is allowed, because each row is a separate component frame.
    /// </summary>
    private void RenderPropertiesTableBody(RenderTreeBuilder builder)
    {
        // Runs only from inside the table, which RenderPropertiesSection creates only when
        // Properties has entries, so the list is non-null here.
        foreach (var property in EditingEntity.Properties)
        {
            builder.OpenComponent<TableRow>(420);
            builder.AddAttribute(421, "ChildContent", (RenderFragment)(rowBuilder =>
            {
                rowBuilder.OpenComponent<TableRowCell>(422);
                rowBuilder.AddAttribute(423, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(424, property.Key)));
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(425, "\r\n                                                            ");
                rowBuilder.OpenComponent<TableRowCell>(426);
                rowBuilder.AddAttribute(427, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(428, property.Value)));
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(429, "\r\n                                                            ");
                rowBuilder.OpenComponent<TableRowCell>(430);
                rowBuilder.AddAttribute(431, "ChildContent", (RenderFragment)(cellBuilder =>
                {
                    cellBuilder.OpenElement(432, "span");
                    cellBuilder.AddAttribute(433, "class", "btn btn-danger btn-sm float-end");
                    // A styled span carries the click instead of a Button component. The
                    // EventCallback still re-renders the page after
                    // RemoveEditingIdentityResourceProperty runs, so the row disappears.
                    cellBuilder.AddAttribute<MouseEventArgs>(434, "onclick",
                        EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingIdentityResourceProperty(property)));
                    cellBuilder.OpenComponent<Icon>(435);
                    cellBuilder.AddComponentParameter(436, "Class", "fa fa-trash");
                    cellBuilder.CloseComponent();
                    cellBuilder.CloseElement();
                }));
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Receives the captured component reference as object and casts it. Anything other than a
    /// Validations instance throws InvalidCastException.
    /// </summary>
    private void SetEditValidations(object value)
    {
        EditValidationsRef = (Validations)value;
    }

    private void RenderCancelButtonContent(RenderTreeBuilder builder)
    {
        builder.AddContent(445, (string)L["Cancel"]);
    }

    /// <summary>
    /// Stores the captured modal reference in the same way. A value that is not a Modal fails the
    /// cast and throws.
    /// </summary>
    private void SetEditModal(object value)
    {
        EditModal = (Modal)value;
    }
}
