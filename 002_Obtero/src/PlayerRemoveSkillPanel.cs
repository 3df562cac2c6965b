/*
 * A list item that shows one skill slot of a player. The slot is either an empty placeholder or
 * the skill's name, optional level, personality icon and experience fill. When Setup gets skill
 * data, it registers tap and long-tap handlers with the base list item. A tap passes the bound
 * skill data to the selection callback. A long tap opens a skill detail dialog built from the
 * player currently selected in the player skill service state. SetIndex sets the numbered label
 * separately, and the owning panel turns the select effect on and off.
 */
using UnityEngine;

using Beltelio;
using Beltelio.Util;

using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Models.State;
using static Obtero.Const;


public class PlayerRemoveSkillPanel : ListItemBase
{
	/// <summary>
	/// Callback type a parent supplies; it receives the skill data bound to the tapped panel.
	/// </summary>
	public delegate void OnSkillSelected(PlayerSkillData playerSkillData);

    [SerializeField]
    private UISprite _indexSprite;

    [SerializeField]
    private GameObject _skillEmptyRoot;

    [SerializeField]
    private GameObject _skillRoot;

    [SerializeField]
    private UISprite _personalityIcon;

    [SerializeField]
    private ShirinkWidthLabel _skillName;

    [SerializeField]
    private NumberImage _skillLevel;

    [SerializeField]
    private UISprite _experienceBar;

    [SerializeField]
    private SelectEffect _selectEffect;

    private ListItemParam _param;

    /// <summary>
    /// Setup overwrites this only when it is given a non-null callback, so a callback set earlier
    /// survives a Setup call that passes none.
    /// </summary>
    public OnSkillSelected onSkillSelected;

	#region Properties

    public int index
    {
        get;
        private set;
    }

    public PlayerSkillData playerSkillData
    {
        get;
        private set;
    }

	#endregion

	public void SetIndex(int index)
    {
        this.index = index;
        // The sprite name is the fixed prefix plus the index, so index 3 selects
        // "skill_panel_label_index_3". MakePixelPerfect then resizes the sprite to its native
        // size.
        _indexSprite.spriteName = "skill_panel_label_index_" + index;
        _indexSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Both parameters are optional, and Setup() with none shows the empty root and returns early.
    /// Both handlers still check playerSkillData, which is now null, so taps on a cleared slot do
    /// nothing.
    /// </summary>
    public void Setup(PlayerSkillData skillData = null, OnSkillSelected onSkillSelected = null)
    {
        playerSkillData = skillData;
        _skillEmptyRoot.SetActive(skillData == null);
        _skillRoot.SetActive(skillData != null);

        if (skillData == null) return;

        // Long tap is switched on only when the slot holds a skill.
        isLongTapEnable = true;
        _param = new ListItemParam(
            null,
            OnClickEvent,
            OnLongClickEvent
        );
        base.SetUp(_param);

        if (onSkillSelected != null)
        {
            this.onSkillSelected = onSkillSelected;
        }

        // 特技情報
        SkillData skill = MasterDataManager.GetSkillData(skillData.skillId);
        // If master data has no entry for the skill id, the name and level keep whatever they
        // showed before, while the icon and bar still update.
        if (skill != null)
        {
            _skillName.text = skill.name;
            // 特技レベルを表示するか
            _skillLevel.gameObject.SetActive(skill.level.HasValue);
            // The level widget is hidden for skills without a level; 0 is written so the number is
            // defined either way.
            _skillLevel.number = skill.level.HasValue ? skill.level.Value : 0;
        }

        // The personality icon is optional in the prefab and is skipped when it is not assigned.
        if (_personalityIcon != null)
        {
            _personalityIcon.spriteName = "personality_" + skillData.personalityId;
            _personalityIcon.MakePixelPerfect();
        }
        
        // Fill is current over maximum experience, so 30 of 120 gives 0.25. The float casts avoid
        // integer division, which would give 0 for any value below the maximum.
        _experienceBar.fillAmount = (float)skillData.experiencePoint / (float)skillData.maxExperiencePoint;
    }

    private void OnClickEvent(object obj)
    {
        if (onSkillSelected != null && playerSkillData != null)
        {
            onSkillSelected(playerSkillData);
        }
    }

    private void OnLongClickEvent(object obj)
    {
        // The player comes from the shared player skill state, not from this panel, so the long
        // tap depends on the owning screen having selected a player.
        var playerSkillState = PlayerSkillServiceGenerated.New().GetState();

        PlayerLargeData player = playerSkillState.selectedPlayer;
        if (player == null) return;

        var pskillId = playerSkillData != null ? playerSkillData.skillId : 0;
        // An empty slot yields id 0, so empty slots and non-positive ids open no dialog.
        if (pskillId <= 0) return;

        // ダイアログ（モーダル）
        Singleton<SceneManager>.Instance.AddScene<SkillDetailDialogWindow>(
            sceneParam: new SkillDetailDialogWindow.Param(
                positionType: player.fieldingPositionType,
                ability: player.GetLeagueSyncAbility(),
                skillId: pskillId,
                isShowParameter: false,
                currentStamina: player.stamina,
                onClose: () => { },
                showExecuteButton: false,
                onExecute: null,
                phase: 0,
                playingInfo: null,
                gamePlayerData: null,
                weatherAttribute: WeatherAttribute.None,
                isShowStaminaIcon: true
            )
        );
    }

    /// <summary>
    /// 選択エフェクト（金枠 / 赤枠）
    /// </summary>
    public void StartSelectEffect()
    {
        // StopSelectEffect undoes these two steps in the same order.
        _selectEffect.gameObject.SetActive(true);
        _selectEffect.Select(true);
    }

    /// <summary>
    /// 選択エフェクト消去（金枠 / 赤枠）
    /// </summary>
    public void StopSelectEffect()
    {
        _selectEffect.gameObject.SetActive(false);
        _selectEffect.Select(false);
    }
}
