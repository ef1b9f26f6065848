// Stand-in for Easy Save 3 (ES3): keys and values kept in a real JSON file, by default
// SaveFile.es3 in the working folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class ES3
{
    public static string FilePath = "SaveFile.es3";

    static Dictionary<string, JsonElement> Read() => File.Exists(FilePath)
        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
        : new Dictionary<string, JsonElement>();

    public static T Load<T>(string key, T defaultValue) => Read().TryGetValue(key, out JsonElement value) ? value.Deserialize<T>() : defaultValue;

    public static void Save<T>(string key, T value)
    {
        Dictionary<string, JsonElement> all = Read();
        all[key] = JsonSerializer.SerializeToElement(value);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
    }
}
