/*
 * Builds the Blazor render tree for part of a client editing page: a form for a new client secret,
 * a table of the secrets already listed with a delete button per row, and an API resources tab
 * with an "Assigned" card and an "Available" card side by side. Each Build method opens a
 * Blazorise component and passes the next method as its ChildContent delegate, so the way the
 * methods call each other matches the nesting of the markup. Every input reads a field of
 * ClientSecret when it renders and writes edits back through a matching Set method. Sequence
 * numbers are fixed for each code position and rise in order; the numbers a parent skips are the
 * ones its nested fragments use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using SelectRendering;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class ClientManagement : AbpCrudPageBase<
        IClientAppService,
        ClientWithDetailsDto,
        Guid,
        GetClientListInput,
        CreateClientDto,
        UpdateClientDto>
    {
        /// <summary>
        /// Renders the type and value inputs for a new secret as two sibling Field components. Each
        /// field's content comes from a separate delegate, so the field re-renders its own content
        /// when it is rebuilt.
        /// </summary>
        private void BuildNewClientSecretTypeAndValueFields(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Field>(263);
            // The numbers 265–277 are skipped here because BuildNewClientSecretTypeField and its
            // nested select items use them. New content added inside that method must fit in that
            // gap so numbers keep rising in code order.
            builder.AddAttribute(264, "ChildContent", new RenderFragment(BuildNewClientSecretTypeField));
            builder.CloseComponent();
            // Whitespace text between the two fields; it changes only the spacing in the output
            // markup, not layout or behaviour.
            builder.AddMarkupContent(278, "\r\n\r\n                                                        ");
            builder.OpenComponent<Field>(279);
            builder.AddAttribute(280, "ChildContent", new RenderFragment(BuildNewClientSecretValueField));
            builder.CloseComponent();
        }

        /// <summary>
        /// A label followed by a single-choice select bound to ClientSecret.Type.
        /// </summary>
        private void BuildNewClientSecretTypeField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(265);
            builder.AddAttribute(266, "ChildContent", new RenderFragment(BuildNewClientSecretTypeLabel));
            builder.CloseComponent();
            builder.AddMarkupContent(268, "\r\n                                                            ");
            builder.OpenComponent<Select<string>>(269);
            // Value, change callback and expression together form a two-way binding: the select
            // shows ClientSecret.Type, a new choice goes through SetNewClientSecretType, and the
            // expression identifies the bound member to Blazorise validation.
            builder.AddComponentParameter(270, "SelectedValue", ClientSecret.Type);
            // The callback is created with this component as receiver, so the page re-renders
            // after the handler has stored the value.
            builder.AddComponentParameter(271, "SelectedValueChanged", EventCallback.Factory.Create<string>(this, SetNewClientSecretType));
            builder.AddComponentParameter(272, "SelectedValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => ClientSecret.Type));
            // The options come from SelectSecretTypeItems; the selection is only shown as chosen
            // when ClientSecret.Type equals one of their Value strings.
            builder.AddAttribute(273, "ChildContent", new RenderFragment(BuildSecretTypeSelectItems));
            builder.CloseComponent();
        }

        private void BuildNewClientSecretTypeLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(267, (string)L["Type"]);
        }

        /// <summary>
        /// Stores the chosen type on the shared ClientSecret object that the type select and the
        /// value, description and expiration inputs all bind to.
        /// </summary>
        private void SetNewClientSecretType(string value)
        {
            ClientSecret.Type = value;
        }

        private void BuildSecretTypeSelectItems(RenderTreeBuilder builder)
        {
            // Every option reuses the sequence numbers 274–277, which Blazor allows for the same
            // code position in a loop. Without keys, options are matched to existing ones by their
            // order.
            foreach (var item in SelectSecretTypeItems)
            {
                // The option's value is item.Value, while its visible text is item.Name, so the
                // text shown and the value stored can differ.
                SelectItemRenderers.AddSelectItem<string>(builder, 274, 275, item.Value, 276, itemBuilder =>
                {
                    itemBuilder.AddContent(277, item.Name);
                });
            }
        }

        private void BuildNewClientSecretValueField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(281);
            builder.AddAttribute(282, "ChildContent", new RenderFragment(BuildNewClientSecretValueLabel));
            builder.CloseComponent();
            builder.AddMarkupContent(284, "\r\n                                                            ");
            // A free-text input bound to ClientSecret.Value using the same Text, TextChanged and
            // TextExpression triple as the other text inputs.
            builder.OpenComponent<TextEdit>(285);
            builder.AddComponentParameter(286, "Text", ClientSecret.Value);
            // Each edit overwrites ClientSecret.Value through SetNewClientSecretValue. A change
            // arrives according to the TextEdit's own update mode, not on every rendered keystroke
            // by this code.
            builder.AddComponentParameter(287, "TextChanged", EventCallback.Factory.Create<string>(this, SetNewClientSecretValue));
            builder.AddComponentParameter(288, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => ClientSecret.Value));
            builder.CloseComponent();
        }

        private void BuildNewClientSecretValueLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(283, (string)L["Value"]);
        }

        private void SetNewClientSecretValue(string value)
        {
            ClientSecret.Value = value;
        }

        /// <summary>
        /// The second row of the new-secret form: description and expiration, following the same
        /// Field-per-input pattern as the type and value row.
        /// </summary>
        private void BuildClientSecretDescriptionAndExpirationFields(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Field>(293);
            builder.AddAttribute(294, "ChildContent", new RenderFragment(BuildNewClientSecretDescriptionField));
            builder.CloseComponent();
            builder.AddMarkupContent(303, "\r\n                                                        ");
            builder.OpenComponent<Field>(304);
            builder.AddAttribute(305, "ChildContent", new RenderFragment(BuildNewClientSecretExpirationField));
            builder.CloseComponent();
        }

        private void BuildNewClientSecretDescriptionField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(295);
            builder.AddAttribute(296, "ChildContent", new RenderFragment(BuildNewClientSecretDescriptionLabel));
            builder.CloseComponent();
            builder.AddMarkupContent(298, "\r\n                                                            ");
            // The description input binds to ClientSecret.Description in the same way the value
            // input binds to ClientSecret.Value.
            builder.OpenComponent<TextEdit>(299);
            builder.AddComponentParameter(300, "Text", ClientSecret.Description);
            builder.AddComponentParameter(301, "TextChanged", EventCallback.Factory.Create<string>(this, SetNewClientSecretDescription));
            builder.AddComponentParameter(302, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => ClientSecret.Description));
            builder.CloseComponent();
        }

        private void BuildNewClientSecretDescriptionLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(297, (string)L["Description"]);
        }

        private void SetNewClientSecretDescription(string value)
        {
            ClientSecret.Description = value;
        }

        private void BuildNewClientSecretExpirationField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(306);
            builder.AddAttribute(307, "ChildContent", new RenderFragment(BuildNewClientSecretExpirationLabel));
            builder.CloseComponent();
            builder.AddMarkupContent(309, "\r\n                                                            ");
            // The date editor works with DateTime?, so the expiration can be left empty and stays
            // null; the callback and the expression must use the same nullable type.
            builder.OpenComponent<DateEdit<DateTime?>>(310);
            builder.AddComponentParameter(311, "Date", ClientSecret.Expiration);
            builder.AddComponentParameter(312, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, SetNewClientSecretExpiration));
            builder.AddComponentParameter(313, "DateExpression", (System.Linq.Expressions.Expression<Func<DateTime?>>)(() => ClientSecret.Expiration));
            builder.CloseComponent();
        }

        private void BuildNewClientSecretExpirationLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(308, (string)L["Expiration"]);
        }

        /// <summary>
        /// Receives null when the date is cleared, which leaves the new secret with no expiration.
        /// </summary>
        private void SetNewClientSecretExpiration(DateTime? value)
        {
            ClientSecret.Expiration = value;
        }

        /// <summary>
        /// Content of the add button: a plus icon followed by the localized "AddNew" text.
        /// </summary>
        private void BuildAddNewSecretButtonContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Icon>(321);
            builder.AddComponentParameter(322, "Class", "fa fa-plus");
            builder.CloseComponent();
            builder.AddMarkupContent(323, "\r\n                                                    ");
            builder.AddContent(324, (string)L["AddNew"]);
        }

        /// <summary>
        /// Header and body of the secrets table. The body lists ClientSecrets, not the single
        /// ClientSecret being edited in the form above.
        /// </summary>
        private void BuildNewClientSecretsTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TableHeader>(329);
            builder.AddAttribute(330, "ChildContent", new RenderFragment(BuildNewClientSecretsTableHeader));
            builder.CloseComponent();
            builder.AddMarkupContent(350, "\r\n                                                ");
            builder.OpenComponent<TableBody>(351);
            builder.AddAttribute(352, "ChildContent", new RenderFragment(BuildClientSecretsTableBody));
            builder.CloseComponent();
        }

        private void BuildNewClientSecretsTableHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TableRow>(331);
            builder.AddAttribute(332, "ChildContent", new RenderFragment(BuildClientSecretsTableHeaderRow));
            builder.CloseComponent();
        }

        /// <summary>
        /// Four labelled header cells in the same order as the body cells: type, value,
        /// description, expiration.
        /// </summary>
        private void BuildClientSecretsTableHeaderRow(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TableHeaderCell>(333);
            builder.AddAttribute(334, "ChildContent", new RenderFragment(BuildNewSecretTypeHeaderCell));
            builder.CloseComponent();
            builder.AddMarkupContent(336, "\r\n                                                        ");
            builder.OpenComponent<TableHeaderCell>(337);
            builder.AddAttribute(338, "ChildContent", new RenderFragment(BuildNewSecretValueHeaderCell));
            builder.CloseComponent();
            builder.AddMarkupContent(340, "\r\n                                                        ");
            builder.OpenComponent<TableHeaderCell>(341);
            builder.AddAttribute(342, "ChildContent", new RenderFragment(BuildNewSecretDescriptionHeaderCell));
            builder.CloseComponent();
            builder.AddMarkupContent(344, "\r\n                                                        ");
            builder.OpenComponent<TableHeaderCell>(345);
            builder.AddAttribute(346, "ChildContent", new RenderFragment(BuildNewSecretExpirationHeaderCell));
            builder.CloseComponent();
            builder.AddMarkupContent(348, "\r\n                                                        ");
            // An empty fifth header cell so the header has as many columns as each body row, whose
            // last cell holds the delete button.
            builder.OpenComponent<TableHeaderCell>(349);
            builder.CloseComponent();
        }

        private void BuildNewSecretTypeHeaderCell(RenderTreeBuilder builder)
        {
            builder.AddContent(335, (string)L["Type"]);
        }

        private void BuildNewSecretValueHeaderCell(RenderTreeBuilder builder)
        {
            builder.AddContent(339, (string)L["Value"]);
        }

        private void BuildNewSecretDescriptionHeaderCell(RenderTreeBuilder builder)
        {
            builder.AddContent(343, (string)L["Description"]);
        }

        private void BuildNewSecretExpirationHeaderCell(RenderTreeBuilder builder)
        {
            builder.AddContent(347, (string)L["Expiration"]);
        }

        /// <summary>
        /// Builds one table row per entry in ClientSecrets; with an empty collection the body has
        /// no rows and only the header shows.
        /// </summary>
        private void BuildClientSecretsTableBody(RenderTreeBuilder builder)
        {
            // The foreach variable is a new one on each pass, so each row's lambdas, including the
            // delete handler, capture that row's own secret.
            foreach (var clientSecret in ClientSecrets)
            {
                builder.OpenComponent<TableRow>(353);
                builder.AddAttribute(354, "ChildContent", new RenderFragment(rowBuilder =>
                {
                    rowBuilder.OpenComponent<TableRowCell>(355);
                    rowBuilder.AddAttribute(356, "ChildContent", new RenderFragment(cellBuilder =>
                    {
                        cellBuilder.AddContent(357, clientSecret.Type);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(358, "\r\n                                                            ");
                    rowBuilder.OpenComponent<TableRowCell>(359);
                    // Bootstrap's text-truncate with a 150px max-width keeps long secret values on
                    // one line and cuts them with an ellipsis instead of widening the table.
                    rowBuilder.AddComponentParameter(360, "Class", "text-truncate");
                    rowBuilder.AddComponentParameter(361, "Style", "max-width: 150px;");
                    rowBuilder.AddAttribute(362, "ChildContent", new RenderFragment(cellBuilder =>
                    {
                        cellBuilder.AddContent(363, clientSecret.Value);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(364, "\r\n                                                            ");
                    rowBuilder.OpenComponent<TableRowCell>(365);
                    rowBuilder.AddComponentParameter(366, "Class", "text-truncate");
                    rowBuilder.AddComponentParameter(367, "Style", "max-width: 150px;");
                    rowBuilder.AddAttribute(368, "ChildContent", new RenderFragment(cellBuilder =>
                    {
                        cellBuilder.AddContent(369, clientSecret.Description);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(370, "\r\n                                                            ");
                    rowBuilder.OpenComponent<TableRowCell>(371);
                    rowBuilder.AddAttribute(372, "ChildContent", new RenderFragment(cellBuilder =>
                    {
                        // The expiration is written as object content; a null value leaves the
                        // cell empty, and a set value is shown with DateTime's default text format
                        // for the current culture.
                        cellBuilder.AddContent(373, clientSecret.Expiration);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(374, "\r\n                                                            ");
                    rowBuilder.OpenComponent<TableRowCell>(375);
                    rowBuilder.AddAttribute(376, "ChildContent", new RenderFragment(cellBuilder =>
                    {
                        cellBuilder.OpenElement(377, "span");
                        cellBuilder.AddAttribute(378, "class", "btn btn-outline-danger float-end");
                        // A click passes the captured secret of this row to RemoveClientSecret, so
                        // only that row's entry is handled.
                        cellBuilder.AddAttribute<MouseEventArgs>(379, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveClientSecret(clientSecret)));
                        cellBuilder.OpenComponent<Icon>(380);
                        cellBuilder.AddComponentParameter(381, "Class", "fa fa-trash");
                        cellBuilder.CloseComponent();
                        cellBuilder.CloseElement();
                    }));
                    rowBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Replaces the list reference rather than copying the items, so later changes to the
        /// passed list are visible through AssignedIdentityResources.
        /// </summary>
        private void SetAssignedIdentityResources(List<AssignTabPanelItem> items)
        {
            AssignedIdentityResources = items;
        }

        /// <summary>
        /// Like SetAssignedIdentityResources, this keeps the caller's list instance as
        /// AllIdentityResources.
        /// </summary>
        private void SetAllIdentityResources(List<AssignTabPanelItem> items)
        {
            AllIdentityResources = items;
        }

        /// <summary>
        /// The API resources tab: a localized heading followed by one row that holds the assigned
        /// and available cards.
        /// </summary>
        private void BuildApiResourcesTab(RenderTreeBuilder builder)
        {
            builder.OpenElement(396, "h2");
            builder.AddContent(397, (string)L["ApiResources"]);
            builder.CloseElement();
            builder.AddMarkupContent(398, "\r\n                                    ");
            builder.OpenComponent<Row>(399);
            builder.AddAttribute(400, "ChildContent", new RenderFragment(BuildApiResourcesRow));
            builder.CloseComponent();
        }

        private void BuildApiResourcesRow(RenderTreeBuilder builder)
        {
            // The assigned card is the first column and the available card the second; both
            // columns get the same size value.
            builder.OpenComponent<Column>(401);
            builder.AddComponentParameter(402, "size", "_6");
            builder.AddAttribute(403, "ChildContent", new RenderFragment(BuildAssignedApiResourcesColumn));
            builder.CloseComponent();
            builder.AddMarkupContent(439, "\r\n                                        ");
            builder.OpenComponent<Column>(440);
            builder.AddComponentParameter(441, "size", "_6");
            builder.AddAttribute(442, "ChildContent", new RenderFragment(BuildAvailableApiResourcesColumn));
            builder.CloseComponent();
        }

        private void BuildAssignedApiResourcesColumn(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Card>(404);
            builder.AddAttribute(405, "ChildContent", new RenderFragment(BuildAssignedApiResourcesCard));
            builder.CloseComponent();
        }

        /// <summary>
        /// Card header with the "Assigned" title and a body with the custom-body class whose
        /// content lists the assigned resources.
        /// </summary>
        private void BuildAssignedApiResourcesCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardHeader>(406);
            builder.AddAttribute(407, "ChildContent", new RenderFragment(BuildAssignedApiResourcesHeader));
            builder.CloseComponent();
            builder.AddMarkupContent(409, "\r\n                                                ");
            builder.OpenComponent<CardBody>(410);
            builder.AddComponentParameter(411, "Class", "custom-body");
            builder.AddAttribute(412, "ChildContent", new RenderFragment(RenderAssignedApiResourceButtons));
            builder.CloseComponent();
        }

        private void BuildAssignedApiResourcesHeader(RenderTreeBuilder builder)
        {
            builder.AddContent(408, (string)L["Assigned"]);
        }

        /// <summary>
        /// Shows only resources that have at least one assigned scope. For each one it builds a
        /// split dropdown: the main button names the resource, and the menu holds a multi-select of
        /// all its scopes.
        /// </summary>
        private void RenderAssignedApiResourceButtons(RenderTreeBuilder builder)
        {
            foreach (var apiResource in AllApiResources)
            {
                // The lookup is by apiResource.Name, so every resource in AllApiResources needs an
                // entry in AssignedApiResourceScopes for this indexer. An entry with no scopes
                // skips the resource in this column.
                if (AssignedApiResourceScopes[apiResource.Name].Any())
                {
                    builder.OpenComponent<Dropdown>(413);
                    builder.AddAttribute(414, "ChildContent", new RenderFragment(dropdownBuilder =>
                    {
                        dropdownBuilder.OpenComponent<Button>(415);
                        dropdownBuilder.AddComponentParameter(416, "Class", "btn btn-block btn-primary btn-sm mb-2 mt-0 text-truncate text-start");
                        // The main button calls OnSelectedApiResourceScopesChangedAsync with this
                        // resource's name and null in place of a list of values.
                        dropdownBuilder.AddComponentParameter(417, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSelectedApiResourceScopesChangedAsync(apiResource.Name, null)));
                        dropdownBuilder.AddAttribute(418, "ChildContent", new RenderFragment(buttonBuilder =>
                        {
                            buttonBuilder.OpenComponent<Icon>(419);
                            buttonBuilder.AddComponentParameter(420, "Class", "fa-arrow-right");
                            buttonBuilder.CloseComponent();
                            buttonBuilder.AddContent(421, " ");
                            // Shows DisplayName, or falls back to Name when DisplayName is null or
                            // empty; for example, with DisplayName "" and Name "orders" the button
                            // reads "orders".
                            buttonBuilder.AddContent(422, apiResource.DisplayName.IsNullOrEmpty() ? apiResource.Name : apiResource.DisplayName);
                        }));
                        dropdownBuilder.CloseComponent();
                        dropdownBuilder.AddMarkupContent(423, "\r\n                                                                ");
                        dropdownBuilder.OpenComponent<DropdownToggle>(424);
                        dropdownBuilder.AddComponentParameter(425, "Class", "btn-primary btn-sm mb-2 mt-0");
                        // Split makes the toggle a separate arrow part beside the main button, so
                        // opening the scope menu and clicking the resource name are separate
                        // actions.
                        dropdownBuilder.AddComponentParameter(426, "Split", true);
                        dropdownBuilder.CloseComponent();
                        dropdownBuilder.AddMarkupContent(427, "\r\n                                                                ");
                        dropdownBuilder.OpenComponent<DropdownMenu>(428);
                        dropdownBuilder.AddAttribute(429, "ChildContent", new RenderFragment(menuBuilder =>
                        {
                            menuBuilder.OpenComponent<Select<string>>(430);
                            // The selected scopes are read from AssignedApiResourceScopes on each
                            // render, so the checked items follow that dictionary and not state
                            // kept inside the select.
                            menuBuilder.AddComponentParameter(431, "SelectedValues", AssignedApiResourceScopes[apiResource.Name]);
                            // A change sends the whole new selection together with the resource
                            // name, not a single added or removed scope.
                            menuBuilder.AddComponentParameter(432, "SelectedValuesChanged", EventCallback.Factory.Create<IReadOnlyList<string>>(this, (IReadOnlyList<string> values) => OnSelectedApiResourceScopesChangedAsync(apiResource.Name, values)));
                            menuBuilder.AddComponentParameter(433, "Multiple", true);
                            menuBuilder.AddAttribute(434, "ChildContent", new RenderFragment(selectBuilder =>
                            {
                                // All scopes of the resource are offered, both assigned and
                                // unassigned; deselecting one sends a list that no longer contains
                                // it.
                                foreach (var scope in apiResource.Scopes)
                                {
                                    SelectItemRenderers.AddSelectItem<string>(selectBuilder, 435, 436, scope.Scope, 437, itemBuilder =>
                                    {
                                        itemBuilder.AddContent(438, scope.Scope);
                                    });
                                }
                            }));
                            menuBuilder.CloseComponent();
                        }));
                        dropdownBuilder.CloseComponent();
                    }));
                    builder.CloseComponent();
                }
            }
        }

        /// <summary>
        /// The right-hand column: a card with the same header and custom-body layout as the
        /// assigned column.
        /// </summary>
        private void BuildAvailableApiResourcesColumn(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Card>(443);
            builder.AddAttribute(444, "ChildContent", new RenderFragment(BuildAvailableApiResourcesCard));
            builder.CloseComponent();
        }

        private void BuildAvailableApiResourcesCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardHeader>(445);
            builder.AddAttribute(446, "ChildContent", new RenderFragment(BuildAvailableApiResourcesHeader));
            builder.CloseComponent();
            builder.AddMarkupContent(448, "\r\n                                                ");
            builder.OpenComponent<CardBody>(449);
            builder.AddComponentParameter(450, "Class", "custom-body");
            // The card body content comes from RenderAvailableApiResourceButtons, which fills the
            // right-hand card the way RenderAssignedApiResourceButtons fills the left one.
            builder.AddAttribute(451, "ChildContent", new RenderFragment(RenderAvailableApiResourceButtons));
            builder.CloseComponent();
        }

        private void BuildAvailableApiResourcesHeader(RenderTreeBuilder builder)
        {
            builder.AddContent(447, (string)L["Available"]);
        }
    }
}
