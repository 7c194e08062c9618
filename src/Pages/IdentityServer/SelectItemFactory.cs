using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelectItemComponents;

/// <summary>Adds a select's option: a SelectItem of the value's type with its content.</summary>
public static class SelectItemFactory
{
    public static void AddSelectItemCompact<TValue>(RenderTreeBuilder builder, int seq, int valueSeq, TValue value, int contentSeq, RenderFragment content)
    {
        builder.OpenComponent<SelectItem<TValue>>(seq);
        builder.AddComponentParameter(valueSeq, "Value", value);
        builder.AddAttribute(contentSeq, "ChildContent", content);
        builder.CloseComponent();
    }
}
