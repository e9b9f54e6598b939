// Stand-in for the Unity engine's player loop: object lifetimes, Awake/OnEnable/Start and the
// per-frame messages, coroutines, Instantiate's cloning, the physics step and trigger contacts.
// Not a Unity API: the host program drives it (Frame, Contact, Reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Frame runs exactly one FixedUpdate and one physics step, whereas Unity runs as many
        /// fixed steps as the elapsed time needs, from none to several.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static List<Transform> roots = new List<Transform>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static int frame;

        /// <summary>The root objects of the loaded scene and the persistent ones, in hierarchy order.</summary>
        public static IEnumerable<GameObject> Roots { get { return roots.Select(t => t.gameObject).ToList(); } }

        /// <summary>Destroys every object and forgets all engine state, as a new process would.</summary>
        public static void Reset()
        {
            foreach (Transform root in roots.ToList())
            {
                DestroyNow(root.gameObject);
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroys.Clear();
            frame = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Input.Clear();
            PlayerPrefs.Unload();
            SceneManager.pending = -1;
            Resources.assets.Clear();
            Social.Active = null;
        }

        /// <summary>One frame of 1/50 s game time, in Unity's order.</summary>
        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            RunStarts();
            Send("FixedUpdate");
            foreach (Rigidbody2D body in Walk(roots, false).SelectMany(t => t.gameObject.GetComponents<Rigidbody2D>()).ToList())
            {
                body.Step(Time.deltaTime);
            }
            Input.BeginFrame();
            Send("Update");
            RunCoroutines(false);
            Send("LateUpdate");
            RunCoroutines(true);
            List<KeyValuePair<Object, float>> due = destroys.Where(d => Time.time >= d.Value - 1e-4f).ToList();
            destroys.RemoveAll(d => Time.time >= d.Value - 1e-4f);
            foreach (KeyValuePair<Object, float> destroy in due)
            {
                DestroyNow(destroy.Key);
            }
            Input.EndFrame();
            if (SceneManager.pending >= 0)
            {
                int index = SceneManager.pending;
                SceneManager.pending = -1;
                foreach (Transform root in roots.ToList().Where(t => !t.gameObject.persistent))
                {
                    DestroyNow(root.gameObject);
                }
                SceneManager.builder?.Invoke(index);
            }
        }

        /// <summary>A trigger contact: the first collider's objects get it first, then the second's.</summary>
        public static void Contact(Collider2D first, Collider2D second)
        {
            // Contacts come only from the host, and no shapes or overlaps are tested. Unlike
            // Unity, neither isTrigger nor a Rigidbody2D on either side is needed for
            // OnTriggerEnter2D, and no OnTriggerStay2D or OnTriggerExit2D is ever sent.
            SendTrigger(first, second);
            SendTrigger(second, first);
        }

        static void SendTrigger(Collider2D self, Collider2D other)
        {
            if (self == null || !self.gameObject.activeInHierarchy)
            {
                return;
            }
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject target in targets)
            {
                foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
                {
                    Call(behaviour, "OnTriggerEnter2D", other);
                }
            }
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && !b.markedForDestroy && !b.gameObject.markedForDestroy && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToList().Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Call(b, "Start");
            }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToList().Where(b => b.started && Live(b)))
            {
                Call(b, message);
            }
        }

        internal static object Call(MonoBehaviour target, string name, params object[] args)
        {
            // Methods are matched by name and argument count only, and the match is cached per
            // type. Of two overloads with the same count, the first one found is called.
            string key = target.GetType().FullName + "." + name + "/" + args.Length;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                }
                methods[key] = method;
            }
            return method == null ? null : Invoke(method, target, args);
        }

        internal static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            string where = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
            Debug.Log(e.GetType().Name + ": " + e.Message + " " + where);
        }

        internal static Component Create(Type type, GameObject owner)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = owner;
            owner.components.Add(component);
            return component;
        }

        internal static void Activate(Component component)
        {
            if (component is MonoBehaviour b && !b.destroyed)
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    behaviours.Add(b);
                    Call(b, "Awake");
                }
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    Call(b, "OnEnable");
                }
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool wasActive = go.activeInHierarchy;
            go.activeSelfValue = value;
            HierarchyChanged(go, wasActive);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (!wasActive && active)
            {
                foreach (Transform t in Walk(new[] { go.transform }, false))
                {
                    foreach (Component component in t.gameObject.components.ToList())
                    {
                        Activate(component);
                    }
                }
            }
            else if (wasActive && !active)
            {
                // Unlike Unity, no OnDisable is sent here when an object goes inactive; only its
                // behaviours' coroutines are stopped.
                foreach (Coroutine c in coroutines.Where(c => !c.owner.gameObject.activeInHierarchy))
                {
                    c.done = true;
                }
            }
        }

        /// <summary>
        /// Enabling sends OnEnable, but disabling sends nothing here, where Unity would send
        /// OnDisable.
        /// </summary>
        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (behaviour is MonoBehaviour b && b.awoken && b.enabled && b.gameObject.activeInHierarchy)
            {
                Call(b, "OnEnable");
            }
        }

        internal static IEnumerable<Transform> Walk(IEnumerable<Transform> from, bool includeInactive)
        {
            foreach (Transform t in from.ToList())
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    yield return t;
                    foreach (Transform child in Walk(t.children, includeInactive))
                    {
                        yield return child;
                    }
                }
            }
        }

        internal static GameObject GameObjectOf(Object o)
        {
            return o as GameObject ?? ((Component)o).gameObject;
        }

        //------------------------------------------------------------Destroy

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null)
            {
                return;
            }
            if (delay <= 0)
            {
                obj.markedForDestroy = true;
                if (obj is GameObject go)
                {
                    foreach (Transform t in Walk(new[] { go.transform }, true))
                    {
                        t.gameObject.markedForDestroy = true;
                    }
                }
            }
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        /// <summary>
        /// Unlike Unity, no OnDestroy or OnDisable message reaches the behaviours destroyed here.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
                (go.transform.parentTransform == null ? roots : go.transform.parentTransform.children).Remove(go.transform);
            }
            else if (obj is Component component && !(obj is Transform))
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
            behaviours.RemoveAll(b => b.destroyed);
            foreach (Coroutine c in coroutines.Where(c => c.owner.destroyed))
            {
                c.done = true;
            }
            coroutines.RemoveAll(c => c.done);
        }

        //------------------------------------------------------------Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && c.routine == routine))
            {
                c.done = true;
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    break;
                }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    c.done = true;
                    break;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (yielded is WaitUntil until && until.predicate())
                {
                    continue;
                }
                c.waiting = yielded;
                c.waitFrame = frame;
                if (yielded is WaitForSeconds seconds)
                {
                    c.waitUntilTime = Time.time + seconds.seconds;
                }
                break;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            // Only WaitForEndOfFrame resumes in the end-of-frame pass. WaitForSeconds and
            // WaitUntil resume in the Update pass once their condition holds. Anything else
            // yielded, such as null or a WaitForFixedUpdate, resumes in the next frame's Update
            // pass, not after a FixedUpdate as in Unity.
            if (c.waiting is WaitForEndOfFrame || endOfFrame)
            {
                return c.waiting is WaitForEndOfFrame && endOfFrame;
            }
            if (c.waiting is WaitForSeconds)
            {
                return Time.time >= c.waitUntilTime - 1e-4f;
            }
            if (c.waiting is WaitUntil until)
            {
                return until.predicate();
            }
            return frame > c.waitFrame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && Ready(c, endOfFrame))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        //------------------------------------------------------------Instantiate

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Vector3? position) where T : Object
        {
            GameObject source = GameObjectOf(original);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (parent != null)
            {
                roots.Remove(copy.transform);
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
                if (worldPositionStays)
                {
                    copy.transform.position = source.transform.position;
                }
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            SetActive(copy, source.activeSelf);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.activeSelfValue = false;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                map[component] = Create(component.GetType(), copy);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                roots.Remove(childCopy.transform);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
                childCopy.activeSelfValue = child.gameObject.activeSelf;
            }
            return copy;
        }

        static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // This copies only part of what Unity's serialization would. Fields of engine
                    // types are copied whatever their access. Values that are not Objects, arrays,
                    // generic lists or UnityEvents, such as plain class instances or dictionaries,
                    // end up shared between original and copy by reference. Unity would instead
                    // deep-copy serializable classes and leave unserializable fields at their
                    // initial values. List items are copied even when Unity could not serialize
                    // them.
                    bool serialized = engineType || field.IsPublic || field.IsDefined(typeof(SerializeField));
                    if (serialized && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly)
                    {
                        field.SetValue(copy, MapValue(field.GetValue(source), map));
                    }
                }
            }
        }

        internal static object MapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(MapValue(array.GetValue(i), map), i);
                    }
                    return arrayCopy;
                case IList list when value.GetType().IsGenericType:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(MapValue(item, map));
                    }
                    return listCopy;
                case Events.UnityEvent unityEvent:
                    return unityEvent.CloneFor(map);
                default:
                    return value;
            }
        }
    }
}
