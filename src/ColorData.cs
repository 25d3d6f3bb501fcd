using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Параметры цветов.
/// </summary>
[System.Serializable]
public class ColorData
{
    /// <summary>
    /// Описание одной цветовой схемы.
    /// </summary>
    [System.Serializable]
    public class ColorSchemeData
    {
        /// <summary>
        /// Текстура.
        /// </summary>
        public Texture2D Texture;
        /// <summary>
        /// Цвета земли.
        /// </summary>
        public List<Color> GroundColor;
        /// <summary>
        /// Земля.
        /// </summary>
        public Material Ground;
        /// <summary>
        /// Цвет кирпича.
        /// </summary>
        public Color BrickColor;
        /// <summary>
        /// Цвет стен.
        /// </summary>
        public List<Color> SideColors;
    }

    /// <summary>
    /// Цвета змей.
    /// </summary>
    public List<Color> Colors;
    /// <summary>
    /// Цветовые схемы.
    /// </summary>
    public List<ColorSchemeData> ColorSchemes;
    /// <summary>
    /// Индекс теста цветовой схемы.
    /// </summary>
    public int TestColorSchemeIndex;

    /// <summary>
    /// Индесы цветов.
    /// </summary>
    private List<int> m_Indexes;
    /// <summary>
    /// Цвета змеек.
    /// </summary>
    private List<int> m_SnakeColors;
    /// <summary>
    /// Индекс цветовой схемы.
    /// </summary>
    private int m_ColorSchemeIndex;
    
    /// <summary>
    /// Иниц.
    /// </summary>
    public void Init()
    {
        m_ColorSchemeIndex = 1;
        MKGameDataManager.Instance.GameOverListeners += gameOverCallback;
    }

    /// <summary>
    /// Ининциал-ть новые цвета.
    /// </summary>
    public void InitNewIndexes()
    {
        m_Indexes = new List<int>();
        for (int i = 0; i < Colors.Count; i++)
        {
            m_Indexes.Add(i);
        }
        m_SnakeColors = new List<int>();
    }

    /// <summary>
    /// Получить рандом индекс цвета.
    /// </summary>
    /// <returns>Индекс цвета.</returns>
    public int GetRandomColorIndex()
    {
        return Random.Range(0, Colors.Count);
    }

    /// <summary>
    /// Получить новый индекс цвета.
    /// </summary>
    /// <returns>Индекс цвета.</returns>
    public int GetNewSnakeColorIndex()
    {
        if (m_Indexes.Count > 0)
        {
            int i_IndexesIndex = Random.Range(0, m_Indexes.Count);
            int i_Color = m_Indexes[i_IndexesIndex];
            m_SnakeColors.Add(i_Color);
            m_Indexes.RemoveAt(i_IndexesIndex);
            return i_Color;
        }
        return Random.Range(0, Colors.Count);
    }

    /// <summary>
    /// Получаем рандавый цвет уже используемых змеек.
    /// </summary>
    /// <returns>Индекс цвета.</returns>
    public int GetRandomUsedSnake()
    {
        if (m_SnakeColors.Count > 0)
        {
            return m_SnakeColors[Random.Range(0, m_SnakeColors.Count)];
        }
        return Random.Range(0, Colors.Count);
    }

    /// <summary>
    /// Получить цветовую схему.
    /// </summary>
    /// <returns>Цветовая схема.</returns>
    public ColorSchemeData GetColorScheme()
    {
        if (TestColorSchemeIndex >= 0)
        {
            return ColorSchemes[TestColorSchemeIndex % ColorSchemes.Count];
        }
        return ColorSchemes[m_ColorSchemeIndex % ColorSchemes.Count];
    }

    /// <summary>
    /// Выполняется пр окончании игры.
    /// </summary>
    /// <param name="i_IsGameWin">Победил игрок.</param>
    private void gameOverCallback(bool i_IsGameWin)
    {
        m_ColorSchemeIndex++;
    }
}
