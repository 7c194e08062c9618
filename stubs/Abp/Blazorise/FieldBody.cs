// Stand-in for Blazorise's FieldBody: the input part of a horizontal field, in its column width.
using Microsoft.AspNetCore.Components;

namespace Blazorise;

public class FieldBody : ElementComponent
{
    [Parameter]
    public ColumnSize ColumnSize { get; set; }

    protected override string Tag => "div";

    protected override string BaseClass => ColumnSize?.ClassName;
}
