// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with only the members the scripts, the example and the tests call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        string mName;

        public virtual string name { get => mName; set => mName = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = a, bAlive = b;
            return aAlive && bAlive ? ReferenceEquals(a, b) : aAlive == bAlive;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => id;

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) => PlayerLoop.pendingDestroy.Add(obj);

        /// <summary>Clones the object's GameObject with its components and children; references
        /// inside the clone point at the clone, and the copy is active.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(null, position - source.transform.position, map);
            copy.name = source.name + "(Clone)";
            // The copy is made active even when the original is inactive, unlike Unity, which
            // gives the clone the original's active state.
            copy.activeSelf = true;
            // Only the root gets the new rotation; descendants are shifted by the same offset but
            // keep their own rotations, unlike Unity, where they turn with the root.
            copy.transform.rotation = rotation;
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (System.Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only fields that hold an Object directly are remapped; Unity also remaps
                        // such references held in arrays and lists.
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) { f.SetValue(c, mapped); }
                    }
                }
            }
            return (T)map[original];
        }

        /// <summary>Active objects only.</summary>
        public static T FindObjectOfType<T>() where T : Object => PlayerLoop.Active<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            PlayerLoop.objects.Add(this);
        }

        public Transform transform { get; }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is called here, unlike Unity; the first call a new component
            // gets is Start, from PlayerLoop.Frame.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// The Transform is not in the component list, so GetComponent&lt;Transform&gt;() gives
        /// null here, while Unity returns the transform.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Deactivating an active object sends OnDisable to it and its active children.</summary>
        public void SetActive(bool value)
        {
            // Activating sends no OnEnable here, unlike Unity, and OnDisable goes to each
            // component in the active tree, including disabled Behaviours, which Unity skips.
            List<Component> disabling = !value && activeInHierarchy ? ActiveTree() : null;
            activeSelf = value;
            if (disabling != null)
            {
                foreach (Component c in disabling) { PlayerLoop.Call(c, "OnDisable", null); }
            }
        }

        internal List<Component> ActiveTree()
        {
            var list = new List<Component>(components);
            foreach (Transform child in transform.children.Where(t => t.gameObject.activeSelf)) { list.AddRange(child.gameObject.ActiveTree()); }
            return list;
        }

        internal GameObject CloneTree(Transform parent, Vector3 shift, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { layer = layer, tag = tag, activeSelf = activeSelf };
            copy.transform.SetPositionAndRotation(transform.position + shift, transform.rotation);
            copy.transform.SetParent(parent);
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components)
            {
                Component clone = c.CloneFor(copy);
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in transform.children) { child.gameObject.CloneTree(copy.transform, shift, map); }
            return copy;
        }

        /// <summary>Active objects only.</summary>
        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => PlayerLoop.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => PlayerLoop.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray()) { received |= PlayerLoop.Call(c, methodName, value); }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);

        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);

        internal Component CloneFor(GameObject owner)
        {
            var clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            clone.started = false;
            return clone;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, Time.time + time));
    }

    /// <summary>Holds world position and rotation; children need not follow their parent.</summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;
        public Transform root => mParent == null ? this : mParent.root;
        public Transform parent { get => mParent; set => SetParent(value); }

        public void SetParent(Transform newParent)
        {
            mParent?.children.Remove(this);
            mParent = newParent;
            mParent?.children.Add(this);
        }

        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition != position) { rotation = Quaternion.LookRotation(worldPosition - position); }
        }

        public void LookAt(Transform target) => LookAt(target.position);

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
