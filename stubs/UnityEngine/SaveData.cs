// Stand-in for the SaveData utility: values kept by key in SaveData.json in Runtime.SaveFolder,
// written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class SaveData
{
    static Dictionary<string, JsonElement> values;
    static string FilePath { get { return Path.Combine(Runtime.SaveFolder, "SaveData.json"); } }

    static Dictionary<string, JsonElement> Values
    {
        get { return values ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>(); }
    }

    internal static void Forget() { values = null; }

    static void Set<T>(string key, T value)
    {
        Values[key] = JsonSerializer.SerializeToElement(value);
        Directory.CreateDirectory(Runtime.SaveFolder);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    static T Get<T>(string key, T defaultValue)
    {
        return Values.TryGetValue(key, out JsonElement value) ? value.Deserialize<T>() : defaultValue;
    }

    public static void SetFloat(string key, float value) { Set(key, value); }
    public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
    public static void SetList<T>(string key, List<T> value) { Set(key, value); }
    public static List<T> GetList<T>(string key, List<T> defaultValue) { return Get(key, defaultValue); }
}
