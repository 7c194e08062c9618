// Stand-in for Blazorise's CardTitle: the card's heading.
namespace Blazorise;

public class CardTitle : ElementComponent
{
    protected override string Tag => "h5";

    protected override string BaseClass => "card-title";
}
