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
    /// <param name="m_Position">Позиция объекта.</param>
    /// <returns>Громкость.</returns>
    public float GetVolume(Vector3 m_Position)
    {
        return Mathf.Lerp(1f, 0f, (m_Position.z - PlayerSnake.PlayerPosition.z - Volume.Min) / (Volume.Max - Volume.Min));
    }
}
