/*
 * Holds the store catalogue, loaded from the "structure.store" JSON entry, as balls and plates
 * grouped by category, and answers queries over it. OnStart loads the structure and resets every
 * item before the store screen fills its content, so the structure must be loaded before any other
 * method here runs. Each query walks the same three levels: type group, then category array, then
 * item. Queries match items by type, category, state and action. Unlock and UsePlateByLevel change
 * item state through the controller.
 */
using System.Collections.Generic;
using UnityEngine;
using Telretor.Application.Misc;

namespace Telretor.Application
{
    public class ControllerStore : Entities.Entity
    {
        /// <summary>
        /// Filled by OnStart and read by every query; it is null until OnStart has run.
        /// </summary>
        protected Structure structure;

        protected override void OnStart()
        {
            base.OnStart();

            this.structure = Json.Get<Structure>("structure.store");

            // Items are reset before the store screen is told to build its content, so the screen
            // reads fresh states.
            foreach (var type in GetTypes())
            {
                foreach (var category in type)
                {
                    foreach (var item in category)
                    {
                        item.Reset();
                    }
                }
            }

            controller.screens.store.OnContent();
        }

        /// <summary>
        /// Returns a new outer array on each call, but the inner Item arrays are the ones held by
        /// the structure, so changes to items stick.
        /// </summary>
        public virtual Item[][][] GetTypes()
        {
            return structure.GetTypes();
        }

        /// <summary>
        /// Returns true as soon as the unlock popup is shown for a locked item, not once it is
        /// unlocked; false for a missing or non-locked item.
        /// </summary>
        public virtual bool Unlock(Item.Type t, int i)
        {
            var item = GetItemByIndex(t, i);

            if (item != null)
            {
                if (item.state == Item.State.LOCKED)
                {
                    // The item only becomes SELECTED inside this callback, after the popup
                    // completes, so callers must not assume the state changed when this returns.
                    controller.popups.unlock.index.Show(item.index, item.type, () =>
                    {
                        item.ChangeState(controller, Item.State.SELECTED);

                        var mission = controller.controllers.mission.GetCurrentMission();
                        // NORMAL moves the controller to FINISH and COMPLETE opens the mission
                        // currency popup; any other mission state does nothing more.
                        switch (mission.state)
                        {
                            case Mission.State.NORMAL:
                                controller.ChangeState(Controller.State.FINISH);
                                break;
                            case Mission.State.COMPLETE:
                                controller.popups.currency.mission.Show();
                                break;
                        }


                    });

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Levels of zero or less count as level 1, and the plate index cycles through five values:
        /// level 1 gives 2002, level 5 gives 2006, and level 7 gives 2002 + 6 % 5 = 2003.
        /// </summary>
        public virtual void UsePlateByLevel(int level)
        {
            if (level <= 0)
                level = 1;

            int index = 2002 + (level - 1) % 5;
            var item = GetItemByIndex(Item.Type.PLATE, index);
            item.ChangeState(controller, Item.State.SELECTED);
        }

        /// <summary>
        /// Linear search that returns the first item matching both type and index, or null when
        /// none does.
        /// </summary>
        public virtual Item GetItemByIndex(Item.Type t, int i)
        {
            foreach (var type in GetTypes())
            {
                foreach (var category in type)
                {
                    foreach (var item in category)
                    {
                        if (item.type == t && item.index == i)
                        {
                            return item;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Counts locked items with the CURRENCY action, of type t or of any type when t is NONE.
        /// With currency set, an item counts only when the balance covers its price.
        /// </summary>
        public virtual int GetCurrencyItemsCount(Item.Type t, bool currency = false)
        {
            int count = 0;

            foreach (var type in GetTypes())
            {
                foreach (var category in type)
                {
                    foreach (var item in category)
                    {
                        if (t == Item.Type.NONE || item.type == t)
                        {
                            if (item.action == Item.Action.CURRENCY)
                            {
                                if (item.state == Item.State.LOCKED)
                                {
                                    switch (item.category)
                                    {
                                        case Item.Category.CURRENCY:
                                            if (currency)
                                            {
                                                if (controller.counter.values.currency >= item.price)
                                                    count++;
                                            }
                                            else
                                            {
                                                count++;
                                            }
                                            break;

                                        // Mission items become eligible only after their mission
                                        // is passed: with current mission index 3, an item with
                                        // missions 2 counts (2 <= 2) but one with missions 3 does
                                        // not.
                                        case Item.Category.MISSION:
                                            if (item.missions <= controller.controllers.mission.GetCurrentMissionIndex() - 1)
                                            {
                                                if (currency)
                                                {
                                                    if (controller.counter.values.currency >= item.price)
                                                        count++;
                                                }
                                                else
                                                {
                                                    count++;
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Counts every item in every category of both type groups.
        /// </summary>
        public virtual int GetItemsCount()
        {
            int count = 0;

            foreach (var type in GetTypes())
            {
                foreach (var category in type)
                {
                    foreach (var item in category)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        public virtual int GetItemsCount(Item.Type t, Item.Category c)
        {
            int count = 0;

            foreach (var type in GetTypes())
            {
                foreach (var category in type)
                {
                    foreach (var item in category)
                    {
                        if (item.type == t)
                        {
                            if (item.category == c)
                            {
                                count++;
                            }
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// With state true it counts NORMAL and SELECTED items of the type and category; with false
        /// it counts LOCKED ones instead.
        /// </summary>
        public virtual int GetItemsCount(Item.Type t, Item.Category c, bool state)
        {
            int count = 0;

            foreach (var type in GetTypes())
            {
                foreach (var category in type)
                {
                    foreach (var item in category)
                    {
                        if (item.type == t)
                        {
                            if (state)
                            {
                                if (item.category == c)
                                {
                                    switch (item.state)
                                    {
                                        case Item.State.NORMAL:
                                        case Item.State.SELECTED:
                                            count++;
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                if (item.category == c)
                                {
                                    if (item.state == Item.State.LOCKED)
                                    {
                                        count++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the index of the first SELECTED item of the type, or 0 when none is selected.
        /// </summary>
        public virtual int GetCurrentIndex(Item.Type t)
        {
            foreach (var type in GetTypes())
            {
                foreach (var category in type)
                {
                    foreach (var item in category)
                    {
                        if (item.type == t)
                        {
                            if (item.state == Item.State.SELECTED)
                            {
                                return item.index;
                            }
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Picks a random index of the type from one of two pools. RANDOM-action items are never
        /// added to either pool. The owned pool gets NORMAL and SELECTED items. The locked pool
        /// gets only CURRENCY-action items in the CURRENCY or FLAG category.
        /// </summary>
        public virtual int GetRandomIndex(Item.Type type, bool state = false)
        {
            List<int> normal = new List<int>();
            List<int> locked = new List<int>();

            foreach (var t in GetTypes())
            {
                foreach (var category in t)
                {
                    foreach (var item in category)
                    {
                        if (item.type == type)
                        {
                            switch (item.action)
                            {
                                case Item.Action.RANDOM:
                                    break;

                                default:

                                    switch (item.state)
                                    {
                                        case Item.State.NORMAL:
                                        case Item.State.SELECTED:
                                            normal.Add(item.index);
                                            break;

                                        case Item.State.LOCKED:
                                            switch (item.action)
                                            {
                                                case Item.Action.CURRENCY:
                                                    switch (item.category)
                                                    {
                                                        case Item.Category.CURRENCY:
                                                        case Item.Category.FLAG:
                                                            locked.Add(item.index);
                                                            break;
                                                    }
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            // state true draws from the owned pool and false from the locked pool; the bounds
            // passed to Math.Random are the first and last list positions.
            if (state)
                return normal[Math.Random(0, normal.Count - 1)];
            else
                return locked[Math.Random(0, locked.Count - 1)];
        }

        /// <summary>
        /// Matches by category across all types. Only NORMAL items join the owned pool, so a
        /// SELECTED item is never drawn from it.
        /// </summary>
        public virtual int GetRandomIndex(Item.Category category, bool state)
        {
            var normal = new List<int>();
            var locked = new List<int>();

            // Seeding 0 means the owned pool always has at least one entry, so index 0 can be
            // returned even when no item in the category is NORMAL.
            normal.Add(0);

            foreach (var t in GetTypes())
            {
                foreach (var c in t)
                {
                    foreach (var item in c)
                    {
                        if (item.category == category)
                        {
                            switch (item.state)
                            {
                                case Item.State.NORMAL:
                                    normal.Add(item.index);
                                    break;

                                case Item.State.LOCKED:
                                    locked.Add(item.index);
                                    break;
                            }
                        }
                    }
                }
            }

            if (state)
                return normal[Math.Random(0, normal.Count - 1)];
            else
                return locked[Math.Random(0, locked.Count - 1)];
        }

        /// <summary>
        /// Serializable shape of the JSON catalogue; its field names must match the keys of the
        /// stored data.
        /// </summary>
        [System.Serializable]
        public class Structure
        {
            public Balls balls;
            public Plates plates;

            /// <summary>
            /// Balls come first, then plates; this order is the order in which every query in the
            /// store walks the items.
            /// </summary>
            public virtual Item[][][] GetTypes()
            {
                return new Item[][][] {
                this.balls.GetCategories(),
                this.plates.GetCategories()
            };
            }

            [System.Serializable]
            public class Balls
            {
                public Item[] social;
                public Item[] currency;
                public Item[] flag;
                public Item[] video;
                public Item[] mission;

                /// <summary>
                /// Category order is social, currency, flag, video, mission; a null array for any
                /// of these would break the nested loops that walk it.
                /// </summary>
                public virtual Item[][] GetCategories()
                {
                    return new Item[][] {
                    this.social,
                    this.currency,
                    this.flag,
                    this.video,
                    this.mission
                };
                }
            }

            [System.Serializable]
            public class Plates
            {
                public Item[] currency;

                /// <summary>
                /// Plates have a single currency category.
                /// </summary>
                public virtual Item[][] GetCategories()
                {
                    return new Item[][] {
                    this.currency
                };
                }
            }
        }
    }
}
