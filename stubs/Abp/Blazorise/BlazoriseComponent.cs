// Stand-in for the Blazorise component base: the class, child content and the unmatched
// attributes (size, id, responsive-sm, onclick) that every component takes.
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;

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
