/*
 * Moves the object over Duration. A RectTransform goes to Position as an absolute anchored
 * position. A plain transform moves by Position relative to its local position when the tween
 * starts. The start position can first be snapped from TweenMoveBegin.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class TweenMove : TweenBase
{
    public TweenMoveBeginData TweenMoveBegin;
    public Vector3 Position;

    public override void StartTween(TweenCallback i_CompleteCallback = null)
    {
        base.StartTween();
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        if (TweenMoveBegin.IsWork)
        {
            if(rectTransform == null)
            {
                transform.localPosition = TweenMoveBegin.Position;
            }
            else
            {
                // Only x and y are used for UI elements; z is ignored.
                rectTransform.anchoredPosition = new Vector2(TweenMoveBegin.Position.x, TweenMoveBegin.Position.y);
            }
        }
        if (rectTransform == null)
        {
            // Relative move. For example, local (1,0,0) with Position (0,2,0) tweens to (1,2,0).
            m_Tweener = transform.DOLocalMove(transform.localPosition + Position, Duration);
        }
        else
        {
            m_Tweener = rectTransform.DOAnchorPos(Position, Duration);
        }

        InitTweenFinish(i_CompleteCallback);
    }

    [System.Serializable]
    public class TweenMoveBeginData
    {
        public bool IsWork;
        public Vector3 Position;
    }

}
