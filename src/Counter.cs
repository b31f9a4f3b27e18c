/*
 * Tracks the run's score, time bonus, currency and level, and saves the lasting values through
 * Storage. Reset reloads best score, currency and level from Storage and works out the level
 * distance. The controller's state hooks (OnGame, OnFinish, OnLose, OnWin and others) decide when
 * values are reset or saved. Score changes pass through OnScore, which updates the best score, the
 * display and the mission controller. The time bonus runs from OnTimeStart until OnTimeFinish
 * turns the elapsed count into score.
 */
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application
{
    public class Counter : Entities.Entity
    {
        [Header("Game references")]
        public Node currency;
        public Texts texts;

        [HideInInspector]
        public GameType gameType;

        /// <summary>
        /// Holds the live counters; Values is a struct held in a field, so writes through
        /// values.score update this instance in place.
        /// </summary>
        [HideInInspector]
        public Values values;
        /// <summary>
        /// reset and resetTime record whether the current run resumed through REVIVE and how many
        /// times it did.
        /// </summary>
        [HideInInspector]
        public bool reset;
        [HideInInspector]
        public int resetTime;

        [HideInInspector]
        public bool isGameWin;
        protected override void OnStart()
        {
            Reset();
        }

        public virtual void OnMenu()
        {
            Save();
            Reset();
        }

        /// <summary>
        /// From MENU or FINISH the run starts fresh and the revive counters clear. From REVIVE the
        /// values are kept, reset is set and resetTime grows by one.
        /// </summary>
        public virtual void OnGame()
        {
            switch (controller.previous)
            {
                case Controller.State.MENU:
                case Controller.State.FINISH:
                    Reset();
                    break;
            }
            switch (controller.previous)
            {
                case Controller.State.MENU:
                case Controller.State.FINISH:
                    reset = false;
                    resetTime = 0;
                    break;
                case Controller.State.REVIVE:
                    reset = true;
                    resetTime++;
                    break;

            }
        }

        public virtual void OnFinish()
        {
            Save();
        }

        public virtual void OnRevive()
        {
            Save();
        }

        public virtual void OnStore()
        {

        }

        public virtual void OnRent()
        {

        }

        public virtual void OnMore()
        {

        }

        public virtual void OnWheel()
        {

        }

        public virtual void OnCapture()
        {

        }

        public virtual void OnPromotion()
        {

        }

        /// <summary>
        /// Score only counts while the controller is in GAME. OnBest fires at most once per run,
        /// because it sets score.update, which only Reset clears.
        /// </summary>
        public virtual void OnScore(int value = 1)
        {
            switch (controller.state)
            {
                case Controller.State.GAME:
                    values.score.current += value;

                    if (!values.score.update)
                    {
                        // OnBest runs before best is raised here, so it still sees the previous
                        // best.
                        if (values.score.current > values.score.best)
                            OnBest();
                    }
                    values.score.best = System.Math.Max(values.score.current, values.score.best);

                    UpdateData();
                    controller.controllers.mission.OnScore(value);

                    break;
            }
        }

        public virtual void OnCurrency(int value = 1)
        {
            values.currency += value;

            currency.Sequence(currency.Scale(0.1f, 1.1f).SetEase(DG.Tweening.Ease.OutSine),
                                currency.Scale(0.1f).SetEase(DG.Tweening.Ease.InSine));

            UpdateData();
        }

        /// <summary>
        /// Any running timer is first cashed in, then time is set to 1, because UpdateGame only
        /// advances time while it is above zero.
        /// </summary>
        public virtual void OnTimeStart()
        {
            OnTimeFinish();
            values.time = 1;

            controller.screens.game.OnTimeStart();
        }

        /// <summary>
        /// Converts the elapsed count into score in tiers: under 100 counts once, 100 to 149
        /// doubles it, and each further 50 adds one multiplier up to six from 300 on. For example,
        /// time 160 gives 480.
        /// </summary>
        public virtual void OnTimeFinish()
        {
            if (values.time > 0)
            {
                texts.time.Create();
                texts.time.StopTweens();
                texts.time.SetFade(1);
                texts.time.SetScale(1);
                texts.time.SetRotation(Math.Random(-5f, 5f));

                int score = values.time;
                if (values.time < 100)
                {
                    score = values.time;
                }
                else if (values.time >= 100 && values.time < 150)
                {
                    score = values.time * 2;
                }
                else if (values.time >= 150 && values.time < 200)
                {
                    score = values.time * 3;
                }
                else if (values.time >= 200 && values.time < 250)
                {
                    score = values.time * 4;
                }
                else if (values.time >= 250 && values.time < 300)
                {
                    score = values.time * 5;
                }
                else
                {
                    score = values.time * 6;
                }
                texts.time.SetData(score);
                texts.time.Spawn(texts.time.Sequence(texts.time.Scale(0.1f, 1.5f),
                                                        texts.time.Scale(0.15f, 0.8f),
                                                        texts.time.Fade(0.3f, 0f),
                                                        texts.time.Finish(() => { texts.time.Destroy(); })));

                // The bonus goes through OnScore, so it is dropped if the controller is not in
                // GAME at this point.
                OnScore(score);
                values.time = 0;
                controller.screens.game.OnTimeFinish();
                // The environment colour only changes when Math.Probably(50) returns true.
                if (Math.Probably(50))
                {
                    controller.environment.UpdateColor();
                }

            }
        }

        public virtual void OnLose()
        {
            OnTimeFinish();

            texts.time.Destroy();

            Save();
        }

        /// <summary>
        /// isGameWin stays true until the next Reset, and the raised level is saved at once.
        /// </summary>
        public virtual void OnWin()
        {
            isGameWin = true;

            OnTimeFinish();

            texts.time.Destroy();

            values.level++;

            values.characterRevivePositionZ = 0;
            reset = false;
            resetTime = 0;
            Save();
        }

        protected virtual void OnBest()
        {
            values.score.update = true;

            // No best-score effect plays while the previous best is still 0.
            if (values.score.best > 0)
            {
                controller.environment.OnBest();
            }
        }

        /// <summary>
        /// Reloads stored values and rebuilds the run. In NORMAL mode the distance grows with
        /// level, e.g. level 3 gives 800 + 2 * 200 = 1200. Any other mode uses 90000000.
        /// </summary>
        public virtual void Reset()
        {
            isGameWin = false;
            values.score.update = false;
            values.score.current = 0;
            values.score.best = Storage.GetInt("values.score.best", 0);
            values.currency = Storage.GetInt("values.currency", 0);
            values.level = Storage.GetInt("values.level", 0);

            // Stored levels of 0 or less are raised to 1, so level formulas never see zero.
            if (values.level <= 0)
                values.level = 1;

            values.characterRevivePositionZ = 0;
            if (gameType == GameType.NORMAL)
            {
                values.levelDistance = 800 + (values.level - 1) * 200;
            }
            else
            {
                values.levelDistance = 90000000;
            }

            UpdateData();
        }
        /// <summary>
        /// Stores a point 50 units behind the given distance, e.g. 420 gives 370.
        /// </summary>
        public virtual void AddCharacterReviveDistance(float distance) {
            values.characterRevivePositionZ = distance - 50f;
        }

        public virtual void Save()
        {
            Storage.SetInt("values.score.best", values.score.best);
            Storage.SetInt("values.currency", values.currency);
            Storage.SetInt("values.level", values.level);
            // The best score is sent to AdsManager only when this run set a new best.
            if (values.score.update)
            {
                AdsManager.Instance.UploadScore(0, values.score.best);
            }

            Storage.Save();
        }

        public virtual void UpdateMenu()
        {

        }

        /// <summary>
        /// Each call adds one point through OnScore and advances an active timer by one step.
        /// </summary>
        public virtual void UpdateGame()
        {
            OnScore();

            if (values.time > 0)
            {
                values.time++;
            }

            UpdateData();
        }

        public virtual void UpdateFinish()
        {

        }

        public virtual void UpdateRevive()
        {
            
        }

        public virtual void UpdateStore()
        {

        }

        public virtual void UpdateRent()
        {

        }

        public virtual void UpdateMore()
        {

        }

        public virtual void UpdateWheel()
        {

        }

        public virtual void UpdateCapture()
        {

        }

        public virtual void UpdatePromotion()
        {

        }

        public virtual void UpdateData()
        {
            texts.currency.SetData(values.currency);
            controller.screens.game.UpdateData();
        }

        public enum GameType
        {
            NORMAL = 0,
            ENDLESS = 1
        }

        public struct Score
        {
            public int current;
            public int best;
            public bool update;
        }

        public struct Values
        {
            public Score score;
            public int time;
            public int games;
            public int currency;
            public int level;
            public float characterRevivePositionZ;
            public float levelDistance;
        }

        [System.Serializable]
        public struct Texts
        {
            public Text currency;
            public Text time;
        }
    }
}
