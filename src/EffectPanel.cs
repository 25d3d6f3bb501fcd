/*
 * Base for popup effects. Subclasses hook into start and onDestroy and call startAnimation. That
 * method activates Root and runs a DOTween sequence that scales the target up, holds, scales it
 * down, waits, and then hides Root.
 */
using UnityEngine;
using DG.Tweening;

public class EffectPanel : MonoBehaviour
{
    public GameObject Root;
    public ScaleShowAnimationData ScaleAnimation;
    private Sequence m_Sequence;

    void Start()
    {
        start();
    }

    protected virtual void start()
    {
    }

    void OnDestroy()
    {
        onDestroy();
    }

    protected virtual void onDestroy()
    {
    }


    protected void startAnimation()
    {
        Root.SetActive(true);
        ScaleAnimation.AnimationTransform.localScale = Vector3.zero;
        // Kills a running sequence so retriggering restarts the popup from zero scale instead of
        // stacking tweens.
        if (m_Sequence != null) m_Sequence.Kill();
        m_Sequence = DOTween.Sequence();
        m_Sequence.Append(ScaleAnimation.AnimationTransform.DOScale(1, ScaleAnimation.TimeToShow).SetEase(ScaleAnimation.EaseShow));
        m_Sequence.AppendInterval(ScaleAnimation.TimeDelay);
        m_Sequence.Append(ScaleAnimation.AnimationTransform.DOScale(0, ScaleAnimation.TimeToHide));
        // Root stays active for 3 more seconds after the scale reaches zero, and only then is it
        // hidden.
        m_Sequence.AppendInterval(3f);
        m_Sequence.AppendCallback(animationComplete);
    }

    private void animationComplete()
    {
        Root.SetActive(false);
        m_Sequence = null;
    }

    [System.Serializable]
    public class ScaleShowAnimationData
    {
        public Transform AnimationTransform;
        public float TimeToShow;
        public float TimeDelay;
        public float TimeToHide;
        public Ease EaseShow;
    }
}
