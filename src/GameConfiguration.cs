/*
 * ScriptableObject that holds all tuning data. It is loaded from Resources under the name
 * GameConfiguration the first time Instance is read. That first read also runs init, which builds
 * a new PlaceTableData, initializes rate-us and color data, and then calls InitNewGame.
 * InitNewGame refills the color and name index pools and resets place and level state; GameManager
 * calls it again in Awake. GridData maps lane indexes to x positions centered on zero. NamesData
 * hands out names without repeats until its pool is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Random = UnityEngine.Random;

[CreateAssetMenu(fileName = "GameConfiguration", menuName = "data/GameConfiguration", order = 1)]
public class GameConfiguration : ScriptableObject
{
    public SnakeData Snake;
    public ColorData Color;
    public GridData Grid;
    public LevelEnemyData LevelEnemy;
    public _Game.LevelData LevelData;
    public NamesData Names;
    public SpeedArrowData SpeedArrow;
    public AudioData AudioData;
    public PlaceData PlaceData;
    public RateUsData RateUsData;
    public bool GodMod;
    public PlaceTableData PlaceTableData;
    
    private static GameConfiguration s_Instance;

    public static GameConfiguration Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = Resources.Load<GameConfiguration>("GameConfiguration");
                // Because s_Instance is static, init runs only on the read that loads the asset.
                s_Instance.init();
            }
            return s_Instance;
        }
    }

    [System.Serializable]
    public class GridData
    {
        public Vector2 CellSize;
        public int RowCellCount;

        public float GetPosX(int i_Id)
        {
            // Lanes are centered on x=0. With CellSize.x 2 and 5 lanes, the offset is (10-2)/2 =
            // 4, so lanes 0 to 4 map to -4, -2, 0, 2 and 4.
            return i_Id*CellSize.x - (RowCellCount*CellSize.x-CellSize.x)*0.5f;
        }

        public float GetPosX(int i_Id, float i_Width)
        {
            // The random offset keeps an object of width i_Width inside its cell. A cell of 2 with
            // width 1.2 gives jitter in [-0.4, 0.4].
            return i_Id*CellSize.x - (RowCellCount*CellSize.x-CellSize.x)*0.5f + Random.Range( -CellSize.x * 0.5f + i_Width * 0.5f, CellSize.x * 0.5f - i_Width * 0.5f);
        }
    }
    
    [System.Serializable]
    public class NamesData
    {
        public string PlayerName;
        public List<string> Names;
        private List<int> m_Indexes;

        public void InitNewIndexes()
        {
            m_Indexes = new List<int>();
            for (int i = 0; i < Names.Count; i++)
            {
                m_Indexes.Add(i);
            }
        }

        public string GetNewName()
        {
            if (m_Indexes.Count > 0)
            {
                int index = Random.Range(0, m_Indexes.Count);
                string result = Names[m_Indexes[index]];
                // Removing the drawn index stops the same name from repeating until InitNewIndexes
                // refills the pool.
                m_Indexes.RemoveAt(index);
                return result;
            }
            else
            {
                // Once the pool is used up, names are drawn from the whole list and repeats are
                // possible.
                return Names[Random.Range(0, Names.Count)];
            }
        }
    }

    [System.Serializable]
    public class SpeedArrowData
    {
        public float TimeBoost;
        public float Boost;
        public float TimeBoostOff;
    }

    private void init()
    {
        // Each time the asset is loaded, any serialized PlaceTableData is replaced with a new
        // instance.
        PlaceTableData = new PlaceTableData();
        RateUsData.Init();
        Color.Init();
        InitNewGame();
    }

    public void InitNewGame()
    {
        Color.InitNewIndexes();
        Names.InitNewIndexes();
        PlaceTableData.InitNewGame();
        LevelData.InitNewGame();
    }
}
