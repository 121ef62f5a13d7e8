// Stand-in for the Unity engine: objects, components, the transform hierarchy and Instantiate.
// Not the engine: only what the scripts, the new classes and example/ call, without rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : false; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0); }
        public static void Destroy(Object obj, float delay) { Engine.Destroy(obj, delay); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // This marks the root of any object; Unity applies DontDestroyOnLoad only to root
            // objects and warns for the others.
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Value is Component c && !(c is Transform))
                    Remap(c, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Enter(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            map[source] = copy;
            copy.tag = source.tag;
            copy.activeSelf = source.activeSelf;
            copy.keepOnLoad = false;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.Attach(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var cc = (Component)c.CloneComponent();
                cc.Bind(copy);
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children.ToList())
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// MemberwiseClone copies every field, private and unserialized ones too; Unity's
        /// Instantiate copies only serialized fields.
        /// </summary>
        internal object CloneComponent() { return MemberwiseClone(); }

        // Every reference to an object of the copied tree, in fields, arrays and lists, points at
        // its copy.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o)
                    {
                        if (map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    }
                    else if (value is Array array)
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                    else if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object e in list)
                            copy.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                        f.SetValue(c, copy);
                    }
                }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool inScene;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool enterScene)
        {
            this.name = name;
            transform = new Transform();
            transform.Bind(this);
            components.Add(transform);
            if (enterScene) Engine.Enter(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && inScene) Engine.WakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.Bind(this);
            components.Add(c);
            if (inScene) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public static GameObject Find(string name)
        {
            // This matches the name only; Unity's GameObject.Find also takes a path with '/'
            // through the hierarchy.
            return Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }
    }

    public class Component : Object
    {
        GameObject owner;
        internal bool awoken, started;
        internal int bornFrame;

        internal void Bind(GameObject go) { owner = go; awoken = false; started = false; bornFrame = Engine.frame; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, time); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null));
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            // The parent's rotation and scale are ignored here; Unity's world position applies
            // both.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

        public Transform root { get { return parent == null ? this : parent.root; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (gameObject.inScene) Engine.Leave(gameObject);
            Attach(newParent);
            position = world;
            if (newParent == null || newParent.gameObject.inScene) Engine.Enter(gameObject);
        }

        internal void Attach(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
