/*
 * Shows one player's rank, position, name, personality icons and skill slots, and works out which
 * slot a chosen skill book would go into. The slot panels are cloned from a prefab under one root
 * each. Both Awake and Setup create any missing panels, so either order works and they are never
 * created twice. SetSkillBookData writes the result into the shared PlayerSkillState in this
 * order: a slot of the same series (Update), the first empty slot (New), a given slot index
 * (Override), and otherwise an override dialog. The panels are then redrawn so that only the
 * chosen slot shows the book.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class TrainingSkillPlayerDetailPanel : MonoBehaviour
{
    /// <summary>
    /// Called when the player cancels the override dialog, so no slot gets the book.
    /// </summary>
    public delegate void OnCantSelectedSkillNote();

    [SerializeField]
    protected UILabel _rankNumberLabel;

    [SerializeField]
    protected UISprite _positionIcon;

    [SerializeField]
    protected ShirinkWidthLabel _playerName;

    [SerializeField]
    protected UISprite[] _personalities;

    [SerializeField]
    protected PlayerSkillPanel _skillPanelPrefab;

    [SerializeField]
    protected Transform[] _skillPanelRoots;

    /// <summary>
    /// Sets both the button and the collider of every created slot panel, so false makes the slots
    /// display only.
    /// </summary>
    [SerializeField]
    protected bool isClickableSkillPanel = true;

    /// <summary>
    /// Slot panels in the same order as _skillPanelRoots. Index i holds the slot numbered i + 1.
    /// </summary>
    protected List<PlayerSkillPanel> _skillPanels = new List<PlayerSkillPanel>();

    public PlayerLargeData playerLargeData { get; protected set; }

    private void Awake()
    {
        _skillPanelRoots = SkillPanelRoots(transform, _skillPanelRoots); // as the scene file filled
        // Panels that already exist are kept. Only roots without a panel get a new clone.
        if (_skillPanels.Count < _skillPanelRoots.Length)
        {
            for (int i = _skillPanels.Count; i < _skillPanelRoots.Length; i++)
            {
                PlayerSkillPanel playerSkillPanel = ObjectUtil.CloneGameObject(_skillPanelPrefab, _skillPanelRoots[i]);
                // Slots are numbered from 1, matching the 1-based override indexes used by
                // SetSkillBookData and the dialog.
                playerSkillPanel.SetIndex(i + 1);
                _skillPanels.Add(playerSkillPanel);
                playerSkillPanel.button.IsEnabled = isClickableSkillPanel;
                playerSkillPanel.boxCollider.enabled = isClickableSkillPanel;
            }
        }
    }

    /// <summary>
    /// The player's three skill slots' roots, which the scene file held; made under the panel where none came.
    /// </summary>
    public static Transform[] SkillPanelRoots(Transform panel, Transform[] roots)
    {
        if (roots.Length > 0) return roots;
        roots = new Transform[3];
        for (int i = 0; i < roots.Length; i++)
        {
            // New roots are named with their 0-based position, for example "_skillPanelRoot2" for
            // the third one.
            roots[i] = new GameObject("_skillPanelRoot" + i).transform;
            roots[i].parent = panel;
        }
        return roots;
    }

    public void Setup(PlayerLargeData playerData)
    {
        _skillPanelRoots = SkillPanelRoots(transform, _skillPanelRoots); // as the scene file filled
        // This repeats Awake's creation, so Setup still finds panels if it runs first. Once panels
        // exist, the count check skips this block.
        if (_skillPanels.Count < _skillPanelRoots.Length)
        {
            for (int i = _skillPanels.Count; i < _skillPanelRoots.Length; i++)
            {
                PlayerSkillPanel playerSkillPanel = ObjectUtil.CloneGameObject(_skillPanelPrefab, _skillPanelRoots[i]);
                playerSkillPanel.SetIndex(i + 1);
                _skillPanels.Add(playerSkillPanel);
                playerSkillPanel.button.IsEnabled = isClickableSkillPanel;
                playerSkillPanel.boxCollider.enabled = isClickableSkillPanel;
            }
        }
        // Stored before the null check. SetSkillBookData's dialog path later reads playerSkills
        // from it, so a non-null player must have been set up before that path runs.
        playerLargeData = playerData;
        // With no player, every field is blanked and every slot panel is given null.
        if (playerData == null)
        {
            _rankNumberLabel.text = string.Empty;
            _positionIcon.gameObject.SetActive(false);
            _playerName.text = string.Empty;
            UISprite[] personalities = _personalities;
            foreach (UISprite uISprite in personalities)
            {
                uISprite.gameObject.SetActive(false);
            }
            foreach (PlayerSkillPanel skillPanel in _skillPanels)
            {
                skillPanel.Setup(null);
            }
            return;
        }
        _rankNumberLabel.text = playerData.rank.ToString();
        _positionIcon.gameObject.SetActive(true);
        _positionIcon.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(37, playerData.fieldingPositionType);
        _playerName.text = playerData.name;
        AvatarData avatar = playerData.avatar;
        // When personalityIds is null, the icons keep whatever they showed before.
        if (avatar.personalityIds != null)
        {
            for (int j = 0; j < _personalities.Length; j++)
            {
                UISprite personalityIcon = _personalities[j];
                // Icons beyond the id count are hidden. For example, with 3 icons and ids [4, 9],
                // "personality_4" and "personality_9" are shown and the third icon is hidden.
                if (j >= avatar.personalityIds.Count)
                {
                    personalityIcon.gameObject.SetActive(false);
                    continue;
                }
                personalityIcon.gameObject.SetActive(true);
                personalityIcon.spriteName = "personality_" + avatar.personalityIds[j];
                personalityIcon.MakePixelPerfect();
            }
        }
        int skillIndex = 0;
        // Skills fill the slots in list order, and any slots left over are cleared. For example, 2
        // skills across 3 slots fill slots 1 and 2 and empty slot 3.
        foreach (PlayerSkillPanel slotPanel in _skillPanels)
        {
            if (playerData.playerSkills != null && skillIndex < playerData.playerSkills.Count)
            {
                PlayerSkillData skillData = playerData.playerSkills[skillIndex];
                slotPanel.Setup(skillData);
                skillIndex++;
            }
            else
            {
                slotPanel.Setup(null);
            }
        }
    }

    public void SetSkillBookData(UserSkillBookData userSkillBookData, int overrideIndex = 0, OnCantSelectedSkillNote onCantSelectedSkillNote = null)
    {
        // A missing book or master leaves both the state and the panels untouched.
        if (userSkillBookData == null || userSkillBookData.master == null)
        {
            return;
        }
        PlayerSkillState state = PlayerSkillServiceGenerated.New().GetState();
        PlayerSkillPanel targetPanel = null;
        // A skill of the same series takes priority over an empty slot. For example, with slots
        // [series 5, empty, series 8], a series 8 book updates slot 3 instead of filling slot 2.
        foreach (PlayerSkillPanel sameSeriesCandidate in _skillPanels)
        {
            if (sameSeriesCandidate.playerSkillData != null && sameSeriesCandidate.playerSkillData.skillBookSeriesId == userSkillBookData.master.skillBookSeriesId)
            {
                state.skillNoteUseStatus = PlayerSkillState.SkillNoteUseStatus.Update;
                targetPanel = sameSeriesCandidate;
                break;
            }
        }
        if (targetPanel == null)
        {
            foreach (PlayerSkillPanel emptyCandidate in _skillPanels)
            {
                if (emptyCandidate.playerSkillData == null)
                {
                    state.skillNoteUseStatus = PlayerSkillState.SkillNoteUseStatus.New;
                    targetPanel = emptyCandidate;
                    break;
                }
            }
            if (targetPanel == null)
            {
                // Reached only when every slot holds a skill of another series. A valid 1-based
                // overrideIndex picks the slot directly without asking.
                if (overrideIndex > 0 && overrideIndex <= _skillPanels.Count)
                {
                    state.skillNoteUseStatus = PlayerSkillState.SkillNoteUseStatus.Override;
                    targetPanel = _skillPanels[overrideIndex - 1];
                    {
                        foreach (PlayerSkillPanel overrideIndexPanel in _skillPanels)
                        {
                            if (overrideIndexPanel == targetPanel)
                            {
                                // Only the target slot shows the book, with true. Every other slot
                                // calls Reflash.
                                overrideIndexPanel.SetSkillBookData(userSkillBookData, true);
                            }
                            else
                            {
                                overrideIndexPanel.Reflash();
                            }
                        }
                        return;
                    }
                }
                // No slot could be chosen, so a dialog is opened. Its callback gets 0 for cancel,
                // or the 1-based slot to replace. The callback captures state and targetPanel, so
                // it works on them after this method has already returned.
                TrainingSkillSelectOverrideDialogWindow.Param scenePara = new TrainingSkillSelectOverrideDialogWindow.Param(playerLargeData.playerSkills, delegate(int index)
                {
                    if (index == 0)
                    {
                        // Cancel clears both the chosen slot and the selected book in the state,
                        // then redraws every slot without the book.
                        state.overrideIndex = 0;
                        state.selectedSkillBook = null;
                        foreach (PlayerSkillPanel cancelledPanel in _skillPanels)
                        {
                            cancelledPanel.Reflash();
                        }
                        if (onCantSelectedSkillNote != null)
                        {
                            onCantSelectedSkillNote();
                        }
                    }
                    else
                    {
                        state.skillNoteUseStatus = PlayerSkillState.SkillNoteUseStatus.Override;
                        state.overrideIndex = index;
                        // The dialog index is 1-based, so 1 selects _skillPanels[0].
                        targetPanel = _skillPanels[index - 1];
                        foreach (PlayerSkillPanel dialogChoicePanel in _skillPanels)
                        {
                            if (dialogChoicePanel == targetPanel)
                            {
                                dialogChoicePanel.SetSkillBookData(userSkillBookData, true);
                            }
                            else
                            {
                                dialogChoicePanel.Reflash();
                            }
                        }
                    }
                });
                Singleton<SceneManager>.Instance.AddScene<TrainingSkillSelectOverrideDialogWindow>(null, scenePara, false);
                return;
            }
        }
        // New and Update do not replace a slot, so the override index is reset to 0. These slots
        // are drawn with false, where override targets use true.
        state.overrideIndex = 0;
        foreach (PlayerSkillPanel newOrUpdatePanel in _skillPanels)
        {
            if (newOrUpdatePanel == targetPanel)
            {
                newOrUpdatePanel.SetSkillBookData(userSkillBookData, false);
            }
            else
            {
                newOrUpdatePanel.Reflash();
            }
        }
    }
}
