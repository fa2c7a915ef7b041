// Stand-in of the Unity engine's object model: objects, game objects, components and transforms.
// No rendering: a game object is a name, an active flag, a transform and its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A game object here is a name, an active flag, a transform and a component list, registered
    /// in Engine.objects so that Engine can find and drive its behaviours. Activation changes,
    /// reparenting and AddComponent call back into Engine for Awake, OnEnable and OnDisable.
    /// Instantiate copies a whole hierarchy and points references inside it at the copies.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj)
        {
            // Takes effect at once and sends neither OnDisable nor OnDestroy, unlike Unity, which
            // delays destruction to the end of the frame and sends both.
            if (obj) obj.OnDestroyed();
        }

        internal virtual void OnDestroyed() { destroyed = true; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return GameObject.CloneHierarchy(go);
            if (original is Component c)
            {
                var map = new Dictionary<object, object>();
                GameObject.CloneHierarchy(c.gameObject, map);
                return (Object)map[c];
            }
            if (original is Material m) return new Material(m);
            var copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }

        /// <summary>A UI object is made with typeof(RectTransform) among its components, as in Unity.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        private GameObject(string name, bool active) { this.name = name; _activeSelf = active; }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool before = activeInHierarchy;
            _activeSelf = value;
            Engine.ActivationChanged(this, before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
            var component = Attach((Component)Activator.CreateInstance(type, true));
            if (component is MonoBehaviour behaviour && !Engine.loading && activeInHierarchy)
                Engine.Awaken(behaviour);
            return component;
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var g in child.gameObject.Subtree())
                    yield return g;
        }

        internal override void OnDestroyed()
        {
            foreach (var g in Subtree().ToList())
            {
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                Engine.objects.Remove(g);
            }
            transform.SetParent(null, false);
        }

        internal static GameObject CloneHierarchy(GameObject original, Dictionary<object, object> map = null)
        {
            map = map ?? new Dictionary<object, object>();
            var clone = CloneTree(original, map);
            clone.name = original.name + "(Clone)";
            foreach (var component in map.Values.OfType<Component>())
                RemapFields(component, map);
            if (!Engine.loading)
                Engine.ActivationChanged(clone, false);
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name, original._activeSelf);
            map[original] = clone;
            foreach (var component in original.components)
            {
                // MemberwiseClone copies every field, private and unserialized ones too, where
                // Unity's Instantiate copies only serialized fields. A list or other reference
                // that holds nothing from the copied hierarchy stays shared with the original
                // rather than being duplicated.
                var copy = (Component)component.ShallowCopy();
                copy.ResetCopy();
                map[component] = clone.Attach(copy);
            }
            clone.transform = (Transform)map[original.transform];
            Engine.objects.Add(clone);
            foreach (var child in original.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        // References into the copied hierarchy point at the copies; events get their own listener lists.
        private static void RemapFields(Component component, Dictionary<object, object> map)
        {
            for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                if (type == typeof(Transform) || type == typeof(MonoBehaviour)) continue;
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(component);
                    if (value is Events.UnityEventBase unityEvent)
                        field.SetValue(component, unityEvent.Copy());
                    else if (value != null && map.TryGetValue(value, out var mapped))
                        field.SetValue(component, mapped);
                    else if (value is IList list && !(value is Array) && list.Cast<object>().Any(map.ContainsKey))
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (var item in list) copy.Add(item != null && map.TryGetValue(item, out var m) ? m : item);
                        field.SetValue(component, copy);
                    }
                    else if (value is Array array && array.Cast<object>().Any(item => item != null && map.ContainsKey(item)))
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) != null && map.TryGetValue(copy.GetValue(i), out var m)) copy.SetValue(m, i);
                        field.SetValue(component, copy);
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        internal virtual void ResetCopy() { }

        internal override void OnDestroyed()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.InvokeRepeating(this, methodName, time, repeatRate);
        }

        internal override void ResetCopy() { awoken = started = false; }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Vector3 position
        {
            // Sums positions along the parent chain and ignores the parents' rotation and scale,
            // unlike Unity.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool before = gameObject.activeInHierarchy;
            var world = position;
            if (_parent != null) _parent.children.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.ActivationChanged(gameObject, before);
        }

        /// <summary>
        /// Angles accumulate without being normalised: rotating 270 and then 180 about z reads back
        /// 450, where Unity would report 90.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localEulerAngles += new Vector3(xAngle, yAngle, zAngle);
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal override void ResetCopy()
        {
            _parent = null;
            typeof(Transform).GetField(nameof(children), BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, new List<Transform>());
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            // Unlike Unity, no anchors or pivot are involved; the anchored position is just the
            // local x and y.
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; }
    }
}
