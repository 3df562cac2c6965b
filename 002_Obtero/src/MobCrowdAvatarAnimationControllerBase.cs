/*
 * Base for controllers that drive one crowd avatar's Animation component. A subclass hands an
 * avatar to CreateAvatar, which stores it and its current depth. AnimationPlay then restores that
 * depth before playing a named clip. CoWaitAnimation polls each frame until playback stops and
 * then calls an optional callback.
 */
using UnityEngine;
using System.Collections;

public abstract class MobCrowdAvatarAnimationControllerBase : MonoBehaviour {

    //-----------------------------------
    // public method
    //-----------------------------------
    public abstract void StartAnimationPlay();

    //-----------------------------------
    // protected method
    //-----------------------------------
    protected bool isCreatedAvatar
    {
        // False until an avatar has been stored and reports itself as created.
        get { return _mobAvatar != null && _mobAvatar.isCreated; }
    }

    public virtual void CreateAvatar(MobCrowdAvatarAnimation mobAvatar)
    {
        // A null argument keeps any avatar and depth stored earlier.
        if (mobAvatar != null)
        {
            _mobAvatar	= mobAvatar;
            _depth		= _mobAvatar.depth;
        }
    }

    protected void AnimationPlay(string animationName)
    {
        // Reapplies the depth captured in CreateAvatar, undoing any change made since. An avatar
        // must be stored before this runs.
        _mobAvatar.depth = _depth;
        _mobAvatar.avatar.GetComponent<Animation>().Play(animationName);
    }

    protected IEnumerator CoWaitAnimation(WaitCompleteDelegate onComplete)
    {
        // If nothing is playing when this starts, the loop is skipped and the callback runs with
        // no frame wait.
        Animation mobAvatarAnimation = _mobAvatar.avatar.GetComponent<Animation>();

        // アニメーション終了待ちをする
        while (mobAvatarAnimation.isPlaying)
        {
            yield return 0;
        }

        // コールバックを呼ぶ
        if (onComplete != null)
            onComplete();
    }

    public delegate void WaitCompleteDelegate();

    //-----------------------------------
    // protected memebr
    //-----------------------------------
    protected MobCrowdAvatarAnimation _mobAvatar	= null;

    protected int _depth;
}
