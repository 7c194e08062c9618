/*
 * Builds the render tree for editing a client's custom key/value properties. It draws two text
 * fields bound to EditingClientModelView.Property, the content of an add-new button, and a table
 * that lists EditingClientModelView.Properties with a delete button on each row. Parent builders
 * open a Blazorise component and hand it another method of this class as its ChildContent
 * RenderFragment, so nested markup is produced only when that component renders its content.
 * Typing writes straight into the shared Property object through SetKey and SetValue. Row deletion
 * calls RemoveEditingClientProperty. Two reference-capture callbacks store the Validations and
 * PermissionManagementModal instances for use elsewhere in the page.
 */
using System;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class ClientManagement : AbpCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
    {
        private void BuildKeyFieldBody(RenderTreeBuilder builder)
        {
            // The integer literals are render-tree sequence numbers that the renderer uses to
            // match frames between renders, so each must stay constant and distinct within a
            // builder method.
            builder.OpenComponent<FieldLabel>(1544);
            builder.AddAttribute(1545, "ChildContent", (RenderFragment)BuildKeyLabel);
            builder.CloseComponent();
            builder.AddMarkupContent(1547, "\r\n                                                        ");
            builder.OpenComponent<TextEdit>(1548);
            // Text is only an input to TextEdit, so edits come back through TextChanged to SetKey.
            // TextExpression names the bound member so validation can tie messages to
            // Property.Key.
            builder.AddComponentParameter(1549, "Text", EditingClientModelView.Property.Key);
            builder.AddComponentParameter(1550, "TextChanged", EventCallback.Factory.Create<string>(this, SetKey));
            builder.AddComponentParameter(1551, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.Property.Key));
            builder.CloseComponent();
        }

        private void BuildKeyLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(1546, L["Key"].Value);
        }

        /// <summary>
        /// Without this write-back the next render would pass the old Key into TextEdit again and
        /// the typed text would be lost.
        /// </summary>
        private void SetKey(string key)
        {
            EditingClientModelView.Property.Key = key;
        }

        private void BuildValueField(RenderTreeBuilder builder)
        {
            // Field is only a container here; the label and input come from BuildValueFieldBody
            // when Field renders its child content.
            builder.OpenComponent<Field>(1556);
            builder.AddAttribute(1557, "ChildContent", (RenderFragment)BuildValueFieldBody);
            builder.CloseComponent();
        }

        private void BuildValueFieldBody(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(1558);
            builder.AddAttribute(1559, "ChildContent", (RenderFragment)BuildValueLabel);
            builder.CloseComponent();
            builder.AddMarkupContent(1561, "\r\n                                                        ");
            builder.OpenComponent<TextEdit>(1562);
            // Mirrors the key field, but reads and writes Property.Value.
            builder.AddComponentParameter(1563, "Text", EditingClientModelView.Property.Value);
            builder.AddComponentParameter(1564, "TextChanged", EventCallback.Factory.Create<string>(this, SetValue));
            builder.AddComponentParameter(1565, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.Property.Value));
            builder.CloseComponent();
        }

        private void BuildValueLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(1560, L["Value"].Value);
        }

        private void SetValue(string value)
        {
            EditingClientModelView.Property.Value = value;
        }

        /// <summary>
        /// Supplies only the icon and localized label; no click handler is attached in this method.
        /// </summary>
        private void BuildAddNewButton(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Icon>(1573);
            builder.AddComponentParameter(1574, "Class", "fa fa-plus");
            builder.CloseComponent();
            builder.AddContent(1575, " ");
            builder.AddContent(1576, (string)L["AddNew"]);
        }

        /// <summary>
        /// The header and body are separate fragments, so the header row is rendered even when the
        /// property list is empty.
        /// </summary>
        private void BuildTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TableHeader>(1580);
            builder.AddAttribute(1581, "ChildContent", (RenderFragment)BuildTableHeader);
            builder.CloseComponent();
            builder.AddMarkupContent(1593, "\r\n                                                ");
            builder.OpenComponent<TableBody>(1594);
            builder.AddAttribute(1595, "ChildContent", (RenderFragment)BuildTableBody);
            builder.CloseComponent();
        }

        private void BuildTableHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TableRow>(1582);
            builder.AddAttribute(1583, "ChildContent", (RenderFragment)BuildTableHeaderRow);
            builder.CloseComponent();
        }

        private void BuildTableHeaderRow(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TableHeaderCell>(1584);
            builder.AddAttribute(1585, "ChildContent", (RenderFragment)BuildKeyHeader);
            builder.CloseComponent();
            builder.AddMarkupContent(1587, "\r\n                                                        ");
            builder.OpenComponent<TableHeaderCell>(1588);
            builder.AddAttribute(1589, "ChildContent", (RenderFragment)BuildValueHeader);
            builder.CloseComponent();
            builder.AddMarkupContent(1591, "\r\n                                                        ");
            // This third header cell is left empty so the header lines up with the delete-button
            // column in each body row.
            builder.OpenComponent<TableHeaderCell>(1592);
            builder.CloseComponent();
        }

        private void BuildKeyHeader(RenderTreeBuilder builder)
        {
            builder.AddContent(1586, (string)L["Key"]);
        }

        private void BuildValueHeader(RenderTreeBuilder builder)
        {
            builder.AddContent(1590, (string)L["Value"]);
        }

        /// <summary>
        /// Each item in Properties yields one row with key, value and delete cells, in list order;
        /// an empty list yields no body rows.
        /// </summary>
        private void BuildTableBody(RenderTreeBuilder builder)
        {
            // The C# foreach variable is fresh on each iteration, so every row's lambdas capture
            // their own clientProperty and not the last item.
            foreach (var clientProperty in EditingClientModelView.Properties)
            {
                builder.OpenComponent<TableRow>(1596);
                builder.AddAttribute(1597, "ChildContent", (RenderFragment)(rowBuilder =>
                {
                    rowBuilder.OpenComponent<TableRowCell>(1598);
                    rowBuilder.AddAttribute(1599, "ChildContent", (RenderFragment)(cellBuilder =>
                    {
                        cellBuilder.AddContent(1600, clientProperty.Key);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(1601, "\r\n                                                            ");
                    rowBuilder.OpenComponent<TableRowCell>(1602);
                    rowBuilder.AddAttribute(1603, "ChildContent", (RenderFragment)(cellBuilder =>
                    {
                        cellBuilder.AddContent(1604, clientProperty.Value);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(1605, "\r\n                                                            ");
                    rowBuilder.OpenComponent<TableRowCell>(1606);
                    rowBuilder.AddAttribute(1607, "ChildContent", (RenderFragment)(cellBuilder =>
                    {
                        cellBuilder.OpenElement(1608, "span");
                        cellBuilder.AddAttribute(1609, "class", "btn btn-danger btn-sm float-end");
                        // Creating the EventCallback with this as receiver makes the component
                        // re-render after RemoveEditingClientProperty runs, so the removed row
                        // disappears from the table.
                        cellBuilder.AddAttribute<MouseEventArgs>(1610, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingClientProperty(clientProperty)));
                        cellBuilder.OpenComponent<Icon>(1611);
                        cellBuilder.AddComponentParameter(1612, "Class", "fa fa-trash");
                        cellBuilder.CloseComponent();
                        cellBuilder.CloseElement();
                    }));
                    rowBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Called by the renderer with the component instance; the cast throws InvalidCastException
        /// if anything other than Validations is passed.
        /// </summary>
        private void SetCreateValidationsRef(object value)
        {
            CreateValidationsRef = (Validations)value;
        }

        /// <summary>
        /// The modal is rendered once with no parameters. The captured instance in
        /// PermissionManagementModal is what other page code must use to open it.
        /// </summary>
        private void RenderPermissionManagementModal(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Volo.Abp.PermissionManagement.Blazor.Components.PermissionManagementModal>(1622);
            builder.AddComponentReferenceCapture(1623, SetPermissionManagementModal);
            builder.CloseComponent();
        }

        private void SetPermissionManagementModal(object value)
        {
            PermissionManagementModal = (Volo.Abp.PermissionManagement.Blazor.Components.PermissionManagementModal)value;
        }
    }
}
