using UnityEngine;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// A pooled scene element. It takes the environment's colour when it is created.
    /// </summary>
    public class Element : Entity
    {
        public Color color;

        protected override void OnCreate()
        {
            base.OnCreate();
            UpdateColor();
        }

        protected virtual void UpdateColor()
        {
            color = controller.environment.color;
        }
    }
}
