// Stand-in for Easy Save 2 (ES2): a small working file store. Each file is a JSON file of that name
// under UnityEngine.Application.persistentDataPath; a list saved reads back as a list or an array.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

public static class ES2
{
    // Named literals keep NaN and infinities (a double that has run past its range) saveable.
    static readonly JsonSerializerOptions options = new JsonSerializerOptions {
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
    };

    public static void Save<T>(T data, string file)
    {
        string path = PathOf(file);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonSerializer.Serialize(data, options));
    }

    public static bool Exists(string file)
    {
        return File.Exists(PathOf(file));
    }

    public static T Load<T>(string file)
    {
        return JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(file)), options);
    }

    public static List<T> LoadList<T>(string file)
    {
        return Load<List<T>>(file);
    }

    public static T[] LoadArray<T>(string file)
    {
        return Load<T[]>(file);
    }

    static string PathOf(string file)
    {
        return Path.Combine(UnityEngine.Application.persistentDataPath, file);
    }
}
