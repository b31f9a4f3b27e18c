/*
 * Shows an unlock popup for one item and defers what follows. Show stores the item and a callback
 * and reveals the popup, and OnClose hides the popup before running that callback.
 */
using Telretor.Application.Misc;
using UnityEngine;

namespace Telretor.Application
{
    public class PopupUnlockIndex : Entities.Entity
    {
        [HideInInspector]
        public int index;
        [HideInInspector]
        public Item.Type type;

        protected System.Action callback;

        public virtual void Show(int index, Item.Type type, System.Action callback)
        {
            this.index = index;
            this.type = type;
            this.callback = callback;

            Create();
        }

        /// <summary>
        /// The close button's handler: the callback of Show runs here.
        /// </summary>
        public virtual void OnClose()
        {
            // Hiding comes first so the callback can show another popup; the tests expect the
            // currency popup to appear after this close.
            Destroy();

            callback();
        }
    }
}
