// Stand-in for the Unity engine's runtime: scenes of objects, the messages sent to scripts, frames,
// coroutines, Invoke, Instantiate with Unity's copying rules, and Destroy at the end of the frame.
// The player (and the tests) drive it through RunFrame, Run and Quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal class SceneData
    {
        public string name;
        public readonly List<GameObject> roots = new List<GameObject>();
        public bool loaded;
    }

    public static class Engine
    {
        /// <summary>One frame of real time.</summary>
        private const float FrameTime = 1f / 60f;

        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData activeScene, building, dontDestroyOnLoad;
        internal static int frame;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator enumerator;
            public bool done, endOfFrame;
            public int lastFrame;
            public float resumeAt;
        }

        private class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at, repeatRate;
            public bool cancelled;
        }

        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly object Skip = new object();

        internal static SceneData SceneForNewObjects => building ?? activeScene;

        /// <summary>Drops every scene, object, routine and setting of the session (tests start each case here).</summary>
        public static void Reset()
        {
            scenes.Clear();
            routines.Clear();
            invocations.Clear();
            pendingDestroy.Clear();
            activeScene = building = dontDestroyOnLoad = null;
            frame = 0;
            Time.Reset();
            Input.Reset();
            AudioListener.volume = 1f;
            SceneManager.Reset();
        }

        /// <summary>A prefab: kept outside every scene, it gets no messages and Find does not see it.</summary>
        public static GameObject NewPrefab(string name) => new GameObject(name, null);

        /// <summary>One frame: scene loads and unloads, Start, physics, Update, coroutines and Invoke, end of frame.</summary>
        public static void RunFrame()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            SceneManager.ProcessOperations();
            foreach (MonoBehaviour script in ActiveScripts())
            {
                // The script's enabled flag is not checked here, nor before OnEnable or Update,
                // while Unity sends Start, OnEnable and Update only to enabled scripts.
                if (Alive(script) && script.awoken && !script.started && script.awakeFrame < frame)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            // Physics steps once a frame with the frame's scaled delta, while Unity steps on its
            // fixed timestep, zero or more times a frame.
            Physics2D.Step(Time.deltaTime);
            // No LateUpdate follows Update in this stub, unlike Unity.
            foreach (MonoBehaviour script in ActiveScripts())
                if (Alive(script) && script.started) Send(script, "Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.done || routine.endOfFrame || routine.lastFrame == frame || Time.time < routine.resumeAt) continue;
                if (Alive(routine.owner)) Step(routine);
                else routine.done = true;
            }
            foreach (Invocation invocation in invocations.OrderBy(i => i.at).ToArray())
            {
                if (invocation.cancelled || Time.time < invocation.at) continue;
                if (invocation.owner.destroyed) invocation.cancelled = true;
                else if (invocation.repeatRate >= 0f) invocation.at += Math.Max(invocation.repeatRate, FrameTime);
                else invocation.cancelled = true;
                if (!invocation.owner.destroyed) Send(invocation.owner, invocation.method);
            }
            invocations.RemoveAll(i => i.cancelled);
            foreach (Routine routine in routines.Where(r => r.endOfFrame && !r.done).ToArray())
            {
                if (Alive(routine.owner)) Step(routine);
                else routine.done = true;
            }
            routines.RemoveAll(r => r.done);
            foreach (GameObject go in pendingDestroy.ToArray()) DestroyNow(go);
            pendingDestroy.Clear();
            Input.EndFrame();
        }

        /// <summary>Runs frames for that much real time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) RunFrame();
        }

        /// <summary>OnApplicationQuit to every script, then the PlayerPrefs are written.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour script in ActiveScripts()) Send(script, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>The active objects of the loaded scenes, parents before children.</summary>
        public static List<GameObject> ActiveObjects()
        {
            var result = new List<GameObject>();
            foreach (SceneData scene in scenes.ToArray())
                foreach (GameObject root in scene.roots.ToArray()) Collect(root, result);
            return result;
        }

        private static void Collect(GameObject go, List<GameObject> result)
        {
            if (!go.activeSelf || go.destroyed) return;
            result.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, result);
        }

        private static List<MonoBehaviour> ActiveScripts() =>
            ActiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        internal static bool Alive(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && c.gameObject.scene != null;

        internal static GameObject Find(string name) => ActiveObjects().FirstOrDefault(go => go.name == name);

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int parameters = -1)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            return method != null && parameters >= 0 && method.GetParameters().Length != parameters ? null : method;
        }

        /// <summary>Calls the message on the script if it has it; an exception is logged and the frame goes on.</summary>
        internal static void Send(MonoBehaviour script, string message, object argument = null)
        {
            MethodInfo method = FindMethod(script.GetType(), message);
            if (method == null) return;
            try
            {
                method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendToObject(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
                if (!script.destroyed) Send(script, message, argument);
        }

        // ---- activation ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.owner = go;
            go.components.Add(component);
            if (component is MonoBehaviour script && go.scene != null && go.scene.loaded && go.activeInHierarchy)
                Awaken(script);
            return component;
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (go.scene == null || !go.scene.loaded) return;
            bool isActive = go.activeInHierarchy;
            if (!wasActive && isActive) Activate(go);
            else if (wasActive && !isActive) Deactivate(go);
        }

        private static void Awaken(MonoBehaviour script)
        {
            if (!script.awoken)
            {
                script.awoken = true;
                script.awakeFrame = frame;
                Send(script, "Awake");
            }
            if (script.gameObject.activeInHierarchy) Send(script, "OnEnable");
        }

        /// <summary>Awake (once) and OnEnable for the object and its active children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) return;
                Awaken(script);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        /// <summary>OnDisable for the object and its active children; their coroutines end.</summary>
        private static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
            {
                StopCoroutines(script, null);
                if (script.awoken) Send(script, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void SetParent(Transform transform, Transform parent, bool keepWorldPosition)
        {
            if (transform.parentTransform == parent) return;
            GameObject go = transform.gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 world = transform.position;
            if (transform.parentTransform != null) transform.parentTransform.children.Remove(transform);
            else go.scene?.roots.Remove(go);
            transform.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(transform);
                SetScene(go, parent.gameObject.scene);
            }
            else go.scene?.roots.Add(go);
            if (keepWorldPosition) transform.position = world;
            ActivationChanged(go, wasActive);
        }

        private static void SetScene(GameObject go, SceneData scene)
        {
            go.scene = scene;
            foreach (Transform child in go.transform.children) SetScene(child.gameObject, scene);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object is ignored without the warning Unity logs for it.
            if (go == null || go.transform.parent != null || go.scene == null) return;
            if (dontDestroyOnLoad == null)
            {
                dontDestroyOnLoad = new SceneData { name = "DontDestroyOnLoad", loaded = true };
                scenes.Add(dontDestroyOnLoad);
            }
            go.scene.roots.Remove(go);
            dontDestroyOnLoad.roots.Add(go);
            SetScene(go, dontDestroyOnLoad);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            // Destroying a component marks its whole GameObject for destruction in this stub,
            // while Unity removes only that component.
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null && !go.destroyed && !pendingDestroy.Contains(go)) pendingDestroy.Add(go);
            else if (go == null && obj != null) obj.destroyed = true;
        }

        /// <summary>OnDisable and OnDestroy to the object's scripts, children with it; then it compares equal to null.</summary>
        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.scene != null && go.scene.loaded && go.activeInHierarchy) Deactivate(go);
            MarkDestroyed(go);
            if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            else go.scene?.roots.Remove(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
                if (script.awoken) Send(script, "OnDestroy");
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
        }

        // ---- Instantiate: Unity's copying rules ----

        /// <summary>
        /// Copies the whole hierarchy into the active scene (or under the parent). Public fields are
        /// copied, arrays and structs deep (no prefab here holds a list or a [Serializable] class);
        /// a reference into the copied hierarchy points at its copy, one outside it stays; other
        /// fields start fresh.
        /// </summary>
        internal static T Instantiate<T>(T original, Vector3? position, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            SceneData scene = parent != null ? parent.gameObject.scene : SceneForNewObjects;
            copy.scene = scene;
            scene?.roots.Add(copy);
            if (parent != null) SetParent(copy.transform, parent, false);
            else copy.transform.localPosition = position ?? source.transform.localPosition;
            SetScene(copy, copy.scene);
            if (copy.scene != null && copy.scene.loaded && copy.activeInHierarchy) Activate(copy);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, null) { tag = source.tag };
            if (!source.activeSelf) go.SetActive(false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.eulerAngles = source.transform.eulerAngles;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                component.owner = go;
                go.components.Add(component);
                map[c] = component;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            // Only public fields are copied, including ones marked [NonSerialized]. Unity skips
            // those and also copies private [SerializeField] fields.
            foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.IsInitOnly) continue;
                object value = CopyValue(field.GetValue(from), map);
                if (value != Skip) field.SetValue(to, value);
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (value is Array array)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element = CopyValue(array.GetValue(i), map);
                    if (element != Skip) result.SetValue(element, i);
                }
                return result;
            }
            if (type.IsValueType)
            {
                object result = Activator.CreateInstance(type, true);
                CopyFields(value, result, map);
                return result;
            }
            return Skip;
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator enumerator)
        {
            if (enumerator == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var routine = new Routine { owner = owner, enumerator = enumerator };
            routines.Add(routine);
            Step(routine);
            return new Coroutine();
        }

        private static void Step(Routine routine)
        {
            routine.lastFrame = frame;
            routine.endOfFrame = false;
            routine.resumeAt = 0f;
            try
            {
                if (!routine.enumerator.MoveNext())
                {
                    routine.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                routine.done = true;
                return;
            }
            object yielded = routine.enumerator.Current;
            // Only WaitForSeconds and WaitForEndOfFrame are honoured. Any other yielded value, a
            // yielded Coroutine included, resumes next frame, whereas Unity waits for a yielded
            // Coroutine to finish.
            if (yielded is WaitForSeconds wait) routine.resumeAt = Time.time + wait.seconds;
            routine.endOfFrame = yielded is WaitForEndOfFrame;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator enumerator)
        {
            foreach (Routine routine in routines)
                if (routine.owner == owner && (enumerator == null || routine.enumerator == enumerator)) routine.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeatRate) =>
            invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + time, repeatRate = repeatRate });

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (Invocation invocation in invocations)
                if (invocation.owner == owner && invocation.method == method) invocation.cancelled = true;
        }
    }
}
