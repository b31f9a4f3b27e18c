/*
 * Holds the pools for scenery, plates, boosts, coins, character decorations, wheel particles and
 * finish plates. It clears, pauses or resumes them together in one call. The currency pool is the
 * one field none of these three methods touches.
 */
using UnityEngine;

namespace Telretor.Application
{
    public class Elements : MonoBehaviour
    {
        [Header("Elements references")]
        public Pool decoration1;
        public Pool decoration2;
        public Pool decoration3;

        public Pool plate;
        public Pool boost;
        public Pool coin;

        public Pool characterDecoration1;
        public Pool characterDecoration2;
        public Pool characterDecoration3;

        public Pool currency;
        public Pool wheelParticle;
        public Pool finishPlate;

        /// <summary>
        /// Calls every pool except currency, so a missing reference on any other pool field breaks
        /// the whole call.
        /// </summary>
        public virtual void Clear()
        {
            decoration1.Clear();
            decoration2.Clear();
            decoration3.Clear();

            plate.Clear();
            boost.Clear();
            coin.Clear();

            characterDecoration1.Clear();
            characterDecoration2.Clear();
            characterDecoration3.Clear();

            wheelParticle.Clear();
            finishPlate.Clear();
        }

        /// <summary>
        /// Pause and Resume cover the same pools as Clear, so pausing and resuming leave the same
        /// set of pools in step.
        /// </summary>
        public virtual void Pause()
        {
            decoration1.Pause();
            decoration2.Pause();
            decoration3.Pause();

            plate.Pause();
            boost.Pause();
            coin.Pause();

            characterDecoration1.Pause();
            characterDecoration2.Pause();
            characterDecoration3.Pause();

            wheelParticle.Pause();
            finishPlate.Pause();
        }

        public virtual void Resume()
        {
            decoration1.Resume();
            decoration2.Resume();
            decoration3.Resume();

            plate.Resume();
            boost.Resume();
            coin.Resume();

            characterDecoration1.Resume();
            characterDecoration2.Resume();
            characterDecoration3.Resume();

            wheelParticle.Resume();
            finishPlate.Resume();
        }
    }
}
