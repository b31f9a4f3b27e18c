using UnityEngine;

namespace Telretor.Application.Misc
{
    public static class Json
    {
        /// <summary>
        /// Reads the named JSON resource into a new T.
        /// </summary>
        public static T Get<T>(string name)
        {
            return JsonUtility.FromJson<T>(Resources.Load<TextAsset>(name).text);
        }
    }
}
