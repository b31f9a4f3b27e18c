using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application
{
    /// <summary>
    /// The colour that new elements take, picked from a palette, and the best-score mark.
    /// </summary>
    public class Environment : Entities.Entity
    {
        [Header("Environment references")]
        public Color[] colors;
        public Node best;

        [HideInInspector]
        public Color color;

        protected override void OnStart()
        {
            base.OnStart();

            UpdateColor();
        }

        public virtual void UpdateColor()
        {
            color = colors[Math.Random(0, colors.Length - 1)];
        }

        public virtual void OnBest()
        {
            best.Create();
        }
    }
}
