// Stand-in for the Unity engine's assets and storage (UnityEngine): Resources read from the
// Resources folder, asset bundles as zip files, WWW over files and HTTP, PlayerPrefs kept in a
// file, text, textures, audio clips and an audio source with no sound device.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool isPlaying;

        /// <summary>
        /// The last clip played once over the clip.
        /// </summary>
        public AudioClip oneShot;

        public void Play() { isPlaying = clip != null; }

        public void PlayOneShot(AudioClip clip) { oneShot = clip; }
    }

    static class Asset
    {
        /// <summary>
        /// An asset from a file: .txt a TextAsset, .png a Texture, .ogg an AudioClip, .prefab a
        /// GameObject template; named by the file name without its extension.
        /// </summary>
        internal static Object Make(string fileName, Func<byte[]> read)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            switch (Path.GetExtension(fileName))
            {
                case ".txt": return new TextAsset { name = name, text = Encoding.UTF8.GetString(read()) };
                case ".png": return new Texture { name = name };
                case ".ogg": return new AudioClip { name = name };
                case ".prefab": return new GameObject(name, false);
                default: return null;
            }
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The Resources folder; the Player sets it.
        /// </summary>
        public static string root;

        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(root, Path.GetDirectoryName(path));
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                T asset = Asset.Make(file, () => File.ReadAllBytes(file)) as T;
                if (asset != null)
                    return asset;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string dir = Path.Combine(root, path);
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    T asset = Asset.Make(file, () => File.ReadAllBytes(file)) as T;
                    if (asset != null)
                        list.Add(asset);
                }
            }
            return list.ToArray();
        }

        public static void UnloadUnusedAssets() { }
    }

    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        internal AssetBundle(byte[] zip)
        {
            using (ZipArchive archive = new ZipArchive(new MemoryStream(zip)))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    MemoryStream data = new MemoryStream();
                    using (Stream s = entry.Open())
                        s.CopyTo(data);
                    files[entry.Name] = data.ToArray();
                }
            }
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            foreach (KeyValuePair<string, byte[]> file in files)
            {
                if (Path.GetFileNameWithoutExtension(file.Key) != name)
                    continue;
                T asset = Asset.Make(file.Key, () => file.Value) as T;
                if (asset != null)
                    return asset;
            }
            return null;
        }

        public Object[] LoadAllAssets()
        {
            return LoadAllAssets<Object>();
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (KeyValuePair<string, byte[]> file in files)
            {
                T asset = Asset.Make(file.Key, () => file.Value) as T;
                if (asset != null)
                    list.Add(asset);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Frees the bundle: nothing more can be loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            files.Clear();
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    /// <summary>
    /// A download, done by the time it is yielded: file URLs and paths are read from disk, http goes
    /// through HttpClient (a form is posted); error is set on failure.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public readonly string error;
        public readonly byte[] bytes = new byte[0];
        AssetBundle bundle;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    HttpResponseMessage response = form == null
                        ? client.GetAsync(url).GetAwaiter().GetResult()
                        : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                else
                {
                    string path = url;
                    if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                        path = "/" + url.Substring(5).TrimStart('/');
                    bytes = File.ReadAllBytes(path);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && error == null)
                    bundle = new AssetBundle(bytes);
                return bundle;
            }
        }

        public void Dispose() { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                                values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
                lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
    }
}
