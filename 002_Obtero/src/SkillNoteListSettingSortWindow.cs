/*
 * Edits the sort part of a cloned setting. Each sort type button sets sortType and stays disabled
 * while selected, and the ascending and descending buttons set sortOrder the same way. InitAsync
 * reapplies the current values before the base init, so the buttons match the setting. Saving or
 * discarding is left to the base window.
 */
using UnityEngine;

using System;
using static Obtero.Const;
using Obtero.Models.Data;

public class SkillNoteListSettingSortWindow : SkillNoteListSettingWindowBase 
{
	[SerializeField] GameItemListSettingSortToggleSelectButton[] _sortButtons;
	[SerializeField] ToggleSelectButton _sortOrderAscendingButton;
	[SerializeField] ToggleSelectButton _sortOrderDescendingButton;

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the ascending and descending buttons
		WireTaps(new[] { _sortOrderAscendingButton.button.gameObject, _sortOrderDescendingButton.button.gameObject }, new[] { "OnTapAscending", "OnTapDescending" });
	}

	public override void InitAsync(Action onComplete)
	{
		SetupButtons();

		// 初期化時にソートの設定が変わる可能性があるので、ここで再設定.
		OnTapSortButton(_currentSetting.sortType);
		UpdateSortOrderButtons();
		base.InitAsync(onComplete);
	}

    public override void InitWithParam(object sceneParam)
    {
		base.InitWithParam(sceneParam);
    }

	private void SetupButtons()
	{
        foreach (var button in _sortButtons)
        {
            // Each button calls back with its own SortType.
            button.SetUp( _colorType, OnTapSortButton);
        }
	}
	
	public void OnTapSortButton(SortType sortType)
	{
        _currentSetting.sortType = sortType;
        foreach (var button in _sortButtons)
        {
            // Only the button for the current type is disabled.
            button.isEnabled = (sortType != button.sortType);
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
	
	private void UpdateSortOrderButtons()
	{
        // The button for the current order is disabled, so it cannot be chosen again.
        _sortOrderAscendingButton.isEnabled = (_currentSetting.sortOrder != SortOrder.Ascending);
        _sortOrderDescendingButton.isEnabled = (_currentSetting.sortOrder != SortOrder.Descending);
	}
}
