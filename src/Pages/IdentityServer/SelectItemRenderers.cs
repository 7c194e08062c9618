/*
 * Emits Blazorise Select and SelectItem components into a render tree by hand, for render code
 * that builds the tree directly rather than through Razor markup. The caller passes every sequence
 * number, so these must be distinct and stay the same on every render for Blazor's diffing to
 * match frames.
 */
using System;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelectRendering;

/// <summary>
/// The select helpers that the client page's render code calls: a select bound to one value, and
/// its items.
/// </summary>
public static class SelectItemRenderers
{
    public static void AddSelectItem<TValue>(RenderTreeBuilder builder, int sequence, int valueSequence, TValue value, int childContentSequence, RenderFragment childContent)
    {
        // Every OpenComponent here is paired with the CloseComponent below; leaving one open would
        // corrupt the render tree.
        builder.OpenComponent<SelectItem<TValue>>(sequence);
        builder.AddComponentParameter(valueSequence, "Value", value);
        builder.AddAttribute(childContentSequence, "ChildContent", childContent);
        builder.CloseComponent();
    }

    public static void AddSelect<TValue>(RenderTreeBuilder builder, int sequence,
        int valueSequence, TValue selectedValue,
        int changedSequence, EventCallback<TValue> selectedValueChanged,
        int expressionSequence, Expression<Func<TValue>> selectedValueExpression,
        int childContentSequence, RenderFragment childContent)
    {
        builder.OpenComponent<Select<TValue>>(sequence);
        // SelectedValue, SelectedValueChanged and SelectedValueExpression together give the same
        // two-way binding as @bind-SelectedValue; the expression lets validation locate the bound
        // field.
        builder.AddComponentParameter(valueSequence, "SelectedValue", selectedValue);
        builder.AddComponentParameter(changedSequence, "SelectedValueChanged", selectedValueChanged);
        builder.AddComponentParameter(expressionSequence, "SelectedValueExpression", selectedValueExpression);
        builder.AddAttribute(childContentSequence, "ChildContent", childContent);
        builder.CloseComponent();
    }
}
