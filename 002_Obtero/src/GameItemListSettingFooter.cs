/*
 * Drives a footer bar for a game-item list. SetUp stores the color, the callbacks and whether the
 * long or the short sort button shows, then UpdateSettingInfo keeps a copy of the setting and
 * picks sprites for the sort type, the sort order and the filter state. Tapping the sort or filter
 * button opens a settings window with a Param from GetWindowParam, which fetches the item list on
 * demand and passes OnChangeSetting as the callback. When a window reports a new setting,
 * OnChangeSetting redraws the footer and then forwards the setting to the owner's
 * SortChangeDelegate. The stored setting those windows receive is only filled by SetUp or
 * UpdateSettingInfo.
 */
using static Obtero.Const;
using Obtero.Models.Data;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲームアイテム一覧画面で使われていた、フッター部分
/// </summary>
public class GameItemListSettingFooter : MonoBehaviour
{
    [SerializeField]
    private Button _backButton;
    [SerializeField]
    private Button _sortTypeButtonShort;
    [SerializeField]
    private Button _sortTypeButtonLong;
    [SerializeField]
    private UISpriteNameColorSuffixChanger _sortTypeLabelSpriteShort;
    [SerializeField]
    private UISpriteNameColorSuffixChanger _sortTypeLabelSpriteLong;
    [SerializeField]
    private UISpriteNameColorSuffixChanger _sortOrderIconSpriteShort;
    [SerializeField]
    private UISpriteNameColorSuffixChanger _sortOrderIconSpriteLong;
    [SerializeField]
    private UISpriteNameColorSuffixChanger _filterLabelSprite;
    [SerializeField]
    private UISpriteNameColorSuffixChanger _filterBaseSprite;
    /// <summary>
    /// Recolored once in SetUp with the footer color; unlike the label and icon fields,
    /// UpdateSettingInfo does not change their sprite names.
    /// </summary>
    [SerializeField]
    private List<UISpriteNameColorSuffixChanger> _sprites;

    /// <summary>
    /// Private copy of the current setting, replaced on every UpdateSettingInfo, so later edits to
    /// the caller's object do not change what the footer shows or hands to the windows.
    /// </summary>
    private GameItemListSettingInfo _sortInfo;
    private SpriteNameUtil.ColorType _colorType;
    private BackDelegate _onTapBack;
    private UserGameItemListDelegate _getUserGameItemList;
    private SortChangeDelegate _onChangeSort;

    void Awake()
    {
        // The prefab wired the back button to OnTapBack.
        _backButton.onClicked = OnTapBack;
        // as the prefab wired: the sort type button and the filter button
        UIButtonMessage m = _sortTypeButtonShort.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapSortType";
        // A new child object named after the handler carries the message component that calls
        // OnTapSortOrder, which opens the filter window.
        GameObject filterButton = new GameObject("OnTapSortOrder"); filterButton.transform.parent = transform;
        m = filterButton.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapSortOrder";
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void SetUp(GameItemListSettingInfo sortInfo,
                      SpriteNameUtil.ColorType colorType,
                      BackDelegate onTapBack,
                      SortChangeDelegate onChangeSort,
                      UserGameItemListDelegate getUserGameItemList,
                      bool isLongButton = false)
    {
        _colorType = colorType;
        _onTapBack = onTapBack;
        _onChangeSort = onChangeSort;
        _getUserGameItemList = getUserGameItemList;

        foreach (var sprite in _sprites)
        {
            sprite.SetColor(_colorType);
        }

        // Exactly one of the two sort-type buttons is left active. UpdateSettingInfo checks
        // activeSelf to choose which label and icon to redraw, so this must happen before the call
        // at the end.
        if (isLongButton)
        {
            _sortTypeButtonShort.gameObject.SetActive(false);
            _sortTypeButtonLong.gameObject.SetActive(true);
        }
        else
        {
            _sortTypeButtonShort.gameObject.SetActive(true);
            _sortTypeButtonLong.gameObject.SetActive(false);
        }

        // The back button is hidden when no back callback is given.
        _backButton.gameObject.SetActive(onTapBack != null);

        UpdateSettingInfo(sortInfo);
    }

    /// <summary>
    /// 設定情報で表示更新
    /// </summary>
    public void UpdateSettingInfo(GameItemListSettingInfo settingInfo)
    {
        _sortInfo = settingInfo.Clone();
        // Sprite names come from the sort type and order; the appended "{0}" is a format slot
        // handed to SetColor together with the color type.
        var typeSprite = SpriteNameUtil.GetGameItemSortTypeSpriteName(_sortInfo.sortType);
        var orderSprite = SpriteNameUtil.GetGameItemSortOrderSpriteName(_sortInfo.sortOrder);

        if (_sortTypeButtonLong.gameObject.activeSelf)
        {
            _sortTypeLabelSpriteLong.SetColor(_colorType, typeSprite + "{0}");
            _sortTypeLabelSpriteLong.sprite.MakePixelPerfect();
            _sortOrderIconSpriteLong.SetColor(_colorType, orderSprite + "{0}");
            _sortOrderIconSpriteLong.sprite.MakePixelPerfect();
        }

        if (_sortTypeButtonShort.gameObject.activeSelf)
        {
            _sortTypeLabelSpriteShort.SetColor(_colorType, typeSprite + "{0}");
            _sortTypeLabelSpriteShort.sprite.MakePixelPerfect();
            _sortOrderIconSpriteShort.SetColor(_colorType, orderSprite + "{0}");
            _sortOrderIconSpriteShort.sprite.MakePixelPerfect();
        }

        // Two layouts: without a base sprite only the label switches between the filtered and
        // unfiltered names; with one, both the label and the base sprite switch, and the filtered
        // names are passed without the "{0}" slot.
        if (_filterBaseSprite == null)
        {
            var filterLabelSpriteName = settingInfo.IsFiltered() ? "footer_btn_txt_filtered" : "footer_btn_txt_filter";

            _filterLabelSprite.SetColor(_colorType, filterLabelSpriteName + "{0}");
        }
        else
        {
            var filterLabelSpriteName = settingInfo.IsFiltered() ? "text_ascending2" : "footer_btn_txt_filter{0}";
            _filterLabelSprite.SetColor(_colorType, filterLabelSpriteName);
            var filterBaseSpriteName = settingInfo.IsFiltered() ? "btn_base_small2" : "btn_base_small{0}";
            _filterBaseSprite.SetColor(_colorType, filterBaseSpriteName);
        }
    }

    /// <summary>
    /// Callback handed to the settings windows: it redraws the footer first and then tells the
    /// owner, so the footer already matches when the owner reacts.
    /// </summary>
    public void OnChangeSetting(GameItemListSettingInfo sortInfo)
    {
        UpdateSettingInfo(sortInfo);

        if (_onChangeSort != null)
        {
            _onChangeSort(sortInfo);
        }
    }

    public void OnTapBack()
    {
        if (_onTapBack != null)
        {
            _onTapBack();
        }
    }

    /// <summary>
    /// ソート種別ボタンタップ
    /// </summary>
    public void OnTapSortType()
    {
        // Each tap builds a fresh Param, so the item list is fetched again at that moment.
        GameItemListSettingSortWindow.Open(GetWindowParam());
    }

    /// <summary>
    /// ソート順ボタンタップ
    /// </summary>
    public void OnTapSortOrder()
    {
        // Opens the filter settings window with the same kind of Param the sort window gets.
        GameItemListSettingFilterWindow.Open(GetWindowParam());
    }

    /// <summary>
    /// Built from the stored setting copy and the color; the item list stays null when no list
    /// delegate was given, and OnChangeSetting is the callback the window calls when a change is
    /// confirmed.
    /// </summary>
    private GameItemListSettingWindowBase.Param GetWindowParam()
    {
        List<UserGameItemLargeData> items = null;
        if (_getUserGameItemList != null)
        {
            items = _getUserGameItemList();
        }

        return new GameItemListSettingWindowBase.Param(items,
                                                       _sortInfo,
                                                       OnChangeSetting,
                                                       _colorType);
    }

    public delegate void BackDelegate();

    public delegate void SortChangeDelegate(GameItemListSettingInfo sortInfo);

    public delegate List<UserGameItemLargeData> UserGameItemListDelegate();
}
