using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarUIBase : MonoBehaviour
{
    const float k_AnimationTime = 0.2f;

    public Image Fill;

    Tweener m_FillTween;

    /// <summary>
    /// Animated, the fill moves to i_Progress over a short time; else it is set at once.
    /// </summary>
    public void SetProgress(float i_Progress, bool i_IsAnimated = true)
    {
        if (m_FillTween != null)
        {
            m_FillTween.Kill();
            m_FillTween = null;
        }
        if (i_IsAnimated)
        {
            m_FillTween = Fill.DOFillAmount(i_Progress, k_AnimationTime);
        }
        else
        {
            Fill.fillAmount = i_Progress;
        }
    }
}
