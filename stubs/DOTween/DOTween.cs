// Stand-in for DOTween (DG.Tweening): tweens that move a value from what it is when they start to an
// end value over their duration, advanced by the engine stand-in once a frame; sequences; the
// shortcuts the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween has many more eases than these three.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack,
    }

    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public abstract class Tween
    {
        internal float m_Duration;
        internal float m_Delay;
        internal float m_Elapsed;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_IsUnscaled;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal TweenCallback m_OnComplete;
        internal bool m_IsKilled;
        internal bool m_IsStarted;
        internal Object m_Target;

        /// <summary>
        /// DOTween's Kill takes an optional flag that completes the tween first; here there is
        /// none, so a killed tween never reaches its end value or calls OnComplete.
        /// </summary>
        public void Kill()
        {
            m_IsKilled = true;
        }

        /// <summary>
        /// Moves the tween on; true once it has ended (completed or killed).
        /// </summary>
        internal bool Advance(float i_Delta)
        {
            if (m_IsKilled || (!ReferenceEquals(m_Target, null) && m_Target == null))
            {
                return true;
            }
            m_Elapsed += i_Delta;
            if (m_Elapsed < m_Delay)
            {
                return false;
            }
            if (!m_IsStarted)
            {
                m_IsStarted = true;
                Begin();
            }
            float time = m_Elapsed - m_Delay;
            int loop = m_Duration > 0f ? (int)(time / m_Duration) : int.MaxValue;
            bool isComplete = m_Loops >= 0 && loop >= m_Loops;
            float position = isComplete ? 1f : (time - loop * m_Duration) / m_Duration;
            if (m_LoopType == LoopType.Yoyo && (isComplete ? m_Loops - 1 : loop) % 2 == 1)
            {
                position = 1f - position;
            }
            Apply(position);
            if (isComplete)
            {
                m_IsKilled = true;
                m_OnComplete?.Invoke();
            }
            return isComplete;
        }

        internal abstract void Begin();

        internal abstract void Apply(float i_Position);
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> m_Start;
        Action<float> m_Apply;

        /// <summary>
        /// i_Start reads the value when the tween starts and gives back what sets it at a position 0..1.
        /// </summary>
        internal Tweener(Object i_Target, float i_Duration, Func<Action<float>> i_Start)
        {
            m_Target = i_Target;
            m_Duration = i_Duration;
            m_Start = i_Start;
            DOTween.s_Tweens.Add(this);
        }

        internal override void Begin()
        {
            m_Apply = m_Start();
        }

        internal override void Apply(float i_Position)
        {
            m_Apply(DOTween.Evaluate(m_Ease, i_Position));
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float Time, Tween Tween, TweenCallback Callback)> m_Items = new List<(float, Tween, TweenCallback)>();
        int m_NextCallback;

        internal Sequence()
        {
            m_Ease = Ease.Linear;
            DOTween.s_Tweens.Add(this);
        }

        public Sequence Append(Tween i_Tween)
        {
            DOTween.s_Tweens.Remove(i_Tween);
            m_Items.Add((m_Duration, i_Tween, null));
            // The appended tween's loops are not counted in this length, unlike DOTween, where a
            // nested tween with finite loops takes its full looped duration in the sequence.
            m_Duration += i_Tween.m_Delay + i_Tween.m_Duration;
            return this;
        }

        public Sequence AppendInterval(float i_Interval)
        {
            m_Duration += i_Interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback i_Callback)
        {
            m_Items.Add((m_Duration, null, i_Callback));
            return this;
        }

        internal override void Begin()
        {
        }

        internal override void Apply(float i_Position)
        {
            float time = i_Position * m_Duration;
            foreach (var item in m_Items)
            {
                if (item.Tween != null && time >= item.Time && !item.Tween.m_IsKilled)
                {
                    item.Tween.Advance(Math.Min(time - item.Time, item.Tween.m_Delay + item.Tween.m_Duration) - item.Tween.m_Elapsed);
                }
            }
            for (; m_NextCallback < m_Items.Count && m_Items[m_NextCallback].Time <= time; m_NextCallback++)
            {
                m_Items[m_NextCallback].Callback?.Invoke();
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>
        /// Called by the engine stand-in once a frame.
        /// </summary>
        internal static void Step(float i_DeltaTime, float i_UnscaledDeltaTime)
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.Advance(tween.m_IsUnscaled ? i_UnscaledDeltaTime : i_DeltaTime))
                {
                    s_Tweens.Remove(tween);
                }
            }
        }

        internal static void Reset()
        {
            s_Tweens.Clear();
        }

        internal static float Evaluate(Ease i_Ease, float i_Position)
        {
            float t = i_Position;
            switch (i_Ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    return 1f + (s + 1f) * (t - 1f) * (t - 1f) * (t - 1f) + s * (t - 1f) * (t - 1f);
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }

        internal static Tweener To(Object i_Target, Func<float> i_Getter, Action<float> i_Setter, float i_End, float i_Duration)
        {
            return new Tweener(i_Target, i_Duration, () =>
            {
                float start = i_Getter();
                return position => i_Setter(start + (i_End - start) * position);
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T i_Tween, Ease i_Ease) where T : Tween
        {
            i_Tween.m_Ease = i_Ease;
            return i_Tween;
        }

        public static T SetDelay<T>(this T i_Tween, float i_Delay) where T : Tween
        {
            i_Tween.m_Delay = i_Delay;
            return i_Tween;
        }

        public static T OnComplete<T>(this T i_Tween, TweenCallback i_Action) where T : Tween
        {
            i_Tween.m_OnComplete = i_Action;
            return i_Tween;
        }

        /// <summary>
        /// True: the tween runs in unscaled time.
        /// </summary>
        public static T SetUpdate<T>(this T i_Tween, bool i_IsIndependentUpdate) where T : Tween
        {
            i_Tween.m_IsUnscaled = i_IsIndependentUpdate;
            return i_Tween;
        }

        /// <summary>
        /// -1 loops forever.
        /// </summary>
        public static T SetLoops<T>(this T i_Tween, int i_Loops, LoopType i_LoopType) where T : Tween
        {
            i_Tween.m_Loops = i_Loops;
            i_Tween.m_LoopType = i_LoopType;
            return i_Tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform i_Target, float i_EndValue, float i_Duration)
        {
            // All three axes start from localScale.x here, while DOTween's DOScale(float) tweens
            // each axis from its own current value, so a non-uniform scale behaves differently.
            return DOTween.To(i_Target, () => i_Target.localScale.x, x => i_Target.localScale = new Vector3(x, x, x), i_EndValue, i_Duration);
        }

        public static Tweener DOMoveX(this Transform i_Target, float i_EndValue, float i_Duration)
        {
            return DOTween.To(i_Target, () => i_Target.position.x,
                x => i_Target.position = new Vector3(x, i_Target.position.y, i_Target.position.z), i_EndValue, i_Duration);
        }

        public static Tweener DOLocalMove(this Transform i_Target, Vector3 i_EndValue, float i_Duration)
        {
            return new Tweener(i_Target, i_Duration, () =>
            {
                Vector3 start = i_Target.localPosition;
                return position => i_Target.localPosition = start + (i_EndValue - start) * position;
            });
        }

        public static Tweener DOAnchorPos(this RectTransform i_Target, Vector2 i_EndValue, float i_Duration)
        {
            return new Tweener(i_Target, i_Duration, () =>
            {
                Vector2 start = i_Target.anchoredPosition;
                return position => i_Target.anchoredPosition = start + (i_EndValue - start) * position;
            });
        }

        public static Tweener DOFade(this Image i_Target, float i_EndValue, float i_Duration)
        {
            return DOTween.To(i_Target, () => i_Target.color.a, x => i_Target.color = new Color(i_Target.color.r, i_Target.color.g, i_Target.color.b, x), i_EndValue, i_Duration);
        }

        public static Tweener DOFade(this SpriteRenderer i_Target, float i_EndValue, float i_Duration)
        {
            return DOTween.To(i_Target, () => i_Target.color.a, x => i_Target.color = new Color(i_Target.color.r, i_Target.color.g, i_Target.color.b, x), i_EndValue, i_Duration);
        }

        public static Tweener DOFillAmount(this Image i_Target, float i_EndValue, float i_Duration)
        {
            return DOTween.To(i_Target, () => i_Target.fillAmount, x => i_Target.fillAmount = x, i_EndValue, i_Duration);
        }

        public static Tweener DOFieldOfView(this Camera i_Target, float i_EndValue, float i_Duration)
        {
            return DOTween.To(i_Target, () => i_Target.fieldOfView, x => i_Target.fieldOfView = x, i_EndValue, i_Duration);
        }
    }
}
