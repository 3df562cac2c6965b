/*
 * Base for duel scenes with one avatar in one container, like the pair version but with no ready
 * count and no opponent. Play starts the subclass's CoAvatarAnimation whenever an avatar is
 * attached, and FormatAnimation stops it by the same string name. Slot indexes are ignored when
 * attaching an avatar or fetching the container. HasOpponent is always false, and leaving or
 * checking an opponent does nothing here.
 */
using UnityEngine;

public abstract class DuelSingleAnimation : DuelBaseAnimation
{
    [SerializeField] protected GameObject _avatarContainer1 = null;
    [SerializeField] protected BaseAvatarAnimation.Direction _avatar1Direction;
    protected DuelAvatar _avatar1 = null;
    protected Vector3 _avatar1NameScale;

    public override void Awake()
    {
        base.Awake();
        // Same name-tag scale as the pair base: 0.7 divided by the root's and the container's x
        // scales, so root 2 with container 1 gives 0.35.
        _avatar1NameScale = Vector3.one * 0.7f / (_root.localScale.x * _avatarContainer1.transform.localScale.x);
    }

    /// <summary>
    /// avatar1 must not be null, since it is used at once.
    /// </summary>
    public virtual void Setup(DuelAvatar avatar1)
    {
        _avatar1 = avatar1;
        _avatar1.transform.parent = _avatarContainer1.transform;
        _avatar1.transform.localPosition = Vector3.zero;
        _avatar1.transform.localScale = Vector3.one;
        _avatar1.direction = _avatar1Direction;
        _avatar1.playerName.transform.localScale = _avatar1NameScale;
        _avatar1.Play("Stand");
    }

    public override void Play()
    {
        if (_avatar1 != null)
            StartCoroutine("CoAvatarAnimation");
    }

    public override void ResetThenPlay()
    {
        if(_avatar1 != null)
        {
            _avatar1.direction = _avatar1Direction;
            Play();
        }
    }

    protected override void FormatAnimation()
    {
        // Stops only a coroutine started with the same string, as Play starts it.
        StopCoroutine("CoAvatarAnimation");

        if (_avatar1 != null)
            _avatar1.FormatAnimation();
    }

    public override void ClearAvatar(DuelAvatar avatar)
    {
        Stop();
        _avatar1 = null;
    }

    public override void UpdateAvatar(DuelAvatar avatar, int avatarIndex)
    {
        // The index is not checked; any value fills the one slot and restarts Play.
        _avatar1 = avatar;
        _avatar1.transform.parent = _avatarContainer1.transform;
        _avatar1.direction = _avatar1Direction;
        _avatar1.transform.localPosition = Vector3.zero;
        _avatar1.transform.localScale = Vector3.one;
        _avatar1.playerName.transform.localScale = _avatar1NameScale;
        Play();
    }

    public override Transform GetAvatarContainer(int avatarIndex)
    {
        return _avatarContainer1.transform;
    }

    public override void AvatarLeave(int avatarIndex, bool isImmediate)
    {
        
    }

    public override bool HasAvatar(int avatarIndex)
    {
        // Only index 1 can hold an avatar here.
        return avatarIndex == 1 && _avatar1 != null;
    }

    public override bool HasOpponent(int avatarIndex)
    {
        return false;
    }

    public override void CheckOpponentBack(int avatarIndex)
    {
        
    }
}
