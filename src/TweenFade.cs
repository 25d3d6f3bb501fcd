/*
 * Fades the alpha of an Image, or a SpriteRenderer if there is no Image, to FadeEnd over Duration.
 * It can first snap the alpha to FadeBegin.Fade. Only alpha changes; the RGB channels are kept.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class TweenFade : TweenBase
{
    public FadeBeginData FadeBegin;
    public float FadeEnd;

    public override void StartTween(TweenCallback i_CompleteCallback = null)
    {
        base.StartTween();
        Image image = GetComponent<Image>();
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (FadeBegin.IsWork)
        {
            if (image != null) image.color = new Color(image.color.r, image.color.g, image.color.b, FadeBegin.Fade);
            if (spriteRenderer != null) spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, FadeBegin.Fade);
        }
        if (image != null)
        {
            m_Tweener = image.DOFade(FadeEnd, Duration);
        }
        else if (spriteRenderer != null)
        {
            m_Tweener = spriteRenderer.DOFade(FadeEnd, Duration);
        }

        // With neither component, m_Tweener stays null after the base kill, so no settings or
        // callback are attached.
        if (m_Tweener == null) return;
        InitTweenFinish(i_CompleteCallback);
    }

    [System.Serializable]
    public class FadeBeginData
    {
        public bool IsWork;
        public float Fade;
    }

}
