/*
 * Component with an empty Start whose only effect is that Unity adds a MeshRenderer to any object
 * it is placed on.
 */
using UnityEngine;


[RequireComponent(typeof(MeshRenderer))]
public class MKMeshRenderer2D : MonoBehaviour
{
    void Start()
    {
        
    }
}
