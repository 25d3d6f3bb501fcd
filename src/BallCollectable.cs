/*
 * Ball pickup that takes a random palette color in Start and tints its mesh. It does not collect
 * itself on contact: it raises the static BallPickupListeners event for Snake-tagged colliders and
 * leaves the reaction to listeners. PickupFinish then plays the effect and sound and destroys the
 * ball. m_IsCanPickup makes that finish run at most once and stops further events after it.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class BallCollectable : MonoBehaviour
{
    /// <summary>
    /// Starting with an empty delegate lets the event be invoked with no subscribers without a null
    /// check.
    /// </summary>
    public static event BallPickupListener BallPickupListeners = delegate(BallCollectable i_BallCollectable, Collider i_Collider) {};

    public delegate void BallPickupListener(BallCollectable i_BallCollectable, Collider i_Collider);

    public ParticleSystem PickUpParticle;
    public MeshColor MeshColor;
    
    bool m_IsCanPickup;

    int m_ColorIndex;
    public int ColorIndex
    {
        get => m_ColorIndex;
    }

    void Start()
    {
        m_IsCanPickup = true;
        m_ColorIndex = GameConfiguration.Instance.Color.GetRandomColorIndex();
        MeshColor.SetColor(GameConfiguration.Instance.Color.Colors[m_ColorIndex]);
    }

    public void PickupFinish()
    {
        if (m_IsCanPickup)
        {
            m_IsCanPickup = false;
            if (PickUpParticle != null)
            {
                // Detaching the particle lets it keep playing after Destroy removes the ball it
                // was parented to.
                PickUpParticle.transform.parent = null;

                var partMain = PickUpParticle.main;
                partMain.startColor = GameConfiguration.Instance.Color.Colors[m_ColorIndex];
                PickUpParticle.gameObject.SetActive(true);
            }
            MKAudioManager.Instance.PlaySound("BallPickup", GameConfiguration.Instance.AudioData.GetVolume(transform.position));
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Snake") && m_IsCanPickup)
        {
            BallPickupListeners(this, other);
        }
    }
}
