// Stand-in for the framework's NameValue: a shown name and the value that it stands for.
namespace Volo.Abp;

public class NameValue
{
    public NameValue(string name, string value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; }

    public string Value { get; }
}
