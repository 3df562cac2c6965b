using UnityEngine;

namespace Beltelio.UI
{
    /// <summary>
    /// Colours the widget on its GameObject by a colour name, from the table a subclass supplies.
    /// Setting ColorName applies the colour at once.
    /// </summary>
    public abstract class ColorSelectorBase : MonoBehaviour
    {
        /// <summary>The name of the plain (enabled) colour.</summary>
        public const string defaultColorName = "btn_default";

        [SerializeField]
        private string _colorName;

        public string ColorName
        {
            get { return _colorName; }
            set
            {
                _colorName = value;
                ApplyColor();
            }
        }

        public abstract Color GetColor(string colorName);

        public abstract string[] GetColorNames();

        /// <summary>Gives the widget the colour of ColorName; an empty name leaves it as it is.</summary>
        public void ApplyColor()
        {
            if (string.IsNullOrEmpty(_colorName))
            {
                return;
            }
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.color = GetColor(_colorName);
            }
        }
    }
}
