// Stand-in for Unity's static services: Time, Input, Screen, Application, Debug, PlayerPrefs, Shader
// and the inspector attributes. Setters marked host-only are for the host and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>
        /// Simulated: frames / 60.
        /// </summary>
        public static float realtimeSinceStartup { get { return frameCount * Engine.k_FrameTime; } }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.k_FrameTime;
            // Every frame lasts exactly Engine.k_FrameTime with no real clock behind it; Unity
            // measures real elapsed time and caps deltaTime at Time.maximumDeltaTime.
            deltaTime = Engine.k_FrameTime * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = 0f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0,
        R = 114,
    }

    public static class Input
    {
        static bool s_IsMouseDown;
        static KeyCode s_KeyDown;

        /// <summary>
        /// Set by the host (host-only setter).
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// Fixed at 0, unlike Unity on a touch screen, so code that reads touches never sees one;
        /// SetMouseButton stands in for a single touch.
        /// </summary>
        public static int touchCount { get { return 0; } }

        public static bool GetMouseButton(int i_Button)
        {
            // Only button 0 can read as held; every other button is always up in this stub.
            return i_Button == 0 && s_IsMouseDown;
        }

        public static bool GetKeyDown(KeyCode i_Key)
        {
            return s_KeyDown == i_Key;
        }

        /// <summary>
        /// Host-only: presses or releases the mouse (one touch).
        /// </summary>
        public static void SetMouseButton(bool i_IsDown)
        {
            s_IsMouseDown = i_IsDown;
        }

        /// <summary>
        /// Host-only: the key reads as pressed down during the next frame.
        /// </summary>
        public static void PressKey(KeyCode i_Key)
        {
            s_KeyDown = i_Key;
        }

        internal static void EndFrame()
        {
            s_KeyDown = KeyCode.None;
        }

        internal static void Reset()
        {
            s_IsMouseDown = false;
            s_KeyDown = KeyCode.None;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed width; Unity reports the real screen or window width in pixels.
        /// </summary>
        public static int width { get { return 1080; } }
    }

    public static class Application
    {
        /// <summary>
        /// False: a built player. The host sets it for --editor (host-only setter).
        /// </summary>
        public static bool isEditor { get; set; }

        public static bool isPlaying { get { return true; } }

        public static void OpenURL(string i_Url)
        {
            // Only prints the address; Unity hands it to the system to open.
            Console.WriteLine("[url] " + i_Url);
        }
    }

    public static class Debug
    {
        public static void Log(object i_Message)
        {
            Console.WriteLine(i_Message);
        }

        public static void LogFormat(string i_Format, params object[] i_Arguments)
        {
            Log(string.Format(i_Format, i_Arguments));
        }

        public static void LogWarning(object i_Message)
        {
            Log("Warning: " + i_Message);
        }

        public static void LogWarningFormat(string i_Format, params object[] i_Arguments)
        {
            LogWarning(string.Format(i_Format, i_Arguments));
        }

        public static void LogError(object i_Message)
        {
            Log("Error: " + i_Message);
        }

        public static void LogErrorFormat(string i_Format, params object[] i_Arguments)
        {
            LogError(string.Format(i_Format, i_Arguments));
        }
    }

    /// <summary>
    /// Kept in memory; the host keeps them in a file between runs (Load, Save).
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Values = new Dictionary<string, JsonElement>();
        static string s_Path;

        public static int GetInt(string i_Key, int i_Default = 0)
        {
            return s_Values.TryGetValue(i_Key, out JsonElement value) && value.ValueKind == JsonValueKind.Number ? value.GetInt32() : i_Default;
        }

        public static string GetString(string i_Key, string i_Default = "")
        {
            return s_Values.TryGetValue(i_Key, out JsonElement value) && value.ValueKind == JsonValueKind.String ? value.GetString() : i_Default;
        }

        public static void SetInt(string i_Key, int i_Value)
        {
            s_Values[i_Key] = JsonSerializer.SerializeToElement(i_Value);
        }

        public static void SetString(string i_Key, string i_Value)
        {
            s_Values[i_Key] = JsonSerializer.SerializeToElement(i_Value);
        }

        public static bool HasKey(string i_Key)
        {
            return s_Values.ContainsKey(i_Key);
        }

        /// <summary>
        /// Writes them to the file given to Load, if any.
        /// </summary>
        public static void Save()
        {
            if (s_Path != null)
            {
                File.WriteAllText(s_Path, JsonSerializer.Serialize(s_Values));
            }
        }

        /// <summary>
        /// Host-only: reads them from the file (if it exists) that Save writes to.
        /// </summary>
        public static void Load(string i_Path)
        {
            s_Path = i_Path;
            s_Values = File.Exists(i_Path)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(i_Path))
                : new Dictionary<string, JsonElement>();
        }

        internal static void Reset()
        {
            s_Values.Clear();
            s_Path = null;
        }
    }

    /// <summary>
    /// Shader globals, kept and never rendered.
    /// </summary>
    public static class Shader
    {
        static readonly List<string> s_PropertyNames = new List<string>();
        static readonly HashSet<string> s_DisabledKeywords = new HashSet<string>();
        static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();

        public static int PropertyToID(string i_Name)
        {
            if (!s_PropertyNames.Contains(i_Name))
            {
                s_PropertyNames.Add(i_Name);
            }
            return s_PropertyNames.IndexOf(i_Name);
        }

        public static void DisableKeyword(string i_Keyword)
        {
            s_DisabledKeywords.Add(i_Keyword);
        }

        public static void SetGlobalVector(int i_NameId, Vector3 i_Value)
        {
            s_Globals[i_NameId] = i_Value;
        }

        public static void SetGlobalFloat(int i_NameId, float i_Value)
        {
            s_Globals[i_NameId] = i_Value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string i_Header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string i_Tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float i_Min, float i_Max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }
}
