/*
 * Keeps attachers in a list sorted by ExecutionOrder and delivers events to them from that list.
 * Attach runs the init, Awake and remote settings calls at once. Start waits for the next Update,
 * which delivers all pending Starts before any OnUpdate_Update. Detach ends the cycle with
 * OnCoreLoop_End. Game loop events come from outside through the public OnGame_ methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Passes the init, core loop, update and game loop events to the attached LifeCycleAttachers,
    /// in their execution order.
    /// </summary>
    public class LifeCycleManager : MonoBehaviour
    {
        /// <summary>
        /// Sorted by ExecutionOrder; equal orders keep attach order.
        /// </summary>
        List<LifeCycleAttacher> m_Attachers = new List<LifeCycleAttacher>();
        /// <summary>
        /// Attached but not yet given OnCoreLoop_Start.
        /// </summary>
        List<LifeCycleAttacher> m_NotStarted = new List<LifeCycleAttacher>();
        /// <summary>
        /// Never cleared, so an attacher that is detached and attached again gets no second
        /// AppLaunch while this manager lives.
        /// </summary>
        HashSet<LifeCycleAttacher> m_Launched = new HashSet<LifeCycleAttacher>();

        public void Attach(LifeCycleAttacher i_Attacher)
        {
            // Inserts before the first attacher with a strictly greater order, so ties go after
            // earlier ones. Example: orders 0, 5, 5, 10 and a new 5 give index 3, placing it
            // between the last 5 and the 10; a new 20 finds none and goes last.
            int index = m_Attachers.FindIndex(x => x.ExecutionOrder > i_Attacher.ExecutionOrder);
            m_Attachers.Insert(index >= 0 ? index : m_Attachers.Count, i_Attacher);
            m_NotStarted.Add(i_Attacher);

            if (i_Attacher is IInitializationEvents initializationEvents)
            {
                // AppLaunch comes with the first attach only; Init with every attach.
                if (m_Launched.Add(i_Attacher))
                {
                    initializationEvents.OnInit_AppLaunch();
                }
                initializationEvents.OnInit_Init();
            }
            if (i_Attacher is ICoreLoopEvents coreLoopEvents)
            {
                coreLoopEvents.OnCoreLoop_Awake();
            }
            // Remote settings arrive once, at attach, with the Default update state.
            if (i_Attacher is IRemoteSettingsEvents remoteSettingsEvents)
            {
                remoteSettingsEvents.OnRemote_SettingsUpdate(RemoteSettingsManager.GameRemoteSettings, RemoteSettingsUpdateState.Default);
            }
        }

        public void Detach(LifeCycleAttacher i_Attacher)
        {
            m_Attachers.Remove(i_Attacher);
            m_NotStarted.Remove(i_Attacher);
            if (i_Attacher is ICoreLoopEvents coreLoopEvents)
            {
                // End comes even for an attacher that never got Start.
                coreLoopEvents.OnCoreLoop_End();
            }
        }

        void Update()
        {
            // A snapshot, so attaching or detaching inside a callback cannot break the loops; one
            // attached now waits for the next Update, and one detached now still gets this frame's
            // OnUpdate_Update.
            LifeCycleAttacher[] attachers = m_Attachers.ToArray();
            foreach (LifeCycleAttacher attacher in attachers)
            {
                // Start comes on the first Update after the attach.
                if (m_NotStarted.Remove(attacher) && attacher is ICoreLoopEvents coreLoopEvents)
                {
                    coreLoopEvents.OnCoreLoop_Start();
                }
            }
            foreach (LifeCycleAttacher attacher in attachers)
            {
                if (attacher is IUpdateEvents updateEvents)
                {
                    updateEvents.OnUpdate_Update();
                }
            }
        }

        void FixedUpdate()
        {
            foreach (LifeCycleAttacher attacher in m_Attachers.ToArray())
            {
                if (attacher is IFixedUpdateEvents fixedUpdateEvents)
                {
                    fixedUpdateEvents.OnFixedUpdate_Update();
                }
            }
        }

        public void OnGame_ModeSelection(eGameMode i_GameMode)
        {
            raiseGameLoop(x => x.OnGame_ModeSelection(i_GameMode));
        }

        public void OnGame_Start()
        {
            raiseGameLoop(x => x.OnGame_Start());
        }

        public void OnGame_Reset()
        {
            raiseGameLoop(x => x.OnGame_Reset());
        }

        public void OnGame_Pause()
        {
            raiseGameLoop(x => x.OnGame_Pause());
        }

        public void OnGame_UnPause()
        {
            raiseGameLoop(x => x.OnGame_UnPause());
        }

        public void OnGame_Continue()
        {
            raiseGameLoop(x => x.OnGame_Continue());
        }

        public void OnGame_OnGamePreOver()
        {
            raiseGameLoop(x => x.OnGame_OnGamePreOver());
        }

        public void OnGame_OnGameOver()
        {
            raiseGameLoop(x => x.OnGame_OnGameOver());
        }

        void raiseGameLoop(Action<IGameLoopEvents> i_Event)
        {
            foreach (LifeCycleAttacher attacher in m_Attachers.ToArray())
            {
                // The GameManagerBase raises these events after handling them itself; calling it
                // back would recurse.
                if (attacher is IGameLoopEvents gameLoopEvents && !(attacher is GameManagerBase))
                {
                    i_Event(gameLoopEvents);
                }
            }
        }
    }
}
