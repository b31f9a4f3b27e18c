/*
 * A popup that only needs showing: Show reveals it through Create.
 */
namespace Telretor.Application
{
    public class PopupCurrencyMission : Entities.Entity
    {
        public virtual void Show()
        {
            Create();
        }
    }
}
