// Stand-in for Unity's UnityEngine.Resources, TextAsset, PlayerPrefs, JsonUtility and the script attributes
// (engine not available here). Resources reads files under Engine.ResourcesPath: .txt/.json -> TextAsset,
// .wav -> AudioClip, .prefab -> an inactive template GameObject built from lines
// "Path/To/Child: Component, Component, tag=Player" (empty path = the root; "active=false" leaves that object
// inactive; "position=X Y Z" sets its local position). PlayerPrefs live in memory and in PlayerPrefs.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] exts = { ".prefab", ".txt", ".json", ".wav" };

        internal static void Reset() => cache.Clear();

        internal static IEnumerable<Object> Loaded() => cache.Values.Where(o => !o.destroyed).ToArray();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string[] parts = Parts(path);
            string dir = Folder(parts.Take(Math.Max(0, parts.Length - 1)));
            if (dir == null || parts.Length == 0)
                return null;
            string stem = parts[parts.Length - 1];
            return Directory.GetFiles(dir)
                .Where(f => exts.Contains(Path.GetExtension(f).ToLowerInvariant())
                    && string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => Path.GetFileNameWithoutExtension(f) == stem ? 0 : 1).ThenBy(f => f, StringComparer.Ordinal)
                .Select(f => Match(LoadFile(f), systemTypeInstance))
                .FirstOrDefault(o => o != null);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        // Every asset of the type in the folder and its subfolders (or the one file the path names).
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Folder(Parts(path));
            if (dir == null)
            {
                Object single = Load(path, systemTypeInstance);
                return single != null ? new[] { single } : new Object[0];
            }
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => exts.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Match(LoadFile(f), systemTypeInstance))
                .Where(o => o != null).ToArray();
        }

        // Objects in scenes, active or not, plus loaded assets (prefab templates and their parts included).
        public static Object[] FindObjectsOfTypeAll(Type type) => Life.Objects(type, true).ToArray();

        static string[] Parts(string path) => (path ?? "").Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);

        // The folder for these path parts, matching names without regard to case when needed.
        static string Folder(IEnumerable<string> parts)
        {
            string dir = Engine.ResourcesPath;
            if (!Directory.Exists(dir))
                return null;
            foreach (string part in parts)
            {
                string exact = Path.Combine(dir, part);
                dir = Directory.Exists(exact) ? exact : Directory.GetDirectories(dir)
                    .FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null)
                    return null;
            }
            return dir;
        }

        static Object Match(Object asset, Type type)
        {
            if (asset == null || type.IsInstanceOfType(asset))
                return asset;
            return asset is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        static Object LoadFile(string file)
        {
            if (cache.TryGetValue(file, out Object cached) && !cached.destroyed)
                return cached;
            string stem = Path.GetFileNameWithoutExtension(file);
            Object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab":
                    asset = BuildTemplate(file, stem);
                    break;
                case ".wav":
                    asset = AudioClip.LoadWav(file);
                    break;
                default:
                    asset = new TextAsset(File.ReadAllText(file));
                    break;
            }
            if (asset != null)
            {
                asset.name = stem;
                cache[file] = asset;
            }
            return asset;
        }

        static GameObject BuildTemplate(string file, string stem)
        {
            Life.assetDepth++;
            try
            {
                var root = new GameObject(stem);
                foreach (string raw in File.ReadAllLines(file))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("//"))
                        continue;
                    int colon = line.IndexOf(':');
                    GameObject go = root;
                    foreach (string part in (colon < 0 ? line : line.Substring(0, colon)).Split('/', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    {
                        Transform t = go.transform.Find(part);
                        if (t == null)
                        {
                            t = new GameObject(part).transform;
                            t.SetParent(go.transform, false);
                        }
                        go = t.gameObject;
                    }
                    string rest = colon < 0 ? "" : line.Substring(colon + 1);
                    foreach (string token in rest.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    {
                        if (token.StartsWith("tag="))
                            go.tag = token.Substring(4).Trim();
                        else if (token.StartsWith("active="))
                            go.m_Active = token.Substring(7).Trim() != "false";
                        else if (token.StartsWith("position="))
                        {
                            float[] v = token.Substring(9).Split(' ', StringSplitOptions.RemoveEmptyEntries)
                                .Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                            go.transform.localPosition = new Vector3(v[0], v[1], v[2]);
                        }
                        else
                        {
                            Type type = Life.FindComponentType(token);
                            if (type == null)
                                Debug.LogError("Unknown component '" + token + "' in " + file);
                            else
                                go.AddComponent(type);
                        }
                    }
                }
                return root;
            }
            finally
            {
                Life.assetDepth--;
            }
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text ?? "";

        public string text { get; }

        public override string ToString() => text;
    }

    /// <summary>
    /// Only int and string values are kept here, while Unity's PlayerPrefs also stores floats
    /// (GetFloat, SetFloat) and can remove a single key with DeleteKey.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        // Memory is read from the file at first use (again after Engine.Reset).
        static Dictionary<string, object> P
        {
            get
            {
                if (prefs != null)
                    return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    var raw = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
                    foreach (KeyValuePair<string, string[]> kv in raw)
                    {
                        string v = kv.Value[1];
                        prefs[kv.Key] = kv.Value[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                }
                return prefs;
            }
        }

        internal static void Reset() => prefs = null;

        public static void Save()
        {
            var raw = P.ToDictionary(kv => kv.Key, kv => kv.Value is int i ? new[] { "i", i.ToString(CultureInfo.InvariantCulture) }
                : new[] { "s", (string)kv.Value });
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(raw));
        }

        public static int GetInt(string key, int defaultValue = 0) => P.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") => P.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => P[key] = value;

        public static void SetString(string key, string value) => P[key] = value ?? "";

        public static bool HasKey(string key) => P.ContainsKey(key);

        public static void DeleteAll() => P.Clear();
    }

    // Public fields (and public properties) of the type, through System.Text.Json.
    public static class JsonUtility
    {
        /// <summary>
        /// Unity's JsonUtility reads public fields and private fields marked [SerializeField], but
        /// never properties. Here System.Text.Json sees only public members, so private
        /// [SerializeField] fields are not read from the JSON.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip
        };

        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, options);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;

        /// <summary>
        /// Unity also offers constructors that take two or three required types. This stub takes
        /// one type per attribute, so a class needing several must repeat the attribute, which
        /// AllowMultiple permits.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            types = new[] { requiredComponent };
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>
        /// The item name is dropped and no menu is built. In Unity, this attribute adds the method
        /// to the component's context menu in the Inspector.
        /// </summary>
        public ContextMenu(string itemName)
        {
        }
    }

    /// <summary>
    /// Only BeforeSceneLoad is declared here, with the value Unity gives it. Unity's enum also has
    /// AfterSceneLoad (0) and other load points.
    /// </summary>
    public enum RuntimeInitializeLoadType
    {
        BeforeSceneLoad = 1
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) => this.loadType = loadType;

        public RuntimeInitializeLoadType loadType { get; }
    }
}
