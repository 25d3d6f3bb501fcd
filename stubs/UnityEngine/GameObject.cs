// Stand-in for Unity's scene objects: GameObject, Component, Behaviour, Transform (translation-only
// parenting) and RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's component list, active state and transform tree, while Engine holds the
    /// objects and components in its global lists. Constructing a GameObject, AddComponent,
    /// SetActive and setting a parent each call into Engine, which sends Awake, OnEnable and
    /// OnDisable as activation changes.
    /// </summary>
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_IsActiveApplied;
        [NonSerialized] internal bool m_IsKept;

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string i_Name)
        {
            name = i_Name;
            Engine.s_GameObjects.Add(this);
            m_Transform = new Transform();
            attach(m_Transform);
            Engine.RefreshActive(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return m_Transform; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool i_Value)
        {
            m_ActiveSelf = i_Value;
            Engine.RefreshActive(this);
        }

        public bool CompareTag(string i_Tag)
        {
            return tag == i_Tag;
        }

        /// <summary>
        /// Adds a T (and first what its RequireComponent attributes ask for); Awake and OnEnable run at
        /// once when the object is active. A RectTransform takes the place of the Transform.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T), true);
        }

        internal Component AddComponent(Type i_Type, bool i_IsRequireAdded)
        {
            foreach (RequireComponent require in i_Type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (i_IsRequireAdded && GetComponent(require.m_Type) == null)
                {
                    AddComponent(require.m_Type, true);
                }
            }
            Component component = (Component)Activator.CreateInstance(i_Type, true);
            Serializer.FillEmpty(component, 0);
            if (component is Transform transform)
            {
                m_Transform.MoveTo(transform);
                m_Components.Remove(m_Transform);
                m_Transform = transform;
            }
            attach(component);
            if (m_IsActiveApplied)
            {
                Engine.Activate(component);
            }
            return component;
        }

        void attach(Component i_Component)
        {
            i_Component.m_GameObject = this;
            m_Components.Add(i_Component);
            Engine.Register(i_Component);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        Component GetComponent(Type i_Type)
        {
            foreach (Component component in m_Components)
            {
                if (i_Type.IsInstanceOfType(component) && !component.m_IsDestroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> result = new List<T>();
            collectInChildren(result);
            return result.ToArray();
        }

        void collectInChildren<T>(List<T> i_Result)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component component in m_Components)
            {
                if (component is T found)
                {
                    i_Result.Add(found);
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.gameObject.collectInChildren(i_Result);
            }
        }

        /// <summary>
        /// Calls the method on every behaviour of this object that has it.
        /// </summary>
        public void SendMessage(string i_MethodName)
        {
            bool isReceived = false;
            foreach (Component component in m_Components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    isReceived |= Messages.Send(behaviour, i_MethodName);
                }
            }
            if (!isReceived)
            {
                Debug.LogErrorFormat("SendMessage {0} has no receiver on {1}", i_MethodName, name);
            }
        }

        /// <summary>
        /// The active object with this name.
        /// </summary>
        public static GameObject Find(string i_Name)
        {
            foreach (GameObject gameObject in Engine.s_GameObjects)
            {
                if (!gameObject.m_IsDestroyed && gameObject.name == i_Name && gameObject.activeInHierarchy)
                {
                    return gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject.transform; } }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public bool CompareTag(string i_Tag)
        {
            return m_GameObject.CompareTag(i_Tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }

        /// <summary>
        /// Called by the engine when the object turns active in the hierarchy.
        /// </summary>
        internal virtual void OnActivated()
        {
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                if (this is MonoBehaviour behaviour)
                {
                    Engine.RefreshEnabled(behaviour);
                }
            }
        }
    }

    public class Transform : Component
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_Rotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Quaternion rotation
        {
            get { return m_Rotation; }
            set { m_Rotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        /// <summary>
        /// Setting it keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 worldPosition = position;
                SetParentLocal(value);
                position = worldPosition;
                Engine.RefreshActive(gameObject);
            }
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int i_Index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list here, while
            // Unity throws a UnityException.
            return m_Children[i_Index];
        }

        internal void SetParentLocal(Transform i_Parent)
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = i_Parent;
            if (i_Parent != null)
            {
                i_Parent.m_Children.Add(this);
            }
        }

        internal void MoveTo(Transform i_Other)
        {
            i_Other.m_LocalPosition = m_LocalPosition;
            i_Other.m_Rotation = m_Rotation;
            i_Other.m_LocalScale = m_LocalScale;
            Transform parent = m_Parent;
            int index = parent != null ? parent.m_Children.IndexOf(this) : -1;
            SetParentLocal(null);
            if (parent != null)
            {
                i_Other.m_Parent = parent;
                parent.m_Children.Insert(index, i_Other);
            }
            foreach (Transform child in m_Children)
            {
                child.m_Parent = i_Other;
                i_Other.m_Children.Add(child);
            }
            m_Children.Clear();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// These are plain fields here with no link to position or localPosition, whereas in Unity
        /// setting anchoredPosition moves the transform.
        /// </summary>
        public Vector2 anchoredPosition;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type m_Type;

        public RequireComponent(Type i_Type)
        {
            m_Type = i_Type;
        }
    }
}
