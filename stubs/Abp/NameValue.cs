// Stand-in for the framework's NameValue: a name shown and the value it stands for.
namespace Volo.Abp;

public class NameValue
{
    public NameValue(string name, string value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; set; }

    public string Value { get; set; }
}
