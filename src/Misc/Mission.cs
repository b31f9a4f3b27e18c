/*
 * Mission data read from JSON: a target, the score gathered so far, and whether the mission is
 * complete.
 */
namespace Telretor.Application.Misc
{
    [System.Serializable]
    public class Mission
    {
        public int target;
        public int score;
        public State state;

        public enum State
        {
            /// <summary>
            /// NORMAL is zero, so a mission without a state starts unfinished.
            /// </summary>
            NORMAL = 0,
            COMPLETE = 1
        }
    }
}
