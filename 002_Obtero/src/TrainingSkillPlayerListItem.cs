/*
 * Draws one row of a player list. The row shows the player's name, position icon, avatar, how many
 * skill slots are filled, whether the player is the user's main player, and an overlay when the
 * row is disabled. A parameterless Param makes an empty row that hides its content. A full Param
 * carries the player and the row's flags, and SetUp redraws the row from it. StartSelect and
 * StopSelect keep both _isSelected and param.isSelected in step, so a later redraw or Init shows
 * the same selection.
 */
using UnityEngine;
using System;
using Obtero.Models.Data;
using static Obtero.Const;

[RequireComponent(typeof(BoxCollider), typeof(UIDragScrollView))]
public class TrainingSkillPlayerListItem : ListItemBase
{
    /// <summary>
    /// Row data. The player is also passed to the base as its value, which EqualData later compares
    /// by id.
    /// </summary>
    public class Param : ListItemParam
    {
        public bool isEnableContent;
        public PlayerLargeData player;
        public bool enabled;
        public bool isSelected;

        /// <summary>
        /// Placeholder row: no player and no callback. isEnableContent stays false, so
        /// UpDateListItem only hides _root.
        /// </summary>
        public Param() : base(null, null, null)
        {
            this.isEnableContent = false;
        }

        /// <summary>
        /// The callback reaches the base only when enabled is true, so a disabled row is built with
        /// a null callback in its place.
        /// </summary>
        public Param(PlayerLargeData player, bool enabled, bool isSelected, Action<object> callback) :
            base(player, enabled ? callback : null, null)
        {
            this.isEnableContent = true;
            this.player = player;
            this.enabled = enabled;
            this.isSelected = isSelected;
        }
    }
    
    [SerializeField]
    private GameObject _root;

    [SerializeField]
    private ShirinkWidthLabel _playerName;

    [SerializeField]
    private UISprite _positionIcon;

    [SerializeField]
    private UISprite _positionIconNone;

    [SerializeField]
    private ItemIcon _playerIcon;

    [SerializeField]
    private SkillIcon[] _skillIcons;

    [Serializable]
    private class SkillIcon
    {
        [SerializeField]
        private UISprite _onSprite;

        [SerializeField]
        private UISprite _offSprite;

        public void Setup(bool isOn)
        {
            _onSprite.gameObject.SetActive(isOn);
            _offSprite.gameObject.SetActive(!isOn);
        }
    }

    [SerializeField]
    private UISprite _useRoot;

    [SerializeField]
    private GameObject _disabledRoot;

    [SerializeField]
    private SelectEffect _selectEffect;
    
    /// <summary>
    /// Copy of the selection state, written only by StartSelect and StopSelect, so Init can restore
    /// the effect without reading the param.
    /// </summary>
    private bool _isSelected;

    public override void Init()
    {
        base.Init();

        // If the row was selected before this Init, the select effect is switched on again.
        if (_isSelected)
        StartSelect();
    }

    /// <summary>
    /// True only when both the given data and the row's stored value exist and their ids match. A
    /// null on either side gives false.
    /// </summary>
    public bool EqualData(PlayerLargeData data)
    {
        if (data != null &&
            listItemParam != null &&
            listItemParam.val != null)
        {
            PlayerLargeData equalData = listItemParam.val as PlayerLargeData;
            return equalData.id == data.id;
        }
        return false;
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        UpDateListItem();
    }

    void UpDateListItem()
    {
        // The cast expects the row to have been set up with this class's Param. Any other
        // ListItemParam subtype would throw here.
        Param param = (Param)this.listItemParam;
        if (param == null || !param.isEnableContent)
        {
            _root.SetActive(false);
            return;
        }

        _root.SetActive(true);

        // Selection is applied first and also written back into param.isSelected through
        // StartSelect or StopSelect.
        if (param.isSelected)
        StartSelect();
        else
        StopSelect();

        // The avatar is set only when the row carries a player.
        PlayerLargeData player = param.player;
        if (player != null)
        {
            _playerIcon.SetAvatarData(player.avatarId);
            _playerName.text = player.name;
            _positionIcon.gameObject.SetActive(true);
            _positionIcon.spriteName =
                SpriteNameUtil.GetPositionTypeIconSpriteName(
                    25, 
                    player.fieldingPositionType);
            _positionIconNone.gameObject.SetActive(false);

            // Icon i lights when the player has more than i skills. For example, 2 skills and 3
            // icons give on, on, off. A null skill list leaves every icon off.
            for (int i = 0; i < _skillIcons.Length; i++)
            {
                if (player.playerSkills != null &&
                    i < player.playerSkills.Count)
                {
                    _skillIcons[i].Setup(true);
                }
                else
                {
                    _skillIcons[i].Setup(false);
                }
            }

            // The use marker shows only when this row's player has the same id as the user's main
            // player.
            _useRoot.gameObject.SetActive(
                MyUserData.Instance.mainPlayer.id == player.id
            );
        }
        else
        {
            // Empty player slot: a localized placeholder name, the "none" position sprite instead
            // of the position icon, all skill icons off and no use marker.
            _playerName.text = Localization.instance.Get("player_name_unknown");
            _positionIcon.gameObject.SetActive(false);
            _positionIconNone.gameObject.SetActive(true);

            for (int i = 0; i < _skillIcons.Length; i++)
            {
                _skillIcons[i].Setup(false);
            }

            _useRoot.gameObject.SetActive(false);
        }

        // The disabled overlay follows param.enabled for both player rows and empty rows.
        _disabledRoot.SetActive(!param.enabled);
    }

    /// <summary>
    /// 選択状態になる（エフェクト表示など）
    /// </summary>
    public void StartSelect()
    {
        // Without a param nothing changes, so the effect, _isSelected and param stay as they were.
        // StopSelect below follows the same rule.
        Param param = (Param)this.listItemParam;
        if (param != null)
        {
            _selectEffect.gameObject.SetActive(true);
            _selectEffect.Select(true);
            _isSelected = true;
            param.isSelected = true;
        }
    }

    /// <summary>
    /// 選択状態を解除する
    /// </summary>
    public void StopSelect()
    {
        Param param = (Param)this.listItemParam;
        if (param != null)
        {
            _selectEffect.gameObject.SetActive(false);
            _selectEffect.Select(false);
            _isSelected = false;
            param.isSelected = false;
        }
    }
}
