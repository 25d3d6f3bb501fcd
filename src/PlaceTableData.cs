/*
 * Keeps a live ranking of every spawned snake by listening to the static spawn, finish and death
 * events of Snake, with one PlaceInfoData per snake held in spawn order. Each event updates the
 * matching entry and then calls sort, which writes a zero-based rank into Place instead of
 * reordering the list. Update lets the owner re-rank between events as the snakes move along z.
 * UpdatedListeners hears only about rank changes, and TableCompletedListeners fires from a finish
 * event once every entry has finished or died.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Данные по таблице мест.
/// </summary>
public class PlaceTableData
{
    /// <summary>
    /// Данные о змейке для таблицы мест.
    /// </summary>
    public class PlaceInfoData
    {
        /// <summary>
        /// Змейка.
        /// </summary>
        public Snake Snake;
        /// <summary>
        /// Место.
        /// </summary>
        public int Place;
        /// <summary>
        /// Место при смерти.
        /// </summary>
        public int DiePlace;
        /// <summary>
        /// Змейка завершила раунд.
        /// </summary>
        public bool IsFinished;
        /// <summary>
        /// Расчитался ли.
        /// </summary>
        public bool IsPlaceCalc;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="i_Snake">Змейка.</param>
        public PlaceInfoData(Snake i_Snake)
        {
            Snake = i_Snake;
            DiePlace = 0;
            // DiePlace 0 marks a snake that has not died; deaths get 1, 2 and so on in the order
            // they happen, and sort uses this as its primary key.
            IsFinished = false;
        }
    }

    /// <summary>
    /// Обновлены места.
    /// </summary>
    /// <param name="i_PlaceInfos">Инф-я.</param>
    public delegate void UpdatedListener(List<PlaceInfoData> i_PlaceInfos);
    /// <summary>
    /// Обновлены места.
    /// </summary>
    public static event UpdatedListener UpdatedListeners = (i_PlaceInfos) => { return; };

    /// <summary>
    /// Таблица мест окончена.
    /// </summary>
    /// <param name="i_PlaceInfos">Инф-я.</param>
    public delegate void TableCompletedListener(List<PlaceInfoData> i_PlaceInfos);
    /// <summary>
    /// Таблица мест окончена.
    /// </summary>
    public static event TableCompletedListener TableCompletedListeners = (i_PlaceInfos) => { return; };

    /// <summary>
    /// Змейки.
    /// </summary>
    private List<PlaceInfoData> m_PlaceInfos;

    /// <summary>
    /// Конструктор.
    /// </summary>
    public PlaceTableData()
    {
        m_PlaceInfos = new List<PlaceInfoData>();
        // Subscribing to static events makes Snake hold a reference to this instance, and nothing
        // here unsubscribes.
        Snake.SnakeSpawnListeners += snakeSpawnCallback;
        Snake.SnakeFinishListeners += snakeFinishCallback;
        Snake.SnakeDieListeners += snakeDieCallback;
    }

    /// <summary>
    /// Таблица мест.
    /// </summary>
    public List<PlaceInfoData> PlaceInfos { get { return m_PlaceInfos; } }

    /// <summary>
    /// Таблица мест закненчена.
    /// </summary>
    public bool TableCompleted
    {
        get
        {
            // An empty table counts as not completed, so completion cannot be reported before any
            // snake has spawned.
            if (m_PlaceInfos == null || m_PlaceInfos.Count == 0)
            {
                return false;
            }
            foreach (PlaceInfoData i_PlaceInfoData in m_PlaceInfos)
            {
                // Dying also sets IsFinished, so completion means every snake either finished or
                // died.
                if (!i_PlaceInfoData.IsFinished)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Инициализируем, когда создается новая игра.
    /// </summary>
    public void InitNewGame()
    {
        // Only the entries are dropped; the event subscriptions stay, and fresh entries arrive
        // through the spawn callback.
        m_PlaceInfos.Clear();
    }

    /// <summary>
    /// Обновление.
    /// </summary>
    public void Update()
    {
        // Re-ranks so Place follows changing z positions even when no spawn, finish or death event
        // occurs.
        sort();
    }

    /// <summary>
    /// Сортируем.
    /// </summary>
    private void sort()
    {
        foreach (PlaceInfoData i_PlaceInfoData in m_PlaceInfos)
        {
            // Clearing the flags lets each pass of the loop below choose only from entries not yet
            // ranked.
            i_PlaceInfoData.IsPlaceCalc = false;
        }

        // Each pass takes the best unranked entry, which is the lowest DiePlace and then the
        // larger z, and gives it the next rank. For example, living A at z 10 and B at z 5, with C
        // dying first (DiePlace 1) and D second (DiePlace 2), gives A 0, B 1, C 2, D 3.
        int i_Place = 0;
        bool i_IsReorder = false;
        while (true)
        {
            PlaceInfoData i_MaxPlaceInfoData = null;
            foreach (PlaceInfoData i_PlaceInfoData in m_PlaceInfos)
            {
                if (!i_PlaceInfoData.IsPlaceCalc)
                {
                    if (i_MaxPlaceInfoData == null)
                    {
                        i_MaxPlaceInfoData = i_PlaceInfoData;
                    }
                    else
                    {
                        if (i_PlaceInfoData.DiePlace < i_MaxPlaceInfoData.DiePlace)
                        {
                            i_MaxPlaceInfoData = i_PlaceInfoData;
                        }
                        else
                            if (i_PlaceInfoData.DiePlace == i_MaxPlaceInfoData.DiePlace && i_PlaceInfoData.Snake.transform.position.z > i_MaxPlaceInfoData.Snake.transform.position.z)
                        {
                            // With equal DiePlace and equal z, the entry met first, which is the
                            // earlier spawned one, keeps the lead.
                            i_MaxPlaceInfoData = i_PlaceInfoData;
                        }
                    }
                }
            }
            // No unranked entry is left, so every snake has a place.
            if (i_MaxPlaceInfoData == null)
            {
                break;
            }
            if (i_MaxPlaceInfoData.Place != i_Place)
            {
                i_MaxPlaceInfoData.Place = i_Place;
                i_IsReorder = true;
            }
            i_MaxPlaceInfoData.IsPlaceCalc = true;
            i_Place++;
        }
        // Listeners receive the list in spawn order, and only when at least one Place value
        // changed.
        if (i_IsReorder)
        {
            UpdatedListeners(m_PlaceInfos);
        }
    }

    /// <summary>
    /// Змейка окончила раунд.
    /// </summary>
    /// <param name="i_Snake">Змейка.</param>
    private void snakeFinishCallback(Snake i_Snake)
    {
        foreach (PlaceInfoData i_PlaceInfoData in m_PlaceInfos)
        {
            // Entries are matched by GameObject instance id, and a snake not in the table changes
            // nothing.
            if (i_PlaceInfoData.Snake.gameObject.GetInstanceID() == i_Snake.gameObject.GetInstanceID())
            {
                i_PlaceInfoData.IsFinished = true;
            }
        }
        sort();
        // The table is checked for completion only here, after the finishing snake is marked and
        // the table is re-ranked.
        if (TableCompleted)
        {
            TableCompletedListeners(m_PlaceInfos);
        }
    }

    /// <summary>
    /// При смерти змейки.
    /// </summary>
    /// <param name="i_Snake">Змейка.</param>
    private void snakeDieCallback(Snake i_Snake)
    {
        PlaceInfoData i_PlaceInfoData = null;
        int i_Place = 0;
        // One pass finds the dying snake's entry and also the highest DiePlace so far, so the new
        // value is one above it.
        foreach (PlaceInfoData it_PlaceInfoData in m_PlaceInfos)
        {
            if (it_PlaceInfoData.Snake.gameObject.GetInstanceID() == i_Snake.gameObject.GetInstanceID())
            {
                it_PlaceInfoData.IsFinished = true;
                i_PlaceInfoData = it_PlaceInfoData;
            }
            if (it_PlaceInfoData.DiePlace > i_Place)
            {
                i_Place = it_PlaceInfoData.DiePlace;
            }
        }
        i_Place++;
        // A snake missing from the table gets no DiePlace, but the table is still re-sorted.
        if (i_PlaceInfoData != null)
        {
            i_PlaceInfoData.DiePlace = i_Place;
        }
        sort();
    }

    /// <summary>
    /// При создании новой змейки.
    /// </summary>
    /// <param name="i_Snake">Змейка.</param>
    private void snakeSpawnCallback(Snake i_Snake)
    {
        // Each spawn event adds a new entry, even when that snake is already listed.
        m_PlaceInfos.Add(new PlaceInfoData(i_Snake));
        sort();
    }
}
