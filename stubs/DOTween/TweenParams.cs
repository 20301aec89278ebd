// Stand-in for DOTween's DG.Tweening.TweenParams (the library is not available here): settings kept
// to be applied to tweens through SetAs.
namespace DG.Tweening
{
    public class TweenParams
    {
        internal Ease ease = Ease.Unset;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;

        public TweenParams()
        {
        }

        public TweenParams OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // overshootOrAmplitude and period only matter for the Back/Elastic/Flash eases, which this stand-in
        // does not have.
        public TweenParams SetEase(Ease ease, float? overshootOrAmplitude = null, float? period = null)
        {
            this.ease = ease;
            return this;
        }

        public TweenParams SetUpdate(bool isIndependentUpdate)
        {
            this.isIndependentUpdate = isIndependentUpdate;
            return this;
        }
    }
}
