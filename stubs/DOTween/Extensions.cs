// Stand-in for DOTween's DG.Tweening static API (the library is not available here): DOTween.Sequence,
// TweenSettingsExtensions (SetAs, SetUpdate, OnComplete, Append, Join), TweenExtensions (Kill),
// ShortcutExtensions (DOScale, DOLocalMove) and DOTweenModuleUI (DOFade).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
        {
            if (t != null && tweenParams != null)
            {
                t.isIndependentUpdate = tweenParams.isIndependentUpdate;
                if (tweenParams.ease != Ease.Unset)
                {
                    t.ease = tweenParams.ease;
                }
                t.onComplete = tweenParams.onComplete;
            }
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        // Adds t at the end of the sequence.
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AppendItem(t);
            return s;
        }

        // Adds t at the start time of the tween appended or joined last.
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.JoinItem(t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        // complete: jump to the end first (OnComplete is called).
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete)
            {
                TweenManager.Goto(t, t.duration);
            }
            t.Deactivate();
            TweenManager.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v,
                LerpVector3, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// DOTween's DOLocalMove also takes an optional snapping flag that rounds positions to
        /// whole values; this stub has no such parameter, so it never snaps, and a call that passes
        /// the flag does not compile against it.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = v,
                LerpVector3, endValue, duration);
        }

        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float k)
        {
            return new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k);
        }

        internal static float LerpFloat(float a, float b, float k)
        {
            return a + (b - a) * k;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.color.a,
                v => { Color c = target.color; target.color = new Color(c.r, c.g, c.b, v); },
                ShortcutExtensions.LerpFloat, endValue, duration);
        }
    }
}
