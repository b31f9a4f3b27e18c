/*
 * Stores integers through PlayerPrefs. GetInt returns the given default for a missing key, and
 * SetInt changes only memory until Save writes every value to the prefs file.
 */
using UnityEngine;

namespace Telretor
{
    public static class Storage
    {
        public static int GetInt(string key, int value)
        {
            return PlayerPrefs.GetInt(key, value);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
