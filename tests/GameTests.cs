/*
 * Checks the game end to end against the Resources JSON. Each test builds a fresh scene on its own
 * temporary prefs file, drives it by changing states and calling Update per frame, and asserts on
 * store items, pools, popups, score, currency and saved values. Building the scene again on the
 * same file acts as a restart that reads only what was saved. Parallel runs are off because
 * PlayerPrefs and AdsManager.Instance are static, so tests running at once would share them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Misc;
using Telretor.Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telretor.Tests
{
    public class GameTests : System.IDisposable
    {
        /// <summary>
        /// xUnit makes one instance per test, so each test gets its own file and saved values never
        /// carry over between tests.
        /// </summary>
        private readonly string prefs = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".json");
        private Controller controller;

        /// <summary>
        /// These are read through controller each time, so after a rebuild they reach the new
        /// scene.
        /// </summary>
        private ControllerStore Store => controller.controllers.store;
        private Counter Counter => controller.counter;

        public GameTests()
        {
            // A fresh instance, so scores uploaded by earlier tests are gone.
            AdsManager.Instance = new AdsManager();
            controller = Scene.Build(prefs);
        }

        public void Dispose()
        {
            // File.Delete does not throw when a test never saved.
            File.Delete(prefs);
        }

        private void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                controller.Update();
        }

        /// <summary>
        /// Entering a state runs its entry hook once, and then each frame runs its update hook.
        /// </summary>
        private void Play(Controller.State state, int frames = 0)
        {
            controller.ChangeState(state);
            Frames(frames);
        }

        private IEnumerable<ScreenStore.Cell> Cells()
        {
            return Program.Cells(controller);
        }

        [Fact]
        public void StoreStartShowsEveryItemWithItsSavedState()
        {
            // Flattens type, category and item in the store's order; the cells must match it one
            // to one, with the index as text and locked mirroring the item's state.
            var items = Store.GetTypes().SelectMany(t => t).SelectMany(c => c).ToList();
            Assert.Equal(15, items.Count);
            Assert.Equal(items.Select(i => i.index.ToString()), Cells().Select(c => c.text));
            Assert.Equal(items.Select(i => i.state == Item.State.LOCKED), Cells().Select(c => c.locked));

            // Choosing a plate saves it: after the rebuild, plate 2004 is current and its cell is
            // unlocked.
            Store.UsePlateByLevel(3);
            controller = Scene.Build(prefs);
            Assert.Equal(2004, Store.GetCurrentIndex(Item.Type.PLATE));
            Assert.False(Cells().Single(c => c.text == "2004").locked);
        }

        [Fact]
        public void UnlockWaitsForThePopupThenSelectsAndEndsTheRun()
        {
            var popup = controller.popups.unlock.index;
            // Unlock shows the popup but selects nothing yet, so ball 1002 stays current until the
            // popup closes.
            Assert.True(Store.Unlock(Item.Type.BALL, 1003));
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal(1002, Store.GetCurrentIndex(Item.Type.BALL));

            // Closing runs the callback: 1003 becomes current, 1002 drops back to NORMAL, the run
            // ends in FINISH, and with the mission unfinished no currency popup shows. A second
            // unlock of 1003 and an unknown index both return false.
            popup.OnClose();
            Assert.Equal(1003, Store.GetCurrentIndex(Item.Type.BALL));
            Assert.Equal(Item.State.NORMAL, Store.GetItemByIndex(Item.Type.BALL, 1002).state);
            Assert.Equal(Controller.State.FINISH, controller.state);
            Assert.False(controller.popups.currency.mission.gameObject.activeSelf);
            Assert.False(Store.Unlock(Item.Type.BALL, 1003));
            Assert.False(Store.Unlock(Item.Type.BALL, 9999));

            // The selection survives a restart because Item.ChangeState saves at once.
            controller = Scene.Build(prefs);
            Assert.Equal(1003, Store.GetCurrentIndex(Item.Type.BALL));
            Assert.Equal(Item.State.NORMAL, Store.GetItemByIndex(Item.Type.BALL, 1002).state);
        }

        [Fact]
        public void UnlockAfterACompleteMissionShowsTheCurrencyPopup()
        {
            // One hundred game frames complete the first mission, so closing the unlock popup
            // opens the currency popup and the state stays GAME.
            Play(Controller.State.GAME, 100);
            Assert.Equal(Mission.State.COMPLETE, controller.controllers.mission.GetCurrentMission().state);

            Store.Unlock(Item.Type.PLATE, 2005);
            controller.popups.unlock.index.OnClose();
            Assert.True(controller.popups.currency.mission.gameObject.activeSelf);
            Assert.Equal(Controller.State.GAME, controller.state);
        }

        [Fact]
        public void PlateForALevelCyclesThroughFive()
        {
            // Level 0 picks 2002 and level 7 picks 2003; each switch returns the previously
            // current plate to NORMAL.
            Store.UsePlateByLevel(0);
            Assert.Equal(2002, Store.GetCurrentIndex(Item.Type.PLATE));
            Assert.Equal(Item.State.NORMAL, Store.GetItemByIndex(Item.Type.PLATE, 2001).state);

            Store.UsePlateByLevel(7);
            Assert.Equal(2003, Store.GetCurrentIndex(Item.Type.PLATE));
            Assert.Equal(Item.State.NORMAL, Store.GetItemByIndex(Item.Type.PLATE, 2002).state);
        }

        [Fact]
        public void CountsFollowTheirFilters()
        {
            // Fifteen items in all, and four balls in the currency category, split 1 and 3 by the
            // flag.
            Assert.Equal(15, Store.GetItemsCount());
            Assert.Equal(4, Store.GetItemsCount(Item.Type.BALL, Item.Category.CURRENCY));
            Assert.Equal(1, Store.GetItemsCount(Item.Type.BALL, Item.Category.CURRENCY, true));
            Assert.Equal(3, Store.GetItemsCount(Item.Type.BALL, Item.Category.CURRENCY, false));

            // Locked currency-action items: balls 1003 and 1004, plates 2003 to 2006.
            Assert.Equal(6, Store.GetCurrencyItemsCount(Item.Type.NONE));
            Assert.Equal(2, Store.GetCurrencyItemsCount(Item.Type.BALL));
            // With 150 currency, one locked ball passes the true filter.
            Counter.OnCurrency(150);
            Assert.Equal(1, Store.GetCurrencyItemsCount(Item.Type.BALL, true));

            // The second mission makes ball 1008 (missions 1, price 0) count.
            Storage.SetInt("missions.index", 2);
            // SetInt without Save is enough, since GetCurrentMissionIndex reads the in-memory
            // value; the count rises from 2 to 3, and the filtered count from 1 to 2.
            Assert.Equal(3, Store.GetCurrencyItemsCount(Item.Type.BALL));
            Assert.Equal(2, Store.GetCurrencyItemsCount(Item.Type.BALL, true));
        }

        [Fact]
        public void LookupFindsTheMatchingItem()
        {
            // A lookup needs both type and index: 2004 is a plate priced 200, not a ball, and NONE
            // has no current index, so it gives 0.
            Assert.Equal(200, Store.GetItemByIndex(Item.Type.PLATE, 2004).price);
            Assert.Null(Store.GetItemByIndex(Item.Type.BALL, 2004));
            Assert.Equal(1002, Store.GetCurrentIndex(Item.Type.BALL));
            Assert.Equal(0, Store.GetCurrentIndex(Item.Type.NONE));
        }

        [Fact]
        public void RandomPicksReachEveryCandidate()
        {
            // Three hundred draws are gathered as a set, so each assert checks that every
            // candidate appears and that nothing else does.
            HashSet<int> Picks(System.Func<int> pick) => Enumerable.Range(0, 300).Select(_ => pick()).ToHashSet();

            Assert.Equal(new HashSet<int> { 1003, 1004, 1006 }, Picks(() => Store.GetRandomIndex(Item.Type.BALL)));
            Assert.Equal(new HashSet<int> { 2001, 2002 }, Picks(() => Store.GetRandomIndex(Item.Type.PLATE, true)));
            // The category pick may also yield 0 as well as 2002.
            Assert.Equal(new HashSet<int> { 0, 2002 }, Picks(() => Store.GetRandomIndex(Item.Category.CURRENCY, true)));
            Assert.Equal(new HashSet<int> { 1008, 1009 }, Picks(() => Store.GetRandomIndex(Item.Category.MISSION, false)));
        }

        [Fact]
        public void EachGameFrameScoresOnce()
        {
            var best = controller.environment.best;
            // Frames in MENU do not score.
            Frames(5);
            Assert.Equal(0, Counter.values.score.current);

            // Sixty game frames give 60 points on both the screen text and the current mission,
            // but no best mark on this first run.
            Play(Controller.State.GAME, 60);
            Assert.Equal("60", controller.screens.game.score.text);
            Assert.Equal(60, controller.controllers.mission.GetCurrentMission().score);
            Assert.False(best.gameObject.activeSelf);

            Play(Controller.State.MENU);
            // Sixty-one frames beat the earlier 60 and show the best mark; once destroyed, it does
            // not come back in the same run, and best follows the score to 71, which is 61 plus
            // 10.
            Play(Controller.State.GAME, 61);
            Assert.True(best.gameObject.activeSelf);
            best.Destroy();
            Frames(10);
            Assert.False(best.gameObject.activeSelf);
            Assert.Equal(71, Counter.values.score.best);
        }

        [Fact]
        public void CurrencyAddsAndShows()
        {
            // 5 plus 2 gives 7 in both the value and its text.
            Counter.OnCurrency(5);
            Counter.OnCurrency(2);
            Assert.Equal(7, Counter.values.currency);
            Assert.Equal("7", Counter.texts.currency.text);
        }

        [Fact]
        public void BonusTimeCountsFramesAndPaysOut()
        {
            var mark = controller.screens.game.time;
            Play(Controller.State.GAME);
            // Starting bonus time during a game shows the time mark.
            Counter.OnTimeStart();
            Assert.True(mark.gameObject.activeSelf);

            // After 120 frames of bonus time, finishing pays 242 on top of the 120 frame points,
            // hides the mark and sets time back to 0.
            Frames(120);
            Counter.OnTimeFinish();
            Assert.Equal(120 + 242, Counter.values.score.current);
            Assert.Equal("242", Counter.texts.time.text);
            Assert.False(mark.gameObject.activeSelf);
            Assert.Equal(0, Counter.values.time);
        }

        /// <summary>
        /// The pairs give payouts of 1 to 6 times the bonus time: 99 pays 99, 149 pays 298, 150
        /// pays 450, 200 pays 800, 260 pays 1300 and 300 pays 1800.
        /// </summary>
        [Theory]
        [InlineData(99, 99)]
        [InlineData(149, 298)]
        [InlineData(150, 450)]
        [InlineData(200, 800)]
        [InlineData(260, 1300)]
        [InlineData(300, 1800)]
        public void PayoutFollowsTheTiers(int time, int payout)
        {
            Play(Controller.State.GAME);
            Counter.OnTimeStart();
            // Sets the time directly, so each tier is reached without running frames.
            Counter.values.time = time;
            Counter.OnTimeFinish();
            Assert.Equal(payout.ToString(), Counter.texts.time.text);
            Assert.Equal(payout, Counter.values.score.current);
        }

        [Fact]
        public void PayoutOutsideAGameIsDropped()
        {
            // Outside a game, the timer still ends with a payout text of 1 after 10 menu frames,
            // but the score stays 0.
            Counter.OnTimeStart();
            Frames(10);
            Counter.OnTimeFinish();
            Assert.Equal("1", Counter.texts.time.text);
            Assert.Equal(0, Counter.values.score.current);
        }

        [Fact]
        public void WinSavesWhatLastsForTheNextStart()
        {
            // A fresh start is level 1, with a level distance of 800.
            Assert.Equal(1, Counter.values.level);
            Assert.Equal(800, Counter.values.levelDistance);

            Play(Controller.State.GAME, 40);
            Counter.OnCurrency(9);
            Counter.OnWin();
            // Finishing uploads the run's 40 points to leaderboard 0; the next GAME start moves to
            // level 2 with distance 1000 and resets the score to 0.
            Play(Controller.State.FINISH);
            Assert.Equal(40, AdsManager.Instance.scores[0]);
            Play(Controller.State.GAME);
            Assert.Equal(2, Counter.values.level);
            Assert.Equal(1000, Counter.values.levelDistance);
            Assert.Equal(0, Counter.values.score.current);

            // With the ENDLESS type, Reset sets the distance to 90000000.
            Counter.gameType = Counter.GameType.ENDLESS;
            Counter.Reset();
            Assert.Equal(90000000, Counter.values.levelDistance);

            // Best score, currency and level all survive a restart.
            controller = Scene.Build(prefs);
            Assert.Equal((40, 9, 2), (Counter.values.score.best, Counter.values.currency, Counter.values.level));
        }

        [Fact]
        public void UnsavedChangesAreLostOnAFreshStart()
        {
            // Currency given before the game starts is gone once GAME is entered.
            Counter.OnCurrency(9);
            Play(Controller.State.GAME, 10);
            Assert.Equal(0, Counter.values.currency);

            // A loss still keeps the best score for a restart: 10, from the ten frames.
            Counter.OnLose();
            controller = Scene.Build(prefs);
            Assert.Equal(10, Counter.values.score.best);
        }

        [Fact]
        public void RevivesCountUntilAFreshStart()
        {
            // Revive frames add nothing, so 30 plus 5 gives 35; the two revives set reset and a
            // count of 2.
            Play(Controller.State.GAME, 30);
            Play(Controller.State.REVIVE, 5);
            Play(Controller.State.GAME, 5);
            Play(Controller.State.REVIVE);
            Play(Controller.State.GAME);
            Assert.Equal((true, 2, 35), (Counter.reset, Counter.resetTime, Counter.values.score.current));

            // Adding 300 gives a revive position of 250.
            Counter.AddCharacterReviveDistance(300f);
            Assert.Equal(250f, Counter.values.characterRevivePositionZ);

            // Going through FINISH into GAME clears the revive flag and count.
            Play(Controller.State.FINISH);
            Play(Controller.State.GAME);
            Assert.Equal((false, 0), (Counter.reset, Counter.resetTime));
        }

        [Fact]
        public void PoolsFollowTheRun()
        {
            var plate = controller.elements.plate.Create();
            var currency = controller.elements.currency.Create();

            // MENU to GAME clears the plates but leaves the currency node active.
            Play(Controller.State.GAME);
            Assert.False(plate.gameObject.activeSelf);
            Assert.True(currency.gameObject.activeSelf);

            plate = controller.elements.plate.Create();
            // REVIVE pauses the plates but not the currency, and entering GAME from REVIVE enables
            // the plate again without hiding it.
            Play(Controller.State.REVIVE);
            Assert.False(plate.enabled);
            Assert.True(currency.enabled);

            Play(Controller.State.GAME);
            Assert.True(plate.enabled);
            Assert.True(plate.gameObject.activeSelf);
        }

        [Fact]
        public void BoostTakesTheEnvironmentColourAndBallKeepsItsOwn()
        {
            var pool = controller.elements.boost;
            // A boost copies the environment colour on Create, while a ball keeps the white set on
            // its prefab; a second Create while the first boost is active yields a new node.
            var boost = (Boost)pool.Create();
            var ball = (Ball)controller.elements.characterDecoration1.Create();
            Assert.Equal(controller.environment.color, boost.color);
            Assert.Equal(new UnityEngine.Color(1f, 1f, 1f), ball.color);
            Assert.NotSame(boost, pool.Create());

            // After Clear, the first boost is free again, so Create returns it and activates it.
            pool.Clear();
            Assert.False(boost.gameObject.activeSelf);
            Assert.Same(boost, pool.Create());
            Assert.True(boost.gameObject.activeSelf);
        }
    }
}
