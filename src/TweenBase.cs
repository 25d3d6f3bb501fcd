/*
 * Base for single-tween DOTween components. A subclass overrides StartTween: it calls the base to
 * kill any running tween, stores a new tween in m_Tweener, then calls InitTweenFinish to apply the
 * ease, delay, callback, time mode and looping. The tween can start from Start via IsAwake or from
 * OnEnable via IsOnEnable, and it is killed on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class TweenBase : MonoBehaviour
{
    public float Duration;
    /// <summary>
    /// A delay is applied only when positive, so the -99 default means no delay.
    /// </summary>
    public float Delay = -99f;
    public bool IsAwake;
    public Ease Ease = Ease.Linear;
    public bool IsOnEnable;
    public bool IgnoreTimeScale;
    public bool IsSetLoops;
    protected Tweener m_Tweener;

    void Start()
    {
        start();
    }

    private void OnEnable()
    {
        if (IsOnEnable)
        {
            StartTween();
        }
    }

    private void OnDisable()
    {
        // Killing on disable stops a tween from running against an inactive object; re-enabling
        // restarts it only when IsOnEnable is set.
        if(m_Tweener != null)
        {
            m_Tweener.Kill();
            m_Tweener = null;
        }
    }

    protected virtual void start()
    {
        if (IsAwake)
        {
            StartTween();
        }
    }

    public virtual void StartTween(TweenCallback i_CompleteCallback = null)
    {
        if (m_Tweener != null)
        {
            m_Tweener.Kill();
            m_Tweener = null;
        }
    }

    protected void InitTweenFinish(TweenCallback i_CompleteCallback)
    {
        // Skips everything when a subclass found nothing to tween.
        if (m_Tweener != null)
        {
            m_Tweener.SetEase(Ease);
            if (Delay > 0)
            {
                m_Tweener.SetDelay(Delay);
            }

            if (i_CompleteCallback != null)
            {
                m_Tweener.OnComplete(i_CompleteCallback);
            }

            if (IgnoreTimeScale)
            {
                // Makes the tween run on unscaled time, so it keeps playing while timeScale is 0.
                m_Tweener.SetUpdate(true);
            }

            if (IsSetLoops)
            {
                // A loop count of -1 repeats forever, alternating forward and back.
                m_Tweener.SetLoops(-1, LoopType.Yoyo);
            }
        }
    }
}
