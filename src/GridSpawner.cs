/*
 * Builds the track procedurally, one grid row at a time, ahead of the player snake. Each Update
 * adds at most one row, and only while the next row lies within DeltaPositionSpawn ahead of the
 * snake and 4 units short of the level distance. An empty-zone countdown decides which rows get
 * enemy boxes. Every row may also get a speed arrow and a pickup ball, drawn from the free columns
 * in m_CellsHelper so no two items share a cell. Init also places the enemy snakes once.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridSpawner : MonoBehaviour
{
    public SnakeSpawnData SnakeSpawn;
    public EnemySpawnData EnemySpawn;
    public GameObject BallPrefab;
    public GameObject SpeedArrowPrefab;
    public EnemySnakeSpawnData EnemySnakeSpawn;
    private Vector3 m_SpawnPosition;
    /// <summary>
    /// Free column indexes for the current row. Each add method takes a random one and removes it.
    /// </summary>
    private List<int> m_CellsHelper;
    private int m_RowNow;
    private DifficultData m_DifficultData;
    /// <summary>
    /// Z of the latest speed arrow. addSpeedArrow skips any row within 1.25 cell heights of it.
    /// </summary>
    private float m_LastArrowPosZ = -999f;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        m_CellsHelper = new List<int>();
        m_RowNow = 0;
        // Removes previously spawned children so calling Init again rebuilds the track.
        transform.RemoveAllChild();
        m_SpawnPosition = transform.position;
        m_DifficultData = GameConfiguration.Instance.LevelData.DifficultData;
        // Seeds the countdown of rows until the next enemy row.
        EnemySpawn.EmptyZoneRowNow = m_DifficultData.GetEmptyZone();
        // Pre-spawns up to ten rows. Each call adds at most one row and does nothing once the
        // distance conditions fail.
        for(int i = 0; i < 10; ++i)
        {
            Update();
        }

        Vector3 position = PlayerSnake.PlayerOriginPosition;
        // Because time * velocity equals targetPosZ, the velocity cancels out and the target
        // becomes distance * SpawnMaxToFinish * (1 - VelocityZKof). For example, 100 * 0.8 * (1 -
        // 0.25) = 60.
        float targetPosZ = GameConfiguration.Instance.LevelData.DistanceNow * GameConfiguration.Instance.LevelData.DifficultData.EnemySnake.SpawnMaxToFinish;
        float velocity = GameConfiguration.Instance.LevelData.GetVelocity(GameConfiguration.Instance.LevelData.DistanceNow * 0.5f);
        float time = targetPosZ / velocity;
        targetPosZ -= time * velocity * GameConfiguration.Instance.LevelData.DifficultData.EnemySnake.VelocityZKof;
        var snakeEnemyCount = Mathf.RoundToInt(GameConfiguration.Instance.LevelData.DifficultData.EnemySnake.Count.Value);
        position.z += GameConfiguration.Instance.LevelEnemy.SpawnStart.Value;
        // Spreads the snakes evenly from the start offset to targetPosZ. For example, three snakes
        // get t = 0, 0.5 and 1, and a single snake stays at the start.
        for(int i = 0; i < snakeEnemyCount; ++i)
        {
            Instantiate(EnemySnakeSpawn.EnemyPrefab, 
                        new Vector3(position.x, position.y, Mathf.Lerp(position.z, targetPosZ, snakeEnemyCount > 1 ? (float)i / (snakeEnemyCount - 1) : 0f)), 
                        Quaternion.identity,
                        EnemySnakeSpawn.Parent);
        }
    }

    void Update()
    {
        // Both limits must hold: the row must be near enough to the snake and must stay short of
        // the finish.
        if (m_SpawnPosition.z < SnakeSpawn.Snake.position.z + SnakeSpawn.DeltaPositionSpawn
            && m_SpawnPosition.z < GameConfiguration.Instance.LevelData.DistanceNow - 4)
        {
            m_RowNow++;

            m_SpawnPosition.z += GameConfiguration.Instance.Grid.CellSize.y;
            // Counts down the empty rows. When it reaches zero, this row becomes an enemy row and
            // the countdown is reseeded.
            EnemySpawn.EmptyZoneRowNow--;
            if(EnemySpawn.EmptyZoneRowNow <= 0)
            {
                EnemySpawn.EmptyZoneRowNow = m_DifficultData.GetEmptyZone();
                int enemyBoxCountNow = m_DifficultData.GetEnemyBoxCount();
                initCellsHelper();
                // addEnemy places nothing once the free cells run out, so a count larger than
                // RowCellCount just leaves the extra boxes unplaced.
                while (enemyBoxCountNow > 0)
                {
                    enemyBoxCountNow--;
                    addEnemy();
                }

                // Enemies claim cells first, then the arrow and the ball share whatever columns
                // are left.
                if (m_DifficultData.IsSpeedArrow())
                {
                    addSpeedArrow();
                }

                if (m_DifficultData.IsPickup())
                {
                    addBall();
                }
            }
            else
            {
                initCellsHelper();

                if (m_DifficultData.IsSpeedArrow())
                {
                    addSpeedArrow();
                }

                if (m_DifficultData.IsPickup())
                {
                    addBall();
                }
            }
        }
    }

    /// <summary>
    /// Refills the free-column list with 0 to RowCellCount - 1 for a new row.
    /// </summary>
    private void initCellsHelper()
    {
        m_CellsHelper.Clear();
        for (int i = 0; i < GameConfiguration.Instance.Grid.RowCellCount; ++i)
        {
            m_CellsHelper.Add(i);
        }
    }

    private void addBall()
    {
        if (m_CellsHelper.Count > 0)
        {
            int cellIndex = UnityEngine.Random.Range(0, m_CellsHelper.Count);
            // Only x changes; z stays at the current row, which all items in the row share.
            m_SpawnPosition.x = GameConfiguration.Instance.Grid.GetPosX(m_CellsHelper[cellIndex]);
            Instantiate(BallPrefab, new Vector3(m_SpawnPosition.x, BallPrefab.transform.position.y, m_SpawnPosition.z), Quaternion.identity, transform);
            m_CellsHelper.RemoveAt(cellIndex);
        }
    }

    private void addEnemy()
    {
        if (m_CellsHelper.Count > 0)
        {
            int cellIndex = UnityEngine.Random.Range(0, m_CellsHelper.Count);
            m_SpawnPosition.x = GameConfiguration.Instance.Grid.GetPosX(m_CellsHelper[cellIndex]);
            GameObject enemyObject = Instantiate(EnemySpawn.EnemyPrefab, m_SpawnPosition, Quaternion.identity, transform);
            EnemyBox enemyBox = enemyObject.GetComponent<EnemyBox>();
            // Passes the column index along with a random health type.
            enemyBox.Init(EnemyBox.HelthType.RANDOM, m_CellsHelper[cellIndex]);
            m_CellsHelper.RemoveAt(cellIndex);
        }
    }

    private void addSpeedArrow()
    {
        // Needs a free cell and enough z distance from the last arrow.
        if (m_CellsHelper.Count > 0
            && Mathf.Abs(m_LastArrowPosZ - m_SpawnPosition.z) > GameConfiguration.Instance.Grid.CellSize.y * 1.25f)
        {
            int cellIndex = UnityEngine.Random.Range(0, m_CellsHelper.Count);
            m_SpawnPosition.x = GameConfiguration.Instance.Grid.GetPosX(m_CellsHelper[cellIndex]);
            Instantiate(SpeedArrowPrefab, new Vector3(m_SpawnPosition.x, SpeedArrowPrefab.transform.position.y, m_SpawnPosition.z), Quaternion.identity, transform);
             m_LastArrowPosZ = m_SpawnPosition.z;
            m_CellsHelper.RemoveAt(cellIndex);
        }
    }

    [System.Serializable]
    public class SnakeSpawnData
    {
        public Transform Snake;
        public float DeltaPositionSpawn;
    }
    [System.Serializable]
    public class EnemySpawnData
    {
        public GameObject EnemyPrefab;
        /// <summary>
        /// Runtime counter of rows left before the next enemy row; it is hidden from the inspector.
        /// </summary>
        [HideInInspector] public int EmptyZoneRowNow = 0;
    }

    [System.Serializable]
    public class EnemySnakeSpawnData
    {
        public GameObject EnemyPrefab;
        public Transform Parent;
    }
}
