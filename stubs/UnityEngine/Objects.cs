// Stand-in for the Unity engine (UnityEngine): the object model. GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with AddComponent, GetComponent, activity, parenting and Instantiate.
// No renderer: PlayerLoop (PlayerLoop.cs) calls the scripts' messages the way the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the Unity object model. A GameObject owns a list of components, with its transform
    /// first, and registers with PlayerLoop when built. AddComponent triggers Awake through
    /// PlayerLoop, and Transform parent changes report activity to it. Instantiate deep-copies a
    /// GameObject tree through Cloner and points references inside the copy at the copied objects.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original);
        }

        public static void Destroy(Object obj)
        {
            // Destroy acts at once, removing the component or detaching the object, where Unity
            // waits until the end of the frame and sends OnDestroy. Since no equality operator is
            // overloaded, a destroyed object never compares equal to null here, as it does in
            // Unity.
            if (obj == null) return;
            if (obj is GameObject go) go.transform.SetParent(null, false);
            else if (obj is Component c) c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        internal object ShallowCopy()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            // Every object gets a RectTransform, where Unity gives a new GameObject a plain
            // Transform.
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            PlayerLoop.Register(this);
            foreach (Type t in types) AddComponent(t);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            PlayerLoop.ActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds what [RequireComponent] asks for first; Awake runs at once on an active object.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.type) == null) AddComponent(rc.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (activeInHierarchy && !isAsset) PlayerLoop.Awake(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>Depth first from this object, active objects only, as the engine does by default.</summary>
        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            Component c = GetComponent(type);
            for (int i = 0; c == null && i < transform.childCount; i++)
                c = transform.GetChild(i).gameObject.GetComponentInChildren(type);
            return c;
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray()) PlayerLoop.Send(c, methodName);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag => owner.tag;

        internal void Attach(GameObject go)
        {
            owner = go;
            // The name is copied once, so renaming the GameObject later leaves its components, and
            // Transform.Find, with the old name. In Unity a component's name is always its
            // GameObject's name.
            name = go.name;
        }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public Component GetComponentInChildren(Type type) => owner.GetComponentInChildren(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.StopCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) PlayerLoop.StopCoroutine(this, routine.routine);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutine(this, null);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal bool done;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>World position is the parent's plus the local one; no rotation or scale is applied.</summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles
        {
            get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool was = owner.activeInHierarchy;
            Vector3 pos = position, euler = eulerAngles;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = euler;
            }
            PlayerLoop.ActivityChanged(owner, was);
        }

        /// <summary>A path of child names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal Transform CopyLocal(Transform into)
        {
            into.localPosition = localPosition;
            into.localScale = localScale;
            into.localEulerAngles = localEulerAngles;
            return into;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>Instantiate: copies an object with its children and components, and points references
    /// inside the copy at the copy.</summary>
    static class Cloner
    {
        public static Object Clone(Object original)
        {
            if (!(original is GameObject) && !(original is Component))
                return (Object)original.ShallowCopy();
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (Object o in map.Values.ToList())
                if (o is Component c && !(c is Transform)) Remap(c, map);
            PlayerLoop.ActivityChanged(copy, false);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, where Unity adds "(Clone)" to the name of the root
            // copy.
            var go = new GameObject(source.name) { active = source.active, tag = source.tag };
            map[source] = go;
            map[source.transform] = source.transform.CopyLocal(go.transform);
            if (source.transform is RectTransform sr && go.transform is RectTransform gr)
            {
                gr.sizeDelta = sr.sizeDelta;
                gr.anchoredPosition = sr.anchoredPosition;
            }
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)c.ShallowCopy();
                copy.awoken = copy.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            for (int i = 0; i < source.transform.childCount; i++)
                CopyTree(source.transform.GetChild(i).gameObject, go.transform, map);
            return go;
        }

        static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(target);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                        f.SetValue(target, mapped);
                    else if (value is Events.UnityEvent e)
                        f.SetValue(target, e.Copy());
                    else if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] != null && map.TryGetValue(copy[i], out Object m)) copy[i] = m;
                        f.SetValue(target, copy);
                    }
                }
            }
        }
    }
}
