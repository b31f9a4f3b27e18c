/*
 * Random helpers over the engine's generator, with inclusive integer bounds.
 */
namespace Telretor
{
    public static class Math
    {
        /// <summary>
        /// Both bounds are included.
        /// </summary>
        public static int Random(int min, int max)
        {
            // The engine's int Range leaves out max, so adding 1 keeps it in: Random(0, 2) gives
            // 0, 1 or 2.
            return UnityEngine.Random.Range(min, max + 1);
        }

        public static float Random(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// Draws from 1 to 100, so 30 is true for 30 of the 100 values, 0 is never true and 100
        /// always is.
        /// </summary>
        public static bool Probably(int percent)
        {
            return Random(1, 100) <= percent;
        }
    }
}
