// Stand-in for DOTween (DG.Tweening), the animation library. No frames pass here, so a tween plays to its
// end value at once when it is played, and a sequence plays its tweens in order, callbacks included.
using System.Collections.Generic;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InSine,
        OutSine
    }

    public class Tween
    {
        public Ease ease;
        public bool active = true;
        protected System.Action onEnd;

        public Tween(System.Action onEnd = null)
        {
            this.onEnd = onEnd;
        }

        public virtual Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public virtual void Play()
        {
            if (active)
            {
                active = false;
                onEnd?.Invoke();
            }
        }

        public virtual void Kill()
        {
            active = false;
        }
    }

    public class Sequence : Tween
    {
        protected List<Tween> tweens = new List<Tween>();

        public virtual Sequence Append(Tween tween)
        {
            tweens.Add(tween);
            return this;
        }

        public Sequence()
        {
            onEnd = () => tweens.ForEach(tween => tween.Play());
        }
    }
}
