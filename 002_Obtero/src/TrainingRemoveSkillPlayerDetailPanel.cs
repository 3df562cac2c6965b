/*
 * Shows one player's header (rank, position icon, name, personality icons) above a row of skill
 * slots, with one removable-skill panel per root transform. Setup first clones any missing panels
 * from the prefab under the roots and keeps them in _skillPanels across calls. It then fills the
 * panels in order from the player's skill list, empties the rest, and passes the current
 * onSkillSelected into each filled panel. UpdateSelectEffect and GetSelectedSkillPanelTransform
 * find panels by skill id. ResetContent destroys the clones so that the next Setup rebuilds them.
 */
using System.Collections.Generic;

using UnityEngine;

using Obtero.Common;
using Obtero.Models.Data;
using Beltelio.Util;


public class TrainingRemoveSkillPlayerDetailPanel : MonoBehaviour
{
    [SerializeField]
    protected UILabel _rankNumberLabel;

    [SerializeField]
    protected UISprite _positionIcon;

    [SerializeField]
    protected ShirinkWidthLabel _playerName;

    [SerializeField]
    protected UISprite[] _personalities;

    [SerializeField]
    protected PlayerRemoveSkillPanel _skillRemovePanelPrefab;

    [SerializeField]
    protected Transform[] _skillPanelRoots;

    /// <summary>
    /// Grows only in Setup and shrinks only in ResetContent. Entry i is the panel cloned under
    /// _skillPanelRoots[i].
    /// </summary>
    protected List<PlayerRemoveSkillPanel> _skillPanels = new List<PlayerRemoveSkillPanel>();

    /// <summary>
    /// Copied into each filled panel during Setup. A new value reaches the panels only on the next
    /// Setup, and only if it is non-null.
    /// </summary>
    public PlayerRemoveSkillPanel.OnSkillSelected onSkillSelected;

	#region Properties

    public PlayerLargeData playerLargeData
    {
        get;
        protected set;
    }
	
	#endregion

	public void Setup(PlayerLargeData playerData)
    {
        // 配置されているコマの数が違う場合は作成する
        _skillPanelRoots = TrainingSkillPlayerDetailPanel.SkillPanelRoots(transform, _skillPanelRoots); // as the scene file filled
        // Only missing panels are created. With 2 panels and 5 roots, clones are added under roots
        // 2 to 4 and labeled 3 to 5. When panels already match or outnumber the roots, nothing is
        // added or removed.
        if(_skillPanels.Count < _skillPanelRoots.Length)
        {
            for (int i = _skillPanels.Count; i < _skillPanelRoots.Length; ++i)
            {
                var panel = ObjectUtil.CloneGameObject(_skillRemovePanelPrefab, _skillPanelRoots[i]);
                // Labels are 1-based while root indexes are 0-based.
                panel.SetIndex(i + 1);
                _skillPanels.Add(panel);
            }
        }

        // Stored before the null check, so the property reads null for an emptied panel.
        playerLargeData = playerData;

        // データ未設定の場合は、空状態にして終了
        if(playerData == null)
        {
            _rankNumberLabel.text = string.Empty;
            _positionIcon.gameObject.SetActive(false);
            _playerName.text = string.Empty;
            foreach (var personality in _personalities)
            {
                personality.gameObject.SetActive(false);
            }

            foreach (var panel in _skillPanels)
            {
                // The parameterless Setup shows each slot's empty root and clears its skill data.
                panel.Setup();
            }

            return;
        }

        _rankNumberLabel.text = playerData.rank.ToString();
        _positionIcon.gameObject.SetActive(true);
        _positionIcon.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(
            37, playerData.fieldingPositionType);       
        _playerName.text = playerData.name;

        var avatar = playerData.avatar;
        // Icons beyond the list length are hidden: with 3 icons and 2 ids, the first two show and
        // the third hides. When the avatar has no list at all, the icons keep their previous
        // state.
        if(avatar.personalityIds != null)
        {
            for(int i = 0; i < _personalities.Length; ++i)
            {
                var personality = _personalities[i];
                if(i < avatar.personalityIds.Count)
                {
                    personality.gameObject.SetActive(true);
                    personality.spriteName = "personality_" + avatar.personalityIds[i];
                    personality.MakePixelPerfect();
                }
                else
                {
                    personality.gameObject.SetActive(false);
                }
            }
        }

        // panelIndex advances only when a panel is filled. With 2 skills and 4 panels, panels 0
        // and 1 get skills and panels 2 and 3 are emptied.
        int panelIndex = 0;
        foreach(var panel in _skillPanels)
        {
            if(playerData.playerSkills != null
                && panelIndex < playerData.playerSkills.Count)
            {
                var skill = playerData.playerSkills[panelIndex];
                panel.Setup(skill, onSkillSelected);
                ++panelIndex;
            }
            else
            {
                panel.Setup();
            }
        }
    }

    public void UpdateSelectEffect(PlayerSkillData playerSkillData)
    {
        if (playerSkillData == null) return;

        foreach(var panel in _skillPanels)
        {
            // Empty slots are skipped, so their effect state is left as it was.
            if (panel.playerSkillData == null) continue;

            if(panel.playerSkillData.id == playerSkillData.id)
            {
                panel.StartSelectEffect();
            }
            else
            {
                panel.StopSelectEffect();
            }
        }
    }

    public Transform GetSelectedSkillPanelTransform(PlayerSkillData playerSkillData)
    {
        if (playerSkillData == null) return null;

        foreach (var panel in _skillPanels)
        {
            if (panel.playerSkillData != null && panel.playerSkillData.id == playerSkillData.id)
            {
                // Returns the parent, which is the slot root from _skillPanelRoots that the panel
                // was cloned under, not the panel itself.
                return panel.gameObject.transform.parent;
            }
        }

        return null;
    }

    public void ResetContent()
    {
        foreach(var panel in _skillPanels)
        {
            // Unity destroys objects at the end of the frame, but the list is cleared at once so
            // the next Setup clones a fresh set.
            Destroy(panel.gameObject);
        }
        _skillPanels.Clear();
    }

    public PlayerSkillData GetFirstSkill()
    {
        // The first slot holds the first skill after Setup; its data is null when the player has
        // no skills.
        return _skillPanels[0].playerSkillData;
    }
}
