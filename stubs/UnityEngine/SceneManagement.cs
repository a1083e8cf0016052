// A plain stand-in for the Unity engine (not the engine): scenes. Scenes are not files: the host registers a
// builder (an Action that makes the scene's GameObjects in code) under a name and a build index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal int _handle;
        internal Scene(int handle) { _handle = handle; }
        public int handle => _handle;
        public string name => SceneManager.Info(this)?.Name;
        public string path => SceneManager.Info(this)?.Name;
        public int buildIndex => SceneManager.Info(this)?.BuildIndex ?? -1;
        public bool isLoaded => SceneManager.Info(this)?.Loaded ?? false;
        public bool IsValid() => _handle != 0 && SceneManager.Info(this) != null;
        public GameObject[] GetRootGameObjects() { var self = this; return Object.FindObjectsOfTypeAll().Where(g => g.transform.parent == null && g._scene == self).ToArray(); }
        public static bool operator ==(Scene a, Scene b) => a._handle == b._handle;
        public static bool operator !=(Scene a, Scene b) => a._handle != b._handle;
        public bool Equals(Scene o) => _handle == o._handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => _handle;
    }

    public static class SceneManager
    {
        internal sealed class SceneInfo { public int Handle; public string Name; public int BuildIndex; public bool Loaded; }
        sealed class Registration { public string Name; public int BuildIndex; public Action Build; }

        static readonly List<SceneInfo> s_scenes = new List<SceneInfo>();
        static readonly List<Registration> s_registry = new List<Registration>();
        static int s_nextHandle = 1;
        static SceneInfo s_active;
        static SceneInfo s_building;
        static SceneInfo s_ddol;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        /// <summary>Stand-in only: a scene the game can load by name or build index; build makes its objects.</summary>
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            s_registry.RemoveAll(r => r.Name == name);
            s_registry.Add(new Registration { Name = name, BuildIndex = buildIndex, Build = build });
        }

        public static int sceneCount => s_scenes.Count(s => s.Loaded);

        internal static SceneInfo Info(Scene s) => s_scenes.FirstOrDefault(x => x.Handle == s._handle) ?? (s_ddol != null && s_ddol.Handle == s._handle ? s_ddol : null);
        static Scene ToScene(SceneInfo i) => i == null ? default : new Scene(i.Handle);

        internal static Scene DontDestroyScene => ToScene(s_ddol ??= new SceneInfo { Handle = s_nextHandle++, Name = "DontDestroyOnLoad", BuildIndex = -1, Loaded = true });

        // Objects made outside any scene load go to the active scene; one is made if there is none.
        internal static Scene ActiveSceneForNewObjects
        {
            get
            {
                if (s_building != null) return ToScene(s_building);
                if (s_active == null) { s_active = new SceneInfo { Handle = s_nextHandle++, Name = "Main", BuildIndex = 0, Loaded = true }; s_scenes.Add(s_active); }
                return ToScene(s_active);
            }
        }

        internal static void ResetScenes() { s_scenes.Clear(); s_active = null; s_building = null; s_ddol = null; }

        public static Scene GetActiveScene() => ActiveSceneForNewObjects;
        public static Scene GetSceneByName(string name) => ToScene(s_scenes.FirstOrDefault(s => s.Loaded && s.Name == name));
        public static Scene GetSceneAt(int index) => ToScene(s_scenes.Where(s => s.Loaded).ElementAt(index));

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Load(s_registry.FirstOrDefault(r => r.Name == sceneName), sceneName, mode);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Load(s_registry.FirstOrDefault(r => r.BuildIndex == sceneBuildIndex), "#" + sceneBuildIndex, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadAsync(s_registry.FirstOrDefault(r => r.Name == sceneName), sceneName, mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => LoadAsync(s_registry.FirstOrDefault(r => r.BuildIndex == sceneBuildIndex), "#" + sceneBuildIndex, mode);

        // A scene nothing registered logs an error and gives null, as Unity does for a scene not in the build.
        static AsyncOperation LoadAsync(Registration reg, string what, LoadSceneMode mode)
        {
            if (reg == null) { Debug.LogError($"Scene '{what}' couldn't be loaded because it has not been added to the build settings (stand-in: SceneManager.RegisterScene)."); return null; }
            var op = new AsyncOperation { _holdsForActivation = true };
            op.Begin(() => Load(reg, what, mode));
            return op;
        }

        static void Load(Registration reg, string what, LoadSceneMode mode)
        {
            if (reg == null) { Debug.LogError($"Scene '{what}' couldn't be loaded because it has not been added to the build settings."); return; }
            if (mode == LoadSceneMode.Single)
                foreach (var s in s_scenes.Where(s => s.Loaded).ToArray()) Unload(s);
            var info = new SceneInfo { Handle = s_nextHandle++, Name = reg.Name, BuildIndex = reg.BuildIndex, Loaded = true };
            s_scenes.Add(info);
            var prev = s_building;
            s_building = info;
            try { reg.Build?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_building = prev; }
            if (mode == LoadSceneMode.Single || s_active == null) { var old = ToScene(s_active); s_active = info; activeSceneChanged?.Invoke(old, ToScene(info)); }
            EngineLoop.LevelLoadTime = Time.time;
            sceneLoaded?.Invoke(ToScene(info), mode);
        }

        static void Unload(SceneInfo s)
        {
            var scene = ToScene(s);
            foreach (var go in scene.GetRootGameObjects()) EngineLoop.DestroyNow(go);
            s.Loaded = false;
            s_scenes.Remove(s);
            if (s_active == s) s_active = null;
            sceneUnloaded?.Invoke(scene);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadAsync(s_scenes.FirstOrDefault(s => s.Loaded && s.Name == sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadAsync(s_scenes.FirstOrDefault(s => s.Loaded && s.BuildIndex == sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadAsync(Info(scene));
        static AsyncOperation UnloadAsync(SceneInfo s)
        {
            if (s == null || !s.Loaded) return null;
            var op = new AsyncOperation();
            op.Begin(() =>
            {
                Unload(s);
                if (s_active == null) s_active = s_scenes.FirstOrDefault(x => x.Loaded);
            });
            return op;
        }
    }
}
