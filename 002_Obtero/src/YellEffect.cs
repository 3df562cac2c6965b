/*
 * Links a yell effect to an avatar. SetUp stores the avatar and points this effect's render-queue
 * adjuster at the same renderer and widget that the avatar's adjuster targets.
 */
using UnityEngine;

public class YellEffect : MonoBehaviour
{
    [SerializeField] private RenderQueueAdjuster _adjuster;
    private PlayerAvatarAnimation _avatarAnimation;

    public PlayerAvatarAnimation avatarAnimation
    {
        get { return _avatarAnimation; }
    }

    public void SetUp(PlayerAvatarAnimation avatarAnimation)
    {
        _avatarAnimation = avatarAnimation;
        // If the avatar has no adjuster, the avatar is still stored, but _adjuster's targets keep
        // their previous values.
        if (_avatarAnimation.renderQueueAdjuster != null)
        {
            _adjuster.targetRenderer = _avatarAnimation.renderQueueAdjuster.targetRenderer;
            _adjuster.targetWidget = _avatarAnimation.renderQueueAdjuster.targetWidget;
        }
    }
}
