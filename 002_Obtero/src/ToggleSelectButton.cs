/*
 * Wraps a button with a select effect and labels so it acts as a toggle where the selected choice
 * is shown disabled. SetColor builds the button sprite name and the label color name from the
 * serialized base names plus the suffix for the chosen color type. isEnabled switches the button
 * and shows the select effect when it is turned off.
 */
using UnityEngine;

/// <summary>
/// ボタンをトグル的な挙動にする型（選択中で無効　非選択で有効）
/// </summary>
[System.Serializable]
public class ToggleSelectButton
{
    [SerializeField] private SelectEffect _selectEffect;
    [SerializeField] private Button _button;
    [SerializeField] private UILabel _label;
    [SerializeField] private UILabel[] _subLabels;
    [SerializeField] private string _colorSuffixName = "dialog_txt";
    [SerializeField] private string _buttonBackgroundName = "base_white"; 

    public SelectEffect selectEffect { get { return _selectEffect; } }
    public Button button { get { return _button; } }

    public void SetColor(SpriteNameUtil.ColorType colorType)
    {
        var suffix = SpriteNameUtil.GetColorSuffix(colorType);
        _button.UpdateButtonSprite(_buttonBackgroundName + suffix);
        var color = ColorSelector.GetColorByName(_colorSuffixName + suffix);
        if (_label != null)
        {
            _label.color = color;
        }
        // Missing or empty sub labels are skipped; each listed sub label gets the same color as
        // the main label.
        if (_subLabels != null && _subLabels.Length > 0)
        {
            foreach (var sub in _subLabels)
            {
                sub.color = color;
            }
        }
    }

    public bool isEnabled
    {
        set
        {
            _button.IsEnabled = value;
            _selectEffect.Select(value == false);
        }
    }
}
