/*
 * One tappable avatar icon. SetUp stores the item's list index and callback, sets its highlight
 * and picks its icon sprite from the avatar id. A tap reports the index back.
 */
using UnityEngine;
using Beltelio.Scene;
using Obtero.Models.Data;

// The item prefab carried a BoxCollider that receives the taps.
[RequireComponent(typeof(BoxCollider))]
public class AvatarSelectorItem : BaseScript {
    public delegate void OnSelect(int index);

    OnSelect _onSelect;

    [SerializeField] private SelectEffect _selectEffect;
    [SerializeField] private UISprite _avatarIcon;

    private int _index;

    public void SetUp(int index, AvatarData avatar, OnSelect onSelect, bool isSelected = false) {
        _index = index;
        _onSelect = onSelect;
        Select(isSelected);
        _avatarIcon.spriteName = SpriteNameUtil.GetAvatarIconSpriteName(avatar.id);
    }

    public void Select(bool isSelect) {
        _selectEffect.Select(isSelect);
    }

    /// <summary>
    /// NGUI sends OnClick on a tap; the item does not highlight itself and leaves that to the
    /// callback's owner.
    /// </summary>
    void OnClick() {
        if (_onSelect != null) {
            _onSelect(_index);
        }
    }

}
