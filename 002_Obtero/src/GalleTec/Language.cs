/*
 * On Start, replaces the sibling UILabel's text with the localized string for tab and key, and
 * does nothing if the object has no UILabel.
 */
using UnityEngine;

namespace GalleTec
{
    /// <summary>
    /// 将Text自动切换成多语言
    /// </summary>
    public class Language : MonoBehaviour
    {
        /// <summary>
        /// tab
        /// </summary>
        public string tab;
        /// <summary>
        /// key
        /// </summary>
        public string key;
        void Start()
        {
            UILabel label = GetComponent<UILabel>();
            if (label != null)
            {
                // This runs only once at Start, so a later language change does not update this
                // label.
                label.text = Localization.GetString(tab, key);
            }
        }
    }
}
