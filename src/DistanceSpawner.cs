/*
 * Places copies of a prefab ahead of a tracked snake transform, one per call at most, each a
 * further DeltaSpawnZ.Value step along z with a random x; Init clears earlier copies and
 * pre-places up to ten.
 */
using UnityEngine;

public class DistanceSpawner : MonoBehaviour
{
    [System.Serializable]
    public class SnakeSpawnData
    {
        public Transform Snake;
        public float DeltaPositionSpawn;
    }

    public GameObject GameObjectPrefab;
    public float MaxXSpawn;
    public MKRangeValue DeltaSpawnZ;
    public SnakeSpawnData SnakeSpawn;
    Vector3 m_SpawnPosition;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    public void Init()
    {
        transform.RemoveAllChild();
        m_SpawnPosition = transform.position;

        // Each Update call spawns at most one object, so ten calls pre-place up to ten objects,
        // stopping early once the spawn point passes the snake's z plus DeltaPositionSpawn.
        for (int i = 0; i < 10; i++)
        {
            Update();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Spawning stays only DeltaPositionSpawn ahead of the snake; x is drawn fresh between
        // -MaxXSpawn and MaxXSpawn.
        if (m_SpawnPosition.z < SnakeSpawn.Snake.position.z + SnakeSpawn.DeltaPositionSpawn)
        {
            m_SpawnPosition.z += DeltaSpawnZ.Value;
            m_SpawnPosition.x = Random.Range(-MaxXSpawn, MaxXSpawn);
            Instantiate(GameObjectPrefab, m_SpawnPosition, Quaternion.identity, transform);
        }
    }
}
