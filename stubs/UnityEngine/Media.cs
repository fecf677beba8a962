// Stand-in for Unity's engine: Camera, Canvas, sprites, textures, text assets, audio and Animator, plain and written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Every camera works as an orthographic one (whatever orthographic says), looking along +z without rotation, over the whole screen.
    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();

        public bool orthographic = true;
        public float orthographicSize = 5f;

        public Camera()
        {
            all.Add(this);
        }

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                foreach (Camera c in all)
                {
                    if (c.owner != null && c.enabledValue && c.owner.activeInHierarchy && c.owner.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float scale = UnitsPerPixel;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) * scale, eye.y + (position.y - Screen.height / 2f) * scale, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float scale = UnitsPerPixel;
            return new Vector3((position.x - eye.x) / scale + Screen.width / 2f, (position.y - eye.y) / scale + Screen.height / 2f, position.z - eye.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }
    }

    public sealed class Canvas : Behaviour
    {
    }

    public sealed class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public sealed class Sprite : Object
    {
        Bounds spriteBounds;

        Sprite()
        {
        }

        // Size in world units: the rect's pixels over pixelsPerUnit, placed around the (normalised) pivot.
        public Bounds bounds { get { return spriteBounds; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            float w = rect.width / pixelsPerUnit, h = rect.height / pixelsPerUnit;
            Sprite sprite = new Sprite();
            sprite.spriteBounds = new Bounds(new Vector3((0.5f - pivot.x) * w, (0.5f - pivot.y) * h, 0f), new Vector3(w, h, 0f));
            return sprite;
        }
    }

    public sealed class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public sealed class AudioClip : Object
    {
        AudioClip()
        {
        }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    // Makes no sound; it plays for the clip's length (or for ever when looping).
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;

        public bool isPlaying
        {
            // Pitch does not change the play time here. In Unity a higher pitch ends the clip
            // sooner.
            get { return playing && clip != null && (loop || Time.now - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.now;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        protected RuntimeAnimatorController()
        {
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
    }

    // Has no clips: it keeps the parameters it is given. A trigger stays set until ResetTrigger.
    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        [NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        /// <summary>
        /// Any name is kept, with or without a controller. Unity logs a warning when the controller
        /// has no such parameter.
        /// </summary>
        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        // Stand-in only, not Unity's: lets a test see that a trigger was set (and not reset since).
        public bool IsTriggerSet(string name)
        {
            return triggers.Contains(name);
        }
    }
}
