// A plain stand-in for the Unity engine (not the engine): Debug, Application, PlayerPrefs (kept in a file),
// Resources (a folder on disk plus prefabs the host registers), TextAsset, AsyncOperation and its requests,
// AssetBundle (a folder on disk) and the legacy WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>Stand-in only: raised for every message logged (message, stack trace or null, type).</summary>
        public static event Action<string, string, LogType> Logged;

        static void Write(LogType type, object message, Object context, string stack = null)
        {
            var text = message?.ToString() ?? "Null";
            if (type == LogType.Log) Console.Out.WriteLine(text);
            else Console.Error.WriteLine((type == LogType.Warning ? "Warning: " : type == LogType.Log ? "" : "Error: ") + text);
            Logged?.Invoke(text, stack, type);
        }
        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void Log(object message, Object context) => Write(LogType.Log, message, context);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception, context, exception?.StackTrace);
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static bool isPlaying { get; set; } = true;
    }

    // ---- PlayerPrefs ----
    public class PlayerPrefsException : Exception { public PlayerPrefsException(string m) : base(m) { } }

    public static class PlayerPrefs
    {
        static string s_path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> s_values;

        /// <summary>Stand-in only: the file the values are kept in (read at first use, written on every change).</summary>
        public static string FilePath
        {
            get => s_path;
            set { s_path = value; s_values = null; }
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, JsonElement>();
                try
                {
                    if (File.Exists(s_path))
                        s_values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(s_path)) ?? s_values;
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + s_path + ": " + e.Message); }
                return s_values;
            }
        }

        static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); Save(); }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(s_path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(s_path, JsonSerializer.Serialize(Values));
        }
    }

    // ---- Assets ----
    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        /// <summary>Stand-in only: a text asset made from a file's bytes.</summary>
        public TextAsset(byte[] bytes) { _bytes = bytes ?? Array.Empty<byte>(); }
        public byte[] bytes => _bytes;
        public string text
        {
            get
            {
                var b = _bytes;
                var start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, start, b.Length - start);
            }
        }
        public override string ToString() => text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    // Loads assets from files: a path without extension finds "path.*"; a prefab or other object the host
    // registered under a path is returned as is. Text-like files load as TextAsset.
    internal static class AssetFiles
    {
        internal static Object LoadFile(string file, Type type)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset;
            if (type == typeof(Texture2D) || type == typeof(Sprite) || ext == ".png" || ext == ".jpg")
            {
                var tex = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
                tex.LoadImage(File.ReadAllBytes(file));
                asset = type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            else if (type == typeof(AudioClip) || ext == ".wav" || ext == ".ogg" || ext == ".mp3")
                asset = AudioClip.FromFile(file);
            else
                asset = new TextAsset(File.ReadAllBytes(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            return type == null || type.IsInstanceOfType(asset) ? asset : null;
        }

        internal static string FindFile(string root, string path)
        {
            var full = Path.Combine(root, path.Replace('\\', '/'));
            var dir = Path.GetDirectoryName(full);
            if (dir == null || !Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            if (File.Exists(full) && !string.IsNullOrEmpty(Path.GetExtension(full)) && !full.EndsWith(".meta")) return full;
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => !f.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Stand-in only: the folder that plays Assets/Resources (default: "Resources" beside the running assembly).</summary>
        public static string RootPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Stand-in only: makes Load(path) return this object, the way Unity finds a prefab in a Resources folder.</summary>
        public static void Register(string path, Object asset) => s_registered[Normalize(path)] = asset;
        /// <summary>Stand-in only: forgets registrations and cached file loads.</summary>
        public static void ClearRegistered() { s_registered.Clear(); s_loaded.Clear(); }

        static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = Normalize(path);
            if (s_registered.TryGetValue(key, out var reg))
                return reg != null && (systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(reg)) ? reg : null;
            if (s_loaded.TryGetValue(key, out var cached) && cached != null && (systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(cached))) return cached;
            var file = AssetFiles.FindFile(RootPath, key);
            if (file == null) return null;
            var asset = AssetFiles.LoadFile(file, systemTypeInstance);
            if (asset != null) s_loaded[key] = asset;
            return asset;
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest();
            r.Begin(() => r._asset = Load(path, type));
            return r;
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var key = Normalize(path);
            var result = new List<Object>();
            foreach (var kv in s_registered)
                if ((key.Length == 0 || kv.Key.Equals(key, StringComparison.OrdinalIgnoreCase) || kv.Key.StartsWith(key + "/", StringComparison.OrdinalIgnoreCase))
                    && kv.Value != null && systemTypeInstance.IsInstanceOfType(kv.Value)) result.Add(kv.Value);
            var dir = Path.Combine(RootPath, key);
            if (Directory.Exists(dir))
            {
                foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal))
                {
                    var a = AssetFiles.LoadFile(f, systemTypeInstance);
                    if (a != null) result.Add(a);
                }
            }
            else
            {
                var file = AssetFiles.FindFile(RootPath, key);
                if (file != null) { var a = AssetFiles.LoadFile(file, systemTypeInstance); if (a != null) result.Add(a); }
            }
            return result.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Begin(() => s_loaded.Clear());
            return op;
        }
    }

    // ---- async operations: they finish at the start of the next frame (allowSceneActivation=false holds them at 0.9) ----
    public class AsyncOperation : YieldInstruction
    {
        Action _work;
        bool _isDone;
        Action<AsyncOperation> _completed;
        public bool isDone => _isDone;
        public float progress { get; private set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        internal bool _holdsForActivation;

        public event Action<AsyncOperation> completed
        {
            add { if (_isDone) value(this); else _completed += value; }
            remove => _completed -= value;
        }

        internal void Begin(Action work)
        {
            _work = work;
            EngineLoop.RegisterOperation(this);
        }

        internal bool TryFinish()
        {
            if (_holdsForActivation && !allowSceneActivation) { progress = 0.9f; return false; }
            try { _work?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            progress = 1f;
            _isDone = true;
            var c = _completed; _completed = null;
            try { c?.Invoke(this); } catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object _asset;
        public Object asset => _asset;
    }

    public class AssetBundleRequest : ResourceRequest
    {
        internal Object[] _all;
        public Object[] allAssets => _all;
    }


    // An asset bundle is a folder on disk; asset names are the files' paths relative to it, lower case with '/'.
    public class AssetBundle : Object
    {
        string _root;
        static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            var b = new AssetBundle { _root = Path.GetFullPath(path), name = Path.GetFileName(path.TrimEnd('/', '\\')) };
            s_loaded.Add(b);
            return b;
        }

        public string[] GetAllAssetNames() =>
            Directory.GetFiles(_root, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
                .Select(f => Path.GetRelativePath(_root, f).Replace('\\', '/').ToLowerInvariant()).OrderBy(f => f, StringComparer.Ordinal).ToArray();

        string FindAsset(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var n = name.Replace('\\', '/').ToLowerInvariant();
            var names = GetAllAssetNames();
            var hit = names.FirstOrDefault(x => x == n) ?? names.FirstOrDefault(x => Path.ChangeExtension(x, null) == n)
                ?? names.FirstOrDefault(x => Path.GetFileNameWithoutExtension(x) == Path.GetFileName(n));
            if (hit == null) return null;
            return Directory.GetFiles(_root, "*", SearchOption.AllDirectories).FirstOrDefault(f => Path.GetRelativePath(_root, f).Replace('\\', '/').ToLowerInvariant() == hit);
        }

        public Object LoadAsset(string name, Type type)
        {
            var f = FindAsset(name);
            return f == null ? null : AssetFiles.LoadFile(f, type);
        }
        public Object[] LoadAssetWithSubAssets(string name, Type type) { var a = LoadAsset(name, type); return a == null ? Array.Empty<Object>() : new[] { a }; }
        public Object[] LoadAllAssets(Type type) => GetAllAssetNames().Select(n => LoadAsset(n, type)).Where(a => a != null).ToArray();

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var r = new AssetBundleRequest();
            r.Begin(() => { r._asset = LoadAsset(name, type); r._all = r._asset == null ? Array.Empty<Object>() : new[] { r._asset }; });
            return r;
        }
        public AssetBundleRequest LoadAssetAsync<T>(string name) => LoadAssetAsync(name, typeof(T));
        public AssetBundleRequest LoadAssetWithSubAssetsAsync(string name, Type type) => LoadAssetAsync(name, type);
        public AssetBundleRequest LoadAssetWithSubAssetsAsync<T>(string name) => LoadAssetAsync(name, typeof(T));

        public void Unload(bool unloadAllLoadedObjects) { s_loaded.Remove(this); EngineLoop.DestroyNow(this); }
    }

    // The legacy WWW: file:// URLs (and plain paths) are read from disk; other URLs end with an error (no network here).
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly AsyncOperation _op = new AsyncOperation();
        public string url { get; }
        public byte[] bytes { get; private set; } = Array.Empty<byte>();
        public string text => Encoding.UTF8.GetString(bytes);
        public string error { get; private set; }
        public bool isDone => _op.isDone;
        public float progress => _op.progress;
        public AssetBundle assetBundle { get; private set; }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public override bool keepWaiting => !isDone;

        public WWW(string url)
        {
            this.url = url;
            _op.Begin(() =>
            {
                var path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
                if (Directory.Exists(path)) assetBundle = AssetBundle.LoadFromFile(path);
                else if (File.Exists(path)) bytes = File.ReadAllBytes(path);
                else error = "Cannot resolve destination host or file: " + url;
            });
        }
        public void Dispose() { }
    }
}
