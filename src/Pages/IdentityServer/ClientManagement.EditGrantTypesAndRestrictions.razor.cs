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
    /// Renders the grant type heading, the selector row with its optional custom input, the add
    /// button, and the table of allowed types, in that order. Sequence numbers are fixed per call
    /// site so the renderer can diff across renders.
    /// </summary>
    private void BuildGrantTypesSection(RenderTreeBuilder x)
    {
        x.OpenElement(1409, "h3");
        x.AddContent(1410, (string)L["GrantTypes"]);
        x.CloseElement();
        x.AddMarkupContent(1411, "\r\n                                        ");
        x.OpenElement(1412, "div");
        x.AddAttribute(1413, "class", "pt-3 pb-5 clearfix");
        x.OpenComponent<Blazorise.Row>(1414);
        x.AddAttribute(1415, "ChildContent", (RenderFragment)BuildGrantTypeRow);
        x.CloseComponent();
        x.AddMarkupContent(1443, "\r\n                                            ");
        x.OpenComponent<Blazorise.Button>(1444);
        x.AddComponentParameter(1445, "Color", Blazorise.Color.Primary);
        x.AddComponentParameter(1446, "Size", Blazorise.Size.Small);
        x.AddComponentParameter(1447, "Class", "float-end");
        // Clicking runs AddEditingGrantType, which is expected to take the current GrantType or
        // CustomGrantType into AllowedGrantTypes. The table below only reflects the collection
        // after that handler changes it.
        x.AddComponentParameter(1448, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingGrantType));
        x.AddAttribute(1449, "ChildContent", (RenderFragment)BuildAddGrantTypeButtonContent);
        x.CloseComponent();
        x.CloseElement();
        // The table is left out when no grant types are allowed, so an empty list shows only the
        // selector and the add button, with no empty table.
        if (EditingClientModelView.AllowedGrantTypes.Any())
        {
            x.OpenComponent<Blazorise.Table>(1454);
            x.AddComponentParameter(1455, "responsive-sm", "true");
            x.AddAttribute(1456, "ChildContent", (RenderFragment)BuildGrantTypeTable);
            x.CloseComponent();
        }
    }

    private void BuildGrantTypeRow(RenderTreeBuilder x)
    {
        x.OpenComponent<Blazorise.Column>(1416);
        // Both the selector column and the custom field column are full width ("_12"), so the
        // custom input stacks under the selector instead of sitting beside it.
        x.AddComponentParameter(1417, "size", "_12");
        x.AddAttribute(1418, "ChildContent", (RenderFragment)BuildGrantTypeSelector);
        x.CloseComponent();
        // The free-text column appears only while the selector holds exactly "custom". The
        // comparison is ordinal and case-sensitive, so the option value in SelectGrantTypeItems
        // must match this literal.
        if (EditingClientModelView.GrantType == "custom")
        {
            x.OpenComponent<Blazorise.Column>(1429);
            x.AddComponentParameter(1430, "size", "_12");
            x.AddAttribute(1431, "ChildContent", (RenderFragment)BuildCustomGrantTypeField);
            x.CloseComponent();
        }
    }

    private void BuildGrantTypeSelector(RenderTreeBuilder x)
    {
        x.AddMarkupContent(1419, "<label>Grant Type</label>\r\n                                                    ");
        // ExtractBindingParts splits the two-way binding on GrantType into a value, a change
        // callback and an expression, which AddSelect then passes to the select component. The
        // expression lets validation find the bound property.
        SelectItemRenderers.ExtractBindingParts<string>(
            EditingClientModelView.GrantType, out var selectedValue,
            EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, SetGrantType, EditingClientModelView.GrantType)), out var selectedValueChanged,
            () => EditingClientModelView.GrantType, out var selectedValueExpression);
        SelectItemRenderers.AddSelect<string>(x, 1420, 1421, selectedValue, 1422, selectedValueChanged, 1423, selectedValueExpression, 1424, (RenderFragment)BuildGrantTypeOptions);
    }

    private void SetGrantType(string x)
    {
        EditingClientModelView.GrantType = x;
    }

    private void BuildGrantTypeOptions(RenderTreeBuilder x)
    {
        // Options are produced from SelectGrantTypeItems in the order given. Each option's Value
        // is what SetGrantType receives, and Name is only the visible text.
        foreach (var grantType in SelectGrantTypeItems)
        {
            SelectItemRenderers.AddSelectItem<string>(x, 1425, 1426, grantType.Value, 1427, (RenderFragment)(delegate (RenderTreeBuilder x4)
            {
                x4.AddContent(1428, grantType.Name);
            })
            );
        }
    }

    private void BuildCustomGrantTypeField(RenderTreeBuilder x)
    {
        x.OpenComponent<Blazorise.Field>(1432);
        x.AddAttribute(1433, "ChildContent", (RenderFragment)BuildCustomGrantTypeEditor);
        x.CloseComponent();
    }

    private void BuildCustomGrantTypeEditor(RenderTreeBuilder x)
    {
        x.OpenComponent<Blazorise.FieldLabel>(1434);
        x.AddAttribute(1435, "ChildContent", (RenderFragment)BuildCustomGrantTypeLabel);
        x.CloseComponent();
        x.AddMarkupContent(1437, "\r\n                                                            ");
        x.OpenComponent<Blazorise.TextEdit>(1438);
        x.AddComponentParameter(1439, "Placeholder", (string)L["CustomGrantType"]);
        // Text and TextChanged make a two-way binding on CustomGrantType. Each edit goes through
        // SetCustomGrantType and the next render feeds the new value back in.
        x.AddComponentParameter(1440, "Text", EditingClientModelView.CustomGrantType);
        x.AddComponentParameter(1441, "TextChanged", EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, SetCustomGrantType, EditingClientModelView.CustomGrantType)));
        x.AddComponentParameter(1442, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.CustomGrantType));
        x.CloseComponent();
    }

    private void BuildCustomGrantTypeLabel(RenderTreeBuilder x)
    {
        x.AddContent(1436, (string)L["Value"]);
    }

    private void SetCustomGrantType(string x)
    {
        EditingClientModelView.CustomGrantType = x;
    }

    private void BuildAddGrantTypeButtonContent(RenderTreeBuilder x)
    {
        x.OpenComponent<Blazorise.Icon>(1450);
        x.AddComponentParameter(1451, "Class", "fa fa-plus");
        x.CloseComponent();
        x.AddContent(1452, " ");
        x.AddContent(1453, (string)L["AddNew"]);
    }

    private void BuildGrantTypeTable(RenderTreeBuilder x)
    {
        x.OpenComponent<Blazorise.TableBody>(1457);
        x.AddAttribute(1458, "ChildContent", (RenderFragment)BuildGrantTypeRows);
        x.CloseComponent();
    }

    private void BuildGrantTypeRows(RenderTreeBuilder x)
    {
        foreach (var grantType in EditingClientModelView.AllowedGrantTypes)
        {
            x.OpenComponent<Blazorise.TableRow>(1459);
            x.AddAttribute(1460, "ChildContent", (RenderFragment)(delegate (RenderTreeBuilder x40)
            {
                x40.OpenComponent<Blazorise.TableRowCell>(1461);
                x40.AddAttribute(1462, "ChildContent", (RenderFragment)(delegate (RenderTreeBuilder x4)
                {
                    // Each allowed grant type is shown as its raw stored string, without
                    // localization.
                    x4.AddContent(1463, grantType);
                })
                );
                x40.CloseComponent();
                x40.AddMarkupContent(1464, "\r\n                                                            ");
                x40.OpenComponent<Blazorise.TableRowCell>(1465);
                x40.AddAttribute(1466, "ChildContent", (RenderFragment)(delegate (RenderTreeBuilder x4)
                {
                    x4.OpenElement(1467, "span");
                    x4.AddAttribute(1468, "class", "btn btn-danger btn-sm float-end");
                    // The lambda captures this iteration's grantType, so each trash button removes
                    // its own row's value. Since C# 5 the foreach variable is fresh per iteration,
                    // which keeps this capture correct.
                    x4.AddAttribute<MouseEventArgs>(1469, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingGrantType(grantType)));
                    x4.OpenComponent<Blazorise.Icon>(1470);
                    x4.AddComponentParameter(1471, "Class", "fa fa-trash");
                    x4.CloseComponent();
                    x4.CloseElement();
                })
                );
                x40.CloseComponent();
            })
            );
            x.CloseComponent();
        }
    }

    /// <summary>
    /// Renders the restriction input, the add button, the restriction table when it is not empty,
    /// and finally the local-login switch.
    /// </summary>
    private void BuildIdentityProviderRestrictionsSection(RenderTreeBuilder x)
    {
        x.OpenElement(1476, "h3");
        x.AddContent(1477, (string)L["IdentityProviderRestrictions"]);
        x.CloseElement();
        x.AddMarkupContent(1478, "\r\n                                        ");
        x.OpenElement(1479, "div");
        x.AddAttribute(1480, "class", "pt-3 pb-5 clearfix");
        x.OpenComponent<Blazorise.Field>(1481);
        x.AddAttribute(1482, "ChildContent", (RenderFragment)BuildRestrictionField);
        x.CloseComponent();
        x.AddMarkupContent(1491, "\r\n                                            ");
        x.OpenComponent<Blazorise.Button>(1492);
        x.AddComponentParameter(1493, "Color", Blazorise.Color.Primary);
        x.AddComponentParameter(1494, "Size", Blazorise.Size.Small);
        x.AddComponentParameter(1495, "Class", "float-end mb-2");
        // AddEditingRestriction consumes the text in Restriction. The field above only edits that
        // pending value and does not change IdentityProviderRestrictions by itself.
        x.AddComponentParameter(1496, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingRestriction));
        x.AddAttribute(1497, "ChildContent", (RenderFragment)BuildAddRestrictionButtonContent);
        x.CloseComponent();
        x.CloseElement();
        // As with grant types, the restrictions table renders only when at least one restriction
        // exists. The local-login check below renders either way.
        if (EditingClientModelView.IdentityProviderRestrictions.Any())
        {
            x.OpenComponent<Blazorise.Table>(1502);
            x.AddComponentParameter(1503, "responsive-sm", "true");
            x.AddAttribute(1504, "ChildContent", (RenderFragment)BuildRestrictionTable);
            x.CloseComponent();
        }
        // The local-login switch binds to EditingEntity, not EditingClientModelView, so its value
        // is written straight onto the entity being saved rather than onto the view model used by
        // the lists above.
        x.OpenComponent<Blazorise.Field>(1520);
        x.AddAttribute(1521, "ChildContent", (RenderFragment)BuildEnableLocalLoginCheck);
        x.CloseComponent();
    }

    private void BuildRestrictionField(RenderTreeBuilder x)
    {
        x.OpenComponent<Blazorise.FieldLabel>(1483);
        x.AddAttribute(1484, "ChildContent", (RenderFragment)BuildRestrictionLabel);
        x.CloseComponent();
        x.AddMarkupContent(1486, "\r\n                                                ");
        x.OpenComponent<Blazorise.TextEdit>(1487);
        // Restriction holds only the text being typed before it is added. Rows below are drawn
        // from IdentityProviderRestrictions instead.
        x.AddComponentParameter(1488, "Text", EditingClientModelView.Restriction);
        x.AddComponentParameter(1489, "TextChanged", EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, SetRestriction, EditingClientModelView.Restriction)));
        x.AddComponentParameter(1490, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.Restriction));
        x.CloseComponent();
    }

    private void BuildRestrictionLabel(RenderTreeBuilder x)
    {
        // This label uses the localized string's Value while the others cast to string. Both give
        // the same text.
        x.AddContent(1485, L["Restrictions"].Value);
    }

    private void SetRestriction(string x)
    {
        EditingClientModelView.Restriction = x;
    }

    private void BuildAddRestrictionButtonContent(RenderTreeBuilder x)
    {
        x.OpenComponent<Blazorise.Icon>(1498);
        x.AddComponentParameter(1499, "Class", "fa fa-plus");
        x.CloseComponent();
        x.AddContent(1500, " ");
        x.AddContent(1501, (string)L["AddNew"]);
    }

    private void BuildRestrictionTable(RenderTreeBuilder x)
    {
        x.OpenComponent<Blazorise.TableBody>(1505);
        x.AddAttribute(1506, "ChildContent", (RenderFragment)BuildRestrictionRows);
        x.CloseComponent();
    }

    private void BuildRestrictionRows(RenderTreeBuilder x)
    {
        foreach (var restrictions in EditingClientModelView.IdentityProviderRestrictions)
        {
            x.OpenComponent<Blazorise.TableRow>(1507);
            x.AddAttribute(1508, "ChildContent", (RenderFragment)(delegate (RenderTreeBuilder x40)
            {
                x40.OpenComponent<Blazorise.TableRowCell>(1509);
                x40.AddAttribute(1510, "ChildContent", (RenderFragment)(delegate (RenderTreeBuilder x4)
                {
                    x4.AddContent(1511, restrictions);
                })
                );
                x40.CloseComponent();
                x40.AddMarkupContent(1512, "\r\n                                                            ");
                x40.OpenComponent<Blazorise.TableRowCell>(1513);
                x40.AddAttribute(1514, "ChildContent", (RenderFragment)(delegate (RenderTreeBuilder x4)
                {
                    x4.OpenElement(1515, "span");
                    x4.AddAttribute(1516, "class", "btn btn-danger btn-sm float-end");
                    // Each row's delete callback closes over its own restrictions value, so
                    // clicking removes exactly the entry shown in that row and not the last one
                    // rendered.
                    x4.AddAttribute<MouseEventArgs>(1517, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingRestriction(restrictions)));
                    x4.OpenComponent<Blazorise.Icon>(1518);
                    x4.AddComponentParameter(1519, "Class", "fa fa-trash");
                    x4.CloseComponent();
                    x4.CloseElement();
                })
                );
                x40.CloseComponent();
            })
            );
            x.CloseComponent();
        }
    }

    private void BuildEnableLocalLoginCheck(RenderTreeBuilder x)
    {
        x.OpenComponent<Blazorise.Check<bool>>(1522);
        x.AddComponentParameter(1523, "Checked", EditingEntity.EnableLocalLogin);
        // SetEnableLocalLoginOnRestrictionsTab writes the new bool back to EditingEntity.EnableLocalLogin. The
        // expression passed in the next parameter must point at that same property for field
        // validation to match.
        x.AddComponentParameter(1524, "CheckedChanged", EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, SetEnableLocalLoginOnRestrictionsTab, EditingEntity.EnableLocalLogin)));
        x.AddComponentParameter(1525, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.EnableLocalLogin));
        x.AddAttribute(1526, "ChildContent", (RenderFragment)BuildEnableLocalLoginLabel);
        x.CloseComponent();
    }

    private void SetEnableLocalLoginOnRestrictionsTab(bool x)
    {
        EditingEntity.EnableLocalLogin = x;
    }

    private void BuildEnableLocalLoginLabel(RenderTreeBuilder x)
    {
        x.AddContent(1527, (string)L["EnableLocalLogin"]);
    }

    /// <summary>
    /// Renders the key/value inputs, the add button, and the table of existing properties when any
    /// exist.
    /// </summary>
    private void BuildPropertiesSection(RenderTreeBuilder x)
    {
        x.OpenElement(1532, "h3");
        x.AddContent(1533, (string)L["Properties"]);
        x.CloseElement();
        x.AddMarkupContent(1534, "\r\n                                        ");
        x.OpenElement(1535, "div");
        x.AddAttribute(1536, "class", "pt-3 pb-5 clearfix");
        x.OpenComponent<Blazorise.Row>(1537);
        x.AddAttribute(1538, "ChildContent", (RenderFragment)BuildPropertiesRow);
        x.CloseComponent();
        x.AddMarkupContent(1566, "\r\n                                            ");
        x.OpenComponent<Blazorise.Button>(1567);
        x.AddComponentParameter(1568, "Color", Blazorise.Color.Primary);
        x.AddComponentParameter(1569, "Size", Blazorise.Size.Small);
        x.AddComponentParameter(1570, "Class", "float-end mb-2");
        // AddEditingClientProperty takes the pending key and value from the two half-width columns
        // and adds them as an entry in Properties.
        x.AddComponentParameter(1571, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingClientProperty));
        x.AddAttribute(1572, "ChildContent", (RenderFragment)BuildAddNewButton);
        x.CloseComponent();
        x.CloseElement();
        // The properties table is skipped for an empty Properties collection, so a client with no
        // properties shows just the key/value inputs and the add button.
        if (EditingClientModelView.Properties.Any())
        {
            x.OpenComponent<Blazorise.Table>(1577);
            x.AddComponentParameter(1578, "responsive-sm", "true");
            x.AddAttribute(1579, "ChildContent", (RenderFragment)BuildTable);
            x.CloseComponent();
        }
    }

    private void BuildPropertiesRow(RenderTreeBuilder x)
    {
        x.OpenComponent<Blazorise.Column>(1539);
        // Key and value each take half of the twelve grid units (6 + 6 = 12), so the two inputs
        // share one line.
        x.AddComponentParameter(1540, "size", "_6");
        x.AddAttribute(1541, "ChildContent", (RenderFragment)BuildPropertyKeyField);
        x.CloseComponent();
        x.AddMarkupContent(1552, "\r\n                                                ");
        x.OpenComponent<Blazorise.Column>(1553);
        x.AddComponentParameter(1554, "size", "_6");
        x.AddAttribute(1555, "ChildContent", (RenderFragment)BuildValueField);
        x.CloseComponent();
    }

    private void BuildPropertyKeyField(RenderTreeBuilder x)
    {
        x.OpenComponent<Blazorise.Field>(1542);
        x.AddAttribute(1543, "ChildContent", (RenderFragment)BuildKeyFieldBody);
        x.CloseComponent();
    }
}
