/*
 * Speeds up a particle effect while the player snake is boosted. Start caches the original
 * emission rate and start-speed range and subscribes to Snake's static boost events. On activation
 * the callbacks scale those values by the two factors; on stop they restore them.
 */
using UnityEngine;


public class SpeedParticles : MonoBehaviour
{
    public float RateOverTimeKof;
    public float StartSpeedKof;
    
    float m_OriginRateOverTime;
    float m_StartSpeedMin;
    float m_StartSpeedMax;

    /// <summary>
    /// These modules are struct handles into the ParticleSystem, so writing through the cached
    /// copies changes the live system.
    /// </summary>
    ParticleSystem.MainModule m_MainModule;
    ParticleSystem.EmissionModule m_EmissionModule;
    ParticleSystem m_ParticleSystem;

    void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
        m_MainModule = m_ParticleSystem.main;
        m_StartSpeedMin = m_MainModule.startSpeed.constantMin;
        m_StartSpeedMax = m_MainModule.startSpeed.constantMax;
        m_EmissionModule = m_ParticleSystem.emission;
        m_OriginRateOverTime = m_EmissionModule.rateOverTime.constant;
        Snake.BoostActivatedListeners += boostActivatedCallback;
        Snake.BoostStopListeners += boostStopCallback;
    }

    private void OnDestroy()
    {
        // Static events keep references to their subscribers, so leaving them subscribed would
        // call back into a destroyed component.
        Snake.BoostActivatedListeners -= boostActivatedCallback;
        Snake.BoostStopListeners -= boostStopCallback;
    }

    private void boostActivatedCallback(Snake i_Snake)
    {
        // Boost events fire for every snake; enemy boosts are ignored here.
        if (i_Snake.TypeSnake == Snake.SnakeType.Player)
        {
            // rateOverTime is a struct, so it is copied, edited and assigned back.
            var emissionRateOverTime = m_EmissionModule.rateOverTime;
            // Emission is scaled by RateOverTimeKof: a rate of 20 with a factor of 2 gives 40.
            emissionRateOverTime.constant = m_OriginRateOverTime * RateOverTimeKof;
            m_EmissionModule.rateOverTime = emissionRateOverTime;
            var startSpeed = m_MainModule.startSpeed;
            // Start speed is scaled by StartSpeedKof.
            startSpeed.constantMin = m_StartSpeedMin * StartSpeedKof;
            startSpeed.constantMax = m_StartSpeedMax * StartSpeedKof;
            m_MainModule.startSpeed = startSpeed;
        }
    }
    
    private void boostStopCallback(Snake i_Snake)
    {
        if (i_Snake.TypeSnake == Snake.SnakeType.Player)
        {
            var emissionRateOverTime = m_EmissionModule.rateOverTime;
            // Restoring from the cached originals means repeated activations do not compound: two
            // boosts in a row leave the rate at original times factor, not factor squared.
            emissionRateOverTime.constant = m_OriginRateOverTime;
            m_EmissionModule.rateOverTime = emissionRateOverTime;
            var startSpeed = m_MainModule.startSpeed;
            startSpeed.constantMin = m_StartSpeedMin;
            startSpeed.constantMax = m_StartSpeedMax;
            m_MainModule.startSpeed = startSpeed;
        }
    }
}
