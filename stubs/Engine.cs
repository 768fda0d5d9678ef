// Stand-in for the Unity engine core: objects, game objects, components, behaviours, coroutines and
// invokes. Unity cannot run here; this plain replacement holds only what the game calls, plus
// Engine.Advance, which lets game time pass for the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject can be cloned here; Unity also accepts a component and clones its
            // object, but this cast throws for one.
            return (T)(Object)((GameObject)(Object)original).CloneUnder(parent);
        }

        /// <summary>The object leaves its parent at once and no longer counts as live.</summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            // Anything but a GameObject is left untouched, whereas Unity's Destroy removes a
            // component; Unity also waits until the end of the frame.
            if (go != null)
            {
                go.destroyed = true;
                go.transform.parent = null;
            }
        }
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool isDestroyed { get { return destroyed; } }

        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Where the object lacks a T, one is added, so a blank scene object serves every use.</summary>
        public T GetComponent<T>() where T : Component, new()
        {
            foreach (Component c in components)
            {
                if (c is T) return (T)c;
            }
            // Unity returns null here instead of adding a component.
            return AddComponent<T>();
        }

        /// <summary>Looks at this object first, then its children in order; null when none has a T.</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T) return (T)c;
            }
            // Inactive children are searched too, unlike Unity, which skips inactive objects
            // unless told otherwise.
            foreach (Transform child in transform)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }

        internal GameObject CloneUnder(Transform parent)
        {
            GameObject clone = new GameObject(name + "(Clone)");
            clone.active = active;
            foreach (Component c in components)
            {
                Component copy = c.CopyFor(clone);
                clone.components.Add(copy);
            }
            foreach (Transform child in transform)
            {
                child.gameObject.CloneUnder(clone.transform);
            }
            clone.transform.parent = parent;
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component, new() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }

        internal virtual Component CopyFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator routine;
        internal Coroutine(IEnumerator routine) { this.routine = routine; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the first step at once; null when the coroutine ends on that step.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            // Unity returns a Coroutine even when the routine ends on its first step.
            return Engine.Step(this, coroutine) ? coroutine : null;
        }

        public void StopCoroutine(IEnumerator routine) { Engine.Cancel(s => s.coroutine != null && s.coroutine.routine == routine); }

        public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Schedule(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName) { Engine.Cancel(s => s.owner == this && s.method == methodName); }

        public static void print(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// The stand-in's clock. Nothing runs by itself: Advance lets game time pass and runs every
    /// coroutine step and invoke that falls due, in time order.
    /// </summary>
    public static class Engine
    {
        internal class Pending
        {
            public double time;
            public long order;
            public MonoBehaviour owner;
            public Coroutine coroutine;
            public string method;
            public float repeat;
            public bool cancelled;
        }

        static readonly List<Pending> pending = new List<Pending>();
        static long order;

        public static double time { get; private set; }

        /// <summary>Starts afresh, as a new run of the program: no pending steps, prefs read again from disk.</summary>
        public static void Reset()
        {
            pending.Clear();
            time = 0;
            PlayerPrefs.Forget();
            SceneManagement.SceneManager.sceneToLoad = null;
        }

        public static void Advance(double seconds)
        {
            double end = time + seconds;
            while (true)
            {
                Pending next = null;
                foreach (Pending p in pending)
                {
                    if (!p.cancelled && p.time <= end && (next == null || p.time < next.time || (p.time == next.time && p.order < next.order)))
                        next = p;
                }
                if (next == null) break;
                time = next.time;
                if (next.coroutine != null)
                {
                    pending.Remove(next);
                    // Steps keep running after their object is destroyed or deactivated, which in
                    // Unity stops its coroutines.
                    Step(next.owner, next.coroutine);
                }
                else
                {
                    if (next.repeat < 0f) pending.Remove(next);
                    Call(next.owner, next.method);
                    if (next.repeat >= 0f)
                    {
                        if (next.cancelled) pending.Remove(next);
                        else { next.time += next.repeat; next.order = order++; }
                    }
                }
            }
            pending.RemoveAll(p => p.cancelled);
            time = end;
        }

        internal static bool Step(MonoBehaviour owner, Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext()) return false;
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            // Any yield other than WaitForSeconds, null included, resumes within the same Advance
            // after zero seconds, whereas Unity waits for the next frame.
            pending.Add(new Pending { time = time + (wait != null ? wait.seconds : 0f), order = order++, owner = owner, coroutine = coroutine });
            return true;
        }

        internal static void Schedule(MonoBehaviour owner, string method, float delay, float repeat)
        {
            pending.Add(new Pending { time = time + delay, order = order++, owner = owner, method = method, repeat = repeat });
        }

        internal static void Cancel(Predicate<Pending> match)
        {
            foreach (Pending p in pending)
            {
                if (match(p)) p.cancelled = true;
            }
        }

        static void Call(MonoBehaviour owner, string method)
        {
            MethodInfo info = owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                info.Invoke(owner, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene the game asked for last, for the host to load.</summary>
        public static string sceneToLoad;

        /// <summary>
        /// Only records the name; Unity would load the scene.
        /// </summary>
        public static void LoadScene(string sceneName) { sceneToLoad = sceneName; }
    }
}
