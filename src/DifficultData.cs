using UnityEngine;

/// <summary>
/// Данные сложности.
/// </summary>
[System.Serializable]
public class DifficultData
{
    /// <summary>
    /// Данные для врагов.
    /// </summary>
    [System.Serializable]
    public class EnemySnakeData
    {
        /// <summary>
        /// Кол-во.
        /// </summary>
        public MKRangeValue Count;
        /// <summary>
        /// Сколько проезжает объектов по земле до спавна.
        /// </summary>
        public float SpawnMaxToFinish;
        /// <summary>
        /// Коэфициент скорости по зет.
        /// </summary>
        public float VelocityZKof;
    }

    /// <summary>
    /// Вероятности для кол-ва линий заполнености кубами врагами.
    /// </summary>
    [System.Serializable]
    public class EnemyRowCountChance
    {
        /// <summary>
        /// Шанс 0.
        /// </summary>
        public int Chance0;
        /// <summary>
        /// Чанасе 1.
        /// </summary>
        public int Chance1;
        /// <summary>
        /// Шанс 2.
        /// </summary>
        public int Chance2;
        /// <summary>
        /// Шанс 3.
        /// </summary>
        public int Chance3;
        /// <summary>
        /// Шанс 4.
        /// </summary>
        public int Chance4;
        /// <summary>
        /// Шанс 5.
        /// </summary>
        public int Chance5;

        /// <summary>
        /// Получаем кол-во кубиков.
        /// </summary>
        /// <returns>Кол-во рядов с кубами врагами.</returns>
        public int GetCountEnemyRow()
        {
            int i_MaxChance = Random.Range(1, Chance0 + Chance1 + Chance2 + Chance3 + Chance4 + Chance5 + 1);

            if (Chance0 > 0)
            {
                i_MaxChance -= Chance0;
                if (i_MaxChance <= 0)
                {
                    return 0;
                }
            }
            if (Chance1 > 0)
            {
                i_MaxChance -= Chance1;
                if (i_MaxChance <= 0)
                {
                    return 1;
                }
            }
            if (Chance2 > 0)
            {
                i_MaxChance -= Chance2;
                if (i_MaxChance <= 0)
                {
                    return 2;
                }
            }
            if (Chance3 > 0)
            {
                i_MaxChance -= Chance3;
                if (i_MaxChance <= 0)
                {
                    return 3;
                }
            }
            if (Chance4 > 0)
            {
                i_MaxChance -= Chance4;
                if (i_MaxChance <= 0)
                {
                    return 4;
                }
            }
            if (Chance5 > 0)
            {
                i_MaxChance -= Chance5;
                if (i_MaxChance <= 0)
                {
                    return 5;
                }
            }
            return 1;
        }
    }

    /// <summary>
    /// Уровень.
    /// </summary>
    public int LevelId;
    /// <summary>
    /// Длина трассы.
    /// </summary>
    public float Distance;
    /// <summary>
    /// Диапазон скорости.
    /// </summary>
    public MKRangeValue Velocity;
    /// <summary>
    /// Враг.
    /// </summary>
    public EnemySnakeData EnemySnake;
    /// <summary>
    /// Снаряды вероятность.
    /// </summary>
    public MKChanceValue PickupChanceBegin;
    /// <summary>
    /// Снаряды вероятность.
    /// </summary>
    public MKChanceValue PickupChanceFinish;
    /// <summary>
    /// Стрелка ускорения вероятность.
    /// </summary>
    public MKChanceValue SpeedArrowChanceBegin;
    /// <summary>
    /// Стрелка ускорения вероятность.
    /// </summary>
    public MKChanceValue SpeedArrowChanceFinish;
    /// <summary>
    /// Вероятности для кол-ва линий заполнености кубами врагами.
    /// </summary>
    public EnemyRowCountChance EnemyRowCountBegin;
    /// <summary>
    /// Вероятности для кол-ва линий заполнености кубами врагами.
    /// </summary>
    public EnemyRowCountChance EnemyRowCountFinish;
    /// <summary>
    /// Кол-во пустых линий.
    /// </summary>
    public MKRangeValue RowEmptyBegin;
    /// <summary>
    /// Кол-во пустых линий.
    /// </summary>
    public MKRangeValue RowEmptyFinish;

    /// <summary>
    /// Есть ли стрелка ускорения.
    /// </summary>
    /// <returns>True - есть.</returns>
    public bool IsSpeedArrow()
    {
        return Random.value <= Mathf.Lerp(SpeedArrowChanceBegin.Chance, SpeedArrowChanceFinish.Chance, GameManager.ProgressNow());
    }

    /// <summary>
    /// Есть ли снаряд.
    /// </summary>
    /// <returns>True - есть.</returns>
    public bool IsPickup()
    {
        return Random.value <= Mathf.Lerp(PickupChanceBegin.Chance, PickupChanceFinish.Chance, GameManager.ProgressNow());
    }

    /// <summary>
    /// Получить кол-во пустого ряда.
    /// </summary>
    /// <returns>Кол-во пустого ряда.</returns>
    public int GetEmptyZone()
    {
        return Mathf.RoundToInt(Random.Range(Mathf.Lerp(RowEmptyBegin.Min, RowEmptyFinish.Min, GameManager.ProgressNow()), Mathf.Lerp(RowEmptyBegin.Max, RowEmptyFinish.Max, GameManager.ProgressNow())));
    }

    /// <summary>
    /// Кол-во линий с заполнением кубов врагами
    /// </summary>
    /// <returns>Кол-во линий врагов.</returns>
    public int GetEnemyBoxCount()
    {
        EnemyRowCountChance i_EnemyRowCountChance = new EnemyRowCountChance();
        i_EnemyRowCountChance.Chance0 = Mathf.RoundToInt(Mathf.Lerp(EnemyRowCountBegin.Chance0, EnemyRowCountFinish.Chance0, GameManager.ProgressNow()));
        i_EnemyRowCountChance.Chance1 = Mathf.RoundToInt(Mathf.Lerp(EnemyRowCountBegin.Chance1, EnemyRowCountFinish.Chance1, GameManager.ProgressNow()));
        i_EnemyRowCountChance.Chance2 = Mathf.RoundToInt(Mathf.Lerp(EnemyRowCountBegin.Chance2, EnemyRowCountFinish.Chance2, GameManager.ProgressNow()));
        i_EnemyRowCountChance.Chance3 = Mathf.RoundToInt(Mathf.Lerp(EnemyRowCountBegin.Chance3, EnemyRowCountFinish.Chance3, GameManager.ProgressNow()));
        i_EnemyRowCountChance.Chance4 = Mathf.RoundToInt(Mathf.Lerp(EnemyRowCountBegin.Chance4, EnemyRowCountFinish.Chance4, GameManager.ProgressNow()));
        i_EnemyRowCountChance.Chance5 = Mathf.RoundToInt(Mathf.Lerp(EnemyRowCountBegin.Chance5, EnemyRowCountFinish.Chance5, GameManager.ProgressNow()));

        return i_EnemyRowCountChance.GetCountEnemyRow();
    }
}
