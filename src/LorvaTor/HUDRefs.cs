/*
 * Holds one Transform reference, HUDParent, set on the component.
 */
using UnityEngine;

namespace LorvaTor
{
    public class HUDRefs : MonoBehaviour
    {
        public Transform HUDParent;
    }
}
