/*
 * Edits the filter part of a cloned setting. The personality and learned buttons set their
 * criterion and grey out the chosen button, and a pull-down picks one skill series name from the
 * notes that pass the filters. Every filter change revalidates the chosen name and clears it when
 * no filtered note still carries it. Opening the pull-down or the no-item dialog closes this
 * window without saving. Their close callback then opens a fresh filter window with the same list,
 * callback, color and edited setting, so the choices survive the round trip.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;

public class SkillNoteListSettingFilterWindow : SkillNoteListSettingWindowBase 
{
	[SerializeField] GameItemListSettingFilterToggleSelectButton[] _personalityButtons;
	[SerializeField] GameItemListSettingFilterToggleSelectButton[] _leariningButtons;
	[SerializeField] ShirinkWidthLabel _skillSelect;

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the skill name's pull-down
		WireTaps(new GameObject[] { _skillSelect.gameObject }, new string[] { "OnTapPullDown" });
	}

	public override void InitAsync(Action onComplete)
	{
		// Buttons are wired first. Each handler then runs with the current value, so the button
		// states and the name filter match the setting before the base init completes.
		SetupButtons();

		// 初期化時にフィルター設定が変わる可能性があるので、ここで再設定.
		OnTapPersonalityButton(_currentSetting.filterInfo.personalityFilter);
		OnTapLeariningButton(_currentSetting.filterInfo.leaningFilter);
		base.InitAsync(onComplete);
	}

    public override void InitWithParam(object sceneParam)
    {
		base.InitWithParam(sceneParam);
    }

    private void SetupButtons()
	{
        // Each button calls back with its own FilterType.
        foreach (var button in _personalityButtons)
        {
            button.Setup( _colorType, OnTapPersonalityButton);
        }
        foreach (var button in _leariningButtons)
        {
            button.Setup( _colorType, OnTapLeariningButton);
        }
        SetSkillNameFilter();
    }

	private void SetSkillNameFilter()
	{
        // 空白なら未選択にする.
        if (string.IsNullOrEmpty(_currentSetting.filterInfo.skillNameFilter))
        {
            // An empty name shows the localized none label and normalizes the stored filter to
            // string.Empty.
            ResetSkillNameFilter();
            return;
        }
        // The name filter is still set at this point. The list therefore holds the none entry plus
        // this name only if some note passes all filters, including the name itself.
        var skillNameList = GetSkillNameList();
        // フィルタ名がない場合に、選択できない未選択にする.
        if (!skillNameList.Contains(_currentSetting.filterInfo.skillNameFilter))
        {
            ResetSkillNameFilter();
            return;
        }
        _skillSelect.text = _currentSetting.filterInfo.skillNameFilter;
    }

    private void ResetSkillNameFilter()
    {
        _skillSelect.text = Localization.instance.Get("select_none");
        _currentSetting.filterInfo.skillNameFilter = string.Empty;
    }

    private void OnTapPersonalityButton(FilterType filterType)
    {
        _currentSetting.filterInfo.personalityFilter = filterType;
        foreach (var button in _personalityButtons)
        {
            // The selected button is disabled and the others are enabled.
            button.isEnabled = (button.filterType != filterType);
        }
        SetSkillNameFilter();
    }

    private void OnTapLeariningButton(FilterType filterType)
    {
        _currentSetting.filterInfo.leaningFilter = filterType;
        foreach (var button in _leariningButtons)
        {
            button.isEnabled = (button.filterType != filterType);
        }
        SetSkillNameFilter();
    }

    private void OnTapPullDown()
    {
        var currentSkillName = _currentSetting.filterInfo.skillNameFilter;
        // Cleared first because GetList applies the name filter as well; otherwise the pull-down
        // would only offer the current name.
        _currentSetting.filterInfo.skillNameFilter = string.Empty;
        var skillNameList = GetSkillNameList();
        // Closes without saving; the reopened window receives _currentSetting instead.
        OnTapClose();
        // More than one entry means there is at least one real name besides the none entry.
        if (skillNameList.Count > 1)
        {
            PullDownListWindow.Open(
                skillNameList,
                (int index) =>
                {
                    currentSkillName = skillNameList[index];
                    // Index 0 is treated as the none entry and clears the filter. If nothing is
                    // picked, the earlier name is written back on close.
                    if (index == 0)
                    {
                        currentSkillName = string.Empty;
                    }
                },
                () =>
                {
                    _currentSetting.filterInfo.skillNameFilter = currentSkillName;

                    var param = new SkillNoteListSettingWindowBase.Param(
                        _skillNoteList, _currentSetting, _onChangeSetting, _colorType);

                    Beltelio.Singleton<SceneManager>.Instance.AddScene<SkillNoteListSettingFilterWindow>(sceneParam: param);
                });
        }
        else
        {
            // With no names to offer, the filter is cleared and the window reopens once the
            // message dialog is dismissed.
            ResetSkillNameFilter();
            var title = Localization.instance.Get("skill_name_filter_title");
            var message = Localization.instance.Get("skill_name_filter_no_item");
            Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
                title,
                message,
                SystemMessageManager.DialogButtonType.Ok,
                null,
                SeId.Button,
                SystemMessageManager.DialogButtonType.None,
                null,
                SeId.Button,
                () =>
                {
                    var param = new SkillNoteListSettingWindowBase.Param(
                        _skillNoteList, _currentSetting, _onChangeSetting, _colorType);

                    Beltelio.Singleton<SceneManager>.Instance.AddScene<SkillNoteListSettingFilterWindow>(sceneParam: param);
                });
        }
    }

    private List<string> GetSkillNameList()
    {
        var prefix = Localization.instance.Get("skill_name_filter_color_change_prefix");
        var suffix = Localization.instance.Get("skill_name_filter_color_change_suffix");

        // The none entry is wrapped in the color prefix and suffix, unlike the real names.
        var noneName = prefix + Localization.instance.Get("select_none") + suffix;

        // The set removes duplicates, since many notes can share one series name.
        var nameHash = new HashSet<string>();
        nameHash.Add(noneName);
        var filableList = _currentSetting.filterInfo.GetList(_skillNoteList);
        foreach(var userSkillNote in filableList)
        {
            nameHash.Add(userSkillNote.master.GetSeriesData().name);
        }

		return new List<string>(nameHash);
    }
}
