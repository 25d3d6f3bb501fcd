/*
 * Gives each MonoBehaviour subclass T an instance found in the scene, or made, on first use, and
 * passes Unity's Awake on to the overridable awake; the instance stays across scene loads only
 * when setDontDestroyOnLoad is called.
 */
using UnityEngine;

public class MKSingletonMB<T> : MonoBehaviour where T : MKSingletonMB<T>
{
    static T s_Instance;

    /// <summary>
    /// The scene's T, else a new GameObject with a T.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<T>();
                if (s_Instance == null)
                {
                    s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return s_Instance;
        }
    }

    void Awake()
    {
        awake();
    }

    protected virtual void awake()
    {
    }

    protected void setDontDestroyOnLoad()
    {
        DontDestroyOnLoad(gameObject);
    }
}
