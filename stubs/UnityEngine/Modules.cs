// Stand-ins for the small Unity modules the game names: UI (Text, Image), Events, SceneManagement,
// Serialization, Audio and Advertisements (Unity Ads).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 i_Argument);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction i_Call)
        {
            m_Listeners.Add(i_Call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in m_Listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads the scene at the end of the frame: every root not kept by DontDestroyOnLoad is destroyed,
        /// then the builder the host registered runs.
        /// </summary>
        public static void LoadScene(int i_SceneBuildIndex)
        {
            Engine.RequestScene(i_SceneBuildIndex);
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string i_OldName)
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>
    /// Unity Ads, plain fill: ready once initialized; a shown ad finishes on the next frame.
    /// </summary>
    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string i_GameId)
        {
            isInitialized = true;
        }

        public static bool IsReady(string i_PlacementId)
        {
            return isInitialized;
        }

        public static void Show(string i_PlacementId, ShowOptions i_Options)
        {
            Engine.After(0f, () => i_Options.resultCallback?.Invoke(ShowResult.Finished));
        }

        internal static void Reset()
        {
            isInitialized = false;
        }
    }
}
