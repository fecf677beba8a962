// Stand-in for Unity's engine: the Host, the one API Unity has not, which runs the frames for the player program and the tests.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Stand-in only: drives the engine for the player program and the tests.
    public static class Host
    {
        internal static readonly List<Exception> exceptions = new List<Exception>();
        internal static bool quitRequested;
        internal static bool inFrame;
        static readonly HashSet<Assembly> booted = new HashSet<Assembly>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static Vector3? mousePosition;
        const float FixedStep = 0.02f;
        static double fixedTime;

        public static List<Exception> Exceptions { get { return exceptions; } }
        public static bool QuitRequested { get { return quitRequested; } }
        internal static int Frame { get; private set; }

        // Raised when a Text's text changes (the player prints them).
        public static event Action<UI.Text> TextChanged;

        // Screen pixels; defaults to the screen centre.
        public static Vector3 MousePosition
        {
            get { return mousePosition ?? new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); }
            set { mousePosition = value; }
        }

        // The "Mouse ScrollWheel" axis for the next Step only, then back to 0.
        public static float Scroll { get; set; }

        // Runs every static method of the assembly that carries [RuntimeInitializeOnLoadMethod], once per process.
        public static void Boot(Assembly gameAssembly)
        {
            if (!booted.Add(gameAssembly))
            {
                return;
            }
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type type in gameAssembly.GetTypes())
            {
                foreach (MethodInfo method in type.GetMethods(flags))
                {
                    if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                    {
                        Lifecycle.Run(method, null, null);
                    }
                }
            }
        }

        // Destroys every object at once and puts the engine back as it was before the first scene (Boot stays done).
        public static void Reset()
        {
            inFrame = true;     // a scene load asked for meanwhile is dropped with the rest
            try
            {
                Lifecycle.DestroyAll();
            }
            finally
            {
                inFrame = false;
            }
            Lifecycle.Clear();
            SceneManager.Clear();
            Physics2D.Clear();
            Camera.all.Clear();
            held.Clear();
            pressed.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.scroll = 0f;
            mousePosition = null;
            Scroll = 0f;
            Time.now = 0.0;
            Time.deltaTime = 0f;
            fixedTime = 0.0;
            PlayerPrefs.values.Clear();
            Random.InitState(0);
            Cursor.visible = true;
            Event.current = null;
            exceptions.Clear();
            quitRequested = false;
            Frame = 0;
        }

        // Runs one frame with the current input.
        public static void Step(float deltaTime)
        {
            inFrame = true;
            try
            {
                Frame++;
                Time.deltaTime = deltaTime;
                Time.now += deltaTime;

                HashSet<KeyCode> now = new HashSet<KeyCode>(held);
                now.UnionWith(pressed);
                HashSet<KeyCode> down = new HashSet<KeyCode>(now);
                down.ExceptWith(Input.held);
                down.UnionWith(pressed);
                Input.held = now;
                Input.down = down;
                Input.scroll = Scroll;

                Lifecycle.RunStarts();
                // FixedUpdate at the fixed rate of 50 a second, as in Unity: none, one or more in a frame
                for (fixedTime += deltaTime; fixedTime >= FixedStep - 1e-6; fixedTime -= FixedStep)
                {
                    Time.deltaTime = FixedStep;
                    Lifecycle.RunPhase(Lifecycle.FixedUpdate);
                }
                Time.deltaTime = deltaTime;
                // Physics runs once per frame here, after all the FixedUpdate calls. Unity runs it
                // after each fixed step.
                Physics2D.Simulate();
                Physics2D.MouseEvents();
                Lifecycle.RunPhase(Lifecycle.Update);
                Lifecycle.RunInvokes();
                Lifecycle.RunCoroutines();
                Lifecycle.RunPhase(Lifecycle.LateUpdate);

                // OnGUI once for each key that went down this frame, then once for the repaint.
                List<KeyCode> keys = new List<KeyCode>(down);
                keys.Sort();
                foreach (KeyCode key in keys)
                {
                    if (key < KeyCode.Mouse0)
                    {
                        Event.current = new Event(EventType.KeyDown, key);
                        Lifecycle.RunPhase(Lifecycle.OnGUI);
                    }
                }
                // Only KeyDown and Repaint events reach OnGUI here. Unity also sends Layout and
                // mouse events.
                Event.current = new Event(EventType.Repaint, KeyCode.None);
                Lifecycle.RunPhase(Lifecycle.OnGUI);
                Event.current = null;

                Lifecycle.FlushDestroys();
                SceneManager.EndOfFrame();
            }
            finally
            {
                inFrame = false;
                pressed.Clear();
                Scroll = 0f;
            }
        }

        // Steps frames until that much time has passed.
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Step(deltaTime);
            }
        }

        public static void HoldKey(KeyCode key)
        {
            held.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            held.Remove(key);
            pressed.Remove(key);
        }

        // Down (and held) during the next Step only.
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void HoldMouse(int button)
        {
            HoldKey(KeyCode.Mouse0 + button);
        }

        public static void ReleaseMouse(int button)
        {
            ReleaseKey(KeyCode.Mouse0 + button);
        }

        public static void ClickMouse(int button)
        {
            PressKey(KeyCode.Mouse0 + button);
        }

        internal static void RaiseTextChanged(UI.Text text)
        {
            TextChanged?.Invoke(text);
        }
    }
}
