/*
 * Streams ground tiles ahead of the snake. Each Update that finds the last tile less than
 * DeltaPositionSpawn ahead of the snake spawns one more PlanePrefab 10 units further along z. Init
 * clears the existing tiles and calls Update enough times to fill the whole stretch at once.
 * Outside play mode in the editor it also initializes each new tile's plane and walls directly.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
    private const float k_DeltaSpawnPos = 10f;

    public Transform Snake;

    public float DeltaPositionSpawn;
    
    public GameObject PlanePrefab;

    private float m_SpawnPosNow;
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    public void Init()
    {
        MKTransformExtensions.RemoveAllChild(transform);
        
        // Starting two steps behind zero means the first tile is placed at -10.
        m_SpawnPosNow = -k_DeltaSpawnPos*2;

        // Example: snake at z 0 with DeltaPositionSpawn 30 gives ceil((0 + 30 + 20) / 10) = 5
        // tiles, at -10, 0, 10, 20 and 30, after which Update's check 30 < 30 fails.
        int count = Mathf.CeilToInt((Snake.position.z + DeltaPositionSpawn - m_SpawnPosNow) / k_DeltaSpawnPos);
        while (count > 0)
        {
            count--;
            Update();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_SpawnPosNow < Snake.position.z + DeltaPositionSpawn)
        {
            m_SpawnPosNow += k_DeltaSpawnPos;
            GameObject go = Instantiate(PlanePrefab, new Vector3(0, 0, m_SpawnPosNow), Quaternion.identity, transform);
            if (!Application.isPlaying && Application.isEditor)
            {
                GroundPlane plane =go.GetComponent<GroundPlane>();
                if (plane!=null)
                {
                    plane.Init();
                }
                GroundWall[] walls = go.GetComponentsInChildren<GroundWall>();
                foreach (var wall in walls)
                {
                    wall.Init();
                }
            }
        }
    }
}
