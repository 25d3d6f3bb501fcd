// Stand-in for Odin Inspector (Sirenix): its inspector attributes are markers only; GlobalConfig<T>
// is a settings asset loaded from Resources.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All)]
    public class TitleAttribute : Attribute
    {
        public TitleAttribute(string i_Title)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ShowInInspectorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ReadOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
    }
}

namespace Sirenix.Utilities
{
    public class GlobalConfig<T> : ScriptableObject where T : GlobalConfig<T>
    {
        static T s_Instance;

        /// <summary>
        /// Resources.Load&lt;T&gt;(the type's name), else a new T.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = Resources.Load<T>(typeof(T).Name) ?? CreateInstance<T>();
                }
                return s_Instance;
            }
        }
    }
}
