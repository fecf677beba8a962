// Stand-in for Unity's engine: scenes, their loading, AsyncOperation and UnityEvent, plain and written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // The listeners of a UI value, such as a toggle's.
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine
{
    // Its progress goes up each frame and stops at 0.9 until allowSceneActivation; the scene then loads at the end of that frame.
    public class AsyncOperation
    {
        internal string sceneName;

        internal AsyncOperation()
        {
        }

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    // A scene holds no objects of its own here: its objects are made by the sceneLoaded handlers.
    public static class SceneManager
    {
        static Scene activeScene = new Scene("");
        static string pending;
        static bool loading;
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        // Loads at the end of the frame; called between frames, it loads at once.
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
            if (!Host.inFrame)
            {
                LoadPending();
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation { sceneName = sceneName };
            operations.Add(operation);
            return operation;
        }

        internal static void EndOfFrame()
        {
            foreach (AsyncOperation operation in operations.ToArray())
            {
                operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                if (operation.progress >= 0.9f && operation.allowSceneActivation)
                {
                    operations.Remove(operation);
                    operation.progress = 1f;
                    operation.isDone = true;
                    pending = operation.sceneName;
                }
            }
            LoadPending();
        }

        // Destroys every object (with OnDisable and OnDestroy), makes the scene active and tells sceneLoaded.
        static void LoadPending()
        {
            if (loading)
            {
                return;
            }
            loading = true;
            try
            {
                while (pending != null)
                {
                    string name = pending;
                    pending = null;
                    Lifecycle.DestroyAll();
                    activeScene = new Scene(name);
                    if (sceneLoaded != null)
                    {
                        foreach (Delegate handler in sceneLoaded.GetInvocationList())
                        {
                            try
                            {
                                ((UnityAction<Scene, LoadSceneMode>)handler)(activeScene, LoadSceneMode.Single);
                            }
                            catch (Exception e)
                            {
                                Lifecycle.Report(e);
                            }
                        }
                    }
                }
            }
            finally
            {
                loading = false;
            }
        }

        internal static void Clear()
        {
            activeScene = new Scene("");
            pending = null;
            operations.Clear();
        }
    }
}
