/*
 * Enemy block on the grid: Init records its column and sets its health and brick color, Start
 * shows the health on a TextMeshPro label, and each Hit call lowers health by one until the block
 * hides itself. When it dies it plays the EnemyDie sound at a volume based on its position and
 * releases a particle effect tinted to match.
 */
using UnityEngine;
using TMPro;

public class EnemyBox : MonoBehaviour
{
    public enum HelthType
    {
        RANDOM,
        LARGE_PLAYER,
        LESS_PLAYER
    }   

    public MKRangeValue HealthBallMultiple;

    public TextMeshPro Text;

    public MeshColor MeshColor;

    public ParticleSystem DestroyParticle;

    private int m_GridIndexX;
    public int GridIndexX
    {
        get => m_GridIndexX;
    }
    /// <summary>
    /// Stays -99 until Init assigns health, so a label drawn before Init shows -99.
    /// </summary>
    private int m_Health = -99;
    
    private int m_ColorIndex = -1;
    public int ColorIndex { get => m_ColorIndex; }

    void Start()
    {
        updateText();
        // Subscribing here and unsubscribing in OnDestroy keeps the static event from holding a
        // destroyed block.
        SnakeBall.SnakeBallHitListeners += snakeBallHitCallback;
    }

    private void OnDestroy()
    {
        SnakeBall.SnakeBallHitListeners -= snakeBallHitCallback;
    }

    public void Init(HelthType i_HelthType, int i_IndexX, int i_ColorId =-1)
    {
        m_GridIndexX = i_IndexX;
        // A color id of -1, the default, asks the color configuration for a random index.
        if (i_ColorId == -1)
        {
            i_ColorId = GameConfiguration.Instance.Color.GetRandomColorIndex();
        }

        switch (i_HelthType)
        {
            case HelthType.RANDOM:
                m_Health = Mathf.RoundToInt(HealthBallMultiple.Value * PlayerSnake.BallCountPlayer);
                break;
            case HelthType.LESS_PLAYER:
                m_Health = Mathf.RoundToInt(Random.Range(0.1f, 0.75f) * PlayerSnake.BallCountPlayer);
                if (m_Health >= PlayerSnake.BallCountPlayer)
                {
                    m_Health = PlayerSnake.BallCountPlayer -1;
                }
                break;
            case HelthType.LARGE_PLAYER:
                m_Health = Mathf.RoundToInt(Random.Range(1.3f, 2.75f) * PlayerSnake.BallCountPlayer);
                break;
            default:
                break;
        }
        m_Health = 1;
        m_ColorIndex = i_ColorId;
        m_ColorIndex = -1;
        MeshColor.SetColor(GameConfiguration.Instance.Color.GetColorScheme().BrickColor);
        
        if (m_Health <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    private void updateText()
    {
        Text.text = $"{m_Health}";
    }

    public void Hit()
    {
        m_Health--;
        if (m_Health <= 0)
        {
            MKAudioManager.Instance.PlaySound("EnemyDie", GameConfiguration.Instance.AudioData.GetVolume(transform.position));
            if (DestroyParticle != null)
            {
                // Unparenting moves the particle to the scene root, so it keeps playing after this
                // block is deactivated below.
                DestroyParticle.transform.parent = null;
                var main = DestroyParticle.main;
                // Tints the particles with the current scheme's brick color, the same color Init
                // gives the block.
                main.startColor = GameConfiguration.Instance.Color.GetColorScheme().BrickColor;
                DestroyParticle.gameObject.SetActive(true);
            }
            gameObject.SetActive(false);
        }
        else
        {
            // Only a surviving block refreshes its label; a dead one is hidden anyway.
            updateText();
        }
    }

    private void snakeBallHitCallback(SnakeBall i_SnakeBall, Collider i_Collider)
    {
    }
}
