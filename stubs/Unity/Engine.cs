// Stand-in for the Unity engine's scene and frame loop (UnityEngine): objects, game objects,
// components, transforms, coroutines, and the loop that runs Awake, Start, Update, coroutines,
// tweens and destroys. Missing nodes and components are made when a script looks them up, as the
// scene, which is not in the repository, would hold them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static void Destroy(Object obj)
        {
            // Only a GameObject is destroyed here; a Component passed in is skipped at the end of
            // the frame, unlike Unity, which removes that component.
            Engine.destroyQueue.Add(obj);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here; another Object fails the cast, unlike Unity,
            // which also clones a component together with its GameObject.
            GameObject copy = GameObject.Copy((GameObject)original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform.gameObject = this;
            components.Add(transform);
            if (inScene)
                Engine.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes; no OnEnable or OnDisable is sent, unlike Unity.
            active = value;
        }

        /// <summary>
        /// Gives the component of type T, made on the spot when the node has none.
        /// </summary>
        public T GetComponent<T>() where T : Component
        {
            T found = FindComponent<T>();
            // A missing component is added on the spot, unlike Unity, which gives null.
            return found != null ? found : (T)Add(typeof(T));
        }

        /// <summary>
        /// The component of type T if the node has one; never makes anything.
        /// </summary>
        public T FindComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)c;
            return null;
        }

        /// <summary>
        /// Every component of type T on the node; never makes anything.
        /// </summary>
        public List<T> FindComponents<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T)
                    list.Add((T)c);
            return list;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Add(typeof(T));
        }

        Component Add(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            // Awake runs at once even on an inactive node, unlike Unity, which waits until the
            // node is activated.
            Engine.Call(c, "Awake");
            return c;
        }

        public static GameObject FindWithTag(string tag)
        {
            // Inactive nodes are searched too, unlike Unity, which finds active ones only.
            foreach (GameObject root in Engine.roots)
                foreach (GameObject go in Engine.Walk(root, false))
                    if (go.tag == tag)
                        return go;
            return null;
        }

        internal static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component cc = c.Copy();
                cc.gameObject = copy;
                copy.components.Add(cc);
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copy.transform);
            foreach (Component c in copy.components.ToArray())
                Engine.Call(c, "Awake");
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A routine goes on stepping after its owner is disabled or destroyed, unlike Unity,
            // which stops it then.
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.routine == routine)
                    c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.owner == this)
                    c.done = true;
        }
    }

    public sealed class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        internal Transform() { }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                else
                    Engine.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                else if (!gameObject.destroyed)
                    Engine.roots.Add(gameObject);
            }
        }

        /// <summary>
        /// World position: the parents' local positions added up.
        /// </summary>
        public Vector3 position
        {
            // Parents' rotation and scale are left out, unlike Unity's world position, which
            // applies them.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Finds the node at a path of child names ("a/b"), inactive ones included, and makes the
        /// nodes that are missing.
        /// </summary>
        public Transform Find(string path)
        {
            // Unity's Find gives null for a missing path; this one makes the nodes.
            return Find(path, true);
        }

        /// <summary>
        /// Finds the node at a path, or gives null; never makes anything.
        /// </summary>
        public Transform Find(string path, bool make)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = cur.children.Find(t => t.name == part);
                if (next == null)
                {
                    if (!make)
                        return null;
                    next = new GameObject(part).transform;
                    next.parent = cur;
                }
                cur = next;
            }
            return cur;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal override Component Copy()
        {
            throw new InvalidOperationException("A Transform is copied with its GameObject.");
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        object waitFor;
        int readyFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>
        /// Runs the routine to its next yield once what it waits for is over: a frame for null or a
        /// number, the end of a Coroutine, a WWW's download (done when it is made).
        /// </summary>
        internal void Step()
        {
            if (done || Engine.frameCount < readyFrame)
                return;
            Coroutine inner = waitFor as Coroutine;
            if (inner != null && !inner.done)
                return;
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                done = true;
                return;
            }
            waitFor = routine.Current;
            // Anything other than a Coroutine waits one frame, so WaitForSeconds ends on the next
            // frame, unlike Unity, which waits out the given time.
            readyFrame = Engine.frameCount + 1;
        }
    }

    /// <summary>
    /// The player loop, driven by the Player: one Frame call is one frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static IList<GameObject> Roots { get { return roots; } }

        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // No LateUpdate or FixedUpdate is sent, unlike Unity.
            foreach (MonoBehaviour b in live)
                if (!b.gameObject.destroyed && b.gameObject.activeInHierarchy)
                    Call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                c.Step();
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Update(deltaTime);
            foreach (Object o in destroyQueue.ToArray())
            {
                GameObject go = o as GameObject;
                if (go == null)
                    continue;
                // No OnDestroy is sent to the node's scripts, unlike Unity.
                go.destroyed = true;
                go.transform.parent = null;
            }
            destroyQueue.Clear();
            Input.EndFrame();
        }

        /// <summary>
        /// Calls a message such as OnApplicationFocus on every active script.
        /// </summary>
        public static void Broadcast(string method)
        {
            foreach (MonoBehaviour b in Behaviours())
                Call(b, method);
        }

        /// <summary>
        /// Sends a message as Unity does: by name, to a method of any access; an exception is logged.
        /// </summary>
        public static void Call(Component target, string method)
        {
            Type type = target.GetType();
            MethodInfo m;
            if (!methods.TryGetValue(type.FullName + "." + method, out m))
            {
                m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[type.FullName + "." + method] = m;
            }
            if (m == null)
                return;
            try
            {
                // A method taking one argument always receives true, unlike Unity, which passes
                // the real state, such as false when focus is lost.
                m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { true } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static IEnumerable<GameObject> Walk(GameObject go, bool activeOnly)
        {
            if (activeOnly && !go.activeSelf)
                yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Walk(child.gameObject, activeOnly))
                    yield return g;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in Walk(root, true))
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour)
                            list.Add((MonoBehaviour)c);
            return list;
        }
    }
}
