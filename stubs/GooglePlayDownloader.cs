// Stand-in for the Google Play OBB Downloader plugin: finds or puts the Android expansion files
// (main.1.obb, patch.1.obb) in the folder persistentDataPath + "/obb".
using System.IO;

public static class GooglePlayDownloader
{
    const string mainFile = "main.1.obb";
    const string patchFile = "patch.1.obb";

    // The expansion folder, or null when there is no external storage (no persistentDataPath).
    public static string GetExpansionFilePath()
    {
        string root = UnityEngine.Application.persistentDataPath;
        if (string.IsNullOrEmpty(root)) {
            return null;
        }
        return root + "/obb";
    }

    public static string GetMainOBBPath(string path)
    {
        return ExistingFile(path, mainFile);
    }

    public static string GetPatchOBBPath(string path)
    {
        return ExistingFile(path, patchFile);
    }

    // Stands in for the download: writes both files with a few placeholder bytes.
    public static void FetchOBB()
    {
        string path = GetExpansionFilePath();
        if (path == null) {
            return;
        }
        Directory.CreateDirectory(path);
        byte[] placeholder = { (byte)'O', (byte)'B', (byte)'B', 0 };
        File.WriteAllBytes(Path.Combine(path, mainFile), placeholder);
        File.WriteAllBytes(Path.Combine(path, patchFile), placeholder);
    }

    static string ExistingFile(string path, string name)
    {
        if (string.IsNullOrEmpty(path)) {
            return null;
        }
        string file = Path.Combine(path, name);
        return File.Exists(file) ? file : null;
    }
}
