// A stand-in for Unity: the animator, sound, sprites, camera, UI and touch events that the game's
// scripts call. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds the bools the scripts set. A bool can be given a clip: while the bool stays true the
    /// clip's time runs and each event, a method name with an optional argument, is sent to the
    /// object's scripts when its time comes, as a clip's animation events are.
    /// </summary>
    public class Animator : Component
    {
        class Clip
        {
            public float length, time;
            public bool loop;
            public (float time, string method, object arg)[] events;
        }

        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, Clip> clips = new Dictionary<string, Clip>();

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (!value && clips.TryGetValue(name, out Clip clip))
            {
                clip.time = 0;
            }
        }

        public void AddClip(string name, float length, bool loop, params (float time, string method, object arg)[] events)
        {
            clips[name] = new Clip { length = length, loop = loop, events = events };
        }

        internal override void Cloned()
        {
            bools = new Dictionary<string, bool>(bools);
            var copies = new Dictionary<string, Clip>();
            foreach (var clip in clips)
            {
                copies[clip.Key] = new Clip { length = clip.Value.length, loop = clip.Value.loop, events = clip.Value.events };
            }
            clips = copies;
        }

        internal void Step()
        {
            var due = new List<(float time, string method, object arg)>();
            foreach (var pair in clips)
            {
                Clip c = pair.Value;
                if (!GetBool(pair.Key))
                {
                    continue;
                }
                float from = c.time, to = from + Time.deltaTime;
                due.AddRange(System.Array.FindAll(c.events, e => e.time >= from && e.time < to));
                if (c.loop && to >= c.length)
                {
                    to -= c.length;
                    due.AddRange(System.Array.FindAll(c.events, e => e.time < to));
                }
                c.time = to;
            }
            foreach (var e in due)
            {
                gameObject.SendMessage(e.method, e.arg);
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Plays nothing; isPlaying turns false once the clip's length has passed.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        bool playing;
        float start;

        public bool isPlaying => playing && clip != null && Time.time - start < clip.length;

        public void Play()
        {
            playing = true;
            start = Time.time;
        }

        public void Stop() => playing = false;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Component
    {
        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Loop.objects)
                {
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null)
                    {
                        return g.GetComponent<Camera>();
                    }
                }
                return null;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position, delta;
        public Camera pressEventCamera;
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
