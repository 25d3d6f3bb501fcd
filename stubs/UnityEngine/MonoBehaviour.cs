// Stand-in for MonoBehaviour: messages found by name up the class chain (private ones too),
// coroutines and Invoke, run by Engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_IsAwoken;
        [NonSerialized] internal bool m_IsStarted;
        [NonSerialized] internal bool m_IsEnableApplied;

        internal bool IsRunning
        {
            get { return !m_IsDestroyed && enabled && m_IsEnableApplied; }
        }

        public Coroutine StartCoroutine(IEnumerator i_Routine)
        {
            // Starts even when the game object is inactive; Unity refuses there and logs an error
            // instead of running the routine.
            Coroutine coroutine = new Coroutine(this, i_Routine);
            Engine.s_Coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public Coroutine StartCoroutine(string i_MethodName)
        {
            return StartCoroutine((IEnumerator)Messages.Find(GetType(), i_MethodName, 0).Invoke(this, null));
        }

        /// <summary>
        /// Calls the method after i_Time seconds of scaled time.
        /// </summary>
        public void Invoke(string i_MethodName, float i_Time)
        {
            Engine.s_Invokes.Add(new Engine.InvokeData { Owner = this, MethodName = i_MethodName, Time = Time.time + i_Time });
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        readonly IEnumerator m_Routine;
        internal bool m_IsDone;
        internal int m_ResumeFrame;
        internal float m_ResumeTime;
        internal bool m_IsAtEndOfFrame;

        internal Coroutine(MonoBehaviour i_Owner, IEnumerator i_Routine)
        {
            m_Owner = i_Owner;
            m_Routine = i_Routine;
        }

        internal void Resume()
        {
            if (m_Owner.m_IsDestroyed || !Messages.Run(m_Owner, m_Routine.MoveNext, out bool hasMore) || !hasMore)
            {
                m_IsDone = true;
                return;
            }
            object current = m_Routine.Current;
            m_ResumeFrame = Time.frameCount + 1;
            // Any other yielded value, a Coroutine included, only waits until the next frame in
            // this stub, whereas Unity waits for a yielded Coroutine to finish.
            m_ResumeTime = current is WaitForSeconds wait ? Time.time + wait.m_Seconds : 0f;
            m_IsAtEndOfFrame = current is WaitForEndOfFrame;
            if (m_IsAtEndOfFrame && !Engine.s_IsAtEndOfFrame)
            {
                m_ResumeFrame = Time.frameCount;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float i_Seconds)
        {
            m_Seconds = i_Seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// Finds and calls messages by name, as Unity does; an exception is logged and the frame goes on.
    /// </summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type i_Type, string i_Name, int i_ArgumentCount)
        {
            var key = (i_Type, i_Name, i_ArgumentCount);
            if (!s_Methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = i_Type; type != null && method == null; type = type.BaseType)
                {
                    foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == i_Name && candidate.GetParameters().Length == i_ArgumentCount && !candidate.IsGenericMethod)
                        {
                            method = candidate;
                            break;
                        }
                    }
                }
                s_Methods[key] = method;
            }
            return method;
        }

        internal static bool Send(Object i_Target, string i_Name, params object[] i_Arguments)
        {
            MethodInfo method = Find(i_Target.GetType(), i_Name, i_Arguments.Length);
            if (method == null)
            {
                return false;
            }
            Run(i_Target, () => method.Invoke(i_Target, i_Arguments.Length == 0 ? null : i_Arguments) != null, out _);
            return true;
        }

        internal static bool Run(Object i_Target, Func<bool> i_Call, out bool o_Result)
        {
            try
            {
                o_Result = i_Call();
                return true;
            }
            catch (Exception exception)
            {
                Exception inner = exception is TargetInvocationException && exception.InnerException != null ? exception.InnerException : exception;
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + " (" + i_Target.name + ")\n" + inner.StackTrace);
                Engine.s_Exceptions.Add(inner);
                o_Result = false;
                return false;
            }
        }
    }
}
