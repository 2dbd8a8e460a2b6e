// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): a plain hierarchy of objects and components, with lookups, cloning
// and deferred destruction. The frame loop that calls the scripts is in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = string.Empty;
        internal bool destroyed;

        public string name
        {
            get { return this is Component ? ((Component)this).gameObject.name : _name; }
            set
            {
                if (this is Component) ((Component)this).gameObject.name = value;
                else _name = value;
            }
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>Finds the first component of the type on an active object.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in PlayerLoop.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c)) return c;
                }
            }
            return null;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, true, position, rotation);
        }

        /// <summary>Destruction happens at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) PlayerLoop.pendingDestroy.Add(obj);
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where the target object survives the loading of
        /// a new scene instead of being destroyed with the old one.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // Copies the original's hierarchy and components (a prefab instance). References that point
        // inside the copied hierarchy are pointed at the copies; the clone's root is active.
        static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is GameObject ? (GameObject)(Object)original : ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (place)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            // The copy's root is switched on here whatever the original's own active flag was,
            // unlike Unity, where cloning an inactive object gives an inactive clone.
            copy.activeSelfValue = true;
            PlayerLoop.Activated(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform);
            copy.activeSelfValue = source.activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            source.transform.CopyLocalTo(copy.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform) continue;
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized || field.IsInitOnly) continue;
                    if (!engineType && !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        internal static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : value;
            }
            Delegate del = value as Delegate;
            if (del != null)
            {
                Delegate result = null;
                foreach (Delegate single in del.GetInvocationList())
                {
                    Object target = single.Target as Object;
                    Object mapped;
                    Delegate part = !ReferenceEquals(target, null) && map.TryGetValue(target, out mapped)
                        ? Delegate.CreateDelegate(single.GetType(), mapped, single.Method) : single;
                    result = Delegate.Combine(result, part);
                }
                return result;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) array.SetValue(Remap(source.GetValue(i), map), i);
                return array;
            }
            if (value is IList && type.IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            if (value is Events.UnityEventBase)
            {
                return ((Events.UnityEventBase)value).CloneWith(map);
            }
            // Any other reference value, such as an instance of a plain serializable class, ends
            // up shared by the original and the clone in this stub, whereas Unity's Instantiate
            // gives the clone its own copy of such a field.
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        Transform _transform;

        /// <summary>
        /// A plain field that takes any string in this stub, unlike Unity, where setting a tag that
        /// is not defined in the project's tag list throws.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            _transform = rect ? new RectTransform() : new Transform();
            Attach(_transform);
            PlayerLoop.objects.Add(this);
        }

        public Transform transform
        {
            get { return _transform; }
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
                for (Transform t = _transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.activeSelfValue) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            if (value)
            {
                activeSelfValue = true;
                if (activeInHierarchy) PlayerLoop.Activated(this);
            }
            else
            {
                bool wasActive = activeInHierarchy;
                activeSelfValue = false;
                if (wasActive) PlayerLoop.Deactivated(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        internal void Attach(Component component)
        {
            component.gameObjectValue = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (!(_transform is RectTransform) && type == typeof(RectTransform))
                {
                    RectTransform rect = new RectTransform();
                    _transform.CopyLocalTo(rect);
                    Transform parent = _transform.parent;
                    List<Transform> children = new List<Transform>(_transform.children);
                    _transform.SetParent(null, false);
                    components[components.IndexOf(_transform)] = rect;
                    rect.gameObjectValue = this;
                    _transform = rect;
                    rect.SetParent(parent, false);
                    foreach (Transform child in children) child.SetParent(rect, false);
                }
                return _transform;
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (activeInHierarchy) PlayerLoop.Activated(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T) return (T)(object)c;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            Collect(this, result, includeInactive);
            return result.Count > 0 ? result[0] : default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // Objects whose own active flag is off are skipped with everything below them.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> result = new List<T>();
            Collect(this, result, false);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> result, bool includeInactive)
        {
            if ((!go.activeSelfValue && !includeInactive) || go.destroyed) return;
            foreach (Component c in go.components)
            {
                if (c is T) result.Add((T)(object)c);
            }
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, result, includeInactive);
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

        public string tag
        {
            get { return gameObjectValue.tag; }
            set { gameObjectValue.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObjectValue.tag == tag;
        }

        public T GetComponent<T>()
        {
            return gameObjectValue.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectValue.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return gameObjectValue.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObjectValue.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so switching it sends no OnEnable or OnDisable message, unlike
        /// Unity, whose enabled property calls those methods on a MonoBehaviour.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine);
        }

        // Starts the method of that name, as the engine looks it up.
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = PlayerLoop.FindMethod(GetType(), methodName, 0);
            return PlayerLoop.StartCoroutine(this, (IEnumerator)method.Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.coroutines.RemoveAll(c => c.owner == (object)this);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, next = PlayerLoop.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
