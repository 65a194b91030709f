using Newtonsoft.Json.Linq;

/// <summary>
/// One parameter exchanged with the platform: localized names, a value and how the platform shows it.
/// </summary>
public class AParameter
{
    /// <summary>
    /// Names by language; the "French" one is the key of the parameter.
    /// </summary>
    public DictionaryStringString Name;
    /// <summary>
    /// Value: string, bool, number, DropdownInfo or SliderInfo when written; after JSON reading,
    /// structured values are JObject/JArray and numbers are long or double.
    /// </summary>
    public object Content;
    public bool Visibility;
    public string ParamType;
    public string Suffix;
    public string Prefix;
    public bool IsDirector;

    /// <summary>
    /// Stores the arguments as given. Also used by JSON reading, which matches the parameters to the
    /// fields by name.
    /// </summary>
    public AParameter(DictionaryStringString name, object content, bool visibility, string paramType, string suffix, string prefix, bool isDirector)
    {
        Name = name;
        Content = content;
        Visibility = visibility;
        ParamType = paramType;
        Suffix = suffix;
        Prefix = prefix;
        IsDirector = isDirector;
    }

    /// <summary>
    /// Deep copy: own names dictionary and own structured content; null names and strings become
    /// empty ones, null content stays null. Other contents (strings, numbers, bools) are immutable.
    /// </summary>
    public AParameter Clone()
    {
        DictionaryStringString names = new DictionaryStringString();
        if (Name != null)
        {
            foreach (var pair in Name)
            {
                names.Add(pair.Key, pair.Value);
            }
        }
        object content = Content;
        if (Content is DropdownInfo dropdownInfo)
        {
            content = dropdownInfo.Clone();
        }
        else if (Content is SliderInfo sliderInfo)
        {
            content = sliderInfo.Clone();
        }
        else if (Content is JToken token)
        {
            content = token.DeepClone();
        }
        return new AParameter(names, content, Visibility, ParamType ?? "", Suffix ?? "", Prefix ?? "", IsDirector);
    }
}
