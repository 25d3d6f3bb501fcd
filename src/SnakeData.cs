using UnityEngine;

/// <summary>
/// Параметры змейки.
/// </summary>
[System.Serializable]
public class SnakeData
{
    /// <summary>
    /// Данные неуязвимости.
    /// </summary>
    [System.Serializable]
    public class ImmunityData
    {
        /// <summary>
        /// Время неуязвимости.
        /// </summary>
        public float Time;
        /// <summary>
        /// Время мигания.
        /// </summary>
        public float TimeBlink;
    }

    /// <summary>
    /// Данные для возможности борьбы.
    /// </summary>
    [System.Serializable]
	public class EatData
    {
        /// <summary>
        /// Вкл. выкл.
        /// </summary>
		public bool IsWork;
        /// <summary>
        /// Игрок может есть врагов.
        /// </summary>
		public bool PlayerEatEnemy;
        /// <summary>
        /// Враги могут бороться.
        /// </summary>
		public bool EnemyEatEnemy;
        /// <summary>
        /// Враги могут есть игрока.
        /// </summary>
		public bool EnemyEatPlayer;

        /// <summary>
        /// Можно ли шарику А есть шарик Б.
        /// </summary>
        /// <param name="i_SnakeBallA">Шарик не первый А.</param>
        /// <param name="i_SnakeBallB">Шарик Б.</param>
        /// <returns>True - если можно.</returns>
        public bool IsCanEat(SnakeBall i_SnakeBallA, SnakeBall i_SnakeBallB)
        {
            if (IsWork)
            {
                bool i_IsOkBehind = true;
                if (i_SnakeBallB.IsFirstBall)
                {
                    if (i_SnakeBallA.transform.position.z > i_SnakeBallB.transform.position.z)
                    {
                        i_IsOkBehind = false;
                    }
                }
                if (i_SnakeBallA.Snake.TypeSnake == Snake.SnakeType.Player)
                {
                    if (PlayerEatEnemy)
                    {
                        if (EnemyEatPlayer)
                        {
                            return i_IsOkBehind;
                        }
                        return true;
                    }
                }
                if (i_SnakeBallA.Snake.TypeSnake == Snake.SnakeType.Enemy)
                {
                    if (i_SnakeBallB.Snake.TypeSnake == Snake.SnakeType.Enemy)
                    {
                        if (EnemyEatEnemy)
                        {
                            return i_IsOkBehind;
                        }
                    }
                    else
                    if (i_SnakeBallB.Snake.TypeSnake == Snake.SnakeType.Player)
                    {
                        if (EnemyEatPlayer)
                        {
                            if (PlayerEatEnemy)
                            {
                                return i_IsOkBehind;
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }
	}

    /// <summary>
    /// Корпус.
    /// </summary>
    public GameObject TrailPrefab;
    /// <summary>
    /// Расстояние от центра змейки до шариков.
    /// </summary>
	public float BallDeltaZPos;
    /// <summary>
    /// Скорость движения шарика, когда он съел куб.
    /// </summary>
    public float BallMoveEatTime;
    /// <summary>
    /// Данные неулязвимости.
    /// </summary>
    public ImmunityData Immunity;
    /// <summary>
    /// Данные борьбы.
    /// </summary>
    public EatData Eat;
}
