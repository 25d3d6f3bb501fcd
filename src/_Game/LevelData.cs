/*
 * Picks the difficulty settings for the current level from the configured list of DifficultData
 * and exposes the track length and speed derived from them. The level number is saved in
 * PlayerPrefs and can only go up. InitNewGame must run before the other members, because it sets
 * the current settings that DistanceNow, DifficultData and GetVelocity read. An exact LevelId
 * match is used as it is, a level above all configured ones reuses the nearest lower entry, and a
 * level between two entries gets a new DifficultData interpolated between them.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 618
namespace _Game
{
	/// <summary>
	/// Данные уровня.
	/// </summary>
	[System.Serializable]
	public class LevelData
	{
        /// <summary>
        /// id уровня ключ.
        /// </summary>
        private const string k_PlayerPrefLevel = "LevelData.Level";

        /// <summary>
        /// Параметры уровней.
        /// </summary>
        public List<DifficultData> LevelDatas;

        /// <summary>
        /// Параметры текущего уровня.
        /// </summary>
        private DifficultData m_DifficultCurrent;

        /// <summary>
        /// Текущий уровень.
        /// </summary>
        public int Level
        {
            get
            {
                // When nothing is stored under the key, the level is 1.
                return PlayerPrefs.GetInt(k_PlayerPrefLevel, 1);
            }
            set
            {
                // The setter only raises the stored level: with 5 saved, setting 3 is ignored and
                // setting 6 stores 6. The comparison reads Level again, so it checks against the
                // saved value.
                if (value > Level)
                {
                    PlayerPrefs.SetInt(k_PlayerPrefLevel, value);
                }
            }
        }

        /// <summary>
        /// Длина трассы текущего уровня.
        /// </summary>
        public float DistanceNow
        {
            get
            {
                // m_DifficultCurrent is set only by InitNewGame, so reading this before that call
                // throws a NullReferenceException.
                return m_DifficultCurrent.Distance;
            }
        }

        /// <summary>
        /// Текущие параметры сложности.
        /// </summary>
        public DifficultData DifficultData
        {
            get
            {
                // This is either a list entry itself or a blended object, so in the first case any
                // change made through it also changes the configured entry.
                return m_DifficultCurrent;
            }
        }

        /// <summary>
        /// Получить текущую скорость.
        /// </summary>
        /// <param name="i_DistanceNow">За сколько пробежали.</param>
        /// <returns>Текущая скорость.</returns>
        public float GetVelocity(float i_DistanceNow)
        {
            // Speed rises linearly from Velocity.Min to Velocity.Max with the share of the track
            // covered, and Mathf.Lerp clamps that share to 0..1, so speed stays at Max past the
            // finish. For example, Min 10, Max 20 and 30 of 120 covered gives 12.5.
            return Mathf.Lerp(m_DifficultCurrent.Velocity.Min, m_DifficultCurrent.Velocity.Max, i_DistanceNow / DistanceNow);
        }

        /// <summary>
        /// Инициализируем новую уровень.
        /// </summary>
        public void InitNewGame()
        {
            // Level is read once, so all three searches compare against the same value.
            int i_Level = Level;
            foreach (DifficultData difficultData in LevelDatas)
            {
                // The first entry whose LevelId equals the level wins, even when several share it.
                if (difficultData.LevelId == i_Level)
                {
                    m_DifficultCurrent = difficultData;
                    return;
                }
            }
            DifficultData i_FirstDifficultData = null;
            foreach (DifficultData difficultData in LevelDatas)
            {
                // Finds the nearest entry strictly below the level; because the comparison is
                // strict, the earlier of two entries with equal LevelId is kept.
                if (i_Level - difficultData.LevelId > 0)
                {
                    if (i_FirstDifficultData == null)
                    {
                        i_FirstDifficultData = difficultData;
                    }
                    else
                    {
                        if (i_Level - difficultData.LevelId < i_Level - i_FirstDifficultData.LevelId)
                        {
                            i_FirstDifficultData = difficultData;
                        }
                    }
                }
            }
            DifficultData i_SecondDifficultData = null;
            foreach (DifficultData difficultData in LevelDatas)
            {
                // Finds the nearest entry strictly above the level, with ties resolved the same
                // way.
                if (difficultData.LevelId - i_Level > 0)
                {
                    if (i_SecondDifficultData == null)
                    {
                        i_SecondDifficultData = difficultData;
                    }
                    else
                    {
                        if (difficultData.LevelId - i_Level < i_SecondDifficultData.LevelId - i_Level)
                        {
                            i_SecondDifficultData = difficultData;
                        }
                    }
                }
            }
            // With no entry above, the closest lower one is used by reference, so levels past the
            // last configured one repeat its settings. For example, with entries 5 and 10, level
            // 12 uses entry 10.
            if (i_SecondDifficultData == null)
            {
                m_DifficultCurrent = i_FirstDifficultData;
            }
            else
            {
                // With entries on both sides, such as level 7 between entries 5 and 10, the
                // settings are blended.
                createMiddleDifficult(i_FirstDifficultData, i_SecondDifficultData);
            }
        }

        /// <summary>
        /// Создаем среднюю сложность.
        /// </summary>
        /// <param name="i_DifficultDataA">Сложность А.</param>
        /// <param name="i_DifficultDataB">Сложность Б.</param>
        private void createMiddleDifficult(DifficultData i_DifficultDataA, DifficultData i_DifficultDataB)
        {
            // A new object is built so that the configured entries stay unchanged, and each nested
            // part is allocated before it is filled. LevelId is never set on it.
            m_DifficultCurrent = new DifficultData();
            m_DifficultCurrent.Distance = 0f;
            m_DifficultCurrent.Velocity = new MKRangeValue();
            m_DifficultCurrent.EnemySnake = new DifficultData.EnemySnakeData();
            m_DifficultCurrent.EnemySnake.Count = new MKRangeValue();
            m_DifficultCurrent.PickupChanceBegin = new MKChanceValue();
            m_DifficultCurrent.PickupChanceFinish = new MKChanceValue();
            m_DifficultCurrent.SpeedArrowChanceBegin = new MKChanceValue();
            m_DifficultCurrent.SpeedArrowChanceFinish = new MKChanceValue();
            m_DifficultCurrent.EnemyRowCountBegin = new DifficultData.EnemyRowCountChance();
            m_DifficultCurrent.EnemyRowCountFinish = new DifficultData.EnemyRowCountChance();
            m_DifficultCurrent.RowEmptyBegin = new MKRangeValue();
            m_DifficultCurrent.RowEmptyFinish = new MKRangeValue();
            // Процентный коэфициент, который определяет нужность информации.
            float i_KofLevel = (float)(Level - i_DifficultDataA.LevelId) / (i_DifficultDataB.LevelId - i_DifficultDataA.LevelId);
            // The float cast before the division keeps the fraction: level 7 between 5 and 10
            // gives 2/5 = 0.4, where integer division would give 0. Distances of 100 and 200 then
            // blend to 140.
            m_DifficultCurrent.Distance = Mathf.Lerp(i_DifficultDataA.Distance, i_DifficultDataB.Distance, i_KofLevel);
            // Each end of a range is blended on its own, so when both source ranges have Min at or
            // below Max, the blended range does too.
            m_DifficultCurrent.Velocity.Min = Mathf.Lerp(i_DifficultDataA.Velocity.Min, i_DifficultDataB.Velocity.Min, i_KofLevel);
            m_DifficultCurrent.Velocity.Max = Mathf.Lerp(i_DifficultDataA.Velocity.Max, i_DifficultDataB.Velocity.Max, i_KofLevel);
            m_DifficultCurrent.EnemySnake.Count.Min = Mathf.Lerp(i_DifficultDataA.EnemySnake.Count.Min, i_DifficultDataB.EnemySnake.Count.Min, i_KofLevel);
            m_DifficultCurrent.EnemySnake.Count.Max = Mathf.Lerp(i_DifficultDataA.EnemySnake.Count.Max, i_DifficultDataB.EnemySnake.Count.Max, i_KofLevel);
            // Spawn distance and the z speed factor of enemy snakes blend linearly with the same
            // fraction.
            m_DifficultCurrent.EnemySnake.SpawnMaxToFinish = Mathf.Lerp(i_DifficultDataA.EnemySnake.SpawnMaxToFinish, i_DifficultDataB.EnemySnake.SpawnMaxToFinish, i_KofLevel);
            m_DifficultCurrent.EnemySnake.VelocityZKof = Mathf.Lerp(i_DifficultDataA.EnemySnake.VelocityZKof, i_DifficultDataB.EnemySnake.VelocityZKof, i_KofLevel);
            // Probabilities are floats and are left unrounded.
            m_DifficultCurrent.PickupChanceBegin.Chance = Mathf.Lerp(i_DifficultDataA.PickupChanceBegin.Chance, i_DifficultDataB.PickupChanceBegin.Chance, i_KofLevel);
            m_DifficultCurrent.PickupChanceFinish.Chance = Mathf.Lerp(i_DifficultDataA.PickupChanceFinish.Chance, i_DifficultDataB.PickupChanceFinish.Chance, i_KofLevel);
            m_DifficultCurrent.SpeedArrowChanceBegin.Chance = Mathf.Lerp(i_DifficultDataA.SpeedArrowChanceBegin.Chance, i_DifficultDataB.SpeedArrowChanceBegin.Chance, i_KofLevel);
            m_DifficultCurrent.SpeedArrowChanceFinish.Chance = Mathf.Lerp(i_DifficultDataA.SpeedArrowChanceFinish.Chance, i_DifficultDataB.SpeedArrowChanceFinish.Chance, i_KofLevel);
            // Row-count weights are integers, so each blended weight is rounded: weights 10 and 0
            // at 0.4 give 6, and at 0.25 they give 7.5, which Mathf.RoundToInt rounds to the even
            // 8.
            m_DifficultCurrent.EnemyRowCountBegin.Chance0 = Mathf.RoundToInt(Mathf.Lerp(i_DifficultDataA.EnemyRowCountBegin.Chance0, i_DifficultDataB.EnemyRowCountBegin.Chance0, i_KofLevel));
            m_DifficultCurrent.EnemyRowCountBegin.Chance1 = Mathf.RoundToInt(Mathf.Lerp(i_DifficultDataA.EnemyRowCountBegin.Chance1, i_DifficultDataB.EnemyRowCountBegin.Chance1, i_KofLevel));
            m_DifficultCurrent.EnemyRowCountBegin.Chance2 = Mathf.RoundToInt(Mathf.Lerp(i_DifficultDataA.EnemyRowCountBegin.Chance2, i_DifficultDataB.EnemyRowCountBegin.Chance2, i_KofLevel));
            m_DifficultCurrent.EnemyRowCountBegin.Chance3 = Mathf.RoundToInt(Mathf.Lerp(i_DifficultDataA.EnemyRowCountBegin.Chance3, i_DifficultDataB.EnemyRowCountBegin.Chance3, i_KofLevel));
            m_DifficultCurrent.EnemyRowCountBegin.Chance4 = Mathf.RoundToInt(Mathf.Lerp(i_DifficultDataA.EnemyRowCountBegin.Chance4, i_DifficultDataB.EnemyRowCountBegin.Chance4, i_KofLevel));
            m_DifficultCurrent.EnemyRowCountBegin.Chance5 = Mathf.RoundToInt(Mathf.Lerp(i_DifficultDataA.EnemyRowCountBegin.Chance5, i_DifficultDataB.EnemyRowCountBegin.Chance5, i_KofLevel));
            m_DifficultCurrent.EnemyRowCountFinish.Chance0 = Mathf.RoundToInt(Mathf.Lerp(i_DifficultDataA.EnemyRowCountFinish.Chance0, i_DifficultDataB.EnemyRowCountFinish.Chance0, i_KofLevel));
            m_DifficultCurrent.EnemyRowCountFinish.Chance1 = Mathf.RoundToInt(Mathf.Lerp(i_DifficultDataA.EnemyRowCountFinish.Chance1, i_DifficultDataB.EnemyRowCountFinish.Chance1, i_KofLevel));
            m_DifficultCurrent.EnemyRowCountFinish.Chance2 = Mathf.RoundToInt(Mathf.Lerp(i_DifficultDataA.EnemyRowCountFinish.Chance2, i_DifficultDataB.EnemyRowCountFinish.Chance2, i_KofLevel));
            m_DifficultCurrent.EnemyRowCountFinish.Chance3 = Mathf.RoundToInt(Mathf.Lerp(i_DifficultDataA.EnemyRowCountFinish.Chance3, i_DifficultDataB.EnemyRowCountFinish.Chance3, i_KofLevel));
            m_DifficultCurrent.EnemyRowCountFinish.Chance4 = Mathf.RoundToInt(Mathf.Lerp(i_DifficultDataA.EnemyRowCountFinish.Chance4, i_DifficultDataB.EnemyRowCountFinish.Chance4, i_KofLevel));
            m_DifficultCurrent.EnemyRowCountFinish.Chance5 = Mathf.RoundToInt(Mathf.Lerp(i_DifficultDataA.EnemyRowCountFinish.Chance5, i_DifficultDataB.EnemyRowCountFinish.Chance5, i_KofLevel));
            // The start and end ranges of empty rows are blended here, and GetEmptyZone later
            // interpolates between them by the progress along the track.
            m_DifficultCurrent.RowEmptyBegin.Min = Mathf.Lerp(i_DifficultDataA.RowEmptyBegin.Min, i_DifficultDataB.RowEmptyBegin.Min, i_KofLevel);
            m_DifficultCurrent.RowEmptyBegin.Max = Mathf.Lerp(i_DifficultDataA.RowEmptyBegin.Max, i_DifficultDataB.RowEmptyBegin.Max, i_KofLevel);
            m_DifficultCurrent.RowEmptyFinish.Min = Mathf.Lerp(i_DifficultDataA.RowEmptyFinish.Min, i_DifficultDataB.RowEmptyFinish.Min, i_KofLevel);
            m_DifficultCurrent.RowEmptyFinish.Max = Mathf.Lerp(i_DifficultDataA.RowEmptyFinish.Max, i_DifficultDataB.RowEmptyFinish.Max, i_KofLevel);
        }
    }
}
