// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour): only the members the scripts call, run by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o) || (o == null && destroyed);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                EngineHost.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
                EngineHost.DestroyNow(obj);
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which keeps the object through later scene loads;
        /// UnloadAll destroys such objects as well.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
        }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            // A Component original returns the cloned GameObject, unlike Unity, which returns the
            // clone's matching component.
            return EngineHost.Clone(go != null ? go : ((Component)original).gameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            EngineHost.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentValue)
                    if (!t.gameObject.activeSelfValue || t.gameObject.destroyed)
                        return false;
                return true;
            }
        }

        [Obsolete]
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            activeSelfValue = value;
            // No OnEnable or OnDisable is sent on activation changes in this stub, unlike Unity.
            EngineHost.ActivationChanged(this);
        }

        [Obsolete]
        public void SetActiveRecursively(bool state)
        {
            SetRecursively(transform, state);
            EngineHost.ActivationChanged(this);
        }

        static void SetRecursively(Transform t, bool state)
        {
            t.gameObject.activeSelfValue = state;
            foreach (Transform child in t.children)
                SetRecursively(child, state);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectValue = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                EngineHost.behaviours.Add(mb);
                if (activeInHierarchy)
                    EngineHost.Awake(mb);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            foreach (Component c in t.gameObject.components)
                if (c is T)
                    found.Add((T)(object)c);
            foreach (Transform child in t.children)
                Collect(child, found);
        }

        public void SendMessage(string methodName)
        {
            EngineHost.Send(this, methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            EngineHost.Send(this, methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            EngineHost.Send(this, methodName, value, options);
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject
        {
            get { return gameObjectValue; }
        }

        public Transform transform
        {
            get { return gameObjectValue.transform; }
        }

        public override string name
        {
            get { return gameObjectValue.name; }
            set { gameObjectValue.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObjectValue.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObjectValue.GetComponentsInChildren<T>();
        }
    }

    public class Transform : Component
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            // Only the parents' positions are added, so parent rotation and scale are ignored,
            // unlike Unity, where the world position passes through the parents' full transforms.
            get { return parentValue == null ? localPosition : new Vector3(parentValue.position.x + localPosition.x, parentValue.position.y + localPosition.y, parentValue.position.z + localPosition.z); }
            set { Vector3 p = parentValue == null ? Vector3.zero : parentValue.position; localPosition = new Vector3(value.x - p.x, value.y - p.y, value.z - p.z); }
        }

        public Quaternion rotation
        {
            // Returns the local rotation, not combined with the parents' rotations as Unity's
            // world rotation is.
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Transform parent
        {
            get { return parentValue; }
            set
            {
                if (parentValue != null)
                    parentValue.children.Remove(this);
                parentValue = value;
                if (value != null)
                    value.children.Add(this);
                EngineHost.ActivationChanged(gameObject);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string name)
        {
            // Matches only a direct child's exact name, while Unity's Find also takes a
            // slash-separated path such as a/b.
            foreach (Transform child in children)
                if (child.name == name)
                    return child;
            return null;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Only turns about z are asked for (upside-down letters): kept as an angle in z.
            localRotation = new Quaternion(localRotation.x, localRotation.y, (localRotation.z + axis.z * angle) % 360, localRotation.w);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            // Turning a script on or off sends no OnEnable or OnDisable here, unlike Unity, which
            // calls them.
            set { enabledValue = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)EngineHost.Invoke(this, methodName, null);
            return EngineHost.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            EngineHost.StopCoroutine(this, methodName);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
    }
}
