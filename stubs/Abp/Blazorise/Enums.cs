// Stand-in for the Blazorise enums and sizes that src/ passes.
namespace Blazorise;

public enum ButtonType
{
    Button,
    Submit
}

public enum TabsMode
{
    Default,
    LazyLoad,
    LazyReload
}

/// <summary>
/// Holds only some of Blazorise's colors; Warning, Dark and others are absent here.
/// </summary>
public enum Color
{
    Default,
    Primary,
    Secondary,
    Success,
    Danger,
    Info,
    Light
}

public enum Size
{
    Default,
    Small,
    Large
}

public enum ModalSize
{
    Default,
    Large,
    ExtraLarge
}

public enum AddonType
{
    Body,
    Start,
    End
}

public enum IconName
{
    Add,
    Save,
    Search
}

public enum SortDirection
{
    Default,
    Ascending,
    Descending
}

/// <summary>A column width, such as ColumnSize.IsAuto.OnDesktop.</summary>
public class ColumnSize
{
    private ColumnSize(string className)
    {
        ClassName = className;
    }

    public string ClassName { get; }

    public static ColumnSize IsAuto => new("col-auto");

    public static ColumnSize IsThreeQuarter => new("col-9");

    /// <summary>
    /// OnDesktop gives the col-lg- form, so IsAuto.OnDesktop is col-lg-auto; unlike Blazorise, a
    /// ColumnSize here holds only one size and cannot chain more.
    /// </summary>
    public ColumnSize OnDesktop => new(ClassName.Replace("col-", "col-lg-"));
}
