/*
 * Boost pad that scrolls its texture by shifting the mesh UVs along v each frame. It raises a
 * static event when a Snake-tagged collider enters. Init first clones the shared mesh so UV edits
 * do not reach other objects using it, then stretches v by UVScale.
 */
using UnityEngine;

public class SpeedArrow : MonoBehaviour
{
    public static event SpeedActivateListener SpeedActivateListeners = delegate(SpeedArrow i_SpeedArrow, Collider i_Collider) {};
    public delegate void SpeedActivateListener(SpeedArrow i_SpeedArrow, Collider i_Collider);

    public float AnimationSpeed;
    public float UVScale;
    public MeshFilter MeshFilter;

    private Mesh m_Mesh;
    private Vector2[] m_UVs;
    
    void Start()
    {
        Init();
    }

    void OnDestroy()
    {
        // The copy made in Init belongs to this arrow alone.
        Destroy(m_Mesh);
    }

    void Update()
    {
        for (int i = 0; i < m_UVs.Length; i++)
        {
            // v advances by AnimationSpeed units per second.
            m_UVs[i].y += AnimationSpeed * Time.deltaTime;
        }
        // Mesh.uv hands back a copy, so the edited array has to be assigned again to take effect.
        m_Mesh.uv = m_UVs;
    }

    public void Init()
    {
        MeshFilter.sharedMesh = Instantiate(MeshFilter.sharedMesh);
        
        m_Mesh = MeshFilter.sharedMesh;
        m_UVs = m_Mesh.uv;

        for (int i = 0; i < m_UVs.Length; i++)
        { 
            m_UVs[i].y *= UVScale;
        }
        
        m_Mesh.uv = m_UVs;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Snake"))
        {
            SpeedActivateListeners(this, other);
        }
    }
}
