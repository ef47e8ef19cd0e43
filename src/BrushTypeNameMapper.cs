/*
 * Maps each BrushType value to the text of its Description attribute and back. Both tables and an
 * ordered name list are built once at construction.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

public class BrushTypeNameMapper : SingletonDependency<BrushTypeNameMapper>
{
    private readonly Dictionary<string, BrushType> _nameToType = new Dictionary<string, BrushType>();
    private readonly Dictionary<BrushType, string> _typeToName = new Dictionary<BrushType, string>();
    private readonly List<string> _names = new List<string>();

    public BrushTypeNameMapper()
    {
        foreach (BrushType value in System.Enum.GetValues(typeof(BrushType)))
        {
            string name = GetDescription(value);
            // If two members share a description, the name points to the later one, while the name
            // list holds both.
            _nameToType[name] = value;
            _typeToName[value] = name;
            _names.Add(name);
        }
    }

    private string GetDescription(BrushType value)
    {
        System.Type type = typeof(BrushType);
        var memInfo = type.GetMember(value.ToString());
        // Every BrushType member needs a Description attribute, or indexing attributes[0] throws.
        var attributes = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
        return ((DescriptionAttribute)attributes[0]).Description;
    }

    public List<string> GetNames()
    {
        // Returns a new list, so callers can change it without touching the mapper.
        return _names.ToList();
    }

    public string TypeToName(BrushType type)
    {
        return _typeToName[type];
    }

    public BrushType NameToType(string name)
    {
        return _nameToType[name];
    }
}
