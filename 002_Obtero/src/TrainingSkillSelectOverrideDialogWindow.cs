/*
 * Shows a popup where the user picks which of up to three of a player's skills to replace. Param
 * carries the skill list and a callback. Each slot's button sets a 1-based index and highlights
 * only that slot. Select closes with that index, while the close button or TryClose resets it to 0
 * first. OnClose passes the final index to the callback, so 0 means no slot was chosen. When the
 * prefab assigns no panels, Awake creates three panels with their effects.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;

public class TrainingSkillSelectOverrideDialogWindow : WindowSceneRoot
{
#pragma warning disable 649

    #region Editor Settings
    [SerializeField]
    private PlayerSkillPanel[] _playerSkills;

    [SerializeField]
    private SelectEffect[] _selectEffects;
    
    #endregion
#pragma warning restore 649

    private Param _param;
    
    /// <summary>
    /// The chosen slot counted from 1, or 0 for none. It starts at 0.
    /// </summary>
    private int _selectedIndex;

    private bool _isPopUp = true;

    /// <summary>
    /// Receives the slot chosen when the window closes, from 1 to 3, or 0 when it was closed
    /// without a choice.
    /// </summary>
    public delegate void OnCloseBySelect(int index);

    public class Param
    {
        public Param(List<PlayerSkillData> playerSkillDatas, OnCloseBySelect closeButtonFunction = null)
        {
            this.playerSkillDatas = playerSkillDatas;
            this.closeButtonFunction = closeButtonFunction;
        }

        public List<PlayerSkillData> playerSkillDatas { get; private set; }

        public OnCloseBySelect closeButtonFunction { get; private set; }
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab filled: a skill panel and its select effect for each of the three slots
        if (_playerSkills.Length == 0)
        {
            // Each panel is loaded from Resources under this window and given a select effect as
            // its child.
            _playerSkills = new PlayerSkillPanel[3]; _selectEffects = new SelectEffect[3];
            for (int i = 0; i < 3; i++) { _playerSkills[i] = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("PlayerSkillPanel")).GetComponent<PlayerSkillPanel>(); _playerSkills[i].name = "_playerSkill" + (i + 1); _selectEffects[i] = NGUITools.AddChild<SelectEffect>(_playerSkills[i].gameObject); }
        }
        // as the prefab wired: each slot's button, the select button and the close button
        WireTaps(new GameObject[] { _playerSkills[0].button.gameObject, _playerSkills[1].button.gameObject, _playerSkills[2].button.gameObject }, new string[] { "OnSelectItem1", "OnSelectItem2", "OnSelectItem3" });
        WireTaps("OnTapSelect", "OnTapClose");
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        // A param of any other type becomes null, and then the panels are not filled.
        _param = sceneParam as Param;
        
        if (_param != null)
        {
            InitWithParamInternal();
        }
    }
    
    
    private void InitWithParamInternal()
    {
        for (int i = 0; i < _playerSkills.Length; i++)
        {
            // Slots beyond the list get null. For example, two skills leave the third panel empty.
            PlayerSkillData data =
                i < _param.playerSkillDatas.Count ?
                _param.playerSkillDatas[i] :
                null;
            
            // Panels are numbered from 1 to match _selectedIndex and the callback's index.
            _playerSkills[i].SetIndex(i + 1);
            _playerSkills[i].Setup(data);
            _selectEffects[i].gameObject.SetActive(false);
        }
    }

    private void OnSelectItem1()
    {
        OnSelectItem(1);
    }

    private void OnSelectItem2()
    {
        OnSelectItem(2);
    }

    private void OnSelectItem3()
    {
        OnSelectItem(3);
    }
    
    private void OnSelectItem(int index)
    {
        for (int i = 0; i < _playerSkills.Length; i++)
        {
            // Only the tapped slot's effect stays on: index 2 shows _selectEffects[1].
            _selectEffects[i].gameObject.SetActive(i + 1 == index);
        }

        _selectedIndex = index;
    }
    
    private void OnTapSelect()
    {
        Close();
    }
    
    private void OnTapClose()
    {
        // Resetting to 0 makes the callback report that no slot was chosen.
        _selectedIndex = 0;
        Close();
    }

    protected override void OnClose()
    {
        base.OnClose();
        
        // The callback runs after base.OnClose, and only when a Param with a callback was given.
        if (_param != null &&
            _param.closeButtonFunction != null)
        {
            _param.closeButtonFunction(_selectedIndex);
        }
    }

    public override bool TryClose()
    {
        // Back handling goes through OnTapClose, so it also reports 0.
        if (_isPopUp)
        {
            OnTapClose();
            return true;
        }
        return false;
    }
}
