// A stand-in for the Unity engine: objects, components, behaviours, coroutines and a frame loop of
// its own, which the host (example/ and tests/) drives in place of the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        }

        // Active objects and their components, as the engine finds them.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeSelf).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public string tag;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; }

        public Transform transform { get { return GetComponent<Transform>() ?? AddComponent<Transform>(); } }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// No Awake or OnEnable is called here, unlike Unity, which runs Awake when a component is
        /// added to an active object; this stub's frame loop calls only Start, FixedUpdate and
        /// Update.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        // Calls the named method on each component that has it, as the engine delivers OnMouseDown.
        public void SendMessage(string methodName)
        {
            // A message no component takes is dropped silently here, while Unity's SendMessage by
            // default logs an error when there is no receiver.
            foreach (Component component in components.ToArray())
            {
                Engine.Call(component, methodName);
            }
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, as does a tag no active object has;
        /// Unity throws for a tag not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => g.activeSelf && g.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        // Runs the routine at once up to its first yield.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            coroutine.Step(this);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            coroutines.RemoveAll(c => c.routine == routine);
        }

        // Also from inside a routine: what it starts afterwards keeps running.
        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal double resumeAt;
        internal long frame;

        internal void Step(MonoBehaviour owner)
        {
            if (!routine.MoveNext())
            {
                owner.coroutines.Remove(this);
                return;
            }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeAt = Engine.now + (wait == null ? 0 : wait.seconds);
            frame = Engine.frame;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // The stand-in's own frame loop, the engine's part; Unity has no such class.
    public static class Engine
    {
        internal const double step = 0.02;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static double now;
        internal static long frame;
        internal static string pendingScene;

        // Builds the objects of the named scene when it is loaded.
        public static Action<string> sceneBuilder;

        // Drops every object, kept ones too, and sets the clock back.
        public static void Reset()
        {
            objects.Clear();
            now = 0;
            frame = 0;
            pendingScene = null;
        }

        public static void Load(string scene)
        {
            objects.RemoveAll(g => !g.kept);
            SceneManager.activeScene = scene;
            sceneBuilder?.Invoke(scene);
        }

        // Runs the frames of the given number of seconds.
        public static void Run(float seconds)
        {
            for (long frames = (long)Math.Round(seconds / step); frames > 0; frames--)
            {
                frame++;
                now = frame * step;
                MonoBehaviour[] behaviours = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
                Each(behaviours, "Start", b => !b.started && (b.started = true));
                Each(behaviours, "FixedUpdate", b => b.started);
                Each(behaviours, "Update", b => b.started);
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                    {
                        if (behaviour.coroutines.Contains(coroutine) && coroutine.frame < frame && coroutine.resumeAt <= now + 1e-6)
                        {
                            coroutine.Step(behaviour);
                        }
                    }
                }
                if (pendingScene != null)
                {
                    string scene = pendingScene;
                    pendingScene = null;
                    Load(scene);
                }
            }
        }

        static void Each(MonoBehaviour[] behaviours, string method, Func<MonoBehaviour, bool> when)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.gameObject.activeSelf && when(behaviour))
                {
                    Call(behaviour, method);
                }
            }
        }

        // Finds the method by name, private or not, as the engine does.
        internal static void Call(object target, string method)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
