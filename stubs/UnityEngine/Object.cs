// Stand-in for Unity's core objects (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): only what the game's scripts and the console host use. The lifecycle itself
// lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { DontSave = 52 }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }
        public HideFlags hideFlags { get; set; }

        // As in Unity, a destroyed object compares equal to null and converts to false.
        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        /// <summary>
        /// Unlike Unity, whose Equals treats a destroyed object as equal to null just as == does,
        /// this stub's Equals compares references only, so a destroyed object's Equals(null) is
        /// false.
        /// </summary>
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Instantiate(original, parent);

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity honours DontDestroyOnLoad only for a root object or a component on one, and
            // warns otherwise. This stub instead climbs from any child up to its root and marks
            // that root to be kept.
            Transform t = (target as GameObject)?.transform ?? (target as Component)?.transform;
            while (t is object && t.parent is object) t = t.parent;
            if (t is object) t.gameObject.keep = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, asset;

        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Unity's constructor: a RectTransform among the types replaces the Transform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.roots.Add(this);
            foreach (var type in components)
                if (type != typeof(RectTransform)) AddComponent(type);
        }

        public void SetActive(bool value) => Engine.SetActive(this, value);

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found && !c.destroyed) return found;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components)
                if (c is T t && !c.destroyed) found.Add(t);
            return found.ToArray();
        }

        /// <summary>Depth first through this object and its children; as in Unity, inactive ones
        /// only with includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T found = includeInactive || activeInHierarchy ? GetComponent<T>() : default;
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>(includeInactive);
            return found;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double resumeAt;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
