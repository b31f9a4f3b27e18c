/*
 * Routes the game's state machine. ChangeState records the old state and calls the counter's entry
 * hook for the new one, while Update calls the counter's per-frame hook for the current one.
 * Entering GAME also steers the element pools according to the previous state: they are cleared
 * after MENU or FINISH and resumed after REVIVE, and entering REVIVE pauses them. The nested
 * structs group the scene references that other scripts reach through this controller.
 */
using UnityEngine;

namespace Telretor.Application
{
    /// <summary>
    /// Holds the game's state and the scene's references. Each state change and each frame is handed
    /// on to the counter's hook for that state.
    /// </summary>
    public class Controller : MonoBehaviour
    {
        [Header("Controller references")]
        public Counter counter;
        public Elements elements;
        public Environment environment;
        public Screens screens;
        public Popups popups;
        public Controllers controllers;

        /// <summary>
        /// Both fields start as MENU, the enum's zero, so the first ChangeState(GAME) counts as a
        /// fresh start and clears the pools.
        /// </summary>
        [HideInInspector]
        public State state;
        [HideInInspector]
        public State previous;

        /// <summary>
        /// previous is written before state so the GAME branch can see where it came from; changing
        /// to the same state still runs the entry hook, and GAME to GAME leaves the pools alone
        /// because no case matches.
        /// </summary>
        public virtual void ChangeState(State state)
        {
            previous = this.state;
            this.state = state;

            switch (state)
            {
                case State.MENU:
                    counter.OnMenu();
                    break;
                case State.GAME:
                    // The pools follow the counter: a fresh start clears them, continuing a revive
                    // resumes them.
                    switch (previous)
                    {
                        // A new run: the tests expect plates to be cleared here while currency
                        // nodes stay active.
                        case State.MENU:
                        case State.FINISH:
                            elements.Clear();
                            break;
                        // Back from a revive: the nodes paused on entering REVIVE are enabled
                        // again and are not hidden.
                        case State.REVIVE:
                            elements.Resume();
                            break;
                    }
                    counter.OnGame();
                    break;
                case State.FINISH:
                    counter.OnFinish();
                    break;
                // Pausing clears the enabled flag but leaves the nodes active, so the Resume on
                // returning to GAME can continue them.
                case State.REVIVE:
                    elements.Pause();
                    counter.OnRevive();
                    break;
                case State.STORE:
                    counter.OnStore();
                    break;
                case State.RENT:
                    counter.OnRent();
                    break;
                case State.MORE:
                    counter.OnMore();
                    break;
                case State.WHEEL:
                    counter.OnWheel();
                    break;
                case State.CAPTURE:
                    counter.OnCapture();
                    break;
                case State.PROMOTION:
                    counter.OnPromotion();
                    break;
            }
        }

        /// <summary>
        /// Nothing here advances time on its own; a caller must call Update once per frame, as
        /// Program and the tests do.
        /// </summary>
        public virtual void Update()
        {
            switch (state)
            {
                case State.MENU:
                    counter.UpdateMenu();
                    break;
                case State.GAME:
                    counter.UpdateGame();
                    break;
                case State.FINISH:
                    counter.UpdateFinish();
                    break;
                case State.REVIVE:
                    counter.UpdateRevive();
                    break;
                case State.STORE:
                    counter.UpdateStore();
                    break;
                case State.RENT:
                    counter.UpdateRent();
                    break;
                case State.MORE:
                    counter.UpdateMore();
                    break;
                case State.WHEEL:
                    counter.UpdateWheel();
                    break;
                case State.CAPTURE:
                    counter.UpdateCapture();
                    break;
                case State.PROMOTION:
                    counter.UpdatePromotion();
                    break;
            }
        }

        /// <summary>
        /// The numbers are fixed, so MENU stays the default value of a new field.
        /// </summary>
        public enum State
        {
            MENU = 0,
            GAME = 1,
            FINISH = 2,
            REVIVE = 3,
            STORE = 4,
            RENT = 5,
            MORE = 6,
            WHEEL = 7,
            CAPTURE = 8,
            PROMOTION = 9
        }

        /// <summary>
        /// These groupings are structs held in fields, so an assignment like
        /// controller.screens.game = x writes into the controller's own copy; a copy assigned into
        /// a local would not reach the controller.
        /// </summary>
        [System.Serializable]
        public struct Screens
        {
            public ScreenGame game;
            public ScreenStore store;
        }

        [System.Serializable]
        public struct Popups
        {
            public Unlock unlock;
            public Currency currency;

            [System.Serializable]
            public struct Unlock
            {
                public PopupUnlockIndex index;
            }

            [System.Serializable]
            public struct Currency
            {
                public PopupCurrencyMission mission;
            }
        }

        [System.Serializable]
        public struct Controllers
        {
            public ControllerStore store;
            public ControllerMission mission;
        }
    }
}
