/*
 * Drives one short session from the console: it builds a scene from saved values, plays a run,
 * adds currency and bonus time, wins, unlocks a ball and goes back to the menu. It prints the
 * store cells and the score after several of these steps. Scene.Build fills in every reference the
 * game's scripts read, with popups and marks starting hidden, and then calls Start on each entity
 * in a fixed order. Main then does an engine loop's work: it changes the controller's state and
 * calls Update once per frame. Saved values live in a JSON file beside the program, so a later run
 * starts from what an earlier one saved.
 */
using System.Linq;
using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Misc;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Example
{
    /// <summary>
    /// Does the engine's part: builds the scene, starts it, runs frames and presses a player's buttons.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // The prefs file sits beside the program, so values saved by one run are read by the
            // next; the tests pass a temporary path instead.
            var controller = Scene.Build(System.IO.Path.Combine(System.AppContext.BaseDirectory, "PlayerPrefs.json"));
            Print(controller, "Start");

            // Play.
            controller.ChangeState(Controller.State.GAME);
            // Each Update runs the counter's GAME hook once; the tests expect one point per game
            // frame, so these 150 frames score 150.
            for (int i = 0; i < 150; i++)
                controller.Update();
            // Currency and the bonus timer are given while the state is GAME; the tests show that
            // currency given before a game is gone once the game starts, and that a payout outside
            // a game is dropped.
            controller.counter.OnCurrency(5);
            controller.counter.OnTimeStart();
            // Bonus time counts only while frames run; per the tests, 120 frames pay 242 at
            // OnTimeFinish, on top of the 120 frame points.
            for (int i = 0; i < 120; i++)
                controller.Update();
            // Finishing the timer hides the time mark and adds the payout to the current score;
            // the tests show a win raising the level at the next game start.
            controller.counter.OnTimeFinish();
            controller.counter.OnWin();
            Print(controller, "Won");

            // Unlock a ball and close its popup.
            if (controller.controllers.store.Unlock(Item.Type.BALL, 1003))
                controller.popups.unlock.index.OnClose();
            // Prints 1003 after a successful unlock; if Unlock returned false, for example for a
            // ball unlocked in an earlier run, the popup is left alone and the saved current ball
            // is printed.
            System.Console.WriteLine("Ball: " + controller.controllers.store.GetCurrentIndex(Item.Type.BALL));

            // Going back to MENU runs only the counter's menu hook; the pools are cleared at the
            // next GAME start from MENU.
            controller.ChangeState(Controller.State.MENU);
            Print(controller, "Menu");
        }

        /// <summary>
        /// The cells that the store screen shows.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<ScreenStore.Cell> Cells(Controller controller)
        {
            // Pool.Clear only deactivates nodes and keeps them in its list, so inactive cells left
            // from an earlier fill are filtered out; the cast holds because the pool's prefab is a
            // Cell and Instantiate keeps that type.
            return controller.screens.store.cells.nodes.Where(n => n.gameObject.activeSelf).Cast<ScreenStore.Cell>();
        }

        private static void Print(Controller controller, string title)
        {
            // Each cell prints its item index, with "(locked)" appended for locked items, in the
            // store's order.
            System.Console.WriteLine(title + ": store " + string.Join(" ", Cells(controller).Select(c => c.text + (c.locked ? "(locked)" : ""))));
            // The score comes from the game screen's text, which holds whatever UpdateData last
            // wrote, while best and level are read straight from the counter.
            var values = controller.counter.values;
            System.Console.WriteLine(title + ": score " + controller.screens.game.score.text + ", best " + values.score.best
                + ", currency " + controller.counter.texts.currency.text + ", level " + values.level);
        }
    }

    /// <summary>
    /// Builds the scene in code; each field set here is a reference the scripts expect to find
    /// filled.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Opens the saved values, builds the scene that the scripts' references describe and starts it.
        /// </summary>
        public static Controller Build(string prefs)
        {
            // Opening drops the cached values, so the build sees only what was saved to that file;
            // calling Build again with the same path behaves like a restart and loses unsaved
            // changes.
            PlayerPrefs.Open(prefs);

            var controller = new Controller();
            // The time text starts hidden, so the bonus readout stays invisible until Create is
            // called on it.
            var counter = controller.counter = new Counter { controller = controller, currency = new Node() };
            counter.texts.currency = new Text();
            counter.texts.time = Hidden(new Text());

            // Environment picks one palette colour at Start with Math.Random(0, colors.Length -
            // 1), whose inclusive bounds give index 0, 1 or 2 here.
            controller.environment = new Environment
            {
                controller = controller,
                colors = new[] { new Color(1f, 0.3f, 0.3f), new Color(0.3f, 1f, 0.3f), new Color(0.3f, 0.3f, 1f) },
                best = Hidden(new Node())
            };
            // Each pool copies its prefab on demand and never hands out the prefab itself; the
            // prefab's type decides what Create returns, which the tests' casts to Boost and Ball
            // rely on.
            controller.elements = new Elements
            {
                decoration1 = Pool(new Node()),
                decoration2 = Pool(new Node()),
                decoration3 = Pool(new Node()),
                plate = Pool(new Element { controller = controller }),
                boost = Pool(new Boost { controller = controller }),
                coin = Pool(new Element { controller = controller }),
                characterDecoration1 = Pool(new Ball { controller = controller, color = new Color(1f, 1f, 1f) }),
                characterDecoration2 = Pool(new Ball { controller = controller, color = new Color(1f, 1f, 1f) }),
                characterDecoration3 = Pool(new Ball { controller = controller, color = new Color(1f, 1f, 1f) }),
                currency = Pool(new Node()),
                wheelParticle = Pool(new Node()),
                finishPlate = Pool(new Element { controller = controller })
            };

            // The time mark starts hidden; OnTimeStart shows it and OnTimeFinish hides it.
            controller.screens.game = new ScreenGame { controller = controller, score = new Text(), time = Hidden(new Node()) };
            controller.screens.store = new ScreenStore { controller = controller, cells = Pool(new ScreenStore.Cell()) };
            // Both popups start hidden, and Show calls Create to reveal them.
            controller.popups.unlock.index = Hidden(new PopupUnlockIndex { controller = controller });
            controller.popups.currency.mission = Hidden(new PopupCurrencyMission { controller = controller });
            controller.controllers.mission = new ControllerMission { controller = controller };
            controller.controllers.store = new ControllerStore { controller = controller };

            // Start runs in this array's order; the environment comes first, so its colour is
            // already picked before any later Start could create an element, since
            // Element.OnCreate copies that colour.
            var entities = new Entity[]
            {
                controller.environment, controller.controllers.mission, controller.controllers.store, counter,
                controller.screens.game, controller.screens.store, controller.popups.unlock.index, controller.popups.currency.mission
            };
            foreach (var entity in entities)
                entity.Start();

            return controller;
        }

        /// <summary>
        /// A new GameObject starts active, so this switches it off before use; it returns the same
        /// node so it can wrap an object initializer.
        /// </summary>
        private static T Hidden<T>(T node) where T : Node
        {
            node.gameObject.SetActive(false);
            return node;
        }

        /// <summary>
        /// The new pool holds no nodes until its first Create.
        /// </summary>
        private static Pool Pool(Node prefab)
        {
            return new Pool { prefab = prefab };
        }
    }
}
