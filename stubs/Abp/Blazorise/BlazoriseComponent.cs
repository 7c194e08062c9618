// Stand-in for the Blazorise component base: the class, child content and the unmatched
// attributes (size, id, responsive-sm, onclick) that every component takes.
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Blazorise;

public abstract class BlazoriseComponent : ComponentBase
{
    [Parameter]
    public string Class { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> Attributes { get; set; }

    protected string ClassNames(string baseClass) => string.IsNullOrEmpty(Class) ? baseClass : baseClass + " " + Class;
}

/// <summary>A component that renders one HTML element with its classes, attributes and child content.</summary>
public abstract class ElementComponent : BlazoriseComponent
{
    protected abstract string Tag { get; }

    protected virtual string BaseClass => null;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, Tag);
        builder.AddAttribute(1, "class", ClassNames(BaseClass));
        builder.AddMultipleAttributes(2, Attributes);
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}
