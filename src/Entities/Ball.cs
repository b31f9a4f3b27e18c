/*
 * A store element whose create and destroy steps only defer to Element.
 */
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Ball : Element
    {
        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Left empty, so a ball skips whatever colour update Element would apply.
        /// </summary>
        protected override void UpdateColor()
        {
        }
    }
}
