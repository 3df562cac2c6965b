/*
 * Plays one animation, named in the inspector, on the single avatar each time Play is called.
 */
using UnityEngine;

public class DuelPlayerAvatarAnimation : DuelSingleAnimation
{
    [SerializeField] string _avatarAnimationName;

    public override void Play()
    {
        if (_avatar1 != null)
            _avatar1.Play(_avatarAnimationName);
    }
}
