/*
 * Holds named AParameter values in a dictionary. The copy constructors build a new dictionary with
 * each non-null value cloned and null values kept as null, and AddParameter overwrites an existing
 * key instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;

public class ParameterManager
{
    public Dictionary<string, AParameter> Parameters;

    public ParameterManager()
    {
        Parameters = new Dictionary<string, AParameter>();
    }

    public ParameterManager(Dictionary<string, AParameter> parameters)
    {
        Parameters = parameters.ToDictionary(x => x.Key, x => x.Value != null ? x.Value.Clone() : null);
    }

    public ParameterManager(ParameterManager other)
    {
        Parameters = other.Parameters.ToDictionary(x => x.Key, x => x.Value != null ? x.Value.Clone() : null);
    }

    public void AddParameter(string key, AParameter value)
    {
        Parameters[key] = value;
    }

    public ParameterManager Clone()
    {
        return new ParameterManager(this);
    }
}
