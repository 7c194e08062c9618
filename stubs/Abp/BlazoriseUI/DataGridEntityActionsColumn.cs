// Stand-in for the framework's grid column that holds a row's entity actions.
using Blazorise.DataGrid;

namespace Volo.Abp.BlazoriseUI.Components;

public class DataGridEntityActionsColumn<TItem> : DataGridColumn<TItem>
{
    public DataGridEntityActionsColumn()
    {
        Sortable = false;
    }
}
