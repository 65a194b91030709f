/// <summary>
/// Non-generic string dictionary (names by language), serializable by the engine. JSON writes it as
/// an object of its pairs, such as {"French": "Durée"}.
/// </summary>
[System.Serializable]
public class DictionaryStringString : SerializableDictionary<string, string>
{
}
