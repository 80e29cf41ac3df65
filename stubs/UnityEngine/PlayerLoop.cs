// Stand-in for the Unity engine's player loop, which the host calls once a frame; Reset clears the
// scene, input, PlayerPrefs and time for tests.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        public static void Reset()
        {
            objects.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            overlaps.Clear();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Time.time = 0;
            Random.InitState(0);
        }

        /// <summary>Start for new components, Update, triggers, particle collisions, animation
        /// events, due Invokes, then pending Destroys.</summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            StartNew();
            foreach (Behaviour b in Active<Behaviour>().Where(b => b.started))
            {
                if (b.isActiveAndEnabled) { Call(b, "Update", null); }
            }
            // Objects shown during Update start before their first trigger or particle message.
            StartNew();
            // Triggers are checked after Update and need no Rigidbody on either collider, unlike
            // Unity, which sends them from its physics step before Update and only when one side
            // has a Rigidbody; OnTriggerStay is never sent.
            Triggers();
            foreach (ParticleSystem particles in Active<ParticleSystem>())
            {
                if (particles.Collide()) { particles.gameObject.SendMessage("OnParticleCollision", particles.collision.colliderComponent.gameObject, SendMessageOptions.DontRequireReceiver); }
            }
            foreach (Animation animation in Active<Animation>()) { animation.Step(Time.deltaTime); }
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (due.target) { Call(due.target, due.method, null); }
            }
            foreach (Object o in pendingDestroy.ToList()) { DestroyNow(o); }
            pendingDestroy.Clear();
        }

        internal static List<T> Active<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

        static void StartNew()
        {
            foreach (Behaviour b in Active<Behaviour>().Where(b => !b.started && b.enabled))
            {
                b.started = true;
                Call(b, "Start", null);
            }
        }

        static void Triggers()
        {
            var now = new HashSet<(Collider, Collider)>();
            List<SphereCollider> colliders = Active<SphereCollider>().OrderBy(c => c.id).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in now.Where(p => !overlaps.Contains(p))) { Touch(a, b, "OnTriggerEnter"); }
            foreach (var (a, b) in overlaps.Where(p => !now.Contains(p) && p.Item1 && p.Item2)) { Touch(a, b, "OnTriggerExit"); }
            overlaps = now;
        }

        static void Touch(Collider a, Collider b, string message)
        {
            a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) { return; }
            // No OnDestroy is sent, unlike Unity; a destroyed GameObject gets OnDisable only
            // through SetActive, and a destroyed component gets no message.
            if (o is GameObject go)
            {
                go.SetActive(false);
                go.transform.SetParent(null);
                foreach (Component c in Tree(go))
                {
                    c.destroyed = c.gameObject.destroyed = true;
                    objects.Remove(c.gameObject);
                }
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static IEnumerable<Component> Tree(GameObject go) =>
            go.components.Append(go.transform).Concat(go.transform.children.SelectMany(t => Tree(t.gameObject)));

        /// <summary>Calls the named method, public or private, with or without the argument; an
        /// exception in it is logged and the caller goes on. False when there is no such method.</summary>
        internal static bool Call(Component target, string methodName, object value)
        {
            MethodInfo method = null;
            for (System.Type t = target.GetType(); method == null && t != null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
            }
            if (method == null) { return false; }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
