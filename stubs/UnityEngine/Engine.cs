// Stands in for the Unity engine: scene objects, components, coroutines and the frame loop that a host runs.
// Time is simulated: it passes only as the host runs frames, so every run is repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        internal bool Awoken, Started;

        public GameObject gameObject { get; internal set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.Run(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.Run(this, (IEnumerator)Engine.Call(this, methodName), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.Stop(this, methodName);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string Name;
        internal long ResumeAt;
        internal bool Stopped;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class GameObject
    {
        internal readonly List<MonoBehaviour> Components = new List<MonoBehaviour>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            Engine.Objects.Add(this);
        }

        public string name { get; set; }

        public bool activeSelf { get; private set; }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            component.gameObject = this;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : MonoBehaviour
        {
            return (T)Components.Find(c => c is T);
        }

        public static GameObject Find(string name)
        {
            return Engine.Objects.Find(o => o.activeSelf && o.name == name);
        }

        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour component in Components.ToArray())
            {
                Engine.Call(component, methodName);
            }
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour component in Components.ToArray())
            {
                Engine.Call(component, methodName, value);
            }
        }
    }

    /// <summary>
    /// The host's side of the engine: it builds a scene with new GameObject(...), runs frames, reads the
    /// controls of the last frame and clicks or types into them by number; the next frame hands that on. A level
    /// loaded in a frame has its first frame run at once.
    /// </summary>
    public static class Engine
    {
        public const int FrameMilliseconds = 50;

        public static readonly Dictionary<int, Action> Levels = new Dictionary<int, Action>();

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static int? LevelToLoad;
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static long Now;

        public static IReadOnlyList<Control> Controls
        {
            get { return GUI.Last; }
        }

        /// <summary>
        /// A fresh engine: no objects, no levels, time at zero, PlayerPrefs kept in prefsFile.
        /// </summary>
        public static void Reset(string prefsFile)
        {
            Objects.Clear();
            Coroutines.Clear();
            Levels.Clear();
            LevelToLoad = null;
            Now = 0;
            GUI.Last.Clear();
            PlayerPrefs.Open(prefsFile);
        }

        public static void Click(int control)
        {
            GUI.Clicked = control;
        }

        public static void Type(int control, string text)
        {
            GUI.Clicked = control;
            GUI.Typed = text;
        }

        public static void Wait(float seconds)
        {
            long end = Now + (long)Math.Round(seconds * 1000);
            while (Now < end)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Now += FrameMilliseconds;
            foreach (MonoBehaviour component in Active())
            {
                if (!component.Awoken)
                {
                    component.Awoken = true;
                    Call(component, "Awake");
                }
            }
            foreach (MonoBehaviour component in Active())
            {
                if (!component.Started)
                {
                    component.Started = true;
                    Call(component, "Start");
                }
            }
            foreach (MonoBehaviour component in Active())
            {
                Call(component, "Update");
            }
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (!coroutine.Stopped && coroutine.Owner.gameObject.activeSelf && coroutine.ResumeAt <= Now)
                {
                    Step(coroutine);
                }
            }
            // As in the engine, a click or typing is an event of its own that OnGUI handles before the repaint.
            for (int pass = GUI.Clicked.HasValue ? 0 : 1; pass < 2; pass++)
            {
                GUI.BeginFrame();
                foreach (MonoBehaviour component in Active())
                {
                    Call(component, "OnGUI");
                }
                GUI.EndFrame();
            }
            if (LevelToLoad.HasValue)
            {
                int level = LevelToLoad.Value;
                LevelToLoad = null;
                Objects.Clear();
                Coroutines.Clear();
                Levels[level]();
                Frame();
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine coroutine = new Coroutine { Owner = owner, Routine = routine, Name = name };
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (Coroutine coroutine in Coroutines.FindAll(c => c.Owner == owner && c.Name == name))
            {
                coroutine.Stopped = true;
                Coroutines.Remove(coroutine);
            }
        }

        // Runs a coroutine up to its next yield: a WaitForSeconds resumes it once that time has passed,
        // anything else (a finished WWW, null) on the next frame.
        private static void Step(Coroutine coroutine)
        {
            if (!coroutine.Routine.MoveNext())
            {
                Coroutines.Remove(coroutine);
                return;
            }
            WaitForSeconds wait = coroutine.Routine.Current as WaitForSeconds;
            coroutine.ResumeAt = Now + (wait == null ? 1 : (long)Math.Round(wait.Seconds * 1000));
        }

        private static List<MonoBehaviour> Active()
        {
            List<MonoBehaviour> components = new List<MonoBehaviour>();
            foreach (GameObject gameObject in Objects.ToArray())
            {
                if (gameObject.activeSelf)
                {
                    components.AddRange(gameObject.Components);
                }
            }
            return components;
        }

        // Calls a method by name, private ones too, as the engine calls Awake, OnGUI or a SendMessage receiver.
        internal static object Call(object target, string name, params object[] args)
        {
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.Name == name && method.GetParameters().Length == args.Length)
                {
                    return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
            return null;
        }
    }
}
