/*
 * Sort settings window. After the base class has read the Param, InitAsync colors the buttons,
 * maps the position's ability types onto the ability buttons, selects the current sort type and
 * shows the current order, then lets the base class finish. Taps only change the window's own copy
 * of the setting; the base class hands that copy to the caller only when the window is closed
 * through the change action.
 */
using static Obtero.Const;
using UnityEngine;

/// <summary>
/// ゲームアイテム一覧　ソート設定ウインドウ
/// </summary>
public class GameItemListSettingSortWindow : GameItemListSettingWindowBase
{
    [SerializeField] private GameItemListSettingSortToggleSelectButton[] _sortButtons;
    [SerializeField] private GameItemListSettingAbilityToggleSelectButton[] _abiliyButton;
    [SerializeField] private ToggleSelectButton _sortOrderAscendingButton;
    [SerializeField] private ToggleSelectButton _sortOrderDescendingButton;

    /// <summary>
    /// 開く
    /// </summary>
    public static void Open(GameItemListSettingWindowBase.Param param)
    {
        Beltelio.Singleton<SceneManager>.Instance.AddScene<GameItemListSettingSortWindow>(null, param, false);
    }

    public override void Awake()
    {
        base.Awake();
        // the prefab wired the ascending and descending buttons
        WireTaps(new[] { _sortOrderAscendingButton.button.gameObject, _sortOrderDescendingButton.button.gameObject }, new[] { "OnTapAscending", "OnTapDescending" });
    }

    public override void InitAsync(System.Action onComplete)
    {
        SetUpButtons();
        // Reusing the tap handler marks the current sort type as selected by disabling its button
        // before any user tap.
        OnTapSortButton(_currentSetting.sortType);
        UpdateSortOrderButtons();

        base.InitAsync(onComplete);
    }

    /// <summary>
    /// 能力タイプからソート設定種別に変換
    /// </summary>
    SortType AbilityTypeToSortType(AbilityType abilityType)
    {
        // Any ability type without a case maps to the total sort.
        switch (abilityType)
        {
            case AbilityType.Power:
                return SortType.Power;
            case AbilityType.Meet:
                return SortType.Meet;
            case AbilityType.Run:
                return SortType.Run;
            case AbilityType.Fielding:
                return SortType.Fielding;
            case AbilityType.Velocity:
                return SortType.Velocity;
            case AbilityType.Control:
                return SortType.Control;
            case AbilityType.BreakingBall:
                return SortType.BreakingBall;
        }

        return SortType.Total;
    }

    void SetUpButtons()
    {
        foreach (var sortButton in _sortButtons)
        {
            sortButton.SetUp(_colorType, OnTapSortButton);
        }

        // Ability types and buttons are paired by index, stopping at the shorter array; extra
        // buttons keep the sort type they already have.
        for (int i = 0; i < _abilityTypes.Length && i < _abiliyButton.Length; i++)
        {
            _abiliyButton[i].SetSortType(AbilityTypeToSortType(_abilityTypes[i]));
        }

        _sortOrderAscendingButton.SetColor(_colorType);
        _sortOrderDescendingButton.SetColor(_colorType);
    }

    public void OnTapSortButton(SortType sortType)
    {
        _currentSetting.sortType = sortType;

        foreach (var sortButton in _sortButtons)
        {
            // The matching button is disabled and the others enabled, so only one sort type looks
            // chosen.
            sortButton.isEnabled = sortType != sortButton.sortType;
        }
    }

    public void OnTapAscending()
    {
        _currentSetting.sortOrder = SortOrder.Ascending;
        UpdateSortOrderButtons();
    }

    public void OnTapDescending()
    {
        _currentSetting.sortOrder = SortOrder.Descending;
        UpdateSortOrderButtons();
    }

    /// <summary>
    /// Same rule for the order buttons: the one that matches the current order is disabled.
    /// </summary>
    public void UpdateSortOrderButtons()
    {
        _sortOrderAscendingButton.isEnabled = _currentSetting.sortOrder != SortOrder.Ascending;
        _sortOrderDescendingButton.isEnabled = _currentSetting.sortOrder != SortOrder.Descending;
    }
}
