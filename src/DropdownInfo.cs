using System.Collections.Generic;

/// <summary>
/// State of a dropdown: the selected index and the texts of all its options.
/// </summary>
public class DropdownInfo
{
    public int IndexSelected;
    public List<string> Options;

    /// <summary>
    /// Also used by JSON reading, which matches the parameters to the fields by name.
    /// </summary>
    public DropdownInfo(int indexSelected, List<string> options)
    {
        IndexSelected = indexSelected;
        Options = options;
    }

    /// <summary>
    /// Copy with its own option list; a null list gives an empty one.
    /// </summary>
    public DropdownInfo Clone()
    {
        return new DropdownInfo(IndexSelected, Options != null ? Options.Clone() : new List<string>());
    }
}
