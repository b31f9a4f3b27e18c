/*
 * A node holding a display string; SetData writes an integer's decimal form, so 242 shows as
 * "242".
 */
using UnityEngine;

namespace Telretor.Entities
{
    public class Text : Node
    {
        [HideInInspector]
        public string text;

        public virtual void SetData(int value)
        {
            text = value.ToString();
        }
    }
}
