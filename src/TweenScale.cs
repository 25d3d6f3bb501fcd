/*
 * Scales the transform uniformly to ScaleEnd over Duration, optionally snapping all three axes to
 * ScaleBegin.Scale first, and then applies the shared tween settings.
 */
using UnityEngine;
using DG.Tweening;

public class TweenScale : TweenBase
{
    public ScaleBeginData ScaleBegin;
    public float ScaleEnd;

    public override void StartTween(TweenCallback i_CompleteCallback = null)
    {
        base.StartTween();
        if (ScaleBegin.IsWork)
        {
            transform.localScale = new Vector3(ScaleBegin.Scale, ScaleBegin.Scale, ScaleBegin.Scale);
        }
        m_Tweener = transform.DOScale(ScaleEnd, Duration);
        InitTweenFinish(i_CompleteCallback);
    }


    [System.Serializable]
    public class ScaleBeginData
    {
        public bool IsWork;
        public float Scale;
    }
}
