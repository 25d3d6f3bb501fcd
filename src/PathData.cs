using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Данные пути.
/// </summary>
public class PathData
{
    /// <summary>
    /// Максимальная дистанция для учета.
    /// </summary>
    private const float k_MaxDistance = 100f;

    /// <summary>
    /// Точки пути.
    /// </summary>
    private List<Vector3> m_Positions;
    /// <summary>
    /// Дистанции.
    /// </summary>
    private List<float> m_Distances;
    /// <summary>
    /// Дистанция.
    /// </summary>
    private float m_Distance;

    /// <summary>
    /// Конструктор.
    /// </summary>
    public PathData()
    {
        m_Positions = new List<Vector3>();
        m_Distances = new List<float>();
    }

    /// <summary>
    /// Иниц.
    /// </summary>
    /// <param name="i_FirstPoint">Первая точка.</param>
    public void Init(Vector3 i_FirstPoint)
    {
        m_Distance = 20f;
        m_Positions.Add(new Vector3(i_FirstPoint.x, i_FirstPoint.y, i_FirstPoint.z - m_Distance));
        m_Positions.Add(i_FirstPoint);
        m_Distances.Add(m_Distance);
    }
    
    /// <summary>
    /// Добавить точку пути.
    /// </summary>
    /// <param name="i_Point">Точка.</param>
    public void AddPoint(Vector3 i_Point)
    {
        float i_PointDistance = (i_Point - m_Positions[m_Positions.Count - 1]).magnitude;
        m_Positions.Add(i_Point);
        m_Distances.Add(i_PointDistance);
        m_Distance += i_PointDistance;
        if (m_Distance - m_Distances[0] > k_MaxDistance)
        {
            m_Distance -= m_Distances[0];
            m_Distances.RemoveAt(0);
            m_Positions.RemoveAt(0);
        }
    }

    /// <summary>
    /// Получить точку на дистанции.
    /// </summary>
    /// <param name="i_Distance">Дистанция.</param>
    /// <returns>Точка.</returns>
    public Vector3 GetPoint(float i_Distance)
    {
        float i_SumDistance = 0f;
        for (int i = m_Distances.Count - 1; i >= 0; i--)
        {
            i_SumDistance += m_Distances[i];
            if (i_Distance < i_SumDistance)
            {
                return Vector3.Lerp(m_Positions[i + 1], m_Positions[i], (i_Distance - (i_SumDistance - m_Distances[i])) / m_Distances[i]);
            }
        }
        return Vector3.zero;
    }
}
