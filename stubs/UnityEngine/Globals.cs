// Stand-in for the Unity engine, not Unity's code: input, time, logging, the application,
// the UI components and the scene loader.
using System.Collections.Generic;

namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }

    public enum KeyCode
    {
        Space,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        // Only in the frame that the key went down.
        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        // Host side: the player holds or lets go of a key.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key))
            {
                pressed.Add(key);
            }
            else if (!down)
            {
                held.Remove(key);
            }
        }

        internal static void EndFrame()
        {
            pressed.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time
        {
            get { return (float)Engine.now; }
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.Error.WriteLine(message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }
    }

    public static class Application
    {
        // Host side: set by Quit, it ends the host's loop.
        public static bool quitting;

        public static void Quit()
        {
            quitting = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Host side: builds the named scene afresh.
        public static System.Action<string> loader;
        private static string active = "Main";
        private static string pending;

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        internal static void EndFrame()
        {
            if (pending != null)
            {
                active = pending;
                pending = null;
                Engine.Clear();
                loader?.Invoke(active);
            }
        }
    }
}
