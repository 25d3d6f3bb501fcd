// Stand-in for Unity's trigger physics: box colliders that report overlaps. Nothing else is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual void GetBounds(out Vector3 o_Min, out Vector3 o_Max)
        {
            o_Min = o_Max = transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void GetBounds(out Vector3 o_Min, out Vector3 o_Max)
        {
            Vector3 scale = transform.localScale;
            Vector3 middle = transform.position + new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
            // The box ignores the object's rotation and its parents' scale, so it stays
            // axis-aligned and is sized by local scale only; Unity's BoxCollider turns with the
            // transform and uses its world (lossy) scale.
            Vector3 half = new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z)) / 2f;
            o_Min = middle - half;
            o_Max = middle + half;
        }
    }

    /// <summary>
    /// Each frame, every pair of enabled colliders on active objects whose boxes overlap gets
    /// OnTriggerEnter(other) on both sides when the overlap begins and OnTriggerExit when it ends.
    /// </summary>
    internal static class Physics
    {
        struct Box
        {
            public Collider Collider;
            public Vector3 Min;
            public Vector3 Max;
        }

        internal static void Step(List<Collider> i_Colliders, HashSet<(Collider, Collider)> io_Contacts)
        {
            List<Box> boxes = new List<Box>();
            foreach (Collider collider in i_Colliders)
            {
                if (!collider.m_IsDestroyed && collider.enabled && collider.gameObject.activeInHierarchy)
                {
                    collider.GetBounds(out Vector3 min, out Vector3 max);
                    boxes.Add(new Box { Collider = collider, Min = min, Max = max });
                }
            }
            boxes.Sort((a, b) => a.Min.z.CompareTo(b.Min.z));

            HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count && boxes[j].Min.z < boxes[i].Max.z; j++)
                {
                    Box a = boxes[i];
                    Box b = boxes[j];
                    // Any two overlapping colliders on different objects make a contact, with no
                    // isTrigger flag or Rigidbody involved; Unity sends trigger messages only when
                    // one of them is a trigger and a Rigidbody is present, and it also sends
                    // OnTriggerStay, which this stub never does.
                    if (a.Collider.gameObject != b.Collider.gameObject
                        && a.Min.x < b.Max.x && b.Min.x < a.Max.x && a.Min.y < b.Max.y && b.Min.y < a.Max.y)
                    {
                        contacts.Add(a.Collider.GetInstanceID() < b.Collider.GetInstanceID() ? (a.Collider, b.Collider) : (b.Collider, a.Collider));
                    }
                }
            }

            List<(Collider, Collider)> began = new List<(Collider, Collider)>();
            foreach (var pair in contacts)
            {
                if (!io_Contacts.Contains(pair))
                {
                    began.Add(pair);
                }
            }
            List<(Collider, Collider)> ended = new List<(Collider, Collider)>();
            foreach (var pair in io_Contacts)
            {
                if (!contacts.Contains(pair))
                {
                    ended.Add(pair);
                }
            }
            io_Contacts.Clear();
            io_Contacts.UnionWith(contacts);

            foreach (var pair in began)
            {
                send(pair.Item1, pair.Item2, "OnTriggerEnter");
            }
            foreach (var pair in ended)
            {
                send(pair.Item1, pair.Item2, "OnTriggerExit");
            }
        }

        static void send(Collider i_A, Collider i_B, string i_Message)
        {
            // A collider that was destroyed or turned off ends its contacts without a message.
            if (isLive(i_A) && isLive(i_B))
            {
                sendTo(i_A, i_B, i_Message);
                if (isLive(i_A) && isLive(i_B))
                {
                    sendTo(i_B, i_A, i_Message);
                }
            }
        }

        static bool isLive(Collider i_Collider)
        {
            return !i_Collider.m_IsDestroyed && i_Collider.enabled && i_Collider.gameObject.activeInHierarchy;
        }

        static void sendTo(Collider i_Receiver, Collider i_Other, string i_Message)
        {
            foreach (Component component in i_Receiver.gameObject.m_Components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.m_IsDestroyed)
                {
                    Messages.Send(behaviour, i_Message, i_Other);
                }
            }
        }
    }
}
