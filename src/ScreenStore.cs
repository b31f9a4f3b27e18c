/*
 * Fills the store screen with one pooled cell per item, walking the store's types, then their
 * categories, then their items.
 */
using Telretor.Application.Misc;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application
{
    public class ScreenStore : Entities.Entity
    {
        [Header("Screen references")]
        public Pool cells;

        /// <summary>
        /// One cell per store item, in the store's order: its index, and whether it is locked.
        /// </summary>
        public virtual void OnContent()
        {
            // Clearing deactivates every cell so the pool reuses them in order; reused cells keep
            // their old text and flag, which is why both are set every time.
            cells.Clear();

            foreach (var type in controller.controllers.store.GetTypes())
            {
                foreach (var category in type)
                {
                    foreach (var item in category)
                    {
                        // The cast holds because the cells pool's prefab is a Cell.
                        var cell = (Cell)cells.Create();
                        cell.SetData(item.index);
                        cell.locked = item.state == Item.State.LOCKED;
                    }
                }
            }
        }

        public class Cell : Text
        {
            [HideInInspector]
            public bool locked;
        }
    }
}
