// Stand-in for Blazorise's Badge: a label in its color.
using Microsoft.AspNetCore.Components;

namespace Blazorise;

public class Badge : ElementComponent
{
    [Parameter]
    public Color Color { get; set; }

    protected override string Tag => "span";

    protected override string BaseClass => "badge bg-" + Color.ToString().ToLowerInvariant();
}
