// Stand-in for the engine's object model: objects, components, transforms, lifecycle messages and
// Instantiate/Destroy. The frame loop that drives it is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        internal virtual bool IsGone => destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsGone, bNull = b is null || b.IsGone;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override string ToString() => name;

        /// <summary>Takes effect at the end of the frame, as the engine does.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.pendingDestroy.Add(obj);
        }

        /// <summary>
        /// Does nothing in this stub. Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            if (copy is GameObject g) { g.transform.position = position; g.transform.rotation = rotation; }
            else if (copy is Component c) { c.transform.position = position; c.transform.rotation = rotation; }
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject g) return Cloner.CloneTree(g) as T;
            if (original is Component c) return Cloner.CloneTree(c.gameObject).GetComponent(c.GetType()) as T;
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            Cloner.CopyFields(original, copy, new Dictionary<object, object>());
            copy.name = original.name + "(Clone)";
            return (T)copy;
        }
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int startFrame = Engine.frameCount;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool notifiedActive;
        bool active = true;

        public Transform transform { get; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
            transform = rect ? new RectTransform() : new Transform();
            transform.owner = this;
            components.Add(transform);
            Engine.roots.Add(this);
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public GameObject() : this("New Game Object") { }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void SetActiveQuietly(bool value) => active = value;

        public void SetActive(bool value)
        {
            active = value;
            Engine.Sync(this);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (notifiedActive && c is MonoBehaviour b) Engine.Enable(b);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>
        /// Like the engine's: this object first, depth first, and only active objects unless
        /// includeInactive.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.components) if (c is T t && !c.destroyed) found.Add(t);
            foreach (Transform child in g.transform) Collect(child.gameObject, found, includeInactive);
        }

        /// <summary>Calls the method of that name on each script of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && Engine.Call(b, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        internal override bool IsGone => destroyed || owner == null || owner.destroyed;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }

        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => owner.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour b && owner != null && owner.notifiedActive)
                    Engine.Call(b, value ? "OnEnable" : "OnDisable", Engine.NoArg);
            }
        }

        public bool isActiveAndEnabled => enabled && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs at once up to the first yield; after that one step each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            if (Engine.Step(co)) Engine.coroutines.Add(co);
            return co;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// This is a plain field that SetParent and position never combine with a parent's
        /// rotation. In Unity, rotation is the world rotation built from the parents' rotations.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        /// <summary>Keeps the world position, as the engine does.</summary>
        public void SetParent(Transform newParent)
        {
            // Only the world position is kept here. Unity's SetParent also keeps the world
            // rotation and scale.
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(owner);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Engine.roots.Add(owner);
            position = world;
            Engine.Sync(owner);
        }

        internal void SetParentQuietly(Transform p) => parentTransform = p;

        public Vector3 position
        {
            // World position here is the parents' positions plus the local position, ignoring
            // their rotation and scale, which Unity applies. For example, a child at (1,0,0) under
            // a parent at (5,0,0) with scale 2 gives (6,0,0) here but (7,0,0) in Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>
        /// This only subtracts this transform's position. Unity's InverseTransformPoint also undoes
        /// rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p) => p - position;

        /// <summary>
        /// This matches a direct child's name only. Unity's Find also accepts paths such as "a/b"
        /// that reach grandchildren.
        /// </summary>
        public Transform Find(string childName) => children.Find(c => c.name == childName);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax, sizeDelta;
    }

    /// <summary>
    /// Instantiate's copy: the subtree with copies of its components; references into the
    /// original subtree point into the copy.
    /// </summary>
    static class Cloner
    {
        internal static GameObject CloneTree(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CopyObjects(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            Engine.Sync(copy);
            return copy;
        }

        static GameObject CopyObjects(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.SetActiveQuietly(original.activeSelf);
            if (parent != null) { Engine.roots.Remove(copy); parent.children.Add(copy.transform); copy.transform.SetParentQuietly(parent); }
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            if (original.transform is RectTransform ro && copy.transform is RectTransform rc)
            {
                rc.offsetMin = ro.offsetMin; rc.offsetMax = ro.offsetMax; rc.sizeDelta = ro.sizeDelta;
            }
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform) CopyObjects(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Copies what the engine serializes: the scripts' public and [SerializeField] fields, and
        /// every field of the stand-in's own components.
        /// </summary>
        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != null; t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case Events.UnityEventBase e: return e.Copy(x => (Object)Remap(x, map));
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in l) list.Add(Remap(item, map));
                    return list;
                // Any other reference, such as an instance of a [Serializable] class, is shared by
                // the original and the copy. Unity's Instantiate gives the copy its own serialized
                // copy of such values.
                default: return value;
            }
        }
    }
}
