// Stand-in for the framework's grid column whose caption is a localized text.
using Blazorise.DataGrid;

namespace Volo.Abp.BlazoriseUI.Components;

public class DataGridLocalizedColumn<TItem> : DataGridColumn<TItem>
{
}
