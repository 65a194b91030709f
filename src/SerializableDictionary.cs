using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rajout des fonctionnalités à un dictionnaire pour pouvoir le serializer (Ce fonctionnement est à utiliser obligatoirement)
/// </summary>
/// <typeparam name="TKey">Type de la clé du dictionnaire</typeparam>
/// <typeparam name="TValue">Type de la valeur du dictionnaire</typeparam>
[System.Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [SerializeField]
    private List<TKey> keys = new List<TKey>();

    [SerializeField]
    private List<TValue> values = new List<TValue>();

    /// <summary>
    /// Unity cannot serialize a Dictionary, so the pairs are flattened into two parallel lists just
    /// before saving; clearing first keeps stale entries from earlier saves out.
    /// </summary>
    public void OnBeforeSerialize()
    {
        keys.Clear();
        values.Clear();
        foreach (KeyValuePair<TKey, TValue> pair in this)
        {
            keys.Add(pair.Key);
            values.Add(pair.Value);
        }
    }

    public void OnAfterDeserialize()
    {
        // Rebuilds the dictionary from the parallel lists; a count mismatch means one of the types
        // did not serialize, and a duplicate key makes Add throw.
        this.Clear();

        if (keys.Count != values.Count)
            throw new System.Exception(string.Format("there are {0} keys and {1} values after deserialization. Make sure that both key and value types are serializable.", keys.Count, values.Count));

        for (int i = 0; i < keys.Count; i++)
            this.Add(keys[i], values[i]);
    }
}
