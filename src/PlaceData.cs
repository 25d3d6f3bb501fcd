using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Информация для завершения раунда.
/// </summary>
[System.Serializable]
public class PlaceData
{
    /// <summary>
    /// Кол-во уровней навыка при этом месте.
    /// </summary>
    public int PlaceToNextLevel;
    /// <summary>
    /// Награды.
    /// </summary>
    public List<int> Prizes;
}
