/*
 * Tracks mission progress in memory. At Start it loads the mission list from the
 * structure.missions JSON resource, reads the current mission's number from storage, and adds
 * scores to that mission until it reaches its target.
 */
using Telretor.Application.Misc;

namespace Telretor.Application
{
    /// <summary>
    /// The missions in order. The current one gathers the score until it reaches its target.
    /// </summary>
    public class ControllerMission : Entities.Entity
    {
        protected Structure structure;

        protected override void OnStart()
        {
            base.OnStart();

            this.structure = Json.Get<Structure>("structure.missions");
        }

        /// <summary>
        /// Counts from 1.
        /// </summary>
        public virtual int GetCurrentMissionIndex()
        {
            // With nothing saved, the first mission is current; a saved 0 or a value past the
            // list's end would index outside the array.
            return Storage.GetInt("missions.index", 1);
        }

        public virtual Mission GetCurrentMission()
        {
            return structure.missions[GetCurrentMissionIndex() - 1];
        }

        /// <summary>
        /// Mission is a class, so the change lands in the loaded structure and is not written to
        /// storage. With a target of 50 and a score of 45, adding 10 gives 55 and completes the
        /// mission; later scores are ignored.
        /// </summary>
        public virtual void OnScore(int value)
        {
            var mission = GetCurrentMission();
            if (mission.state == Mission.State.NORMAL)
            {
                mission.score += value;
                if (mission.score >= mission.target)
                    mission.state = Mission.State.COMPLETE;
            }
        }

        [System.Serializable]
        public class Structure
        {
            public Mission[] missions;
        }
    }
}
