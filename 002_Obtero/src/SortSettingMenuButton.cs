/*
 * A single sort-type button for the sort setting window. It shows the type's localized label in
 * the given color, reports its type through a delegate when tapped, and can be disabled by the
 * window for the selected type.
 */
using System;
using UnityEngine;
using Obtero;
using Beltelio.Util;

public class SortSettingMenuButton : MonoBehaviour
{
    [SerializeField] private ToggleSelectButton _sortTypeButton;
    [SerializeField] private ShirinkWidthLabel _sortTypeLabel;

    private Const.SortType _sortType;
    private TapDelegate _onTap;

    public delegate void TapDelegate(Const.SortType sortType);

    public Const.SortType sortType { get { return _sortType; } }

    void Awake()
    {
        // as the prefab wired: the sort type button taps OnTapSortTypeButton
        UIButtonMessage m = _sortTypeButton.button.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapSortTypeButton";
    }

    public void SetUp(SpriteNameUtil.ColorType colorType, Const.SortType sortType, TapDelegate onTap)
    {
        _sortTypeButton.SetColor(colorType);
        _sortType = sortType;
        // The label key is "btn_sort_txt_" plus the enum member's name after
        // StringUtil.CamelToSnake.
        var key = StringUtil.CamelToSnake(Enum.GetName(typeof(Const.SortType), sortType));
        _sortTypeLabel.text = Localization.instance.Get(string.Format("btn_sort_txt_{0}", key));
        _onTap = onTap;
    }

    private void OnTapSortTypeButton()
    {
        // A tap before SetUp has set a delegate does nothing.
        if (_onTap != null)
        {
            _onTap(_sortType);
        }
    }

    public bool isEnable
    {
        set
        {
            _sortTypeButton.isEnabled = value;
        }
    }
}
