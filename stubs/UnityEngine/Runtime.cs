// Stands in for the Unity engine's small services: the screen, touch input, the application, the log, random
// numbers and text assets.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 480; }
        }

        public static int height
        {
            get { return 800; }
        }
    }

    public enum TouchPhase
    {
        Moved
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    // No touch screen here: no touches.
    public static class Input
    {
        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }
    }

    public static class Application
    {
        // Set by the host: the folder of the game's data.
        public static string dataPath { get; set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        // Takes effect after the frame: every object is dropped and the host's builder for that level runs.
        public static void LoadLevel(int index)
        {
            Engine.LevelToLoad = index;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        // The max is excluded.
        public static int Range(int min, int max)
        {
            return Generator.Next(min, max);
        }
    }

    public class TextAsset
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }
}
