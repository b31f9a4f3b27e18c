/*
 * The game screen: UpdateData copies the counter's current score into the score text, and the
 * bonus-time hooks show and hide the time mark.
 */
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application
{
    public class ScreenGame : Entities.Entity
    {
        [Header("Screen references")]
        public Text score;
        public Node time;

        public virtual void UpdateData()
        {
            score.SetData(controller.counter.values.score.current);
        }

        public virtual void OnTimeStart()
        {
            time.Create();
        }

        public virtual void OnTimeFinish()
        {
            time.Destroy();
        }
    }
}
