// Stands in for the Unity engine: objects, components, the hierarchy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        static bool Alive(Object o) => (object)o != null && !o.destroyed;

        public static void Destroy(GameObject obj) => Engine.destroyQueue.Add(obj);

        public static void DestroyImmediate(GameObject obj) => obj.Destroy();

        public static T FindObjectOfType<T>() where T : Component =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        /// <summary>Copies the object and its children: new components, serialized fields copied,
        /// references into the copied tree pointed at their copies.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            // Only Behaviour components get their fields and enabled flag copied here, so other
            // components keep nothing but the Transform's position and scale, whereas Unity's
            // Instantiate copies the serialized state of every component.
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Behaviour source)
                {
                    ((Behaviour)pair.Value).enabledSelf = source.enabledSelf;
                    CopyFields(source, pair.Value, map);
                }
            copy.transform.SetParent(parent);
            Engine.Refresh(copy);
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, whereas Unity gives an instantiated copy a
            // "(Clone)" suffix.
            var copy = new GameObject(original.name) { active = original.active };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in original.transform)
                Clone(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is IList list)
            {
                var copies = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copies.Add(CopyValue(item, map));
                return copies;
            }
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            object clone = RuntimeHelpers.GetUninitializedObject(value.GetType());
            CopyFields(value, clone, map);
            return clone;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Refresh(this);
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Engine.Refresh(this);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        List<GameObject> Tree() => new[] { this }.Concat(transform.Cast<Transform>().SelectMany(t => t.gameObject.Tree())).ToList();

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                if (!behaviour.destroyed)
                    Engine.Call(behaviour, methodName, value);
        }

        internal void Destroy()
        {
            if (destroyed)
                return;
            active = false;
            Engine.Refresh(this);
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.awoken).ToArray())
                Engine.Call(behaviour, "OnDestroy");
            foreach (Transform child in transform.Cast<Transform>().ToArray())
                child.gameObject.Destroy();
            transform.SetParent(null);
            all.Remove(this);
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            Engine.tasks.RemoveAll(t => ReferenceEquals(t.owner.gameObject, this));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true, running;

        public bool enabled
        {
            get => enabledSelf;
            set { enabledSelf = value; Engine.Refresh(gameObject); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal int generation;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Task { owner = this, routine = routine, generation = generation });

        public void StopAllCoroutines()
        {
            generation++;
            Engine.tasks.RemoveAll(t => ReferenceEquals(t.owner, this) && t.routine != null);
        }

        public void Invoke(string methodName, float time) =>
            Engine.tasks.Add(new Engine.Task { owner = this, method = methodName, at = Time.now + time, frame = Engine.frame });
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        /// <summary>
        /// The child's localPosition is left unchanged, whereas Unity's SetParent(parent) keeps the
        /// world position by default and adjusts the local one.
        /// </summary>
        public void SetParent(Transform value)
        {
            parent?.children.Remove(this);
            parent = value;
            value?.children.Add(this);
        }

        /// <summary>
        /// A root object gives 0 here, whereas Unity gives its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }
}
