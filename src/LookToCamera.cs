/*
 * Turns the object every frame so it faces along the horizontal direction from the main camera to
 * itself, staying upright.
 */
using UnityEngine;

public class LookToCamera : MonoBehaviour
{
    public float DeltaZ;

    private Transform m_CameraTransform;
    
    void Start()
    {
        Init();
    }

    private void Update()
    {
        Look();
    }

    public void Init()
    {
        m_CameraTransform = Camera.main.transform;
    }
    public void Look()
    {
        // Zeroing y limits the turn to the vertical axis; DeltaZ shifts the z part of the
        // direction before the rotation is built.
        transform.rotation = Quaternion.LookRotation(new Vector3(transform.position.x - m_CameraTransform.position.x, 0, transform.position.z - m_CameraTransform.position.z + DeltaZ), Vector3.up);
    }
}
