// Stand-in for Unity's player loop. Everything public here is host-only: the host (example/) and the
// tests step frames, register scene 0's builder, load it, and clear the world between tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Drives every frame for the host: each step calls Time.Advance, then runs Start for each
    /// running, awoken behaviour not yet started (repeating until a pass starts none), then
    /// FixedUpdate, physics, Update, due coroutines, invokes and timed actions, tweens, LateUpdate
    /// and end-of-frame coroutines. After that it carries out deferred destroys and a requested
    /// scene load, then prunes destroyed entries from its shared lists. RefreshActive, Activate and
    /// RefreshEnabled keep Awake, OnEnable and OnDisable in step with activation. While a scene
    /// builder runs, s_Suspended holds them back so that the scene's objects wake together.
    /// </summary>
    public static class Engine
    {
        public const float k_FrameTime = 1f / 60f;

        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeData> s_Invokes = new List<InvokeData>();
        static readonly List<(float Time, Action Action)> s_TimedActions = new List<(float, Action)>();
        internal static bool s_IsAtEndOfFrame;
        static readonly Dictionary<int, Action> s_SceneBuilders = new Dictionary<int, Action>();
        static readonly HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();
        static int s_PendingScene = -1;
        internal static int s_Suspended;

        internal class InvokeData
        {
            public MonoBehaviour Owner;
            public string MethodName;
            public float Time;
        }

        /// <summary>
        /// Host-only: exceptions thrown by the game's messages during frames (each is also logged).
        /// </summary>
        public static readonly List<Exception> s_Exceptions = new List<Exception>();

        /// <summary>
        /// Host-only: the builder that SceneManager.LoadScene(i_Index) runs.
        /// </summary>
        public static void RegisterScene(int i_Index, Action i_Builder)
        {
            s_SceneBuilders[i_Index] = i_Builder;
        }

        /// <summary>
        /// Host-only: loads a scene now: every root not kept by DontDestroyOnLoad is destroyed, the
        /// builder runs, then the new objects wake up together, as a loaded scene does.
        /// </summary>
        public static void LoadScene(int i_Index)
        {
            foreach (GameObject gameObject in s_GameObjects.ToArray())
            {
                if (!gameObject.m_IsDestroyed && gameObject.transform.parent == null && !gameObject.m_IsKept)
                {
                    DestroyNow(gameObject);
                }
            }
            s_Suspended++;
            try
            {
                // A scene index with no registered builder throws KeyNotFoundException here,
                // whereas Unity logs an error and loads nothing.
                s_SceneBuilders[i_Index]();
            }
            finally
            {
                s_Suspended--;
            }
            foreach (GameObject gameObject in s_GameObjects.ToArray())
            {
                if (gameObject.transform.parent == null)
                {
                    RefreshActive(gameObject);
                }
            }
        }

        internal static void RequestScene(int i_Index)
        {
            s_PendingScene = i_Index;
        }

        /// <summary>
        /// Host-only: runs frames of 1/60 s each.
        /// </summary>
        public static void Step(int i_Frames = 1)
        {
            for (int i = 0; i < i_Frames; i++)
            {
                step();
            }
        }

        static void step()
        {
            Time.Advance();
            // Objects that a Start makes get their Start in the same frame.
            for (int started = -1; started != 0;)
            {
                started = 0;
                foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
                {
                    if (!behaviour.m_IsStarted && behaviour.m_IsAwoken && behaviour.IsRunning)
                    {
                        behaviour.m_IsStarted = true;
                        started++;
                        Messages.Send(behaviour, "Start");
                    }
                }
            }
            // Unlike Unity, which runs FixedUpdate zero or more times per frame on its own fixed
            // timestep, this stub runs it exactly once per step.
            sendToStarted("FixedUpdate");
            Physics.Step(s_Colliders, s_Contacts);
            sendToStarted("Update");
            runCoroutines();
            DG.Tweening.DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
            sendToStarted("LateUpdate");
            s_IsAtEndOfFrame = true;
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (!coroutine.m_IsDone && coroutine.m_IsAtEndOfFrame && coroutine.m_ResumeFrame <= Time.frameCount)
                {
                    coroutine.Resume();
                }
            }
            s_IsAtEndOfFrame = false;
            Input.EndFrame();
            while (s_PendingDestroy.Count > 0)
            {
                Object[] pending = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object item in pending)
                {
                    DestroyNow(item);
                }
            }
            if (s_PendingScene >= 0)
            {
                int scene = s_PendingScene;
                s_PendingScene = -1;
                LoadScene(scene);
            }
            s_Coroutines.RemoveAll(x => x.m_IsDone);
            s_GameObjects.RemoveAll(x => x.m_IsDestroyed);
            s_Behaviours.RemoveAll(x => x.m_IsDestroyed);
            s_Colliders.RemoveAll(x => x.m_IsDestroyed);
        }

        static void sendToStarted(string i_Message)
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.m_IsStarted && behaviour.IsRunning)
                {
                    Messages.Send(behaviour, i_Message);
                }
            }
        }

        static void runCoroutines()
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (!coroutine.m_IsDone && !coroutine.m_IsAtEndOfFrame && coroutine.m_ResumeFrame <= Time.frameCount && coroutine.m_ResumeTime <= Time.time)
                {
                    coroutine.Resume();
                }
            }
            foreach (InvokeData invoke in s_Invokes.ToArray())
            {
                if (invoke.Time <= Time.time)
                {
                    s_Invokes.Remove(invoke);
                    if (!invoke.Owner.m_IsDestroyed)
                    {
                        Messages.Send(invoke.Owner, invoke.MethodName);
                    }
                }
            }
            foreach ((float Time, Action Action) timed in s_TimedActions.ToArray())
            {
                if (timed.Time <= Time.realtimeSinceStartup)
                {
                    s_TimedActions.Remove(timed);
                    timed.Action();
                }
            }
        }

        /// <summary>
        /// Runs i_Action in the first frame at least i_Seconds of real time from now (the next frame at 0).
        /// </summary>
        internal static void After(float i_Seconds, Action i_Action)
        {
            s_TimedActions.Add((Time.realtimeSinceStartup + i_Seconds, i_Action));
        }

        internal static void Register(Component i_Component)
        {
            if (i_Component is MonoBehaviour behaviour)
            {
                s_Behaviours.Add(behaviour);
            }
            else if (i_Component is Collider collider)
            {
                s_Colliders.Add(collider);
            }
        }

        /// <summary>
        /// Brings the object and its children in line with whether they are active in the hierarchy:
        /// Awake (the first time) and OnEnable when they turn active, OnDisable when they turn inactive.
        /// </summary>
        internal static void RefreshActive(GameObject i_GameObject)
        {
            if (s_Suspended > 0 || i_GameObject.m_IsDestroyed)
            {
                return;
            }
            bool isActive = i_GameObject.activeInHierarchy;
            if (isActive != i_GameObject.m_IsActiveApplied)
            {
                i_GameObject.m_IsActiveApplied = isActive;
                foreach (Component component in i_GameObject.m_Components.ToArray())
                {
                    if (isActive)
                    {
                        Activate(component);
                    }
                    else if (component is MonoBehaviour behaviour)
                    {
                        disable(behaviour);
                    }
                }
            }
            foreach (Transform child in i_GameObject.transform.m_Children.ToArray())
            {
                RefreshActive(child.gameObject);
            }
        }

        internal static void Activate(Component i_Component)
        {
            if (i_Component.m_IsDestroyed || !i_Component.gameObject.m_IsActiveApplied)
            {
                return;
            }
            i_Component.OnActivated();
            if (i_Component is MonoBehaviour behaviour)
            {
                if (!behaviour.m_IsAwoken)
                {
                    behaviour.m_IsAwoken = true;
                    Messages.Send(behaviour, "Awake");
                }
                RefreshEnabled(behaviour);
            }
        }

        internal static void RefreshEnabled(MonoBehaviour i_Behaviour)
        {
            bool isEnabled = i_Behaviour.enabled && i_Behaviour.m_IsAwoken && i_Behaviour.gameObject.m_IsActiveApplied && !i_Behaviour.m_IsDestroyed;
            if (isEnabled && !i_Behaviour.m_IsEnableApplied)
            {
                i_Behaviour.m_IsEnableApplied = true;
                Messages.Send(i_Behaviour, "OnEnable");
            }
            else if (!isEnabled && i_Behaviour.m_IsEnableApplied)
            {
                disable(i_Behaviour);
            }
        }

        static void disable(MonoBehaviour i_Behaviour)
        {
            foreach (Coroutine coroutine in s_Coroutines)
            {
                if (coroutine.m_Owner == i_Behaviour && !i_Behaviour.gameObject.m_IsActiveApplied)
                {
                    coroutine.m_IsDone = true;
                }
            }
            if (i_Behaviour.m_IsEnableApplied)
            {
                i_Behaviour.m_IsEnableApplied = false;
                Messages.Send(i_Behaviour, "OnDisable");
            }
        }

        internal static void DestroyNow(Object i_Object)
        {
            if (ReferenceEquals(i_Object, null) || i_Object.m_IsDestroyed)
            {
                return;
            }
            if (i_Object is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.m_Children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component component in gameObject.m_Components.ToArray())
                {
                    DestroyNow(component);
                }
                gameObject.transform.SetParentLocal(null);
            }
            else if (i_Object is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    disable(behaviour);
                    if (behaviour.m_IsAwoken)
                    {
                        Messages.Send(behaviour, "OnDestroy");
                    }
                }
                component.gameObject.m_Components.Remove(component);
            }
            else
            {
                Messages.Send(i_Object, "OnDestroy");
            }
            i_Object.m_IsDestroyed = true;
        }

        /// <summary>
        /// Host-only: destroys every object (with OnDisable and OnDestroy) and clears the engine's state:
        /// time, input, PlayerPrefs, Application.isEditor, scenes, tweens; for a test to start from nothing.
        /// </summary>
        public static void Reset()
        {
            // An OnDisable or OnDestroy may make new objects; they go too.
            while (s_GameObjects.Exists(x => !x.m_IsDestroyed))
            {
                foreach (GameObject gameObject in s_GameObjects.ToArray())
                {
                    if (gameObject.transform.parent == null)
                    {
                        DestroyNow(gameObject);
                    }
                }
            }
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Colliders.Clear();
            s_PendingDestroy.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_TimedActions.Clear();
            s_SceneBuilders.Clear();
            s_Contacts.Clear();
            s_Exceptions.Clear();
            s_PendingScene = -1;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Application.isEditor = false;
            Advertisements.Advertisement.Reset();
            DG.Tweening.DOTween.Reset();
            Heyzap.HeyzapAds.Reset();
            IronSource.Reset();
        }
    }
}
