// Stand-in for the Blazorise enums that src/ passes.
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
