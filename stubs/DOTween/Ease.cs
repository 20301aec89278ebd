// Stand-in for DOTween's DG.Tweening.Ease (the library is not available here): the ease types the
// project uses, each with DOTween's own formula (EaseManager).
namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InCubic
    }

    internal static class EaseFunctions
    {
        // Eased progress for linear progress k in 0..1.
        internal static float Evaluate(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return k;
                case Ease.InCubic:
                    return k * k * k;
                default:
                    // OutQuad, DOTween's default ease for an Unset tweener.
                    return -k * (k - 2f);
            }
        }
    }
}
