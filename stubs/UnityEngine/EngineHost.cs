// Stand-in for the game engine's player loop: Awake/Start, FixedUpdate, Update, coroutines,
// LateUpdate and deferred Destroy on a simulated clock, SendMessage by name, Instantiate. The
// public members are the host hooks the player program (and the tests) drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool touching;
        static int frameCount;
        static float fixedTime;

        /// <summary>Errors the scripts logged and exceptions they threw, in order.</summary>
        public static readonly List<string> errors = new List<string>();

        /// <summary>Set by Application.Quit: the host ends.</summary>
        public static bool quitRequested;

        /// <summary>Runs one frame of the given length in seconds (unscaled).</summary>
        public static void Step(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.realtimeSinceStartup += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            frameCount++;

            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.started && IsLive(mb))
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }

            float frameDelta = Time.deltaTime;
            // Every fixed step owed is run however long the frame is, while Unity caps the time
            // one frame can add at Time.maximumDeltaTime.
            for (fixedTime += frameDelta; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            Time.deltaTime = frameDelta;

            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.resumeFrame <= frameCount && c.resumeAt <= Time.time)
                    Resume(c);
            }
            coroutines.RemoveAll(c => c.done);
            Broadcast("LateUpdate");

            foreach (Object o in pendingDestroy.ToArray())
                DestroyNow(o);
            pendingDestroy.Clear();
            keysDown.Clear();
            touching = false;
        }

        /// <summary>Runs frames of frameSeconds until seconds have passed.</summary>
        public static void Run(float seconds, float frameSeconds = 1f / 30f)
        {
            for (float t = 0; t < seconds - 0.0001f; t += frameSeconds)
                Step(frameSeconds);
        }

        /// <summary>The key reads as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        /// <summary>A touch on the screen during the next frame.</summary>
        public static void Touch()
        {
            touching = true;
        }

        /// <summary>Sends OnApplicationPause(paused) to every live script.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in Live())
            {
                MethodInfo m = Find(mb.GetType(), "OnApplicationPause");
                if (m != null)
                    Call(mb, m, paused);
            }
        }

        /// <summary>Destroys every object, as a new scene load does (kept objects included), and
        /// resets the clock, the input and the prefs read from the file.</summary>
        public static void UnloadAll()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parentValue == null)
                    DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            keysDown.Clear();
            errors.Clear();
            touching = false;
            quitRequested = false;
            Time.timeScale = 1;
            Time.time = 0;
            Time.realtimeSinceStartup = 0;
            fixedTime = 0;
            PlayerPrefs.Reload();
        }

        /// <summary>The objects without a parent, in creation order.</summary>
        public static List<GameObject> Roots()
        {
            return objects.FindAll(go => go.transform.parentValue == null);
        }

        internal static void LogError(string message)
        {
            errors.Add(message);
            Console.Error.WriteLine(message);
        }

        static List<MonoBehaviour> Live()
        {
            return behaviours.FindAll(IsLive);
        }

        static bool IsLive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabledValue && mb.gameObjectValue.activeInHierarchy;
        }

        static void Broadcast(string method)
        {
            foreach (MonoBehaviour mb in Live())
            {
                if (!IsLive(mb) || !mb.started)
                    continue;
                MethodInfo m = Find(mb.GetType(), method);
                if (m != null)
                    Call(mb, m, null);
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken)
                return;
            mb.awoken = true;
            Call(mb, "Awake", null);
        }

        internal static void ActivationChanged(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                AwakeTree(go.transform);
                return;
            }
            foreach (Coroutine c in coroutines)
                if (!c.owner.gameObjectValue.activeInHierarchy)
                    c.done = true;
        }

        static void AwakeTree(Transform t)
        {
            if (!t.gameObject.activeSelfValue)
                return;
            foreach (Component c in t.gameObject.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed)
                    Awake((MonoBehaviour)c);
            foreach (Transform child in t.children.ToArray())
                AwakeTree(child);
        }

        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> methods;
            if (!methodCache.TryGetValue(type, out methods))
                methodCache[type] = methods = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (methods.TryGetValue(name, out found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 1))
                        found = m;
                }
            }
            methods[name] = found;
            return found;
        }

        internal static object Invoke(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null)
            {
                LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new object[] { value != null && pt.IsInstanceOfType(value) ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                LogError(e.InnerException.ToString());
                return null;
            }
        }

        static void Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m != null)
                Call(mb, m, value);
        }

        static void Call(MonoBehaviour mb, MethodInfo m, object value)
        {
            IEnumerator routine = Invoke(mb, m.Name, value) as IEnumerator;
            if (routine != null)
                StartCoroutine(mb, routine, null);
        }

        internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                    continue;
                MethodInfo m = Find(mb.GetType(), name);
                if (m == null)
                    continue;
                received = true;
                Call(mb, m, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                LogError("SendMessage " + name + " has no receiver!");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            c.methodName = methodName;
            if (routine == null)
            {
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner && c.methodName == methodName)
                    c.done = true;
        }

        static void Resume(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObjectValue.activeInHierarchy)
            {
                c.done = true;
                return;
            }
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogError(e.ToString());
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            // A yielded Coroutine, or any value other than WaitForSeconds, resumes the routine on
            // the next frame here, whereas Unity waits for a yielded nested coroutine to finish
            // before resuming.
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeFrame = frameCount + 1;
            c.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component comp = (Component)obj;
                comp.destroyed = true;
                comp.gameObjectValue.components.Remove(comp);
                behaviours.Remove(comp as MonoBehaviour);
                return;
            }
            Transform parent = go.transform.parentValue;
            if (parent != null)
                parent.children.Remove(go.transform);
            go.transform.parentValue = null;
            // Destroying only flags the object, its components and its children, and ends their
            // coroutines. No OnDisable or OnDestroy message is sent, unlike Unity, which calls
            // them on the destroyed scripts.
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour)
                    behaviours.Remove((MonoBehaviour)c);
            }
            foreach (Coroutine c in coroutines)
                if (c.owner.gameObjectValue == go)
                    c.done = true;
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component[]> pairs = new List<Component[]>();
            GameObject root = CloneTree(original, map, pairs);
            foreach (Component[] pair in pairs)
                CopyFields(pair[0], pair[1], map);
            root.name = original.name + "(Clone)";
            ActivationChanged(root);
            return root;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfValue = source.activeSelfValue;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            for (int i = 1; i < source.components.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(source.components[i].GetType(), true);
                c.gameObjectValue = copy;
                copy.components.Add(c);
                if (c is MonoBehaviour)
                    behaviours.Add((MonoBehaviour)c);
                if (c is Behaviour)
                    ((Behaviour)c).enabledValue = ((Behaviour)source.components[i]).enabledValue;
                map[source.components[i]] = c;
                pairs.Add(new Component[] { source.components[i], c });
            }
            foreach (Transform child in source.transform.children)
            {
                Transform t = CloneTree(child.gameObject, map, pairs).transform;
                t.parentValue = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Every instance field down to the engine base types is copied, private and
                // non-serialized ones included. Unity's Instantiate copies only serialized fields
                // and leaves the rest as the new instance starts them.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, Remap(f.GetValue(source), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
