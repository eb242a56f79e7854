// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement, UnityEngine.Events):
// a scene is a registered name with code that builds its objects; a UnityEvent calls its listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent<T0>
    {
        private UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call) { listeners += call; }
        public void Invoke(T0 arg0) { listeners?.Invoke(arg0); }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;

        public string name => data?.name;
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> inBuild = new Dictionary<string, Action>();
        private static readonly List<(Action finish, AsyncOperation operation)> pending = new List<(Action, AsyncOperation)>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Puts a scene into the build: its name and the code that builds its objects.</summary>
        public static void AddToBuild(string sceneName, Action build) => inBuild[sceneName] = build;

        internal static void Reset()
        {
            inBuild.Clear();
            pending.Clear();
            sceneLoaded = null;
        }

        /// <summary>Replaces every loaded scene at once.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (SceneData scene in Engine.scenes.Where(s => s != Engine.dontDestroyOnLoad).ToArray()) Unload(scene);
            // The load happens at once, whereas Unity finishes LoadScene on the next frame. An
            // unknown name makes the dictionary lookup in Load throw KeyNotFoundException after
            // the old scenes are gone, where Unity logs an error.
            Load(sceneName, LoadSceneMode.Single);
        }

        /// <summary>Done after a frame; an unknown name logs an error and returns null, as Unity does.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!inBuild.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var operation = new AsyncOperation();
            // The mode argument is ignored: the scene always loads additively, whereas Unity's
            // Single mode would unload the other scenes.
            pending.Add((() => Load(sceneName, LoadSceneMode.Additive), operation));
            return operation;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        /// <summary>The scene's objects are destroyed when the next frame starts.</summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.data == null || !Engine.scenes.Contains(scene.data)) return null;
            var operation = new AsyncOperation();
            pending.Add((() => Unload(scene.data), operation));
            return operation;
        }

        public static Scene GetActiveScene() => new Scene { data = Engine.activeScene };

        public static Scene GetSceneByName(string name) =>
            new Scene { data = Engine.scenes.FirstOrDefault(s => s.name == name && s != Engine.dontDestroyOnLoad) };

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data == null || !scene.data.loaded) throw new ArgumentException("SceneManager.SetActiveScene failed; invalid scene");
            Engine.activeScene = scene.data;
            return true;
        }

        /// <summary>Finishes the loads and unloads in the order they were started, as Unity does.</summary>
        internal static void ProcessOperations()
        {
            foreach ((Action finish, AsyncOperation operation) in pending.ToArray())
            {
                pending.RemoveAt(0);
                finish();
                operation.progress = 1f;
                operation.isDone = true;
            }
        }

        /// <summary>Builds every object first, then Awake and OnEnable, then sceneLoaded; Start follows next frame.</summary>
        private static void Load(string sceneName, LoadSceneMode mode)
        {
            var scene = new SceneData { name = sceneName };
            Engine.scenes.Add(scene);
            if (mode == LoadSceneMode.Single || Engine.activeScene == null) Engine.activeScene = scene;
            Engine.building = scene;
            try
            {
                inBuild[sceneName]();
            }
            finally
            {
                Engine.building = null;
            }
            scene.loaded = true;
            foreach (GameObject root in scene.roots.ToArray())
                if (root.activeSelf && !root.destroyed) Engine.Activate(root);
            try
            {
                sceneLoaded?.Invoke(new Scene { data = scene }, mode);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Unload(SceneData scene)
        {
            foreach (GameObject root in scene.roots.ToArray()) Engine.DestroyNow(root);
            Engine.scenes.Remove(scene);
            if (Engine.activeScene == scene)
                Engine.activeScene = Engine.scenes.FirstOrDefault(s => s != Engine.dontDestroyOnLoad);
        }
    }
}
