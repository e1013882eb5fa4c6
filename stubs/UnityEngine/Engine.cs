// Stand-in for the Unity engine's player loop: it sends Unity's messages (found by reflection on the
// most-derived type, private ones included), runs Invoke and coroutines on simulated time, and
// destroys objects at the end of the frame. This is the control surface that the player and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private class PendingInvoke
        {
            public MonoBehaviour m_target;
            public string m_method;
            public float m_time;
        }

        private static List<GameObject> s_objects = new List<GameObject>();
        private static HashSet<Component> s_awoken = new HashSet<Component>();
        private static HashSet<Component> s_started = new HashSet<Component>();
        private static List<PendingInvoke> s_invokes = new List<PendingInvoke>();
        private static List<Coroutine> s_coroutines = new List<Coroutine>();
        private static List<Object> s_toDestroy = new List<Object>();
        private static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static bool s_loading;

        public static event Action<string> Output;

        /// <summary>Forgets every object, time, input and asset: a new run of the game.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
            }
            s_objects = new List<GameObject>();
            s_awoken = new HashSet<Component>();
            s_started = new HashSet<Component>();
            s_invokes = new List<PendingInvoke>();
            s_coroutines = new List<Coroutine>();
            s_toDestroy = new List<Object>();
            Output = null;
            Time.s_time = 0f;
            Time.s_deltaTime = 0f;
            Input.Reset();
            Resources.Reset();
            AudioListener.volume = 1f;
            GUI.Reset();
            Random.InitState(0);
            Screen.width = 1280;
            Screen.height = 800;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            SystemInfo.deviceModel = "samsung SM-T530";
            Debug.s_verbose = false;
        }

        /// <summary>Prints what a person would see or hear.</summary>
        public static void Print(string text)
        {
            if (Output != null)
            {
                Output(text);
            }
        }

        /// <summary>While the scene is being loaded, components are not awoken: fields are set first, as in the editor.</summary>
        public static void BeginLoad()
        {
            s_loading = true;
        }

        public static void EndLoad()
        {
            s_loading = false;
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_inScene && go.transform.parent == null && go.activeInHierarchy)
                {
                    Activate(go, true);
                }
            }
        }

        /// <summary>Takes an object out of the scene so that it only serves as an original to copy.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.m_inScene = false;
            foreach (Transform child in go.transform.m_children)
            {
                MakePrefab(child.gameObject);
            }
        }

        public static IList<GameObject> AllObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in s_objects)
            {
                if (go.m_inScene && !go.m_destroyed)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_inScene && go.activeInHierarchy)
                {
                    foreach (Component c in go.m_components.ToArray())
                    {
                        if (!c.m_destroyed)
                        {
                            yield return c;
                        }
                    }
                }
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (!s_loading && c.gameObject.m_inScene && c.gameObject.activeInHierarchy)
            {
                Awake(c);
            }
        }

        internal static void OnActiveChanged(GameObject go, bool nowActive)
        {
            if (!s_loading && go.m_inScene)
            {
                Activate(go, nowActive);
            }
        }

        private static void Activate(GameObject go, bool nowActive)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (nowActive)
                {
                    Awake(c);
                }
                else if (c is Behaviour && ((Behaviour)c).enabled && !c.m_destroyed)
                {
                    Call(c, "OnDisable", null);
                    StopCoroutines((MonoBehaviour)(c as MonoBehaviour));
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf)
                {
                    Activate(child.gameObject, nowActive);
                }
            }
        }

        private static void Awake(Component c)
        {
            if (c.m_destroyed)
            {
                return;
            }
            if (s_awoken.Add(c))
            {
                Call(c, "Awake", null);
            }
            if (c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy && !c.m_destroyed)
            {
                Call(c, "OnEnable", null);
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (s_loading || !b.gameObject.m_inScene || !b.gameObject.activeInHierarchy || !s_awoken.Contains(b))
            {
                return;
            }
            Call(b, b.enabled ? "OnEnable" : "OnDisable", null);
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_methods[key] = found;
            return found;
        }

        /// <summary>Calls a message on a component the way Unity does; returns what it returned.</summary>
        public static object Call(Component c, string name, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
            {
                return null;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { arg };
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>As the editor does: serialized strings start empty, arrays and lists start with no element.</summary>
        internal static void InitSerializedFields(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.GetValue(c) != null)
                    {
                        continue;
                    }
                    if (f.FieldType == typeof(string))
                    {
                        f.SetValue(c, string.Empty);
                    }
                    else if (f.FieldType.IsArray)
                    {
                        f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    }
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    }
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            PendingInvoke p = new PendingInvoke();
            p.m_target = target;
            p.m_method = method;
            p.m_time = Time.s_time + delay;
            s_invokes.Add(p);
        }

        internal static Coroutine AddCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_owner = owner;
            co.m_routine = routine;
            Resume(co);
            if (!co.m_done)
            {
                s_coroutines.Add(co);
            }
            return co;
        }

        private static void Resume(Coroutine co)
        {
            if (!co.m_routine.MoveNext())
            {
                co.m_done = true;
                return;
            }
            object yielded = co.m_routine.Current;
            // Any yield other than WaitForSeconds resumes on the next RunCoroutines pass,
            // including null, a nested Coroutine or WaitForEndOfFrame. Unity instead waits for a
            // yielded Coroutine to finish.
            co.m_waitUntil = yielded is WaitForSeconds ? Time.s_time + ((WaitForSeconds)yielded).m_seconds : Time.s_time;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            if (owner == null)
            {
                return;
            }
            foreach (Coroutine co in s_coroutines)
            {
                if (ReferenceEquals(co.m_owner, owner))
                {
                    co.m_done = true;
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            s_toDestroy.Add(obj);
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.s_deltaTime = deltaTime;
            Time.s_time += deltaTime;
            Input.BeginFrame();
            List<Component> frame = new List<Component>(ActiveComponents());
            foreach (Component c in frame)
            {
                if (IsRunning(c) && s_started.Add(c))
                {
                    Call(c, "Start", null);
                }
            }
            // No FixedUpdate is ever sent, while Unity also runs FixedUpdate on its own fixed time
            // step.
            Each(frame, "Update");
            RunInvokes();
            // A coroutine started in Start or Update that yields null gets m_waitUntil equal to
            // the current time, so it is resumed again here in the same Step. Unity resumes it
            // only in the next frame.
            RunCoroutines();
            Each(frame, "LateUpdate");
            Animation.StepAll(frame, deltaTime);
            GUI.BeginFrame();
            // OnGUI runs once per Step here, while Unity calls it several times per frame: once
            // for layout and once for each event.
            Each(new List<Component>(ActiveComponents()), "OnGUI");
            GUI.EndFrame();
            DestroyQueued();
            Input.EndFrame();
        }

        private static bool IsRunning(Component c)
        {
            return c is MonoBehaviour && !c.m_destroyed && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy;
        }

        private static void Each(List<Component> frame, string message)
        {
            foreach (Component c in frame)
            {
                if (IsRunning(c) && s_started.Contains(c))
                {
                    Call(c, message, null);
                }
            }
        }

        private static void RunInvokes()
        {
            List<PendingInvoke> due = new List<PendingInvoke>();
            foreach (PendingInvoke p in s_invokes)
            {
                if (p.m_time <= Time.s_time + 0.0001f)
                {
                    due.Add(p);
                }
            }
            due.Sort(delegate(PendingInvoke a, PendingInvoke b) { return a.m_time.CompareTo(b.m_time); });
            foreach (PendingInvoke p in due)
            {
                s_invokes.Remove(p);
                if (!p.m_target.m_destroyed)
                {
                    Call(p.m_target, p.m_method, null);
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (!co.m_done && co.m_waitUntil <= Time.s_time + 0.0001f && !co.m_owner.m_destroyed)
                {
                    Resume(co);
                }
            }
            s_coroutines.RemoveAll(delegate(Coroutine co) { return co.m_done || co.m_owner.m_destroyed; });
        }

        /// <summary>Sends OnApplicationPause(paused) to every active component, as when the tablet sleeps or wakes.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (Component c in new List<Component>(ActiveComponents()))
            {
                if (c is MonoBehaviour)
                {
                    Call(c, "OnApplicationPause", paused);
                }
            }
        }

        private static void DestroyQueued()
        {
            while (s_toDestroy.Count > 0)
            {
                Object obj = s_toDestroy[0];
                s_toDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                bool wasActive = go.activeInHierarchy;
                foreach (Component c in go.m_components.ToArray())
                {
                    DestroyComponent(c, wasActive);
                }
                go.m_destroyed = true;
                if (go.transform.parent != null)
                {
                    go.transform.parent.m_children.Remove(go.transform);
                }
                s_objects.Remove(go);
                return;
            }
            DestroyComponent((Component)obj, obj is Component && ((Component)obj).gameObject.activeInHierarchy);
            ((Component)obj).gameObject.m_components.Remove((Component)obj);
        }

        private static void DestroyComponent(Component c, bool wasActive)
        {
            if (c.m_destroyed)
            {
                return;
            }
            if (wasActive && c is Behaviour && ((Behaviour)c).enabled && s_awoken.Contains(c))
            {
                Call(c, "OnDisable", null);
            }
            if (s_awoken.Contains(c))
            {
                Call(c, "OnDestroy", null);
            }
            c.m_destroyed = true;
            s_awoken.Remove(c);
            s_started.Remove(c);
        }

        internal static Object Clone(Object original)
        {
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasLoading = s_loading;
            s_loading = true;
            GameObject copy = CloneHierarchy(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            s_loading = wasLoading;
            copy.transform.parent = null;
            // For a source that has a parent, the copy keeps the source's local rotation set in
            // CloneHierarchy. Unity's Instantiate gives the copy the source's world rotation.
            copy.transform.localPosition = source.transform.position;
            copy.transform.localScale = source.transform.lossyScale;
            if (!s_loading && copy.activeInHierarchy)
            {
                Activate(copy, true);
            }
            return original is GameObject ? (Object)copy : map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name + (map.Count == 0 ? "(Clone)" : string.Empty));
            copy.m_activeSelf = source.m_activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.m_components)
            {
                if (!(c is Transform) && !c.m_destroyed)
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.m_gameObject = copy;
                    copy.m_components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childCopy = CloneHierarchy(child.gameObject, map);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
            }
            return copy;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    Object asObject = value as Object;
                    Object mapped;
                    if (asObject != null && map.TryGetValue(asObject, out mapped))
                    {
                        value = mapped;
                    }
                    // Every field is copied by reference, including private and non-serialized
                    // ones, so lists and arrays end up shared between the original and the copy.
                    // Unity's Instantiate copies only serialized fields, gives each copy its own
                    // lists and arrays, and leaves other fields as the constructor set them.
                    f.SetValue(to, value);
                }
            }
        }
    }
}
