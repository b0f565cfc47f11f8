// Stand-in for the Unity engine, not Unity's code: the components that the game's scripts use.
// Nothing is drawn or heard; each one only keeps its values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float nearClipPlane = 0.3f;
        public float orthographicSize = 5f;
    }

    public class Animator : Component
    {
        public float speed = 1f;
        // Host side: the state that Play last chose.
        public string state;
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            return parameters.TryGetValue(name, out object value) ? (int)value : 0;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out object value) && (bool)value;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public bool flipX;
        public int sortingOrder;
    }

    public class AudioClip : Object
    {
        public readonly float length;

        /// <summary>
        /// Unity builds clips only through AudioClip.Create, while this stub takes a name and a
        /// length directly.
        /// </summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    // Plays for the clip's length of game time; setting another clip stops it.
    public class AudioSource : Component
    {
        private AudioClip current;
        private double end = -1;

        public AudioClip clip
        {
            get { return current; }
            set
            {
                current = value;
                end = -1;
            }
        }

        public bool isPlaying
        {
            get { return Engine.now < end; }
        }

        public void Play()
        {
            end = Engine.now + (current == null ? 0f : current.length);
        }
    }

    /// <summary>
    /// Unlike Unity's WaitWhile, which is a CustomYieldInstruction that a coroutine can yield, this
    /// stub only holds the predicate and reports it through keepWaiting.
    /// </summary>
    public class WaitWhile
    {
        private readonly System.Func<bool> predicate;

        public WaitWhile(System.Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public bool keepWaiting
        {
            get { return predicate(); }
        }
    }
}
