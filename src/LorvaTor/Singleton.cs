using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// The scene's T, else a new GameObject with a T; kept across scene loads.
    /// </summary>
    public static class Singleton<T> where T : MonoBehaviour
    {
        static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = Object.FindObjectOfType<T>();
                    if (s_Instance == null)
                    {
                        s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    Object.DontDestroyOnLoad(s_Instance.gameObject);
                }
                return s_Instance;
            }
        }
    }
}
