using UnityEngine;

/// <summary>
/// Данные уровня врага.
/// </summary>
[System.Serializable]
public class LevelEnemyData
{
    /// <summary>
    /// Спавн старт.
    /// </summary>
    public MKRangeValue SpawnStart;
}
