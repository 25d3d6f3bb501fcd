/*
 * Turns every analytics call into one log line: each overload hands its parts to log, which joins
 * them with " | " after an "[analytics]" prefix. For example LogEvent("Revive", "Yes", "Level", 3)
 * logs "[analytics] Revive | Yes | Level | 3". AnalyticsManager gives static code the same
 * four-part call through the Managers singleton.
 */
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Writes each analytics event as one line to the log (the analytics service is outside).
    /// </summary>
    public class GlobalAnalytics
    {
        public void LogEvent(string i_Category, string i_Action)
        {
            log(i_Category, i_Action);
        }

        public void LogEvent(string i_Category, string i_Action, string i_Label)
        {
            log(i_Category, i_Action, i_Label);
        }

        public void LogEvent(string i_Category, string i_Action, string i_Label, int i_Value)
        {
            log(i_Category, i_Action, i_Label, i_Value.ToString());
        }

        public void LogRateUsEvent(bool i_IsRateUs)
        {
            log("RateUs", i_IsRateUs ? "Yes" : "No");
        }

        /// <summary>
        /// Level events log the id only, as its decimal text.
        /// </summary>
        public void OnLevel_Start(LevelData i_LevelData)
        {
            log("Level", "Start", i_LevelData.LevelId.ToString());
        }

        public void OnLevel_Complete(LevelData i_LevelData)
        {
            log("Level", "Complete", i_LevelData.LevelId.ToString());
        }

        public void OnLevel_Fail(LevelData i_LevelData)
        {
            log("Level", "Fail", i_LevelData.LevelId.ToString());
        }

        void log(params string[] i_Parts)
        {
            Debug.Log("[analytics] " + string.Join(" | ", i_Parts));
        }
    }

    public static class AnalyticsManager
    {
        /// <summary>
        /// Needs Singleton&lt;Managers&gt;.Instance to have a Global.Analytics set.
        /// </summary>
        public static void LogEvent(string i_Category, string i_Action, string i_Label, int i_Value)
        {
            Singleton<Managers>.Instance.Global.Analytics.LogEvent(i_Category, i_Action, i_Label, i_Value);
        }
    }
}
