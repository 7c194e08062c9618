/*
 * Renders three parts of the client edit form with hand-written render-tree calls: the allowed
 * grant types, the identity provider restrictions with the local-login switch, and the start of
 * the client properties editor. The three sections share one layout: a heading, an input area
 * bound to a value on EditingClientModelView, a small Add button wired to a handler, and then a
 * table of the current entries with a delete button on each row. The nested Build methods are
 * passed as RenderFragment delegates, so child components call them later, during their own
 * render, and each call reads the view model's state at that moment. The integer given to every
 * builder call is the sequence number Blazor uses to diff the tree. Each call site keeps one
 * constant number, and loops reuse the same numbers for every item.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using SelectRendering;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;
using Volo.Abp.ObjectExtending;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : AbpCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    /// <summary>
    /// Emits the heading, a padded div holding the selector row and the Add button, and then the
    /// table. The table is emitted after the div closes, so it sits below the button rather than
    /// inside the clearfix block.
    /// </summary>
    private void BuildGrantTypesSection(RenderTreeBuilder builder)
    {
        builder.OpenElement(1409, "h3");
        builder.AddContent(1410, (string)L["GrantTypes"]);
        builder.CloseElement();
        builder.AddMarkupContent(1411, "\r\n                                        ");
        builder.OpenElement(1412, "div");
        builder.AddAttribute(1413, "class", "pt-3 pb-5 clearfix");
        builder.OpenComponent<Blazorise.Row>(1414);
        // The method group becomes the Row's child content, so BuildGrantTypeRow runs when the Row
        // renders. It reads GrantType then, and not when this section was built.
        builder.AddAttribute(1415, "ChildContent", (RenderFragment)BuildGrantTypeRow);
        builder.CloseComponent();
        builder.AddMarkupContent(1443, "\r\n                                            ");
        builder.OpenComponent<Blazorise.Button>(1444);
        builder.AddComponentParameter(1445, "Color", Blazorise.Color.Primary);
        builder.AddComponentParameter(1446, "Size", Blazorise.Size.Small);
        builder.AddComponentParameter(1447, "Class", "float-end");
        // Because the callback is created with this page as receiver, the page re-renders after
        // AddEditingGrantType runs, so the table below reflects any change the handler makes to
        // AllowedGrantTypes.
        builder.AddComponentParameter(1448, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingGrantType));
        builder.AddAttribute(1449, "ChildContent", (RenderFragment)BuildAddGrantTypeButtonContent);
        builder.CloseComponent();
        builder.CloseElement();
        // With no allowed grant types the table component is skipped entirely, so no empty table
        // header or body is drawn. Any() needs AllowedGrantTypes to be non-null, or LINQ throws.
        if (EditingClientModelView.AllowedGrantTypes.Any())
        {
            builder.OpenComponent<Blazorise.Table>(1454);
            builder.AddComponentParameter(1455, "responsive-sm", "true");
            builder.AddAttribute(1456, "ChildContent", (RenderFragment)BuildGrantTypeTable);
            builder.CloseComponent();
        }
    }

    private void BuildGrantTypeRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.Column>(1416);
        builder.AddComponentParameter(1417, "size", "_12");
        builder.AddAttribute(1418, "ChildContent", (RenderFragment)BuildGrantTypeSelector);
        builder.CloseComponent();
        // The free-text field appears only when the selected value is exactly the string "custom",
        // compared case-sensitively. A value of "Custom" would keep it hidden. Changing the
        // selection re-renders the row, so the field shows or hides at once.
        if (EditingClientModelView.GrantType == "custom")
        {
            builder.OpenComponent<Blazorise.Column>(1429);
            builder.AddComponentParameter(1430, "size", "_12");
            builder.AddAttribute(1431, "ChildContent", (RenderFragment)BuildCustomGrantTypeField);
            builder.CloseComponent();
        }
    }

    private void BuildGrantTypeSelector(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(1419, "<label>Grant Type</label>\r\n                                                    ");
        // AddSelect passes the two-way binding on GrantType to the select component: its value, its
        // change callback and an expression that lets validation find the bound property.
        SelectItemRenderers.AddSelect<string>(builder, 1420, 1421, EditingClientModelView.GrantType,
            1422, EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, SetGrantType, EditingClientModelView.GrantType)),
            1423, () => EditingClientModelView.GrantType, 1424, (RenderFragment)BuildGrantTypeOptions);
    }

    /// <summary>
    /// Runs through the select's change callback. After it returns, the page re-renders and the
    /// "custom" check in BuildGrantTypeRow is evaluated again with the new value.
    /// </summary>
    private void SetGrantType(string value)
    {
        EditingClientModelView.GrantType = value;
    }

    /// <summary>
    /// Builds one option for each entry in SelectGrantTypeItems. The entry's Value is what gets
    /// bound to GrantType, and its Name is the text the user sees. The same sequence numbers are
    /// reused on every pass, which is how Blazor expects loop bodies to be numbered.
    /// </summary>
    private void BuildGrantTypeOptions(RenderTreeBuilder builder)
    {
        foreach (var grantType in SelectGrantTypeItems)
        {
            // The inline fragment captures this iteration's grantType, so each option renders its
            // own Name even though the fragment runs later.
            SelectItemRenderers.AddSelectItem<string>(builder, 1425, 1426, grantType.Value, 1427, (RenderFragment)(delegate (RenderTreeBuilder optionBuilder)
            {
                optionBuilder.AddContent(1428, grantType.Name);
            })
            );
        }
    }

    private void BuildCustomGrantTypeField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.Field>(1432);
        builder.AddAttribute(1433, "ChildContent", (RenderFragment)BuildCustomGrantTypeEditor);
        builder.CloseComponent();
    }

    /// <summary>
    /// Pairs a localized label with a TextEdit that is two-way bound to CustomGrantType. The Text,
    /// TextChanged and TextExpression parameters together form that binding: value in, change out,
    /// and the property path for validation.
    /// </summary>
    private void BuildCustomGrantTypeEditor(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.FieldLabel>(1434);
        builder.AddAttribute(1435, "ChildContent", (RenderFragment)BuildCustomGrantTypeLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(1437, "\r\n                                                            ");
        builder.OpenComponent<Blazorise.TextEdit>(1438);
        builder.AddComponentParameter(1439, "Placeholder", (string)L["CustomGrantType"]);
        builder.AddComponentParameter(1440, "Text", EditingClientModelView.CustomGrantType);
        // CreateInferredEventCallback uses the current CustomGrantType only to infer the string
        // type, so SetCustomGrantType is wrapped as an EventCallback<string>.
        builder.AddComponentParameter(1441, "TextChanged", EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, SetCustomGrantType, EditingClientModelView.CustomGrantType)));
        builder.AddComponentParameter(1442, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.CustomGrantType));
        builder.CloseComponent();
    }

    private void BuildCustomGrantTypeLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(1436, (string)L["Value"]);
    }

    private void SetCustomGrantType(string value)
    {
        EditingClientModelView.CustomGrantType = value;
    }

    /// <summary>
    /// The icon, a literal space and the localized text are separate content frames, so the space
    /// keeps the icon and the label apart.
    /// </summary>
    private void BuildAddGrantTypeButtonContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.Icon>(1450);
        builder.AddComponentParameter(1451, "Class", "fa fa-plus");
        builder.CloseComponent();
        builder.AddContent(1452, " ");
        builder.AddContent(1453, (string)L["AddNew"]);
    }

    private void BuildGrantTypeTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.TableBody>(1457);
        builder.AddAttribute(1458, "ChildContent", (RenderFragment)BuildGrantTypeRows);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders one row per string in AllowedGrantTypes, in list order. The first cell shows the
    /// value as text and the second holds a red trash span that acts as the delete button.
    /// </summary>
    private void BuildGrantTypeRows(RenderTreeBuilder builder)
    {
        foreach (var grantType in EditingClientModelView.AllowedGrantTypes)
        {
            builder.OpenComponent<Blazorise.TableRow>(1459);
            builder.AddAttribute(1460, "ChildContent", (RenderFragment)(delegate (RenderTreeBuilder rowBuilder)
            {
                rowBuilder.OpenComponent<Blazorise.TableRowCell>(1461);
                rowBuilder.AddAttribute(1462, "ChildContent", (RenderFragment)(delegate (RenderTreeBuilder cellBuilder)
                {
                    cellBuilder.AddContent(1463, grantType);
                })
                );
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(1464, "\r\n                                                            ");
                rowBuilder.OpenComponent<Blazorise.TableRowCell>(1465);
                rowBuilder.AddAttribute(1466, "ChildContent", (RenderFragment)(delegate (RenderTreeBuilder cellBuilder)
                {
                    cellBuilder.OpenElement(1467, "span");
                    cellBuilder.AddAttribute(1468, "class", "btn btn-danger btn-sm float-end");
                    // The lambda captures this iteration's grantType, and that value is passed to
                    // RemoveEditingGrantType when the span is clicked. The span has no button
                    // semantics of its own, so the onclick attribute is its only behaviour.
                    cellBuilder.AddAttribute<MouseEventArgs>(1469, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingGrantType(grantType)));
                    cellBuilder.OpenComponent<Blazorise.Icon>(1470);
                    cellBuilder.AddComponentParameter(1471, "Class", "fa fa-trash");
                    cellBuilder.CloseComponent();
                    cellBuilder.CloseElement();
                })
                );
                rowBuilder.CloseComponent();
            })
            );
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Same layout as the grant types section, but after the table it always adds a Field holding
    /// the EnableLocalLogin check. That check is outside the Any() condition, so it shows even when
    /// no restrictions exist.
    /// </summary>
    private void BuildIdentityProviderRestrictionsSection(RenderTreeBuilder builder)
    {
        builder.OpenElement(1476, "h3");
        builder.AddContent(1477, (string)L["IdentityProviderRestrictions"]);
        builder.CloseElement();
        builder.AddMarkupContent(1478, "\r\n                                        ");
        builder.OpenElement(1479, "div");
        builder.AddAttribute(1480, "class", "pt-3 pb-5 clearfix");
        builder.OpenComponent<Blazorise.Field>(1481);
        builder.AddAttribute(1482, "ChildContent", (RenderFragment)BuildRestrictionField);
        builder.CloseComponent();
        builder.AddMarkupContent(1491, "\r\n                                            ");
        builder.OpenComponent<Blazorise.Button>(1492);
        builder.AddComponentParameter(1493, "Color", Blazorise.Color.Primary);
        builder.AddComponentParameter(1494, "Size", Blazorise.Size.Small);
        builder.AddComponentParameter(1495, "Class", "float-end mb-2");
        // The page re-renders after AddEditingRestriction because the page is the callback's
        // receiver, which lets the table appear once the list gains its first entry.
        builder.AddComponentParameter(1496, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingRestriction));
        builder.AddAttribute(1497, "ChildContent", (RenderFragment)BuildAddRestrictionButtonContent);
        builder.CloseComponent();
        builder.CloseElement();
        // The table is left out while IdentityProviderRestrictions is empty, and the collection
        // must not be null for Any() to run.
        if (EditingClientModelView.IdentityProviderRestrictions.Any())
        {
            builder.OpenComponent<Blazorise.Table>(1502);
            builder.AddComponentParameter(1503, "responsive-sm", "true");
            builder.AddAttribute(1504, "ChildContent", (RenderFragment)BuildRestrictionTable);
            builder.CloseComponent();
        }
        builder.OpenComponent<Blazorise.Field>(1520);
        builder.AddAttribute(1521, "ChildContent", (RenderFragment)BuildEnableLocalLoginCheck);
        builder.CloseComponent();
    }

    private void BuildRestrictionField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.FieldLabel>(1483);
        builder.AddAttribute(1484, "ChildContent", (RenderFragment)BuildRestrictionLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(1486, "\r\n                                                ");
        builder.OpenComponent<Blazorise.TextEdit>(1487);
        // The text box edits EditingClientModelView.Restriction, a single value separate from the
        // IdentityProviderRestrictions list shown in the table. Typing here does not change the
        // list, and the Add button's handler is what acts on it.
        builder.AddComponentParameter(1488, "Text", EditingClientModelView.Restriction);
        builder.AddComponentParameter(1489, "TextChanged", EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, SetRestriction, EditingClientModelView.Restriction)));
        builder.AddComponentParameter(1490, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.Restriction));
        builder.CloseComponent();
    }

    private void BuildRestrictionLabel(RenderTreeBuilder builder)
    {
        // Reading .Value gives the same localized text that the (string) casts elsewhere produce
        // from a LocalizedString.
        builder.AddContent(1485, L["Restrictions"].Value);
    }

    private void SetRestriction(string value)
    {
        EditingClientModelView.Restriction = value;
    }

    private void BuildAddRestrictionButtonContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.Icon>(1498);
        builder.AddComponentParameter(1499, "Class", "fa fa-plus");
        builder.CloseComponent();
        builder.AddContent(1500, " ");
        builder.AddContent(1501, (string)L["AddNew"]);
    }

    private void BuildRestrictionTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.TableBody>(1505);
        builder.AddAttribute(1506, "ChildContent", (RenderFragment)BuildRestrictionRows);
        builder.CloseComponent();
    }

    /// <summary>
    /// Same row shape as the grant type table: one row per entry, with a text cell followed by a
    /// trash-icon cell.
    /// </summary>
    private void BuildRestrictionRows(RenderTreeBuilder builder)
    {
        foreach (var restriction in EditingClientModelView.IdentityProviderRestrictions)
        {
            builder.OpenComponent<Blazorise.TableRow>(1507);
            builder.AddAttribute(1508, "ChildContent", (RenderFragment)(delegate (RenderTreeBuilder rowBuilder)
            {
                rowBuilder.OpenComponent<Blazorise.TableRowCell>(1509);
                rowBuilder.AddAttribute(1510, "ChildContent", (RenderFragment)(delegate (RenderTreeBuilder cellBuilder)
                {
                    cellBuilder.AddContent(1511, restriction);
                })
                );
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(1512, "\r\n                                                            ");
                rowBuilder.OpenComponent<Blazorise.TableRowCell>(1513);
                rowBuilder.AddAttribute(1514, "ChildContent", (RenderFragment)(delegate (RenderTreeBuilder cellBuilder)
                {
                    cellBuilder.OpenElement(1515, "span");
                    cellBuilder.AddAttribute(1516, "class", "btn btn-danger btn-sm float-end");
                    // Each row's delete callback closes over its own restriction value, so
                    // clicking removes exactly the entry shown in that row and not the last one
                    // rendered.
                    cellBuilder.AddAttribute<MouseEventArgs>(1517, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingRestriction(restriction)));
                    cellBuilder.OpenComponent<Blazorise.Icon>(1518);
                    cellBuilder.AddComponentParameter(1519, "Class", "fa fa-trash");
                    cellBuilder.CloseComponent();
                    cellBuilder.CloseElement();
                })
                );
                rowBuilder.CloseComponent();
            })
            );
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Unlike the other inputs in this file, this check binds straight to EditingEntity rather than
    /// to EditingClientModelView, so toggling it changes the entity being edited immediately.
    /// </summary>
    private void BuildEnableLocalLoginCheck(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.Check<bool>>(1522);
        builder.AddComponentParameter(1523, "Checked", EditingEntity.EnableLocalLogin);
        // SetEnableLocalLoginOnRestrictionsTab writes the new bool back to EditingEntity.EnableLocalLogin. The
        // expression passed in the next parameter must point at that same property for field
        // validation to match.
        builder.AddComponentParameter(1524, "CheckedChanged", EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, SetEnableLocalLoginOnRestrictionsTab, EditingEntity.EnableLocalLogin)));
        builder.AddComponentParameter(1525, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.EnableLocalLogin));
        builder.AddAttribute(1526, "ChildContent", (RenderFragment)BuildEnableLocalLoginLabel);
        builder.CloseComponent();
    }

    /// <summary>
    /// Called with the checkbox's new state. The page re-renders afterwards, so the Checked
    /// parameter is re-read from EditingEntity.
    /// </summary>
    private void SetEnableLocalLoginOnRestrictionsTab(bool value)
    {
        EditingEntity.EnableLocalLogin = value;
    }

    private void BuildEnableLocalLoginLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(1527, (string)L["EnableLocalLogin"]);
    }

    /// <summary>
    /// Builds the properties heading, a row for entering a key and a value, an Add button wired to
    /// AddEditingClientProperty, and a table that appears only while
    /// EditingClientModelView.Properties has entries.
    /// </summary>
    private void BuildPropertiesSection(RenderTreeBuilder builder)
    {
        builder.OpenElement(1532, "h3");
        builder.AddContent(1533, (string)L["Properties"]);
        builder.CloseElement();
        builder.AddMarkupContent(1534, "\r\n                                        ");
        builder.OpenElement(1535, "div");
        builder.AddAttribute(1536, "class", "pt-3 pb-5 clearfix");
        builder.OpenComponent<Blazorise.Row>(1537);
        builder.AddAttribute(1538, "ChildContent", (RenderFragment)BuildPropertiesRow);
        builder.CloseComponent();
        builder.AddMarkupContent(1566, "\r\n                                            ");
        builder.OpenComponent<Blazorise.Button>(1567);
        builder.AddComponentParameter(1568, "Color", Blazorise.Color.Primary);
        builder.AddComponentParameter(1569, "Size", Blazorise.Size.Small);
        builder.AddComponentParameter(1570, "Class", "float-end mb-2");
        builder.AddComponentParameter(1571, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingClientProperty));
        // The button's label comes from BuildAddNewButton rather than a local fragment like the
        // other two sections.
        builder.AddAttribute(1572, "ChildContent", (RenderFragment)BuildAddNewButton);
        builder.CloseComponent();
        builder.CloseElement();
        if (EditingClientModelView.Properties.Any())
        {
            builder.OpenComponent<Blazorise.Table>(1577);
            builder.AddComponentParameter(1578, "responsive-sm", "true");
            builder.AddAttribute(1579, "ChildContent", (RenderFragment)BuildTable);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Two columns, each with size _6, split the row into equal halves on Blazorise's 12-column
    /// grid: the key field on the left and the value field on the right.
    /// </summary>
    private void BuildPropertiesRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.Column>(1539);
        builder.AddComponentParameter(1540, "size", "_6");
        builder.AddAttribute(1541, "ChildContent", (RenderFragment)BuildPropertyKeyField);
        builder.CloseComponent();
        builder.AddMarkupContent(1552, "\r\n                                                ");
        builder.OpenComponent<Blazorise.Column>(1553);
        builder.AddComponentParameter(1554, "size", "_6");
        builder.AddAttribute(1555, "ChildContent", (RenderFragment)BuildValueField);
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps the key input in a Field so that its label and editor are grouped the way Blazorise
    /// styles form fields, with the body supplied by BuildKeyFieldBody.
    /// </summary>
    private void BuildPropertyKeyField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.Field>(1542);
        builder.AddAttribute(1543, "ChildContent", (RenderFragment)BuildKeyFieldBody);
        builder.CloseComponent();
    }
}
