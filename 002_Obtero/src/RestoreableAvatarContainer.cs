/*
 * Borrows a player avatar into a given container and later puts it back. Setting playerAvatar
 * records the avatar's parent, local position, scale, rotation and render-queue target widget. It
 * then moves the avatar under _avatarContainer with zero offset, unit scale and zero rotation, and
 * points its render queue at _avatarRenderQueue. PlayerAvatarRestore writes the recorded values
 * back, releases the bone animation and clears the reference. Each assignment overwrites the
 * recorded values, so call restore before assigning a different avatar.
 */
using System;
using UnityEngine;

[Serializable]
public class RestoreableAvatarContainer
{
	[SerializeField]
	protected Transform _avatarContainer;

    [SerializeField]
    protected UIWidget _avatarRenderQueue;

    protected PlayerAvatarAnimation _playerAvatar;

    protected Transform _avatarOriginalParent;

    protected Vector3 _avatarOriginalLocalPosition;

    protected Vector3 _avatarOriginalLocalScale;

    protected Vector3 _avatarOriginalLocalEulerAngles;

    protected UIWidget _avatarOriginalTargetWidget;

    public PlayerAvatarAnimation playerAvatar
    {
        get
        {
            return _playerAvatar;
        }
        set
        {
            _playerAvatar = value;
            // Assigning null only drops the reference and does not move the current avatar back;
            // PlayerAvatarRestore does that.
            if (value != null)
            {
                _avatarOriginalParent = _playerAvatar.transform.parent;
                _avatarOriginalLocalPosition = _playerAvatar.transform.localPosition;
                _avatarOriginalLocalScale = _playerAvatar.transform.localScale;
                _avatarOriginalLocalEulerAngles = _playerAvatar.transform.localEulerAngles;
                _avatarOriginalTargetWidget = _playerAvatar.renderQueueAdjuster.targetWidget;
                _playerAvatar.transform.parent = _avatarContainer;
                _playerAvatar.transform.localPosition = Vector3.zero;
                _playerAvatar.transform.localScale = new Vector3(1f, 1f, 1f);
                _playerAvatar.transform.localEulerAngles = Vector3.zero;
                _playerAvatar.renderQueueAdjuster.targetWidget = _avatarRenderQueue;
            }
        }
    }

    public void PlayerAvatarRestore()
    {
        if (_playerAvatar != null)
        {
            _playerAvatar.transform.parent = _avatarOriginalParent;
            _playerAvatar.transform.localPosition = _avatarOriginalLocalPosition;
            _playerAvatar.transform.localScale = _avatarOriginalLocalScale;
            _playerAvatar.transform.localEulerAngles = _avatarOriginalLocalEulerAngles;
            _playerAvatar.renderQueueAdjuster.targetWidget = _avatarOriginalTargetWidget;
            _playerAvatar.ReleaseBoneAnimation();
		}
		// Cleared even when it is already null, so a second restore call does nothing.
		_playerAvatar = null;
	}
}
