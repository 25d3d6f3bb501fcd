using UnityEngine;

/// <summary>
/// Параметры аудио.
/// </summary>
[System.Serializable]
public class AudioData
{
    /// <summary>
    /// Диаппазон громкости.
    /// </summary>
    public MKRangeValue Volume;

    /// <summary>
    /// Получить громкость.
    /// </summary>
    /// <param name="i_Position">Позиция объекта.</param>
    /// <returns>Громкость.</returns>
    public float GetVolume(Vector3 i_Position)
    {
        return Mathf.Lerp(1f, 0f, (i_Position.z - PlayerSnake.PlayerPosition.z - Volume.Min) / (Volume.Max - Volume.Min));
    }
}
