// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour, Transform and RectTransform:
// the object model the scripts call, with Unity's null for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        /// <summary>Destroyed at the end of the frame, as Unity does; null is ignored.</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent); }
        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null); }
        public static Object Instantiate(Object original, Transform parent) { return Engine.Instantiate(original, parent); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (var c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            // A child is replaced by its root, and the root is kept. Unity applies
            // DontDestroyOnLoad only to root objects and warns for a child instead.
            go = go.transform.root.gameObject;
            go.dontDestroy = true;
            Engine.SetScene(go, "DontDestroyOnLoad");
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;
        internal bool dontDestroy;
        internal string scene;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, even outside a canvas. Unity gives a plain
            // Transform unless the object is created with a RectTransform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Register(this);
        }

        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !activeSelfValue) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public GameObject gameObject { get { return this; } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.RegisterBehaviour(mb);
            Engine.Refresh(this, c);
            return c;
        }

        /// <summary>An engine component that the object lacks is added, as the scene data would hold it.</summary>
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // Unity's GetComponent never adds a component and returns null when nothing matches.
            // Here a missing engine type is created on the spot.
            if (Engine.IsEngineComponent(type) && !destroyed) return AddComponent(type);
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            // Only an exact name matches here. Unity's GameObject.Find also accepts a
            // slash-separated path through the hierarchy.
            foreach (var go in Engine.LiveObjects()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (owner != null) Engine.Refresh(owner, this);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentValue; } set { SetParent(value); } }
        public Transform root { get { return parentValue == null ? this : parentValue.root; } }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            // Positions just add up along the parents, with parent scale ignored and no rotation.
            // Unity's position applies both.
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = p;
            if (p != null)
            {
                p.children.Add(this);
                Engine.SetScene(gameObject, p.gameObject.scene);
                gameObject.isAsset = p.gameObject.isAsset;
            }
            if (worldPositionStays) position = world;
            Engine.Refresh(gameObject);
        }

        public Transform Find(string n)
        {
            // Only direct children are matched, by exact name. Unity's Transform.Find also follows
            // a path such as a/b into grandchildren.
            foreach (var c in children) if (!c.destroyed && c.gameObject.name == n) return c;
            return null;
        }
        public Transform FindChild(string n) { return Find(n); }

        /// <summary>Walks a copy, so a child destroyed or moved meanwhile does not break the loop.</summary>
        public IEnumerator GetEnumerator() { return children.FindAll(c => !c.destroyed).GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A plain field with no link to localPosition. In Unity, anchoredPosition is a property
        /// that moves the transform relative to its anchors.
        /// </summary>
        public Vector2 anchoredPosition;
    }
}
