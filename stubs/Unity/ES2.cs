// Stand-in for the Easy Save 2 plug-in (ES2): values saved to and loaded from files, as text.
using System.IO;

public static class ES2
{
    public static bool Exists(string path)
    {
        return File.Exists(path);
    }

    /// <summary>
    /// Writes the value, making the folders that are missing.
    /// </summary>
    public static void Save<T>(T data, string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        File.WriteAllText(path, data.ToString());
    }

    public static T Load<T>(string path)
    {
        return (T)(object)File.ReadAllText(path);
    }
}
