// Stand-in for DOTween's DG.Tweening.Ease (the library is not available here): the ease types the
// project uses plus a few common ones, each with DOTween's own formula (EaseManager).
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InBack,
        OutBack,
        InOutBack
    }

    internal static class EaseFunctions
    {
        // Eased progress for linear progress k in 0..1; overshoot is used by the Back eases
        // (DOTween's default 1.70158).
        internal static float Evaluate(Ease ease, float k, float overshoot)
        {
            const float halfPi = (float)(Math.PI / 2);
            float s = overshoot;
            switch (ease)
            {
                case Ease.Linear:
                    return k;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(k * halfPi);
                case Ease.OutSine:
                    return (float)Math.Sin(k * halfPi);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * k) - 1f);
                case Ease.InQuad:
                    return k * k;
                case Ease.InOutQuad:
                    k *= 2f;
                    if (k < 1f)
                    {
                        return 0.5f * k * k;
                    }
                    k -= 1f;
                    return -0.5f * (k * (k - 2f) - 1f);
                case Ease.InCubic:
                    return k * k * k;
                case Ease.OutCubic:
                    k -= 1f;
                    return k * k * k + 1f;
                case Ease.InOutCubic:
                    k *= 2f;
                    if (k < 1f)
                    {
                        return 0.5f * k * k * k;
                    }
                    k -= 2f;
                    return 0.5f * (k * k * k + 2f);
                case Ease.InBack:
                    return k * k * ((s + 1f) * k - s);
                case Ease.OutBack:
                    k -= 1f;
                    return k * k * ((s + 1f) * k + s) + 1f;
                case Ease.InOutBack:
                    s *= 1.525f;
                    k *= 2f;
                    if (k < 1f)
                    {
                        return 0.5f * (k * k * ((s + 1f) * k - s));
                    }
                    k -= 2f;
                    return 0.5f * (k * k * ((s + 1f) * k + s) + 2f);
                default:
                    // OutQuad, also DOTween's default ease for an Unset tweener.
                    return -k * (k - 2f);
            }
        }
    }
}
