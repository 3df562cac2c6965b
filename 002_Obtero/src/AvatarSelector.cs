/*
 * Builds a row of avatar icons and tracks which one is selected. SetUp creates one
 * AvatarSelectorItem per avatar and passes it its list index and OnSelectAvatar. A tap on an item
 * comes back here as that index, which moves the highlight and reports the avatar to the caller's
 * delegate. Format destroys the created items so the row can be rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;
using Obtero.Models.Data;

public class AvatarSelector : BaseScript {
    public delegate void OnSelect(AvatarData avatar);

    private OnSelect _onSelect;

    [SerializeField] private UITable _avatarContainer;
    [SerializeField] private AvatarSelectorItem _avatarSelectorPrefab;
    
    private int _currentIndex;
    private List<AvatarData> _avatars;
    List<AvatarSelectorItem> _selectors;

    public void SetUp(List<AvatarData> avatars, OnSelect onSelect, AvatarData defaultAvatar = null) {
        _onSelect = onSelect;
        _avatars = avatars;
        // -1 means nothing is selected; it stays -1 when defaultAvatar is null or no avatar shares
        // its id.
        _currentIndex = -1;

        _selectors = new List<AvatarSelectorItem>();

        for (int i = 0; i < _avatars.Count; ++i) {
            var go = NGUITools.AddChild(_avatarContainer.gameObject, _avatarSelectorPrefab.gameObject);
            go.name += i.ToString();
            var avatar = _avatars[i];
            var isSel = false;
            // Matching is by id; if several avatars share the default's id, each is marked
            // selected and _currentIndex ends on the last one.
            if (defaultAvatar != null && avatar.id == defaultAvatar.id) {
                _currentIndex = i;
                isSel = true;
            }
            var selector = go.GetComponent<AvatarSelectorItem>();
            selector.SetUp(i, avatar,OnSelectAvatar,isSel);       
            _selectors.Add(selector);
        }

        _avatarContainer.Reposition();
    }

    private void OnSelectAvatar(int index) {
        _selectors[index].Select(true);
        // Skipped when the same item is tapped again or when nothing was selected before (-1).
        if(index != _currentIndex && _currentIndex >= 0) {
            _selectors[_currentIndex].Select(false);//以前のものは選択解除
        }
        _currentIndex = index;
        if(_onSelect != null){
            _onSelect(_avatars[index]);
        }
    }

    public override void Format() {
        _currentIndex = -1;
        foreach(var c in _avatarContainer.children) {
            GameObject.Destroy(c.gameObject);
        }
        _avatarContainer.children.Clear();
    }
}
