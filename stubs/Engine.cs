// Stand-in for the Unity player loop, not part of Unity's API: the host and the tests call
// Engine.Frame() to run one frame of 1/30 s, Engine.Broadcast() for the application messages, and
// Engine.Reset() to start again from nothing. Physics is the plain kind DESIGN.md describes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's player loop. Each Frame moves time by a fixed 1/30 s scaled by
    /// Time.timeScale, then runs Start, FixedUpdate and physics, Update, coroutines, LateUpdate and
    /// the due destroys, in that order. Reset clears every list and restores time and input.
    /// Message methods are found by reflection up the base types and cached per type and name.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> m_Objects = new List<GameObject>();
        internal static readonly List<(Object target, float time)> m_Pending = new List<(Object, float)>();
        internal static readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        static HashSet<(Collider, Collider)> m_Triggers = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> m_Contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> m_Methods = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>
        /// Awake, then Start for the new, FixedUpdate and physics unless time is stopped, Update,
        /// coroutines, LateUpdate, and last the destroys that are due.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // realtimeSinceStartup advances by the unscaled 1/30 s, not by the wall clock as in
            // Unity, so it counts frames even while timeScale is 0.
            Time.realtimeSinceStartup += FrameTime;
            foreach (MonoBehaviour b in Live())
            {
                if (!b.m_Started)
                {
                    b.m_Started = true;
                    Invoke(b, "Start", null);
                }
            }
            // Unlike Unity, which runs FixedUpdate on its own fixed step (zero or more times a
            // frame), this stub runs it at most once per frame, and never while timeScale is 0.
            if (Time.timeScale > 0)
            {
                Call("FixedUpdate");
                Physics();
            }
            Call("Update");
            foreach (Coroutine c in m_Coroutines.ToArray())
            {
                Step(c);
            }
            m_Coroutines.RemoveAll(c => c.m_Done);
            Call("LateUpdate");
            foreach ((Object target, float time) in m_Pending.ToArray())
            {
                if (time <= Time.time)
                {
                    m_Pending.Remove((target, time));
                    Kill(target);
                }
            }
            Input.EndFrame();
        }

        public static void Broadcast(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in Live())
            {
                Invoke(b, methodName, value);
            }
        }

        public static void Reset()
        {
            m_Objects.ToList().ForEach(Kill);
            m_Pending.Clear();
            m_Coroutines.Clear();
            m_Triggers.Clear();
            m_Contacts.Clear();
            Time.timeScale = 1;
            Time.time = 0;
            Time.realtimeSinceStartup = 0;
            Input.Clear();
        }

        static List<MonoBehaviour> Live()
        {
            return m_Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components).OfType<MonoBehaviour>()
                .Where(b => b.enabled && b.m_Awoken && !b.m_Destroyed).ToList();
        }

        static void Call(string methodName)
        {
            foreach (MonoBehaviour b in Live())
            {
                if (b.m_Started && b.enabled && b.gameObject.activeInHierarchy && !b.m_Destroyed)
                {
                    Invoke(b, methodName, null);
                }
            }
        }

        /// <summary>
        /// Awake once for each behaviour of the tree that is now active in the hierarchy.
        /// </summary>
        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in go.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.m_Awoken)
                {
                    b.m_Awoken = true;
                    Invoke(b, "Awake", null);
                }
            }
            foreach (Transform child in go.transform)
            {
                AwakeTree(child.gameObject);
            }
        }

        internal static object Invoke(object target, string methodName, object value)
        {
            Type type = target.GetType();
            if (!m_Methods.TryGetValue((type, methodName), out MethodInfo[] methods))
            {
                List<MethodInfo> found = new List<MethodInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                {
                    found.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == methodName && m.GetParameters().Length <= 1));
                }
                methods = found.Where(m => !found.Any(o => o != m && o.GetBaseDefinition() == m)).ToArray();
                m_Methods[(type, methodName)] = methods;
            }
            MethodInfo method = methods.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1)
                && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value))) ?? methods.FirstOrDefault();
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Runs a coroutine on to its next yield once what it waits for is over; it ends with its
        /// owner or when the owner's object goes inactive.
        /// </summary>
        internal static void Step(Coroutine c)
        {
            if (c.m_Done || !c.m_Owner.gameObject.activeInHierarchy || c.m_Owner.m_Destroyed)
            {
                c.m_Done = true;
                return;
            }
            if ((c.m_Wait is WaitForSeconds && Time.time < c.m_Until)
                || (c.m_Wait is Coroutine inner && !inner.m_Done)
                || (c.m_Wait is CustomYieldInstruction y && y.keepWaiting))
            {
                return;
            }
            if (!c.m_Routine.MoveNext())
            {
                c.m_Done = true;
                return;
            }
            c.m_Wait = c.m_Routine.Current;
            if (c.m_Wait is WaitForSeconds w)
            {
                c.m_Until = Time.time + w.m_Seconds;
            }
        }

        static void Kill(Object target)
        {
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform)
                {
                    Kill(child.gameObject);
                }
                go.transform.Link(null);
                go.m_Components.ForEach(c => c.m_Destroyed = true);
                m_Objects.Remove(go);
            }
            else if (target is Component c)
            {
                c.gameObject.m_Components.Remove(c);
            }
            target.m_Destroyed = true;
        }

        /// <summary>
        /// Each body moves by its velocity, then its box is tested against every other enabled
        /// collider: triggers get OnTriggerEnter when an overlap begins; a body coming down onto a
        /// solid box rests on its top and gets the collision messages.
        /// </summary>
        static void Physics()
        {
            // Unlike Unity's physics, each collider is an axis-aligned box from Min to Max, only
            // colliders with a rigidbody move, and solid contact is settled only for a body coming
            // down from above.
            List<Collider> all = m_Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components)
                .OfType<Collider>().Where(c => c.enabled && !c.m_Destroyed).ToList();
            HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
            HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
            foreach (Collider body in all.Where(c => c.rigidbody != null))
            {
                Rigidbody rb = body.rigidbody;
                float oldBottom = body.Min.y;
                rb.transform.position += rb.velocity * Time.deltaTime;
                foreach (Collider other in all.Where(c => c.gameObject != body.gameObject))
                {
                    bool side = body.Min.x < other.Max.x && body.Max.x > other.Min.x;
                    if (body.isTrigger || other.isTrigger)
                    {
                        if (side && body.Min.y < other.Max.y && body.Max.y > other.Min.y)
                        {
                            triggers.Add((body, other));
                        }
                    }
                    else if (side && oldBottom >= other.Max.y - 0.01f && body.Min.y <= other.Max.y + 0.01f)
                    {
                        rb.transform.position += new Vector3(0, other.Max.y - body.Min.y, 0);
                        Vector3 v = rb.velocity;
                        v.y = 0;
                        rb.velocity = v;
                        contacts.Add((body, other));
                    }
                }
            }
            HashSet<(Collider, Collider)> oldTriggers = m_Triggers;
            HashSet<(Collider, Collider)> oldContacts = m_Contacts;
            m_Triggers = triggers;
            m_Contacts = contacts;
            // Only OnTriggerEnter is sent; Unity also sends OnTriggerStay and OnTriggerExit, which
            // this stub never does.
            foreach ((Collider a, Collider b) in triggers.Where(p => !oldTriggers.Contains(p)))
            {
                Message(a, b, "OnTriggerEnter", b, a);
            }
            foreach ((Collider a, Collider b) in contacts)
            {
                string name = oldContacts.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
                Message(a, b, name, new Collision(b), new Collision(a));
            }
            foreach ((Collider a, Collider b) in oldContacts.Where(p => !contacts.Contains(p)))
            {
                Message(a, b, "OnCollisionExit", new Collision(b), new Collision(a));
            }
        }

        /// <summary>
        /// Sends the message to both sides, each getting the other, while both are alive.
        /// </summary>
        static void Message(Collider a, Collider b, string methodName, object toA, object toB)
        {
            if (a && b)
            {
                a.gameObject.SendMessage(methodName, toA);
            }
            if (a && b)
            {
                b.gameObject.SendMessage(methodName, toB);
            }
        }
    }
}
