/*
 * An element whose create and destroy steps only defer to Element.
 */
namespace Telretor.Application.Entities
{
    public class Boost : Element
    {
        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
