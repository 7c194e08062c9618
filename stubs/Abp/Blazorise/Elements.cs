// Stand-ins for the Blazorise layout, form, modal and table components that src/ renders, each as
// its plain Bootstrap-style HTML element.
using Microsoft.AspNetCore.Components;

namespace Blazorise;

public class Row : ElementComponent
{
    protected override string Tag => "div";

    protected override string BaseClass => "row";
}

public class Column : ElementComponent
{
    [Parameter]
    public ColumnSize ColumnSize { get; set; }

    protected override string Tag => "div";

    protected override string BaseClass => ColumnSize?.ClassName ?? "col";
}

public class Card : ElementComponent
{
    protected override string Tag => "div";

    protected override string BaseClass => "card";
}

public class CardHeader : ElementComponent
{
    protected override string Tag => "div";

    protected override string BaseClass => "card-header";
}

public class CardBody : ElementComponent
{
    protected override string Tag => "div";

    protected override string BaseClass => "card-body";
}

public class Field : ElementComponent
{
    protected override string Tag => "div";

    protected override string BaseClass => "mb-3";
}

public class Fields : ElementComponent
{
    [Parameter]
    public bool Horizontal { get; set; }

    protected override string Tag => "div";

    protected override string BaseClass => "row";
}

public class FieldLabel : ElementComponent
{
    protected override string Tag => "label";

    protected override string BaseClass => "form-label";
}

public class Addons : ElementComponent
{
    protected override string Tag => "div";

    protected override string BaseClass => "input-group";
}

public class Addon : ElementComponent
{
    [Parameter]
    public AddonType AddonType { get; set; }

    protected override string Tag => "div";

    protected override string BaseClass => AddonType == AddonType.Body ? "flex-grow-1" : "input-group-" + AddonType.ToString().ToLowerInvariant();
}

public class Feedback : ElementComponent
{
    protected override string Tag => "div";

    protected override string BaseClass => "invalid-feedback";
}

public class ModalHeader : ElementComponent
{
    protected override string Tag => "div";

    protected override string BaseClass => "modal-header";
}

public class ModalTitle : ElementComponent
{
    protected override string Tag => "h5";

    protected override string BaseClass => "modal-title";
}

public class ModalBody : ElementComponent
{
    protected override string Tag => "div";

    protected override string BaseClass => "modal-body";
}

public class ModalFooter : ElementComponent
{
    protected override string Tag => "div";

    protected override string BaseClass => "modal-footer";
}

public class ModalBackdrop : ElementComponent
{
    protected override string Tag => "div";

    protected override string BaseClass => "modal-backdrop show";
}

public class Table : ElementComponent
{
    protected override string Tag => "table";

    protected override string BaseClass => "table";
}

public class TableHeader : ElementComponent
{
    protected override string Tag => "thead";
}

public class TableBody : ElementComponent
{
    protected override string Tag => "tbody";
}

public class TableRow : ElementComponent
{
    protected override string Tag => "tr";
}

public class TableHeaderCell : ElementComponent
{
    protected override string Tag => "th";
}

public class TableRowCell : ElementComponent
{
    protected override string Tag => "td";
}
