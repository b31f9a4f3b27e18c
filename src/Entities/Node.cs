/*
 * Base for every scene object. Create and Destroy switch its GameObject on and off before running
 * their hooks, and pools use that active flag to tell free nodes from used ones. Scale, Fade and
 * Finish build tweens whose end action sets the value or runs a callback, and Sequence chains and
 * plays them. Spawn keeps one tween so that StopTweens can kill it, and Pause and Resume toggle
 * the enabled flag without hiding the node.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor.Entities
{
    /// <summary>
    /// An animated scene object: shown by Create, hidden by Destroy, with its scale, fade and rotation
    /// tweened.
    /// </summary>
    public class Node : MonoBehaviour
    {
        [HideInInspector]
        public float scale = 1f;
        [HideInInspector]
        public float fade = 1f;
        [HideInInspector]
        public float rotation;

        protected Tween tween;

        /// <summary>
        /// The node is activated first, so OnCreate already runs on an active node.
        /// </summary>
        public virtual void Create()
        {
            gameObject.SetActive(true);
            OnCreate();
        }

        public virtual void Destroy()
        {
            gameObject.SetActive(false);
            OnDestroy();
        }

        protected virtual void OnCreate()
        {

        }

        protected virtual void OnDestroy()
        {

        }

        public virtual void SetScale(float value)
        {
            scale = value;
        }

        public virtual void SetFade(float value)
        {
            fade = value;
        }

        public virtual void SetRotation(float value)
        {
            rotation = value;
        }

        /// <summary>
        /// Nothing changes until the tween is played; playing it sets scale to value, which is 1 by
        /// default.
        /// </summary>
        public virtual Tween Scale(float duration, float value = 1f)
        {
            return new Tween(() => SetScale(value));
        }

        public virtual Tween Fade(float duration, float value)
        {
            return new Tween(() => SetFade(value));
        }

        public virtual Tween Finish(System.Action callback)
        {
            return new Tween(callback);
        }

        /// <summary>
        /// Plays the chained tweens in argument order as soon as the sequence is built, so a Finish
        /// callback placed last runs after the values set before it.
        /// </summary>
        public virtual Tween Sequence(params Tween[] tweens)
        {
            var sequence = new DG.Tweening.Sequence();
            foreach (var t in tweens)
            {
                sequence.Append(t);
            }
            sequence.Play();
            return sequence;
        }

        /// <summary>
        /// Keeps the tween as this node's own, so StopTweens reaches it.
        /// </summary>
        public virtual Tween Spawn(Tween tween)
        {
            this.tween = tween;
            return tween;
        }

        /// <summary>
        /// Only the tween last passed to Spawn is killed; a killed tween does nothing if it is
        /// played later.
        /// </summary>
        public virtual void StopTweens()
        {
            if (tween != null)
            {
                tween.Kill();
                tween = null;
            }
        }

        public virtual void Pause()
        {
            enabled = false;
        }

        public virtual void Resume()
        {
            enabled = true;
        }
    }
}
