namespace Telretor.Application.Misc
{
    /// <summary>
    /// A ball or plate of the store. Filled from JSON; its state is saved in Storage.
    /// </summary>
    [System.Serializable]
    public class Item
    {
        public int index;
        public Type type;
        public State state;
        public Action action;
        public Category category;
        public int price;
        public int missions;

        /// <summary>
        /// Takes the saved state, or keeps the data's state where none is saved.
        /// </summary>
        public virtual void Reset()
        {
            state = (State)Storage.GetInt(GetKey(), (int)state);
        }

        /// <summary>
        /// Selecting an item makes the item of its type that was selected NORMAL.
        /// </summary>
        public virtual void ChangeState(Controller controller, State state)
        {
            if (state == State.SELECTED)
            {
                var store = controller.controllers.store;
                var selected = store.GetItemByIndex(type, store.GetCurrentIndex(type));
                if (selected != null)
                    selected.ChangeState(controller, State.NORMAL);
            }

            this.state = state;
            Storage.SetInt(GetKey(), (int)state);
            Storage.Save();
        }

        protected virtual string GetKey()
        {
            return "items." + type + "." + index;
        }

        public enum Type
        {
            NONE = 0,
            BALL = 1,
            PLATE = 2
        }

        public enum State
        {
            LOCKED = 0,
            NORMAL = 1,
            SELECTED = 2
        }

        public enum Action
        {
            CURRENCY = 0,
            RANDOM = 1
        }

        public enum Category
        {
            SOCIAL = 0,
            CURRENCY = 1,
            FLAG = 2,
            VIDEO = 3,
            MISSION = 4
        }
    }
}
