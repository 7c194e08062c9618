// Stand-in for the Blazorise DataGrid columns: each registers with its grid and shows a field of
// the row, or its DisplayTemplate.
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;

namespace Blazorise.DataGrid;

public class DataGridColumn<TItem> : ComponentBase
{
    [CascadingParameter]
    public DataGrid<TItem> ParentDataGrid { get; set; }

    [Parameter]
    public string Field { get; set; }

    [Parameter]
    public string Caption { get; set; }

    [Parameter]
    public bool Sortable { get; set; } = true;

    [Parameter]
    public RenderFragment<TItem> DisplayTemplate { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> Attributes { get; set; }

    public SortDirection SortDirection { get; set; }

    protected override void OnInitialized() => ParentDataGrid?.AddColumn(this);

    /// <summary>
    /// Only a top-level property name resolves here; a dotted path or unknown name gives null,
    /// while Blazorise columns also follow nested fields such as A.B.
    /// </summary>
    public object GetValue(TItem item) => Field == null ? null : typeof(TItem).GetProperty(Field)?.GetValue(item);
}

public class DataGridColumnInfo
{
    public DataGridColumnInfo(string field, SortDirection sortDirection)
    {
        Field = field;
        SortDirection = sortDirection;
    }

    public string Field { get; }

    public SortDirection SortDirection { get; }
}

public class DataGridReadDataEventArgs<TItem>
{
    public DataGridReadDataEventArgs(int page, int pageSize, IEnumerable<DataGridColumnInfo> columns)
    {
        Page = page;
        PageSize = pageSize;
        Columns = columns;
    }

    public int Page { get; }

    public int PageSize { get; }

    public IEnumerable<DataGridColumnInfo> Columns { get; }
}
