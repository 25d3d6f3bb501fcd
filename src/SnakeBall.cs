/*
 * Represents one ball of a snake. Its world position each frame is read from the owner's shared
 * PathData at a distance of BallDeltaZPos times a float index. That index can glide between values
 * over a set time when balls ahead are removed. Only a ball flagged as the head reports trigger
 * contacts, through static events chosen by the other collider's tag; the owning snake filters and
 * handles them.
 */
using UnityEngine;

public class SnakeBall : MonoBehaviour
{
    public delegate void SnakeBallHitListener(SnakeBall i_SnakeBall, Collider i_Collider);
    public static event SnakeBallHitListener SnakeBallHitListeners = (SnakeBall i_SnakeBall, Collider i_Collider) => { };

    public delegate void SnakeBallFinishListener(SnakeBall i_SnakeBall);
    public static event SnakeBallFinishListener SnakeBallFinishListeners = (SnakeBall i_SnakeBall) => { };

    public delegate void SnakeHitSnakeListener(SnakeBall i_SnakeBallA, SnakeBall i_SnakeBallB);
    public static event SnakeHitSnakeListener SnakeHitSnakeListeners = (SnakeBall i_SnakeBallA, SnakeBall i_SnakeBallB) => { };

    public ParticleSystem DestroyParticle;

    public MeshColor MeshColor;

    [HideInInspector]
    public Snake Snake;

    /// <summary>
    /// Keeps the ball's path index; while m_Go is set, the index lerps from its value at SetIndex
    /// time to the target over m_MoveTime seconds.
    /// </summary>
    class MoveData
    {
        float m_Index;
        PathData m_PathData;

        float m_IndexNow;
        float m_IndexGo;
        bool m_Go;
        float m_MoveTimeNow;
        float m_MoveTime;

        public bool IsGo
        {
            get
            {
                return m_Go;
            }
        }

        public MoveData(float i_Index, PathData i_PathData)
        {
            m_Index = i_Index;
            m_PathData = i_PathData;
            m_Go = false;
        }

        public void Update()
        {
            if (m_Go)
            {
                m_MoveTimeNow += Time.deltaTime;

                // With target 1, start 2 and time 0.2 s, the index reads 1.5 after 0.1 s. Once the
                // elapsed time passes 0.2 s, it snaps to exactly 1 and gliding stops.
                if (m_MoveTimeNow > m_MoveTime)
                {
                    m_Go = false;
                    m_Index = m_IndexGo;
                }
                else
                {
                    m_Index = Mathf.Lerp(m_IndexNow, m_IndexGo, m_MoveTimeNow / m_MoveTime);
                }
            }
        }

        public void SetIndex(float i_IndexGo, float i_Time)
        {
            // A new target starts from the current, possibly mid-glide, index, so the ball never
            // jumps.
            m_IndexNow = m_Index;
            m_IndexGo = i_IndexGo;
            m_MoveTimeNow = 0;
            m_Go = true;
            m_MoveTime = i_Time;
        }

        public Vector3 GetPoint()
        {
            // The index becomes a distance back along the recorded path in units of ball spacing.
            return m_PathData.GetPoint(GameConfiguration.Instance.Snake.BallDeltaZPos * m_Index);
        }
    }

    public bool IsIndexMove
    {
        get
        {
            return m_MoveData.IsGo;
        }
    }

    MoveData m_MoveData;
    bool m_IsFirstBall;

    MeshRenderer m_MeshRenderer;

    public bool IsFirstBall
    {
        get
        {
            return m_IsFirstBall;
        }
        set
        {
            m_IsFirstBall = value;
        }
    }

    private void Awake()
    {
        m_MeshRenderer = GetComponent<MeshRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    public void SetIndex(float i_Index, float i_Time)
    {
        m_MoveData.SetIndex(i_Index, i_Time);
    }

    public void UpdateMove()
    {
        m_MoveData.Update();

        transform.position = m_MoveData.GetPoint();
    }

    public void SetVisable(bool i_Value)
    {
        m_MeshRenderer.enabled = i_Value;
    }

    /// <summary>
    /// Must run before UpdateMove or SetIndex, since both use the MoveData created here.
    /// </summary>
    public void InitIndex(float i_Index, PathData i_PathData)
    {
        m_MoveData = new MoveData(i_Index, i_PathData);
    }

    public void RemoveFromSnake(Color i_Color)
    {
        MKSingletonMB<MKAudioManager>.Instance.PlaySound("BallHit", GameConfiguration.Instance.AudioData.GetVolume(transform.position));

        // The particle is detached before Destroy so the burst, tinted with the snake color,
        // outlives the ball.
        transform.parent = null;

        if (DestroyParticle != null)
        {
            DestroyParticle.transform.parent = null;
            var tempMain = DestroyParticle.main;
            tempMain.startColor = i_Color;
            DestroyParticle.gameObject.SetActive(true);
        }
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the head ball reports contacts, so every event here comes from the front of a
        // snake.
        if (IsFirstBall)
        {
            if (other.CompareTag("Enemy"))
            {
                SnakeBallHitListeners(this, other);
            }
            else if (other.CompareTag("FinishGO"))
            {
                SnakeBallFinishListeners(this);
            }
            else if (other.CompareTag("Snake"))
            {
                var otherSnakeBall = other.gameObject.GetComponent<SnakeBall>();
                // Contact between balls of the same snake is ignored.
                if (otherSnakeBall != null && otherSnakeBall.Snake.gameObject.GetInstanceID() != Snake.gameObject.GetInstanceID())
                {
                    SnakeHitSnakeListeners(this, otherSnakeBall);
                }
            }
        }
    }
}
