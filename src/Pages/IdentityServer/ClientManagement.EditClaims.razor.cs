/*
 * Hand-written render-tree code for parts of the client edit form. It binds check boxes to flags
 * on the shared EditingEntity. It also builds a claims section: a Type/Value pair typed into the
 * draft EditingClientModelView.Claim is added through AddEditingClientClaim and listed in a table,
 * with a remove button on each row. Every Build method takes a RenderTreeBuilder, so it fits the
 * RenderFragment delegate shape and can be passed as another component's ChildContent, which is
 * how the label builders are used. Two-way binding comes from three attributes: a value, a Changed
 * callback that writes into the editing state, and an Expression naming the same property.
 */
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;
using System.Linq;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;
using Volo.Abp.IdentityServer.Localization;
using Microsoft.AspNetCore.Components.Forms;
using Volo.Abp.PermissionManagement.Blazor.Components;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class ClientManagement
    {
        /// <summary>
        /// Shaped like a CheckedChanged handler. It copies the new state into EditingEntity and
        /// does nothing else, so the flag changes only on the in-memory entity being edited.
        /// </summary>
        private void SetRequireClientSecret(bool isChecked)
        {
            EditingEntity.RequireClientSecret = isChecked;
        }
        
        /// <summary>
        /// Emits only the localized text at sequence 0. Rendered as a check box's ChildContent, the
        /// text becomes the box's label.
        /// </summary>
        private void BuildRequireClientSecretLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(0, L["RequireClientSecret"]);
        }
        
        /// <summary>
        /// Builds a bound check box as a single component. The sequence numbers 0 to 4 are
        /// literals, so Blazor's diff can match these frames from one render to the next.
        /// </summary>
        private void BuildAllowAccessTokensViaBrowserCheck(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Check<bool>>(0);
            // nameof ties the attribute names to the Check component's parameter names at compile
            // time, so renaming a parameter breaks the build instead of silently dropping the
            // binding.
            builder.AddAttribute(1, nameof(Check<bool>.Checked), EditingEntity.AllowAccessTokensViaBrowser);
            // Without this callback, clicking would flip the box on screen while the entity keeps
            // its old value, and the next render would flip it back.
            builder.AddAttribute(2, nameof(Check<bool>.CheckedChanged), EventCallback.Factory.Create<bool>(this, isChecked => { EditingEntity.AllowAccessTokensViaBrowser = isChecked; }));
            // The expression names the bound property so that field-level validation and the form
            // machinery can identify which model member this input edits.
            builder.AddAttribute(3, nameof(Check<bool>.CheckedExpression), (System.Linq.Expressions.Expression<System.Func<bool>>)(() => EditingEntity.AllowAccessTokensViaBrowser));
            // The method group converts to RenderFragment because its signature already takes a
            // RenderTreeBuilder and returns nothing.
            builder.AddAttribute(4, nameof(Check<bool>.ChildContent), (RenderFragment)BuildAllowAccessTokensViaBrowserLabel);
            builder.CloseComponent();
        }
        
        private void BuildAllowAccessTokensViaBrowserLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(0, L["AllowAccessTokensViaBrowser"]);
        }
        
        /// <summary>
        /// Renders, in order: a heading, a row of Type and Value inputs with an Add button, the
        /// AlwaysSendClientClaims check box and, only when claims exist, a table of them. Sequence
        /// numbers keep rising through the nested fragments, so each literal is unique within this
        /// method.
        /// </summary>
        private void BuildClaimsSection(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h3");
            builder.AddContent(1, L["Claims"]);
            builder.CloseElement();
            // These whitespace-only markup frames keep the spacing that the markup had between
            // elements, which can affect inline layout.
            builder.AddMarkupContent(2, "\r\n                                        ");
            builder.OpenElement(3, "div");
            // The clearfix class lets this div enclose the float-end Add button below, so the
            // content after it does not wrap beside the button.
            builder.AddAttribute(4, "class", "pt-3 pb-5 clearfix");
            builder.OpenComponent<Row>(5);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenComponent<Column>(7);
                __builder2.AddAttribute(8, "size", "_6");
                __builder2.AddAttribute(9, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    __builder3.OpenComponent<Field>(10);
                    __builder3.AddAttribute(11, "ChildContent", (RenderFragment)(__builder4 =>
                    {
                        __builder4.OpenComponent<FieldLabel>(12);
                        __builder4.AddAttribute(13, "ChildContent", (RenderFragment)(__builder5 =>
                        {
                            __builder5.AddContent(14, L["Type"]);
                        }));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(15, "\r\n                                                        ");
                        __builder4.OpenComponent<TextEdit>(16);
                        // Text typed here goes straight into the draft claim held by
                        // EditingClientModelView. Nothing is added to the list until the Add
                        // button runs AddEditingClientClaim.
                        __builder4.AddAttribute(17, "Text", EditingClientModelView.Claim.Type);
                        __builder4.AddAttribute(18, "TextChanged", EventCallback.Factory.Create<string>(this, __value => EditingClientModelView.Claim.Type = __value));
                        __builder4.AddAttribute(19, "TextExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => EditingClientModelView.Claim.Type));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(20, "\r\n                                                ");
                __builder2.OpenComponent<Column>(21);
                __builder2.AddAttribute(22, "size", "_6");
                __builder2.AddAttribute(23, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    // Only the Value input sits inside a Validation wrapper. The Type input above
                    // has none, so only Value can show a validation message here.
                    __builder3.OpenComponent<Validation>(24);
                    // MessageLocalizer.Localize is handed over as a delegate. It receives a
                    // message and its arguments and returns the text to display.
                    __builder3.AddAttribute(25, "MessageLocalizer", new System.Func<string, IEnumerable<string>, string>(MessageLocalizer.Localize));
                    __builder3.AddAttribute(26, "ChildContent", (RenderFragment)(__builder4 =>
                    {
                        __builder4.OpenComponent<Field>(27);
                        __builder4.AddAttribute(28, "ChildContent", (RenderFragment)(__builder5 =>
                        {
                            __builder5.OpenComponent<FieldLabel>(29);
                            __builder5.AddAttribute(30, "ChildContent", (RenderFragment)(__builder6 =>
                            {
                                __builder6.AddContent(31, L["Value"]);
                            }));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(32, "\r\n                                                            ");
                            __builder5.OpenComponent<TextEdit>(33);
                            __builder5.AddAttribute(34, "Text", EditingClientModelView.Claim.Value);
                            __builder5.AddAttribute(35, "TextChanged", EventCallback.Factory.Create<string>(this, __value => EditingClientModelView.Claim.Value = __value));
                            __builder5.AddAttribute(36, "TextExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => EditingClientModelView.Claim.Value));
                            // The Feedback slot holds a ValidationError, which displays the
                            // message when the surrounding Validation reports the Value field as
                            // invalid.
                            __builder5.AddAttribute(37, "Feedback", (RenderFragment)(__builder6 =>
                            {
                                __builder6.OpenComponent<ValidationError>(38);
                                __builder6.CloseComponent();
                            }));
                            __builder5.CloseComponent();
                        }));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(39, "\r\n                                            ");
            builder.OpenComponent<Button>(40);
            builder.AddAttribute(41, "Color", Color.Primary);
            builder.AddAttribute(42, "Size", Size.Small);
            builder.AddAttribute(43, "Class", "float-end");
            // The click passes MouseEventArgs to AddEditingClientClaim. That method decides what
            // happens to the draft Claim, and this code does not clear the inputs itself.
            builder.AddAttribute(44, "Clicked", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, AddEditingClientClaim));
            builder.AddAttribute(45, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenComponent<Icon>(46);
                __builder2.AddAttribute(47, "Class", "fa fa-plus");
                __builder2.CloseComponent();
                __builder2.AddContent(48, " ");
                __builder2.AddContent(49, L["AddNew"]);
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(50, "\r\n                                        ");
            builder.OpenComponent<Field>(51);
            builder.AddAttribute(52, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenComponent<Check<bool>>(53);
                // This binds AlwaysSendClientClaims the same way as the check box above, except
                // that the attribute names are plain strings, so a renamed parameter would not be
                // caught at compile time.
                __builder2.AddAttribute(54, "Checked", EditingEntity.AlwaysSendClientClaims);
                __builder2.AddAttribute(55, "CheckedChanged", EventCallback.Factory.Create<bool>(this, isChecked => { EditingEntity.AlwaysSendClientClaims = isChecked; }));
                __builder2.AddAttribute(56, "CheckedExpression", (System.Linq.Expressions.Expression<System.Func<bool>>)(() => EditingEntity.AlwaysSendClientClaims));
                __builder2.AddAttribute(57, "ChildContent", (RenderFragment)BuildAlwaysSendClientClaimsLabel);
                __builder2.CloseComponent();
            }));
            builder.CloseComponent();
            
            // With an empty list the whole table is skipped, header included. Claims must not be
            // null, because Any throws ArgumentNullException on null.
            if (EditingClientModelView.Claims.Any())
            {
                builder.OpenComponent<Table>(58);
                builder.AddAttribute(59, "responsive-sm", "true");
                builder.AddAttribute(60, nameof(Table.ChildContent), (RenderFragment)(__builder2 =>
                {
                    __builder2.OpenComponent<TableHeader>(61);
                    __builder2.AddAttribute(62, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.OpenComponent<TableRow>(63);
                        __builder3.AddAttribute(64, "ChildContent", (RenderFragment)(__builder4 =>
                        {
                            __builder4.OpenComponent<TableHeaderCell>(65);
                            __builder4.AddAttribute(66, "ChildContent", (RenderFragment)(__builder5 =>
                            {
                                __builder5.AddContent(67, L["Type"]);
                            }));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(68, "\r\n                                                        ");
                            __builder4.OpenComponent<TableHeaderCell>(69);
                            __builder4.AddAttribute(70, "ChildContent", (RenderFragment)(__builder5 =>
                            {
                                __builder5.AddContent(71, L["Value"]);
                            }));
                            __builder4.CloseComponent();
                            __builder4.AddMarkupContent(72, "\r\n                                                        ");
                            // This third header cell is left empty so that the header lines up
                            // with the column of remove buttons.
                            __builder4.OpenComponent<TableHeaderCell>(73);
                            __builder4.CloseComponent();
                        }));
                        __builder3.CloseComponent();
                    }));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(74, "\r\n                                                ");
                    __builder2.OpenComponent<TableBody>(75);
                    __builder2.AddAttribute(76, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        // Each row reuses sequence numbers 77 to 93 and sets no key, so Blazor
                        // matches rows by position. For example, removing the first of two claims
                        // updates the first row in place with the second claim's values and drops
                        // the last row.
                        foreach (var claim in EditingClientModelView.Claims)
                        {
                            __builder3.OpenComponent<TableRow>(77);
                            __builder3.AddAttribute(78, "ChildContent", (RenderFragment)(__builder4 =>
                            {
                                __builder4.OpenComponent<TableRowCell>(79);
                                __builder4.AddAttribute(80, "ChildContent", (RenderFragment)(__builder5 =>
                                {
                                    __builder5.AddContent(81, claim.Type);
                                }));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(82, "\r\n                                                            ");
                                __builder4.OpenComponent<TableRowCell>(83);
                                __builder4.AddAttribute(84, "ChildContent", (RenderFragment)(__builder5 =>
                                {
                                    __builder5.AddContent(85, claim.Value);
                                }));
                                __builder4.CloseComponent();
                                __builder4.AddMarkupContent(86, "\r\n                                                            ");
                                __builder4.OpenComponent<TableRowCell>(87);
                                __builder4.AddAttribute(88, "ChildContent", (RenderFragment)(__builder5 =>
                                {
                                    __builder5.OpenElement(89, "span");
                                    __builder5.AddAttribute(90, "class", "btn btn-danger btn-sm float-end");
                                    // The loop variable is a fresh variable on each iteration, so
                                    // this lambda captures its own row's claim. With claims A and
                                    // B, the second row's button calls
                                    // RemoveEditingClientClaim(B). The lambda ignores the
                                    // MouseEventArgs.
                                    __builder5.AddAttribute(91, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => RemoveEditingClientClaim(claim)));
                                    // The trash icon is rendered inside a span styled as a button
                                    // rather than a Button component, so the click comes through
                                    // the span's plain onclick attribute.
                                    __builder5.OpenComponent<Icon>(92);
                                    __builder5.AddAttribute(93, "Class", "fa fa-trash");
                                    __builder5.CloseComponent();
                                    __builder5.CloseElement();
                                }));
                                __builder4.CloseComponent();
                            }));
                            __builder3.CloseComponent();
                        }
                    }));
                    __builder2.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }
        
        /// <summary>
        /// Supplies the localized label for the AlwaysSendClientClaims check box, which passes this
        /// method as its ChildContent.
        /// </summary>
        private void BuildAlwaysSendClientClaimsLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(0, L["AlwaysSendClientClaims"]);
        }
    }
}
