/*
 * Player snake that publishes its position, origin and ball count through static properties;
 * GameManager.ProgressNow reads the first two. While the snake moves, SwipeControllerData turns
 * horizontal drags into x movement clamped to the outer lanes. On death it shows the continue menu
 * if that is allowed and a reward video is ready. Otherwise it dies and sets a lost game over.
 * Accepting the continue adds 3 balls and immunity. Reaching the finish sets a won game over.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class PlayerSnake : Snake
{
    private static int s_BallCount;
    public static int BallCountPlayer
    {
        get => s_BallCount;
    }
    
    static Vector3 s_PlayerPosition=Vector3.zero;
    public static Vector3 PlayerPosition
    {
        get => s_PlayerPosition;
    }
    
    static Vector3 s_PlayerOrigin=Vector3.zero;
    public static Vector3 PlayerOriginPosition
    {
        get => s_PlayerOrigin;
    }
    
    public SwipeControllerData SwipeController;
    public ContinueMenu ContinueMenu;

    [System.Serializable]
    public class SwipeControllerData
    {
        public float SwipeKof;

        private Vector3 m_OldMousePosition;
        private Transform m_Snake;
        private float m_MaxPos;

        public void Init(Transform i_Snake)
        {
            // 99999 means no previous pointer, so the first frame of a drag only records the
            // position instead of jumping.
            m_OldMousePosition.x = 99999;
            m_Snake = i_Snake;
            // m_MaxPos is the center of the last lane and the grid is symmetric, so -m_MaxPos is
            // the first lane's center. With 5 cells of 2 it is 4.
            m_MaxPos = GameConfiguration.Instance.Grid.GetPosX(GameConfiguration.Instance.Grid.RowCellCount - 1);
        }
        
        public void Update()
        {
            Vector3 pos = m_Snake.position;
            if (Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                if (m_OldMousePosition.x < 99998)
                {
                    float deltaX = Input.mousePosition.x - m_OldMousePosition.x;
                    // Dividing by screen width makes movement resolution-independent: 270 px on a
                    // 1080 px screen with SwipeKof 8 moves 2 units.
                    deltaX = deltaX / Screen.width * SwipeKof;
                    pos.x += deltaX;
                }

                m_OldMousePosition = Input.mousePosition;
            }
            else
            {
                m_OldMousePosition.x = 99999;
            }

            if (Mathf.Abs(pos.x) > m_MaxPos)
            {
                pos.x = (pos.x > 0) ? m_MaxPos : -m_MaxPos;
            }
            m_Snake.position = pos;
        }
    }

    public override SnakeType TypeSnake
    {
        get => SnakeType.Player;
    }

    private void Awake()
    {
        // Setting both values here makes progress 0 before the first update.
        s_PlayerPosition = transform.position;
        s_PlayerOrigin = transform.position;
    }

    protected override void start()
    {
        base.start();
        
        SwipeController.Init(transform);
        Name = GameConfiguration.Instance.Names.PlayerName;
        ContinueMenu.ContinueListeners += continueCallback;
    }

    protected override void onDestroy()
    {
        base.onDestroy();
        
        ContinueMenu.ContinueListeners -= continueCallback;
    }

    protected override void update()
    {
        if (m_IsMove)
        {
            SwipeController.Update();
        }
        base.update();
        
        // Set after base.update, so it reflects this frame's movement.
        s_PlayerPosition = transform.position;
    }

    protected override void snakeDie()
    {
        if (ContinueMenu.IsCanShow && Mediator.Instance.IsRewardVideoReady())
        {
            ContinueMenu.Show();
        }
        else
        {
            base.snakeDie();
            MKGameDataManager.Instance.SetGameOver(false);
        }
    }

    protected override void ballCountUpdated()
    {
        // Cached before the base call, so anything the base call triggers already sees the new
        // count.
        s_BallCount = SnakeBalls.Count;
        base.ballCountUpdated();
    }

    protected override void snakeFinished()
    {
        base.snakeFinished();
        MKGameDataManager.Instance.SetGameOver(true);
    }

    private void continueCallback()
    {
        AddBalls(3);
        m_ImmunityData.SetImmunity();
    }

    protected override void gameOverCallback(bool i_IsGameWin)
    {
        base.gameOverCallback(i_IsGameWin);
        // Only an active player is run through the death path on a lost game.
        if (i_IsGameWin == false && gameObject.activeSelf)
        {
            snakeDie();
        }
    }
}
