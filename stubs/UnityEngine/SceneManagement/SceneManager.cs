// Stand-in for UnityEngine.SceneManagement: the build list (scenes built in code by the game's
// src/Scenes builders), loading as Unity does: deferred to the next frame, all but
// DontDestroyOnLoad objects destroyed, Awake/OnEnable for the new objects, then sceneLoaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        /// <summary>
        /// The scene struct only copies its handle, so a copy kept after a Single load removes the
        /// scene still reports loaded and valid here, whereas Unity returns false for a scene that
        /// has been unloaded.
        /// </summary>
        public bool isLoaded => handle != 0;
        public bool IsValid() => handle != 0;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        static (string name, Action build)[] buildList = new (string, Action)[0];
        static readonly Dictionary<int, Scene> scenes = new Dictionary<int, Scene>();
        static readonly List<(int index, LoadSceneMode mode, AsyncOperation op)> pending = new List<(int, LoadSceneMode, AsyncOperation)>();
        static int nextHandle = 1;
        internal static int activeHandle;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        /// <summary>Stand-in-only: the host registers the game's build list (index = build index).</summary>
        public static void SetBuildList(params (string name, Action build)[] list) => buildList = list;

        public static Scene GetActiveScene() => SceneOf(activeHandle);
        internal static Scene SceneOf(int handle) =>
            handle == Engine.DontDestroyScene ? new Scene { handle = handle, name = "DontDestroyOnLoad", buildIndex = -1 }
            : scenes.TryGetValue(handle, out Scene s) ? s : default;

        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(sceneBuildIndex, mode);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            int index = Array.FindIndex(buildList, s => s.name == sceneName);
            if (index < 0)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            return LoadSceneAsync(index, mode);
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildList.Length)
            {
                Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation { progress = 0.9f };
            pending.Add((sceneBuildIndex, mode, op));
            return op;
        }

        internal static void ProcessPending()
        {
            foreach (var p in pending.ToList())
            {
                // A load held back by allowSceneActivation being false is only skipped, so loads
                // queued after it still run. In Unity such a load holds up the async operations
                // queued behind it.
                if (!p.op.allowSceneActivation) continue;
                pending.Remove(p);
                Load(p.index, p.mode);
                p.op.Complete();
            }
        }

        static void Load(int index, LoadSceneMode mode)
        {
            Scene old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Engine.Live())
                    if (go.transform.parent == null && go.sceneHandle != Engine.DontDestroyScene) Engine.DestroyNow(go);
                foreach (int h in scenes.Keys.ToList()) scenes.Remove(h);
            }
            var scene = new Scene { handle = nextHandle++, name = buildList[index].name, buildIndex = index };
            scenes[scene.handle] = scene;
            int first = Engine.all.Count;
            Engine.building = true;
            Engine.buildingScene = scene.handle;
            try { Engine.Guard(buildList[index].build); }
            finally { Engine.building = false; }
            if (mode == LoadSceneMode.Single) activeHandle = scene.handle;
            Engine.AwakenAll(Engine.all.Skip(first));
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, scene);
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void ResetScenes()
        {
            scenes.Clear(); pending.Clear(); activeHandle = 0;
        }
    }
}
