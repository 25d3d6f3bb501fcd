/*
 * Transform helpers: a depth-first search by name, plus child removal and object destruction that
 * use DestroyImmediate outside play mode and Destroy in play mode.
 */
using UnityEngine;

public static class MKTransformExtensions
{
    public static Transform Search(this Transform i_Target, string i_Name)
    {
        if (i_Target.name == i_Name)
        {
            return i_Target;
        }

        // Depth first: the whole subtree of one child is searched before the next child, and the
        // first match, including the target itself, is returned.
        for (int i = 0; i < i_Target.childCount; i++)
        {
            Transform result = Search(i_Target.GetChild(i), i_Name);
            if (result != null)
            {
                return result;
            }
        }

        return null;
    }

    public static void RemoveAllChild(this Transform i_Transform)
    {
        if (!Application.isPlaying)
        {
            while (i_Transform.childCount > 0)
            {
                // DestroyImmediate removes the child at once, so index 0 is always the next
                // remaining child.
                Object.DestroyImmediate(i_Transform.GetChild(0).gameObject);
            }
        } else
        {
            // Destroy only takes effect at the end of the frame, so the children keep their
            // indexes during this loop and indexing by i reaches each of them.
            int childCount = i_Transform.childCount;
            for(int i = 0; i < childCount; i++)
            {
                GameObject.Destroy(i_Transform.GetChild(i).gameObject);
            }
        }
    }

    public static void DestroySafe(GameObject i_GameObject)
    {
        // A null object is ignored.
        if (i_GameObject != null)
        {
            if (!Application.isPlaying)
            {
                Object.DestroyImmediate(i_GameObject);
            }
            else
            {
                GameObject.Destroy(i_GameObject);
            }
        }
    }
}
