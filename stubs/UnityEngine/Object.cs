// Stand-in for UnityEngine.Object: names, instance ids, Unity's null for destroyed objects, Instantiate,
// Destroy and the Find calls, on the world that Engine keeps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId = 1;

        [NonSerialized] readonly int m_InstanceId = s_NextInstanceId++;
        [NonSerialized] internal bool m_IsDestroyed;
        [NonSerialized] string m_Name = string.Empty;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int GetInstanceID()
        {
            return m_InstanceId;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", name, GetType().FullName);
        }

        public override bool Equals(object i_Other)
        {
            return ReferenceEquals(this, i_Other) || (i_Other == null && m_IsDestroyed);
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        public static bool operator ==(Object i_A, Object i_B)
        {
            bool aIsNull = ReferenceEquals(i_A, null) || i_A.m_IsDestroyed;
            bool bIsNull = ReferenceEquals(i_B, null) || i_B.m_IsDestroyed;
            if (aIsNull || bIsNull)
            {
                return aIsNull && bIsNull;
            }
            return ReferenceEquals(i_A, i_B);
        }

        public static bool operator !=(Object i_A, Object i_B)
        {
            return !(i_A == i_B);
        }

        public static implicit operator bool(Object i_Object)
        {
            return i_Object != null;
        }

        public static T Instantiate<T>(T i_Original) where T : Object
        {
            return Serializer.Instantiate(i_Original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T i_Original, Transform i_Parent) where T : Object
        {
            return Serializer.Instantiate(i_Original, i_Parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T i_Original, Vector3 i_Position, Quaternion i_Rotation, Transform i_Parent) where T : Object
        {
            return Serializer.Instantiate(i_Original, i_Parent, true, i_Position, i_Rotation);
        }

        /// <summary>
        /// Destroys the object at the end of the frame.
        /// </summary>
        public static void Destroy(Object i_Object)
        {
            if (!ReferenceEquals(i_Object, null))
            {
                Engine.s_PendingDestroy.Add(i_Object);
            }
        }

        public static void DestroyImmediate(Object i_Object)
        {
            Engine.DestroyNow(i_Object);
        }

        public static void DontDestroyOnLoad(Object i_Object)
        {
            GameObject gameObject = i_Object is Component component ? component.gameObject : i_Object as GameObject;
            if (gameObject != null)
            {
                gameObject.transform.root.gameObject.m_IsKept = true;
            }
        }

        /// <summary>
        /// Components of type T on objects active in the hierarchy.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (GameObject gameObject in Engine.s_GameObjects)
            {
                if (!gameObject.m_IsDestroyed && gameObject.activeInHierarchy)
                {
                    // Only components are gathered, so FindObjectsOfType<GameObject> or a
                    // ScriptableObject type finds nothing in this stub; Unity returns active
                    // GameObjects and loaded ScriptableObjects too.
                    foreach (Component component in gameObject.m_Components)
                    {
                        if (component is T found)
                        {
                            result.Add(found);
                        }
                    }
                }
            }
            return result.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.FillEmpty(instance, 0);
            // Only OnEnable is sent here; Unity also calls Awake, before OnEnable, on a
            // ScriptableObject made by CreateInstance.
            Messages.Send(instance, "OnEnable");
            return instance;
        }
    }
}
