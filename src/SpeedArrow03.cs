/*
 * Chase-light animation over MeshColors. Every TimeBlink seconds the next mesh is raised 0.01
 * above the first mesh's resting height and given ColorBlink. The others sit at that resting
 * height with ColorNormal. After the last mesh, the highlight wraps back to the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedArrow03 : MonoBehaviour
{
    public List<MeshColor> MeshColors;
    public AnimationData Animation;

    public static event SpeedActivateListener SpeedActivateListeners = delegate(SpeedArrow i_SpeedArrow, Collider i_Collider) {};
    public delegate void SpeedActivateListener(SpeedArrow i_SpeedArrow, Collider i_Collider);
    
    private int m_MeshActiveIndex;

    private float m_NormalYPos;
    private float m_ActiveYPos;

    [System.Serializable]
    public class AnimationData
    {
        public float TimeBlink;
        public Color ColorBlink;
        public Color ColorNormal;
    }
    
    void Start()
    {
        // With an empty list no animation starts, which also avoids reading MeshColors[0].
        if (MeshColors.Count > 0)
        {
            m_NormalYPos = MeshColors[0].transform.localPosition.y;
            m_ActiveYPos = m_NormalYPos + 0.01f;
            // Starting at -1 makes the first step highlight index 0.
            m_MeshActiveIndex = -1;
            
            StartCoroutine(animationStepCoroutine());
        }
    }

    private IEnumerator animationStepCoroutine()
    {
        m_MeshActiveIndex++;
        if (m_MeshActiveIndex >= MeshColors.Count)
        {
            m_MeshActiveIndex = 0;
        }

        for (int i = 0; i < MeshColors.Count; i++)
        {
            MeshColors[i].transform.localPosition = new Vector3(MeshColors[i].transform.localPosition.x, i == m_MeshActiveIndex ? m_ActiveYPos : m_NormalYPos, MeshColors[i].transform.localPosition.z);
            MeshColors[i].SetColor(i == m_MeshActiveIndex ? Animation.ColorBlink : Animation.ColorNormal);
        }
        yield return new WaitForSeconds(Animation.TimeBlink);
        
        // Each step starts the next coroutine instead of looping. The chain stops when Unity stops
        // this component's coroutines, such as on deactivation or destruction.
        StartCoroutine(animationStepCoroutine());
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Snake"))
        {
        }
    }
}
