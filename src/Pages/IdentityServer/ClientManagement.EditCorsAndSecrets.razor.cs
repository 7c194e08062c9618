/*
 * Builds, through direct RenderTreeBuilder calls, the part of the client edit form that manages
 * allowed CORS origins and client secrets with Blazorise components. Each builder opens a
 * component and passes another private method as its ChildContent, so the tree nests through
 * method groups, and each nested method runs only when that component renders its child content.
 * Inputs read their values from EditingClientModelView and write back through small setter methods
 * wrapped in EventCallbacks created with this page as receiver, so each change is followed by a
 * re-render. Add buttons call AddEditingCorsOrigin and AddEditingClientSecret, and each origin
 * row's trash span calls RemoveEditingCorsOrigin with that row's origin.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using SelectRendering;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : AbpCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    /// <summary>
    /// Renders a heading, a block holding the origin input and the add button, and then a table of
    /// origins only when the list has entries. Each call site keeps a fixed sequence number so the
    /// diff can match frames between renders. The numbers need not be contiguous: gaps such as 902
    /// to 909 are used inside the child fragments.
    /// </summary>
    private void BuildCorsOriginsSection(RenderTreeBuilder builder)
    {
        builder.OpenElement(895, "h3");
        builder.AddContent(896, L["AllowedCorsOrigins"].Value);
        builder.CloseElement();
        // Whitespace-only markup keeps the spacing between inline elements that the rendered HTML
        // would otherwise lose.
        builder.AddMarkupContent(897, "\r\n                                        ");
        builder.OpenElement(898, "div");
        builder.AddAttribute(899, "class", "pt-3 pb-5 clearfix");
        builder.OpenComponent<Field>(900);
        // The cast turns the method group into a RenderFragment, and no output is produced here.
        // BuildCorsOriginField runs later, when Field renders its child content.
        builder.AddAttribute(901, "ChildContent", (RenderFragment)BuildCorsOriginField);
        builder.CloseComponent();
        builder.AddMarkupContent(910, "\r\n                                            ");
        builder.OpenComponent<Button>(911);
        builder.AddComponentParameter(912, "Color", Color.Primary);
        builder.AddComponentParameter(913, "Size", Size.Small);
        builder.AddComponentParameter(914, "Class", "float-end mb-2");
        // The click invokes AddEditingCorsOrigin. Because the receiver is this page, the page
        // re-renders after the handler finishes, and the table below then reflects the new list.
        builder.AddComponentParameter(915, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingCorsOrigin));
        builder.AddAttribute(916, "ChildContent", (RenderFragment)BuildAddNewOriginButtonContent);
        builder.CloseComponent();
        builder.CloseElement();

        // With an empty origin list the table component is left out entirely, rather than being
        // rendered with no rows.
        if (EditingClientModelView.AllowedCorsOrigins.Any())
        {
            builder.OpenComponent<Table>(921);
            builder.AddComponentParameter(922, "responsive-sm", "true");
            builder.AddAttribute(923, "ChildContent", (RenderFragment)BuildCorsOriginTable);
            builder.CloseComponent();
        }
    }

    private void BuildCorsOriginField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(902);
        builder.AddAttribute(903, "ChildContent", (RenderFragment)BuildCorsOriginLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(905, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(906);
        // Text, TextChanged and TextExpression together act as a two-way binding. The expression
        // identifies the bound member, EditingClientModelView.CorsOrigin, for the input's field
        // tracking.
        builder.AddComponentParameter(907, "Text", EditingClientModelView.CorsOrigin);
        builder.AddComponentParameter(908, "TextChanged", EventCallback.Factory.Create<string>(this, SetCorsOrigin));
        builder.AddComponentParameter(909, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.CorsOrigin));
        builder.CloseComponent();
    }

    private void BuildCorsOriginLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(904, L["Uri"].Value);
    }

    /// <summary>
    /// Holds only the pending origin typed into the box. The AllowedCorsOrigins list itself is
    /// changed only by the add and remove handlers.
    /// </summary>
    private void SetCorsOrigin(string value)
    {
        EditingClientModelView.CorsOrigin = value;
    }

    private void BuildAddNewOriginButtonContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Icon>(917);
        builder.AddComponentParameter(918, "Class", "fa fa-plus");
        builder.CloseComponent();
        // A plain space keeps the plus icon and the localized label from touching.
        builder.AddContent(919, " ");
        builder.AddContent(920, L["AddNew"].Value);
    }

    private void BuildCorsOriginTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableBody>(924);
        builder.AddAttribute(925, "ChildContent", (RenderFragment)BuildCorsOriginRows);
        builder.CloseComponent();
    }

    /// <summary>
    /// Every row reuses the same sequence numbers and has no key, so the diff matches rows by
    /// position. Removing the first of three origins therefore updates the text of rows one and two
    /// and drops the third frame.
    /// </summary>
    private void BuildCorsOriginRows(RenderTreeBuilder builder)
    {
        // The foreach variable is a fresh capture on each iteration, so each row's lambdas see
        // their own origin. For origins "a" and "b", the trash on the second row calls
        // RemoveEditingCorsOrigin("b").
        foreach (var corsOrigin in EditingClientModelView.AllowedCorsOrigins)
        {
            builder.OpenComponent<TableRow>(926);
            builder.AddAttribute(927, "ChildContent", (RenderFragment)(rowBuilder =>
            {
                rowBuilder.OpenComponent<TableRowCell>(928);
                rowBuilder.AddAttribute(929, "ChildContent", (RenderFragment)(cellBuilder =>
                {
                    cellBuilder.AddContent(930, corsOrigin);
                }));
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(931, "\r\n                                                        ");
                rowBuilder.OpenComponent<TableRowCell>(932);
                rowBuilder.AddAttribute(933, "ChildContent", (RenderFragment)(cellBuilder =>
                {
                    cellBuilder.OpenElement(934, "span");
                    cellBuilder.AddAttribute(935, "class", "btn btn-danger btn-sm float-end");
                    // The delete control is a plain span styled as a button, not a Blazorise
                    // Button. Its onclick attribute takes an EventCallback, so the page still
                    // re-renders after the removal.
                    cellBuilder.AddAttribute(936, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { RemoveEditingCorsOrigin(corsOrigin); }));
                    cellBuilder.OpenComponent<Icon>(937);
                    cellBuilder.AddComponentParameter(938, "Class", "fa fa-trash");
                    cellBuilder.CloseComponent();
                    cellBuilder.CloseElement();
                }));
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// The card with the draft secret inputs and the add button always renders. The responsive
    /// wrapper and table appear only when ClientSecrets has at least one entry.
    /// </summary>
    private void BuildClientSecretsCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Card>(943);
        builder.AddComponentParameter(944, "Class", "bg-light shadow-none mb-3");
        builder.AddAttribute(945, "ChildContent", (RenderFragment)BuildClientSecretCardBody);
        builder.CloseComponent();

        if (EditingClientModelView.ClientSecrets.Any())
        {
            builder.OpenElement(1015, "div");
            builder.AddAttribute(1016, "class", "table-responsive-sm");
            builder.OpenComponent<Table>(1017);
            builder.AddComponentParameter(1018, "hoverable-rows", "true");
            builder.AddComponentParameter(1019, "responsive-sm", "true");
            builder.AddAttribute(1020, "ChildContent", (RenderFragment)BuildClientSecretsTable);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    private void BuildClientSecretCardBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardBody>(946);
        builder.AddAttribute(947, "ChildContent", (RenderFragment)BuildClientSecretRow);
        builder.CloseComponent();
    }

    /// <summary>
    /// Lays out the two input columns and then the add button. The button floats to the right below
    /// the Row.
    /// </summary>
    private void BuildClientSecretRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Row>(948);
        builder.AddAttribute(949, "ChildContent", (RenderFragment)BuildClientSecretColumns);
        builder.CloseComponent();
        builder.AddMarkupContent(1004, "\r\n                                                            ");
        builder.OpenComponent<Button>(1005);
        builder.AddComponentParameter(1006, "Color", Color.Primary);
        builder.AddComponentParameter(1007, "Size", Size.Small);
        builder.AddComponentParameter(1008, "Class", "float-end");
        builder.AddComponentParameter(1009, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingClientSecret));
        builder.AddAttribute(1010, "ChildContent", (RenderFragment)BuildAddSecretButtonContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Splits the card into two half-width columns: type and value on the left, description and
    /// expiration on the right.
    /// </summary>
    private void BuildClientSecretColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Column>(950);
        builder.AddComponentParameter(951, "size", "_6");
        builder.AddAttribute(952, "ChildContent", (RenderFragment)BuildClientSecretTypeAndValueFields);
        builder.CloseComponent();
        builder.AddMarkupContent(979, "\r\n                                                                ");
        builder.OpenComponent<Column>(980);
        builder.AddComponentParameter(981, "size", "_6");
        builder.AddAttribute(982, "ChildContent", (RenderFragment)BuildClientSecretDetailFields);
        builder.CloseComponent();
    }

    private void BuildClientSecretTypeAndValueFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(953);
        builder.AddAttribute(954, "ChildContent", (RenderFragment)BuildClientSecretTypeField);
        builder.CloseComponent();
        builder.AddMarkupContent(968, "\r\n\r\n                                                                    ");
        builder.OpenComponent<Field>(969);
        builder.AddAttribute(970, "ChildContent", (RenderFragment)BuildClientSecretValueField);
        builder.CloseComponent();
    }

    private void BuildClientSecretTypeField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(955);
        builder.AddAttribute(956, "ChildContent", (RenderFragment)BuildClientSecretTypeLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(958, "\r\n                                                            ");
        // The dropdown binds to the draft secret's Type using the same value, changed and
        // expression triple as the text inputs. Its options come from BuildSecretTypeOptions.
        builder.OpenComponent<Select<string>>(959);
        builder.AddComponentParameter(960, "SelectedValue", EditingClientModelView.ClientSecret.Type);
        builder.AddComponentParameter(961, "SelectedValueChanged", EventCallback.Factory.Create<string>(this, SetClientSecretType));
        builder.AddComponentParameter(962, "SelectedValueExpression", (Expression<Func<string>>)(() => EditingClientModelView.ClientSecret.Type));
        builder.AddAttribute(963, "ChildContent", (RenderFragment)BuildSecretTypeOptions);
        builder.CloseComponent();
    }

    private void BuildClientSecretTypeLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(957, L["Type"].Value);
    }

    /// <summary>
    /// The four secret setters all write into the single draft object
    /// EditingClientModelView.ClientSecret. What the add button stores is whatever these inputs
    /// have left there.
    /// </summary>
    private void SetClientSecretType(string value)
    {
        EditingClientModelView.ClientSecret.Type = value;
    }

    /// <summary>
    /// Emits one option per entry of SelectSecretTypeItems, with the entries in their listed order.
    /// </summary>
    private void BuildSecretTypeOptions(RenderTreeBuilder builder)
    {
        foreach (var item in SelectSecretTypeItems)
        {
            // Every option reuses sequence numbers 964 to 967 inside the loop. item.Value is the
            // value passed for the option, and the fragment renders item.Name as its visible text,
            // so the shown name can differ from the stored Type.
            SelectItemRenderers.AddSelectItem<string>(builder, 964, 965, item.Value, 966, optionBuilder =>
            {
                optionBuilder.AddContent(967, item.Name);
            });
        }
    }

    private void BuildClientSecretValueField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(971);
        builder.AddAttribute(972, "ChildContent", (RenderFragment)BuildClientSecretValueLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(974, "\r\n                                                                        ");
        builder.OpenComponent<TextEdit>(975);
        // Binds the secret's Value text in the same way as the CORS origin box. It is an ordinary
        // TextEdit, so the text is shown as typed.
        builder.AddComponentParameter(976, "Text", EditingClientModelView.ClientSecret.Value);
        builder.AddComponentParameter(977, "TextChanged", EventCallback.Factory.Create<string>(this, SetClientSecretValue));
        builder.AddComponentParameter(978, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.ClientSecret.Value));
        builder.CloseComponent();
    }

    private void BuildClientSecretValueLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(973, L["Value"].Value);
    }

    private void SetClientSecretValue(string value)
    {
        EditingClientModelView.ClientSecret.Value = value;
    }

    private void BuildClientSecretDetailFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(983);
        builder.AddAttribute(984, "ChildContent", (RenderFragment)BuildClientSecretDescriptionField);
        builder.CloseComponent();
        builder.AddMarkupContent(993, "\r\n                                                                    ");
        builder.OpenComponent<Field>(994);
        builder.AddAttribute(995, "ChildContent", (RenderFragment)BuildClientSecretExpirationField);
        builder.CloseComponent();
    }

    private void BuildClientSecretDescriptionField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(985);
        builder.AddAttribute(986, "ChildContent", (RenderFragment)BuildClientSecretDescriptionLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(988, "\r\n                                                                        ");
        builder.OpenComponent<TextEdit>(989);
        // Description binding follows the same pattern and writes to ClientSecret.Description on
        // each change.
        builder.AddComponentParameter(990, "Text", EditingClientModelView.ClientSecret.Description);
        builder.AddComponentParameter(991, "TextChanged", EventCallback.Factory.Create<string>(this, SetClientSecretDescription));
        builder.AddComponentParameter(992, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.ClientSecret.Description));
        builder.CloseComponent();
    }

    private void BuildClientSecretDescriptionLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(987, L["Description"].Value);
    }

    private void SetClientSecretDescription(string value)
    {
        EditingClientModelView.ClientSecret.Description = value;
    }

    private void BuildClientSecretExpirationField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(996);
        builder.AddAttribute(997, "ChildContent", (RenderFragment)BuildClientSecretExpirationLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(999, "\r\n                                                                        ");
        // The DateEdit is typed as nullable DateTime, so clearing the picker passes null to
        // SetClientSecretExpiration and leaves the draft secret with no expiration.
        builder.OpenComponent<DateEdit<DateTime?>>(1000);
        builder.AddComponentParameter(1001, "Date", EditingClientModelView.ClientSecret.Expiration);
        builder.AddComponentParameter(1002, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, SetClientSecretExpiration));
        builder.AddComponentParameter(1003, "DateExpression", (Expression<Func<DateTime?>>)(() => EditingClientModelView.ClientSecret.Expiration));
        builder.CloseComponent();
    }

    private void BuildClientSecretExpirationLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(998, L["Expiration"].Value);
    }

    /// <summary>
    /// Stores the picked date unchanged. A null value is kept as null and no default date is
    /// applied.
    /// </summary>
    private void SetClientSecretExpiration(DateTime? value)
    {
        EditingClientModelView.ClientSecret.Expiration = value;
    }

    /// <summary>
    /// Unlike the CORS add button, this one separates the icon from the label with whitespace
    /// markup instead of a space text node.
    /// </summary>
    private void BuildAddSecretButtonContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Icon>(1011);
        builder.AddComponentParameter(1012, "Class", "fa fa-plus");
        builder.CloseComponent();
        builder.AddMarkupContent(1013, "\r\n                                                                ");
        builder.AddContent(1014, L["AddNew"].Value);
    }

    /// <summary>
    /// The header is built from fixed columns, and the body comes from RenderClientSecretRows,
    /// which is another member of this class. Both are rendered only when the guard in
    /// BuildClientSecretsCard finds secrets.
    /// </summary>
    private void BuildClientSecretsTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableHeader>(1021);
        builder.AddAttribute(1022, "ChildContent", (RenderFragment)BuildClientSecretsTableHeader);
        builder.CloseComponent();
        builder.AddMarkupContent(1042, "\r\n                                                                ");
        builder.OpenComponent<TableBody>(1043);
        builder.AddAttribute(1044, "ChildContent", (RenderFragment)RenderClientSecretRows);
        builder.CloseComponent();
    }

    private void BuildClientSecretsTableHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableRow>(1023);
        builder.AddAttribute(1024, "ChildContent", (RenderFragment)BuildClientSecretsHeaderRow);
        builder.CloseComponent();
    }

    /// <summary>
    /// Four labelled header cells follow the order Type, Value, Description and Expiration, and a
    /// fifth cell closes the row.
    /// </summary>
    private void BuildClientSecretsHeaderRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableHeaderCell>(1025);
        builder.AddAttribute(1026, "ChildContent", (RenderFragment)BuildTypeHeaderCell);
        builder.CloseComponent();
        builder.AddMarkupContent(1028, "\r\n                                                                        ");
        builder.OpenComponent<TableHeaderCell>(1029);
        builder.AddAttribute(1030, "ChildContent", (RenderFragment)BuildValueHeaderCell);
        builder.CloseComponent();
        builder.AddMarkupContent(1032, "\r\n                                                                        ");
        builder.OpenComponent<TableHeaderCell>(1033);
        builder.AddAttribute(1034, "ChildContent", (RenderFragment)BuildDescriptionHeaderCell);
        builder.CloseComponent();
        builder.AddMarkupContent(1036, "\r\n                                                                        ");
        builder.OpenComponent<TableHeaderCell>(1037);
        builder.AddAttribute(1038, "ChildContent", (RenderFragment)BuildExpirationHeaderCell);
        builder.CloseComponent();
        builder.AddMarkupContent(1040, "\r\n                                                                        ");
        // The fifth header cell is opened without ChildContent, so the column after Expiration has
        // no heading text.
        builder.OpenComponent<TableHeaderCell>(1041);
        builder.CloseComponent();
    }

    /// <summary>
    /// The header labels reuse the same localization keys as the input labels above, so a form
    /// field and its table column always show the same text.
    /// </summary>
    private void BuildTypeHeaderCell(RenderTreeBuilder builder)
    {
        builder.AddContent(1027, L["Type"].Value);
    }

    private void BuildValueHeaderCell(RenderTreeBuilder builder)
    {
        builder.AddContent(1031, L["Value"].Value);
    }

    private void BuildDescriptionHeaderCell(RenderTreeBuilder builder)
    {
        builder.AddContent(1035, L["Description"].Value);
    }

    private void BuildExpirationHeaderCell(RenderTreeBuilder builder)
    {
        builder.AddContent(1039, L["Expiration"].Value);
    }
}
