/*
 * Drives one snake, a column of balls that follow a path recorded by the moving head transform,
 * through the shared PathData. Setup in start reparents the balls under a new root and colors
 * them. It attaches a trail and subscribes to static events from balls, collectables, speed
 * arrows, the place table and the game manager. Every snake receives every event, so each callback
 * first checks that the event concerns its own head or balls. Nothing moves until
 * gameStartCallback. The snake then grows, shrinks, boosts, finishes or dies, and announces each
 * change through its own static events. Subclasses extend it through the lowercase virtual hooks.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Snake : MonoBehaviour
{
    public delegate void BoostActivatedListener(Snake i_Snake);
    /// <summary>
    /// Each event starts with an empty handler, so it can be invoked directly without a null check
    /// even when nothing has subscribed.
    /// </summary>
    public static event BoostActivatedListener BoostActivatedListeners = (i_Snake) => { };

    public delegate void BoostStopListener(Snake i_Snake);
    public static event BoostStopListener BoostStopListeners = (i_Snake) => { };

    public delegate void SnakeSpawnListener(Snake i_Snake);
    public static event SnakeSpawnListener SnakeSpawnListeners = (i_Snake) => { };

    public delegate void SnakeDieListener(Snake i_Snake);
    public static event SnakeDieListener SnakeDieListeners = (i_Snake) => { };

    public delegate void SnakeEatSnakeListener(Snake i_SnakeA, Snake i_SnakeB);
    public static event SnakeEatSnakeListener SnakeEatSnakeListeners = (Snake i_SnakeA, Snake i_SnakeB) => { };

    public delegate void SnakeFinishListener(Snake i_Snake);
    public static event SnakeFinishListener SnakeFinishListeners = (Snake i_Snake) => { };

    public enum SnakeType
    {
        Base,
        Player,
        Enemy,
    }

    /// <summary>
    /// Subclasses override this; the editor god-mode check in snakeBallHitCallback only exempts
    /// snakes reporting Player.
    /// </summary>
    public virtual SnakeType TypeSnake
    {
        get
        {
            return SnakeType.Base;
        }
    }

    public List<SnakeBall> SnakeBalls;
    public GameObject SnakeBallPrefab;

    public VelocityZData VelocityZ;

    public TextData Text;
    [System.Serializable]
    public class TextData
    {
        public TextMeshPro BallCount;
        public TextMeshPro Name;
        public TextMeshPro Place;
    }

    public int BallCount
    {
        get
        {
            return SnakeBalls.Count;
        }
    }

    public int ColorIndex
    {
        get
        {
            return m_ColorIndex;
        }
    }

    public string Name
    {
        get
        {
            return m_Name;
        }
        set
        {
            m_Name = value;
            // Setting the name also updates the floating name label.
            Text.Name.text = m_Name;
        }
    }

    public bool IsImmunite
    {
        get
        {
            return m_ImmunityData.IsImmunity;
        }
    }

    public float VelocityNow
    {
        get
        {
            // Units per second: the level speed at PlayerSnake.PlayerPosition.z scaled by Kof and
            // the boost multiplier. RemoveBall divides the ball spacing by it; with spacing 1 and
            // speed 10 the head slide lasts 0.1 s.
            return GameConfiguration.Instance.LevelData.GetVelocity(PlayerSnake.PlayerPosition.z) * VelocityZ.Kof * VelocityZ.Boost.BoostKof;
        }
    }


    /// <summary>
    /// Holds the snake's speed multiplier and boost state. Init must run before Update, because
    /// Boost is only created there.
    /// </summary>
    public class VelocityZData
    {
        /// <summary>
        /// Seconds spent easing the boost multiplier back down to 1 after the boost time ends.
        /// </summary>
        const float k_BoostOffTime = 0.3f;

        [HideInInspector]
        public float Kof;

        public BoostData Boost;
        float m_BoostOffTimeNow;

        Snake m_Snake;

        public VelocityZData()
        {
        }

        public void Init(Snake i_Snake)
        {
            m_Snake = i_Snake;
            Boost = new BoostData();

            Boost.BoostKof = 1;
            // No boost yet, so nothing to ease back from.
            m_BoostOffTimeNow = k_BoostOffTime;
        }

        public void InitNewBoost()
        {
            // Resetting the ease timer to 0 arms the ease-back and the single stop event for when
            // this boost's time runs out.
            m_BoostOffTimeNow = 0;
            Boost.BoostKof = GameConfiguration.Instance.SpeedArrow.Boost;
            Boost.BoostTimeNow = GameConfiguration.Instance.SpeedArrow.TimeBoost;
        }

        public void Update()
        {
            Boost.BoostTimeNow -= Time.deltaTime;

            if (Boost.BoostTimeNow < 0)
            {
                // Trace with 0.1 s frames once the boost time is negative: the timer reaches 0.1,
                // 0.2 and 0.3, and the multiplier lerps a third, two thirds and all the way to 1.
                // Once the timer exceeds 0.3, the multiplier is pinned at 1.
                if (m_BoostOffTimeNow > k_BoostOffTime)
                {
                    Boost.BoostKof = 1;
                }
                else
                {
                    m_BoostOffTimeNow += Time.deltaTime;
                    Boost.BoostKof = Mathf.Lerp(GameConfiguration.Instance.SpeedArrow.Boost, 1, m_BoostOffTimeNow / k_BoostOffTime);

                    // Once, on the first frame of the ease-back.
                    if (m_BoostOffTimeNow <= Time.deltaTime)
                    {
                        Snake.BoostStopListeners(m_Snake);
                    }
                }
            }
        }

        public class BoostData
        {
            public float BoostKof;
            public float BoostTimeNow;

            public BoostData()
            {
            }
        }

    }

    /// <summary>
    /// Runs the timed immunity and its blinking; while IsImmunity is true, hits and being eaten are
    /// ignored.
    /// </summary>
    protected class ImmunityData
    {
        bool m_IsImmunity;
        float m_ImmunityTimeNow;
        float m_TimeBlinkNow;
        bool m_IsBlink;

        Snake m_Snake;

        public bool IsImmunity
        {
            get
            {
                return m_IsImmunity;
            }
        }

        public ImmunityData(Snake i_Snake)
        {
            m_IsImmunity = false;
            m_Snake = i_Snake;
        }

        public void SetImmunity()
        {
            // The blink flag starts true, so the first toggle hides the snake.
            m_IsImmunity = true;
            m_ImmunityTimeNow = 0;
            m_TimeBlinkNow = 0;
            m_IsBlink = true;
        }

        public void Update()
        {
            if (m_IsImmunity)
            {
                m_ImmunityTimeNow += Time.deltaTime;
                if (m_ImmunityTimeNow > GameConfiguration.Instance.Snake.Immunity.Time)
                {
                    // When immunity ends, the snake is forced visible whatever blink state it was
                    // in.
                    m_IsImmunity = false;
                    m_Snake.SetVisable(true);
                }
                else
                {
                    m_TimeBlinkNow += Time.deltaTime;
                    if (m_TimeBlinkNow > GameConfiguration.Instance.Snake.Immunity.TimeBlink)
                    {
                        m_TimeBlinkNow = 0;
                        m_IsBlink = !m_IsBlink;

                        m_Snake.SetVisable(m_IsBlink);
                    }
                }
            }
        }
    }

    SnakeTrail m_SnakeTrail;
    protected bool m_IsMove;
    int m_ColorIndex;
    protected string m_Name;
    bool m_IsFinished;
    protected ImmunityData m_ImmunityData;
    private PathData m_PathData;

    // Start is called before the first frame update
    void Start()
    {
        // The path is seeded with the start position before start() runs, because start hands it
        // to every ball in InitIndex.
        m_PathData = new PathData();
        m_PathData.Init(transform.position);
        start();
    }

    protected virtual void start()
    {
        // A new root takes this object's place in the hierarchy. This head and balls 1 and up
        // become its children, so the balls are not carried along when the head transform moves.
        GameObject snakeRoot = new GameObject(name);
        snakeRoot.transform.parent = transform.parent;
        snakeRoot.transform.position = transform.position;

        transform.parent = snakeRoot.transform;

        m_ImmunityData = new ImmunityData(this);
        foreach(var ball in SnakeBalls)
        {
            ball.Snake = this;
        }

        m_IsMove = false;
        for (int i = 1; i < SnakeBalls.Count; i++)
        {
            SnakeBalls[i].transform.parent = transform.parent;
            // Balls are spaced BallDeltaZPos apart in z behind the previous one; with a head at z
            // 0 and spacing 1, they sit at 0, -1 and -2.
            SnakeBalls[i].transform.position = new Vector3(SnakeBalls[i].transform.position.x, SnakeBalls[i].transform.position.y, SnakeBalls[i - 1].transform.position.z - GameConfiguration.Instance.Snake.BallDeltaZPos);
            SnakeBalls[i].IsFirstBall = false;
        }
        SnakeBalls[0].IsFirstBall = true;
        m_ColorIndex = GameConfiguration.Instance.Color.GetNewSnakeColorIndex();
        for (int i = 0; i < SnakeBalls.Count; i++)
        {
            SnakeBalls[i].MeshColor.SetColor(GameConfiguration.Instance.Color.Colors[m_ColorIndex]);
            // Index i places the ball BallDeltaZPos times i back along the shared path.
            SnakeBalls[i].InitIndex(i, m_PathData);
        }

        VelocityZ = new VelocityZData();
        VelocityZ.Init(this);

        ballCountUpdated();

        // The trail rides the last ball at its local origin and takes this snake's color in Init.
        m_SnakeTrail = Instantiate(GameConfiguration.Instance.Snake.TrailPrefab).GetComponent<SnakeTrail>();
        m_SnakeTrail.transform.parent = SnakeBalls[SnakeBalls.Count - 1].transform;
        m_SnakeTrail.transform.localPosition = Vector3.zero;
        m_SnakeTrail.Init(this);

        VelocityZ.Kof = 1;

        SnakeSpawnListeners(this);

        // Shows the place label from the current table before any update arrives.
        PlaceUpdatedCallback(GameConfiguration.Instance.PlaceTableData.PlaceInfos);

        // These subscriptions are undone one-for-one in onDestroy; overrides of start or onDestroy
        // need to call the base to keep the pairs matched.
        MKGameDataManager.Instance.GameStartListeners += gameStartCallback;
        MKGameDataManager.Instance.GameOverListeners += gameOverCallback;
        SnakeBall.SnakeBallHitListeners += snakeBallHitCallback;
        SnakeBall.SnakeBallFinishListeners += snakeBallFinishCallback;
        SnakeBall.SnakeHitSnakeListeners += snakeHitSnakeCallback;
        BallCollectable.BallPickupListeners += ballPickupCallback;
        SpeedArrow.SpeedActivateListeners += speedActivateCallback;
        PlaceTableData.UpdatedListeners += PlaceUpdatedCallback;
    }

    private void OnDestroy()
    {
        onDestroy();
    }

    protected virtual void onDestroy()
    {
        MKGameDataManager.Instance.GameStartListeners -= gameStartCallback;
        MKGameDataManager.Instance.GameOverListeners -= gameOverCallback;
        SnakeBall.SnakeBallHitListeners -= snakeBallHitCallback;
        SnakeBall.SnakeBallFinishListeners -= snakeBallFinishCallback;
        SnakeBall.SnakeHitSnakeListeners -= snakeHitSnakeCallback;
        BallCollectable.BallPickupListeners -= ballPickupCallback;
        SpeedArrow.SpeedActivateListeners -= speedActivateCallback;
        PlaceTableData.UpdatedListeners -= PlaceUpdatedCallback;
    }

    // Update is called once per frame
    void Update()
    {
        update();
    }

    protected virtual void update()
    {
        if (m_IsMove)
        {
            m_ImmunityData.Update();
            // The head stops advancing while the first ball is still sliding to a new index after
            // losing the front ball, so the gap closes instead of being extended.
            if (SnakeBalls.Count > 0 && !SnakeBalls[0].IsIndexMove)
            {
                var deltaVelocity = GameConfiguration.Instance.LevelData.GetVelocity(PlayerSnake.PlayerPosition.z) * Time.deltaTime;

                VelocityZ.Update();

                // After finishing, the snake moves at plain level speed, though VelocityZ.Update
                // still advances the boost timers.
                if (!m_IsFinished)
                {
                    deltaVelocity *= VelocityZ.Kof * VelocityZ.Boost.BoostKof;
                }

                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + deltaVelocity);

                // Each head position is appended to the path that every ball reads its position
                // from.
                m_PathData.AddPoint(transform.position);
            }

            foreach (var ball in SnakeBalls)
            {
                ball.UpdateMove();
            }
        }
    }

    /// <summary>
    /// Removes the ball at i_Index, which must be a valid index. The trail is first moved onto this
    /// transform so destroying the tail ball does not destroy it. Later balls slide to their new
    /// indices. An empty snake dies.
    /// </summary>
    public void RemoveBall(int i_Index)
    {
        if (SnakeBalls.Count > 0)
        {
            m_SnakeTrail.transform.parent = transform;
            SnakeBalls[i_Index].RemoveFromSnake(GameConfiguration.Instance.Color.Colors[ColorIndex]);
            SnakeBalls.RemoveAt(i_Index);
            if (SnakeBalls.Count > 0)
            {
                var moveTime = GameConfiguration.Instance.Snake.BallMoveEatTime;

                // When the front ball is lost, the shift takes the time the head needs to cover
                // one spacing at the current speed, rather than BallMoveEatTime.
                if(i_Index == 0)
                {
                    SnakeBalls[0].IsFirstBall = true;
                    moveTime = GameConfiguration.Instance.Snake.BallDeltaZPos / VelocityNow;
                }

                // Removing index 0 of four balls moves the old balls 1, 2 and 3 to indices 0, 1
                // and 2, each gliding there over moveTime.
                for (int i = i_Index; i < SnakeBalls.Count; i++)
                {
                    SnakeBalls[i].SetIndex(i, moveTime);
                }

                m_SnakeTrail.transform.parent = SnakeBalls[SnakeBalls.Count - 1].transform;
                m_SnakeTrail.transform.localPosition = Vector3.zero;
            }

            if (SnakeBalls.Count == 0)
            {
                snakeDie();
            }

            ballCountUpdated();
        }
    }

    /// <summary>
    /// Appends i_Value balls one at a time; zero or negative values add nothing but still refresh
    /// the count label.
    /// </summary>
    public void AddBalls(int i_Value)
    {
        while (i_Value > 0)
        {
            i_Value--;

            GameObject tempObject = null;
            // An empty snake gets its new ball at the head position under this transform, and that
            // ball becomes the first ball. Otherwise the ball is created under the root and then
            // placed by its path index on UpdateMove.
            if (SnakeBalls.Count > 0)
            {
                tempObject = Instantiate(SnakeBallPrefab, new Vector3(SnakeBalls[SnakeBalls.Count - 1].transform.position.x, SnakeBalls[SnakeBalls.Count - 1].transform.position.y, SnakeBalls[SnakeBalls.Count - 1].transform.position.z + GameConfiguration.Instance.Snake.BallDeltaZPos), Quaternion.identity, transform.parent);
            }
            else
            {
                tempObject = Instantiate(SnakeBallPrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.identity, transform);
            }

            var tempBall = tempObject.GetComponent<SnakeBall>();
            tempBall.Snake = this;
            tempBall.IsFirstBall = SnakeBalls.Count == 0;
            SnakeBalls.Add(tempBall);
            tempBall.InitIndex(SnakeBalls.Count - 1, m_PathData);

            // The trail moves to each newly added tail ball.
            m_SnakeTrail.transform.parent = SnakeBalls[SnakeBalls.Count - 1].transform;
            m_SnakeTrail.transform.localPosition = Vector3.zero;
            tempBall.MeshColor.SetColor(GameConfiguration.Instance.Color.Colors[m_ColorIndex]);
        }

        ballCountUpdated();
    }

    /// <summary>
    /// Toggles the ball meshes, all three labels and the trail together; immunity blinking uses
    /// this.
    /// </summary>
    public void SetVisable(bool i_Value)
    {
        foreach (var ball in SnakeBalls)
        {
            ball.SetVisable(i_Value);
        }

        Text.BallCount.gameObject.SetActive(i_Value);
        Text.Name.gameObject.SetActive(i_Value);
        Text.Place.gameObject.SetActive(i_Value);
        m_SnakeTrail.TrailRenderer.gameObject.SetActive(i_Value);
    }


    /// <summary>
    /// The die event goes out before deactivation, so listeners still see the snake's state.
    /// Deactivating also stops its Update.
    /// </summary>
    protected virtual void snakeDie()
    {
        SnakeDieListeners(this);
        gameObject.SetActive(false);
    }

    protected virtual void ballCountUpdated()
    {
        Text.BallCount.text = string.Format("{0}", SnakeBalls.Count);
    }

    protected virtual void snakeFinished()
    {
        // Setting m_IsFinished drops the speed and boost multipliers in update.
        SnakeFinishListeners(this);

        m_IsFinished = true;
    }

    protected virtual void gameStartCallback()
    {
        m_IsMove = true;
    }

    protected virtual void gameOverCallback(bool i_IsGameWin)
    {

    }

    /// <summary>
    /// Only a hit on this snake's own head ball counts. A box of the snake's color, editor god mode
    /// for the player, and immunity each let it pass. Otherwise the snake loses its front ball and
    /// the box is told it was hit.
    /// </summary>
    void snakeBallHitCallback(SnakeBall i_SnakeBall, Collider i_Collider)
    {
        if (SnakeBalls.Count > 0)
        {
            if (SnakeBalls[0].gameObject.GetInstanceID() != i_SnakeBall.gameObject.GetInstanceID())
            {
                return;
            }

            var enemyBox = i_Collider.gameObject.GetComponent<EnemyBox>();
            if (enemyBox != null)
            {
                if (enemyBox.ColorIndex == ColorIndex)
                {
                    return;
                }
            }

            if (TypeSnake == SnakeType.Player && GameConfiguration.Instance.GodMod && Application.isEditor)
            {
                return;
            }

            if (IsImmunite)
            {
                return;
            }

            RemoveBall(0);
            if (enemyBox != null)
            {
                enemyBox.Hit();
            }
            ballCountUpdated();
        }
    }

    /// <summary>
    /// The collider must be one of this snake's balls. The collectable is consumed even on a color
    /// mismatch, but the snake only grows when colors match.
    /// </summary>
    void ballPickupCallback(BallCollectable i_BallCollectable, Collider i_Collider)
    {
        if (SnakeBalls.Count > 0)
        {
            var otherGameObject = i_Collider.gameObject;
            bool isSnakeFind = false;
            foreach (var ball in SnakeBalls)
            {
                if (ball.gameObject.GetInstanceID() == otherGameObject.GetInstanceID())
                {
                    isSnakeFind = true;
                    break;
                }
            }
            if(!isSnakeFind)
            {
                return;
            }

            if (i_BallCollectable.ColorIndex == ColorIndex)
            {
                AddBalls(1);
            }

            i_BallCollectable.PickupFinish();
        }
    }

    void snakeBallFinishCallback(SnakeBall i_SnakeBall)
    {
        if (SnakeBalls.Count > 0)
        {
            if (SnakeBalls[0].gameObject.GetInstanceID() == i_SnakeBall.gameObject.GetInstanceID())
            {
                snakeFinished();
            }
        }
    }

    /// <summary>
    /// This snake eats when its head ball struck ball B of another snake that is not immune and the
    /// eat rule allows it. It gains one ball and B's snake loses that ball. If B's snake is left
    /// empty, its snakeDie has already run before the eat event fires.
    /// </summary>
    void snakeHitSnakeCallback(SnakeBall i_SnakeBallA, SnakeBall i_SnakeBallB)
    {
        if (i_SnakeBallA.IsFirstBall &&
            i_SnakeBallA.Snake.gameObject.GetInstanceID() == gameObject.GetInstanceID() &&
            !i_SnakeBallB.Snake.IsImmunite &&
            GameConfiguration.Instance.Snake.Eat.IsCanEat(i_SnakeBallA, i_SnakeBallB))
        {
            int index = -1;
            for (int i = 0; i < i_SnakeBallB.Snake.SnakeBalls.Count; i++)
            {
                if (i_SnakeBallB.gameObject.GetInstanceID() == i_SnakeBallB.Snake.SnakeBalls[i].gameObject.GetInstanceID())
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                AddBalls(1);
                i_SnakeBallB.Snake.RemoveBall(index);
                if(i_SnakeBallB.Snake.BallCount == 0)
                {
                    SnakeEatSnakeListeners(this, i_SnakeBallB.Snake);
                }
            }
        }
    }

    /// <summary>
    /// Only this snake's head ball touching the arrow counts; it plays the pickup sound, starts a
    /// fresh boost and announces it.
    /// </summary>
    void speedActivateCallback(SpeedArrow i_SpeedArrow, Collider i_Collider)
    {
        if (SnakeBalls.Count > 0)
        {
            var otherGameObject = i_Collider.gameObject;
            if (SnakeBalls[0].gameObject.GetInstanceID() != otherGameObject.GetInstanceID())
            {
                return;
            }

            MKSingletonMB<MKAudioManager>.Instance.PlaySound("SpeedPickup", GameConfiguration.Instance.AudioData.GetVolume(transform.position));
            VelocityZ.InitNewBoost();

            BoostActivatedListeners(this);
        }
    }

    void PlaceUpdatedCallback(List<PlaceTableData.PlaceInfoData> i_PlaceInfos)
    {
        foreach (var placeInfo in i_PlaceInfos)
        {
            if (placeInfo.Snake.gameObject.GetInstanceID() == gameObject.GetInstanceID())
            {
                // Place is zero-based; 0 shows "1st", 2 shows "3rd", 3 shows "4th" and 10 shows
                // "11th".
                Text.Place.text = string.Format("{0}{1}", placeInfo.Place + 1, placeInfo.Place < 3 ? new[] { "st", "nd", "rd" }[placeInfo.Place] : "th");
                break;
            }
        }
    }
}
