using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Reads and writes the platform's JSON files. Values typed object (AParameter.Content) are read back
/// as JObject/JArray for structured values and as string, bool, long or double otherwise.
/// </summary>
public class CommunicationManager
{
    /// <summary>
    /// Indented files and a log line for each file written.
    /// </summary>
    public bool DebugMode;
    public CommunicationSettings InputSettings;
    public CommunicationSettings OutputSettings;

    /// <summary>
    /// Strings stay strings (no date parsing), and a null in the file keeps the empty part that
    /// the constructors make.
    /// </summary>
    private static readonly JsonSerializerSettings ReadSettings = new JsonSerializerSettings
    {
        DateParseHandling = DateParseHandling.None,
        NullValueHandling = NullValueHandling.Ignore
    };

    /// <summary>
    /// A manager with empty input and output settings.
    /// </summary>
    public static CommunicationManager CreateInstance()
    {
        return new CommunicationManager
        {
            InputSettings = new CommunicationSettings(),
            OutputSettings = new CommunicationSettings()
        };
    }

    public static CommunicationSettings ReadDataFromFile(string path)
    {
        return ImportClass(path, typeof(CommunicationSettings), false) as CommunicationSettings;
    }

    /// <summary>
    /// Reads the JSON file at path as an object of the given type; debugMode logs the file read.
    /// </summary>
    public static object ImportClass(string path, Type type, bool debugMode)
    {
        string json = File.ReadAllText(path);
        if (debugMode)
        {
            Debug.Log($"Read {path}: {json}");
        }
        return JsonConvert.DeserializeObject(json, type, ReadSettings);
    }

    /// <summary>
    /// Takes the given settings as the input settings.
    /// </summary>
    public void DeserializeInputSettings(CommunicationSettings settings)
    {
        InputSettings = settings;
    }

    public void SerializeInputSettings(string path)
    {
        _Write(path, InputSettings);
    }

    public void SerializeOutputSettings(string path)
    {
        _Write(path, OutputSettings);
    }

    private void _Write(string path, CommunicationSettings settings)
    {
        File.WriteAllText(path, JsonConvert.SerializeObject(settings, DebugMode ? Formatting.Indented : Formatting.None));
        if (DebugMode)
        {
            Debug.Log($"Wrote {path}");
        }
    }
}
