/*
 * Drives a filter panel for easy composition. Three toggle groups set the attribute, skill
 * position and skill matching type of an EasyCompositionFilter, and a label opens a pull-down of
 * skill names. Setup must run before any tap, since every handler dereferences the filter it
 * stores, and the filter is edited in place so its owner sees each change. Each toggle handler
 * writes one property, then its Update method disables the current value's button and resets the
 * skill name to the select_none text. OnTapPullDown lists candidate names by running
 * GetEasyCompositionList with the name filter temporarily cleared.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Beltelio;
using static Obtero.Const;
using Obtero.Models.Data;


public class EasyCompositionFilterPanel : Beltelio.Scene.BaseScript
{
	/// <summary>
	/// Colour group; in each group the button for the current value is disabled and the others are
	/// enabled.
	/// </summary>
	[SerializeField]
	private ToggleSelectButton _redButton;                  // 赤
	[SerializeField]
	private ToggleSelectButton _blueButton;                 // 青
	[SerializeField]
	private ToggleSelectButton _greenButton;                // 緑

    /// <summary>
    /// Position group; None turns the filter's position check off.
    /// </summary>
    [SerializeField]
    private ToggleSelectButton _skillPlayerNoneButton;      // ポジションなし
    [SerializeField]
    private ToggleSelectButton _skillPlayerPitcherButton;   // ポジションピッチャー
    [SerializeField]
    private ToggleSelectButton _skillPlayerBatterButton;    // ポジションバッター
    [SerializeField]
    private ToggleSelectButton _skillPlayerFieldingButton;  // ポジション守備
    [SerializeField]
    private ToggleSelectButton _skillPlayerBenchButton;     // ポジション休憩

    /// <summary>
    /// Matching-type group; the choice also decides which skill names the pull-down lists.
    /// </summary>
    [SerializeField]
    private ToggleSelectButton _fullMatchButton;            // フルスキル一致
    [SerializeField]
    private ToggleSelectButton _activeMatchButton;          // アクティブスキル一致
    [SerializeField]
    private ToggleSelectButton _normalMatchButton;          // ノーマルスキル一致

    /// <summary>
    /// Shows the selected skill name, or the select_none text when none is chosen.
    /// </summary>
    [SerializeField]
    private ShirinkWidthLabel _skillSelect;　   // スキル名

    /// <summary>
    /// Set by Setup and shared with its caller; the panel changes its properties but never replaces
    /// it.
    /// </summary>
    private EasyCompositionFilter _currentFilter;

    public override void Awake()
    {
        base.Awake();
        // The scene file wired each toggle's button to its handler.
        ToggleSelectButton[] toggles = { _redButton, _blueButton, _greenButton, _skillPlayerNoneButton, _skillPlayerPitcherButton, _skillPlayerBatterButton, _skillPlayerFieldingButton, _skillPlayerBenchButton, _fullMatchButton, _activeMatchButton, _normalMatchButton };
        string[] handlers = { "OnTapAttributeRed", "OnTapAttributeBlue", "OnTapAttributeGreen", "OnTapPositionNone", "OnTapPositionPitcher", "OnTapPositionBatter", "OnTapPositionFielding", "OnTapPositionBench", "OnTapFullMatch", "OnTapActiveMatch", "OnTapNormalMatch" };
        // Pairs the arrays by index, attaching to each toggle's button a UIButtonMessage that
        // targets this object with the handler name at the same index. For example, index 3 binds
        // _skillPlayerNoneButton to OnTapPositionNone, so both arrays must keep the same length
        // and order.
        for (int i = 0; i < toggles.Length; i++) { UIButtonMessage m = toggles[i].button.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = handlers[i]; }
        WireTaps(new GameObject[] { _skillSelect.gameObject }, new string[] { "OnTapPullDown" }); // and the skill name's pull-down
    }

    public void Setup(EasyCompositionFilter filter)
	{
        _currentFilter = filter;

        // Each Update call below ends in ResetSkillNameFilter, which overwrites filterSkillName,
        // so the incoming name is saved first.
        string firstFilterSkillName = _currentFilter.filterSkillName;

		// 属性
		this.UpdateAttributeButtons();
        // マッチ条件
        this.UpdateMatchButtons();
        // 適正
        this.UpdatePositionButtons();

        // A null or empty name becomes the select_none text, which the filter treats as no name.
        if (string.IsNullOrEmpty(firstFilterSkillName))
        {
            firstFilterSkillName = Localization.instance.Get("select_none");
        }

        // スキ名
        _skillSelect.text = _currentFilter.filterSkillName = firstFilterSkillName;
	}

    /// <summary>
    /// スキル名を「なし」にする
    /// </summary>
    private void ResetSkillNameFilter()
    {
        var filterData = _currentFilter;
        string skillNone = Localization.instance.Get("select_none");
        _skillSelect.text = skillNone;
        // The label and the filter hold the same text; IsMatchSkillName strips it, so every item
        // passes the name test.
        filterData.filterSkillName = skillNone;
    }

    /// <summary>
    /// 並び替え
    /// </summary>
    /// <param name="gameItem">Game item.</param>
    private int GetSortIndex(UserGameItemLargeData gameItem)
    {
        // Red maps to 1, Blue to 2, Green to 3 and anything else to 0. The pull-down sort
        // subtracts these values, so Red against Green gives 1 - 3 = -2 and puts Red first; the
        // small range cannot overflow.
        switch (gameItem.gameItem.elementalAttribute)
        {
            case ElementalAttribute.Red:
                return 1;
            case ElementalAttribute.Blue:
                return 2;
            case ElementalAttribute.Green:
                return 3;

            default:
                return 0;
        }
    }

    //--スキルプルダウン
    public void OnTapPullDown()
    {
        // 前と後ろを色変えしとく
        string skillNameFilterColorChangePrefix = Localization.instance.Get("skill_name_filter_color_change_prefix");
        // These wrap only the none entry, and the pair is stripped again from whatever the user
        // picks.
        string skillNameFilterColorChangeSuffix = Localization.instance.Get("skill_name_filter_color_change_suffix");

        // スキル検索
        string oldSkillNameFilter = _currentFilter.filterSkillName;
        // Cleared so the rows are narrowed only by attribute, position and matching type, not by
        // the current name. The old value goes back either in the pull-down's second callback or
        // in the no-item branch.
        _currentFilter.filterSkillName = string.Empty;

        // スキル名を列挙
        HashSet<string> findSkillName = new HashSet<string>();

        // 設定機能上未設定が出来るので追加しとく
        findSkillName.Add(skillNameFilterColorChangePrefix + Localization.instance.Get("select_none") + skillNameFilterColorChangeSuffix);

        List<TrainingRoomGameItemDataSet> easyBuildList = _currentFilter.GetEasyCompositionList();

        if (easyBuildList.Count > 0)
        {
            easyBuildList.Sort(
                (a, b) =>
                {
                    return GetSortIndex(a.gameItem) - GetSortIndex(b.gameItem);
                }
            );

            foreach (TrainingRoomGameItemDataSet newSet in easyBuildList)
            {
                UserGameItemLargeData gameItem = newSet.gameItem;
                // Which names a row offers depends on the matching type: ActiveMatch lists active
                // names and NormalMatch lists normal names. FullMatch lists both, but only when
                // the base has both skills.
                if (gameItem.activeSkillData != null && _currentFilter.skillMatchingType == EasyCompositionFilter.SkillMatchingType.ActiveMatch)
                {
                    findSkillName.Add(gameItem.activeSkillData.name);
                }

                if (gameItem.normalSkillData != null && _currentFilter.skillMatchingType == EasyCompositionFilter.SkillMatchingType.NormalMatch)
                {
                    findSkillName.Add(gameItem.normalSkillData.name);
                }


                if (gameItem.normalSkillData != null && gameItem.activeSkillData != null && _currentFilter.skillMatchingType == EasyCompositionFilter.SkillMatchingType.FullMatch)
                {
                    findSkillName.Add(gameItem.normalSkillData.name);
                    findSkillName.Add(gameItem.activeSkillData.name);
                }

                // Each branch below checks the material's skills and adds the material's skill
                // names.
                if (newSet.extensionData != null)
                {
                    UserExtensionLargeData extensionGameItem = newSet.extensionData;
                    if (extensionGameItem.activeSkillData != null && _currentFilter.skillMatchingType == EasyCompositionFilter.SkillMatchingType.ActiveMatch)
                    {
                        findSkillName.Add(extensionGameItem.activeSkillData.name);
                    }

                    if (extensionGameItem.normalSkillData != null && _currentFilter.skillMatchingType == EasyCompositionFilter.SkillMatchingType.NormalMatch)
                    {
                        findSkillName.Add(extensionGameItem.normalSkillData.name);
                    }
                        
                    // An extension material likewise needs both skills to contribute under
                    // FullMatch.
                    if (extensionGameItem.activeSkillData != null  && extensionGameItem.normalSkillData != null  && _currentFilter.skillMatchingType == EasyCompositionFilter.SkillMatchingType.FullMatch)
                    {
                        findSkillName.Add(extensionGameItem.normalSkillData.name);
                        findSkillName.Add(extensionGameItem.activeSkillData.name);
                    }
                }

                if (newSet.extensionGameItem != null)
                {
                    UserGameItemLargeData extensionGameItem = newSet.extensionGameItem;
                    if (extensionGameItem.activeSkillData != null && _currentFilter.skillMatchingType == EasyCompositionFilter.SkillMatchingType.ActiveMatch)
                    {
                        findSkillName.Add(extensionGameItem.activeSkillData.name);
                    }

                    if (extensionGameItem.normalSkillData != null && _currentFilter.skillMatchingType == EasyCompositionFilter.SkillMatchingType.NormalMatch)
                    {
                        findSkillName.Add(extensionGameItem.normalSkillData.name);
                    }

                    // Under FullMatch, a game-item material contributes whichever of its skills
                    // exist; it does not need both.
                    if (_currentFilter.skillMatchingType == EasyCompositionFilter.SkillMatchingType.FullMatch)
                    {
                        if (extensionGameItem.normalSkillData != null)
                        {
                            findSkillName.Add(extensionGameItem.normalSkillData.name);
                        }
                        if (extensionGameItem.activeSkillData != null)
                        {
                            findSkillName.Add(extensionGameItem.activeSkillData.name);
                        }
                    }
                }
            }
        }

        // スキルとなしがあるはず
        // あれ？ スキルがない？ おかしくない？
        if (findSkillName.Count > 1)
        {
            // Copied into a list so that the chosen index maps to a name.
            var hashList = new List<string>(findSkillName);
            PullDownListWindow.Open(hashList,
            (index) =>
            {
                // Out-of-range indices change nothing. A pick only updates the captured
                // oldSkillNameFilter; the second callback then copies it into the filter and the
                // label, so until that callback runs, filterSkillName stays empty.
                if(0 <= index && index < hashList.Count)
                {
                    // Removing the prefix and suffix turns the none entry back into the plain
                    // select_none text, which IsMatchSkillName ignores.
                    var newSelectName = hashList[index].Replace(skillNameFilterColorChangePrefix, string.Empty).Replace(skillNameFilterColorChangeSuffix, string.Empty);
                    oldSkillNameFilter = newSelectName;
                }
            },
            () =>
            {
                _currentFilter.filterSkillName = oldSkillNameFilter;
                _skillSelect.text = oldSkillNameFilter;
            });
        }
        else
        {
            // There is nothing to choose, so the saved name goes back into the filter; the label
            // was never changed.
            _currentFilter.filterSkillName = oldSkillNameFilter;
            Singleton<SystemMessageManager>.Instance.OpenDialog(Localization.instance.Get("skill_name_filter_title"),
                Localization.instance.Get("skill_name_filter_no_item"),
                SystemMessageManager.DialogButtonType.Ok, null,
                SeId.Button,
                SystemMessageManager.DialogButtonType.None, null,
                SeId.Button);
        }
    }

    // 赤
    public void OnTapAttributeRed()
    {
        _currentFilter.attribute = ElementalAttribute.Red;
        // Any attribute change also resets the chosen skill name through UpdateAttributeButtons.
        this.UpdateAttributeButtons();
    }

    // 青
    public void OnTapAttributeBlue()
    {
        _currentFilter.attribute = ElementalAttribute.Blue;
        this.UpdateAttributeButtons();
    }

    // 緑
    public void OnTapAttributeGreen()
    {
        _currentFilter.attribute = ElementalAttribute.Green;
        this.UpdateAttributeButtons();
    }

    /// <summary>
    /// 属性ボタンを制御する.
    /// </summary>
    public void UpdateAttributeButtons()
    {
        // For example, with Blue selected only the blue button is disabled.
        _redButton.isEnabled = (_currentFilter.attribute != ElementalAttribute.Red);
        _blueButton.isEnabled = (_currentFilter.attribute != ElementalAttribute.Blue);
        _greenButton.isEnabled = (_currentFilter.attribute != ElementalAttribute.Green);
        this.ResetSkillNameFilter();
	}

    // フルマッチ
    public void OnTapFullMatch()
    {
        _currentFilter.skillMatchingType = EasyCompositionFilter.SkillMatchingType.FullMatch;
        // Changing the matching type resets the skill name as well, through UpdateMatchButtons.
        this.UpdateMatchButtons();
    }

    // アクティブマッチ
    public void OnTapActiveMatch()
    {
        _currentFilter.skillMatchingType = EasyCompositionFilter.SkillMatchingType.ActiveMatch;
        this.UpdateMatchButtons();
    }

    // ノーマルマッチ
    public void OnTapNormalMatch()
    {
        _currentFilter.skillMatchingType = EasyCompositionFilter.SkillMatchingType.NormalMatch;
        this.UpdateMatchButtons();
    }

    /// <summary>
    /// マッチ条件ボタンを制御する.
    /// </summary>
    public void UpdateMatchButtons()
    {
        // Same pattern as the attribute group: only the current type's button is disabled.
        _fullMatchButton.isEnabled = (_currentFilter.skillMatchingType != EasyCompositionFilter.SkillMatchingType.FullMatch);
        _activeMatchButton.isEnabled = (_currentFilter.skillMatchingType !=EasyCompositionFilter.SkillMatchingType.ActiveMatch);
        _normalMatchButton.isEnabled = (_currentFilter.skillMatchingType != EasyCompositionFilter.SkillMatchingType.NormalMatch);
        this.ResetSkillNameFilter();
    }

    // ポジション「なし」
    public void OnTapPositionNone()
    {
        _currentFilter.skillPlayerMatchingType = SkillPlayerType.None;
        // Position changes reset the skill name too, through UpdatePositionButtons.
        this.UpdatePositionButtons();
    }

    // ポジション「ピッチャーのみ」
    public void OnTapPositionPitcher()
    {
        _currentFilter.skillPlayerMatchingType = SkillPlayerType.Pitcher;
        this.UpdatePositionButtons();
    }

    // ポジション「バッターのみ」
    public void OnTapPositionBatter()
    {
        _currentFilter.skillPlayerMatchingType = SkillPlayerType.Batter;
        this.UpdatePositionButtons();
    }

    // ポジション「守備のみ」
    public void OnTapPositionFielding()
    {
        _currentFilter.skillPlayerMatchingType = SkillPlayerType.Fielding;
        this.UpdatePositionButtons();
    }

    // ポジション「休憩」
    public void OnTapPositionBench()
    {
        _currentFilter.skillPlayerMatchingType = SkillPlayerType.Bench;
        this.UpdatePositionButtons();
    }

    /// <summary>
    /// ポジションボタンを制御する.
    /// </summary>
    public void UpdatePositionButtons()
    {
        _skillPlayerNoneButton.isEnabled = (_currentFilter.skillPlayerMatchingType != SkillPlayerType.None);
        _skillPlayerPitcherButton.isEnabled = (_currentFilter.skillPlayerMatchingType != SkillPlayerType.Pitcher);
        _skillPlayerBatterButton.isEnabled = (_currentFilter.skillPlayerMatchingType != SkillPlayerType.Batter);
        _skillPlayerFieldingButton.isEnabled = (_currentFilter.skillPlayerMatchingType != SkillPlayerType.Fielding);
        _skillPlayerBenchButton.isEnabled = (_currentFilter.skillPlayerMatchingType != SkillPlayerType.Bench);
        // All three Update methods reset the name, which is why Setup saves its incoming name
        // before calling them.
        this.ResetSkillNameFilter();
    }
}
