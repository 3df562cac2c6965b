/*
 * Base for duel scenes that pair two avatars; each avatar is parented into its own container with
 * a configured facing and name-tag scale. readyCount tracks how many avatars are attached. Play
 * runs the subclass's looping CoAvatarAnimation only when the count is 2; otherwise each present
 * avatar plays its bat animation alone. Avatars are cleared, replaced, sent away or checked
 * against their opponent by slot index 1 or 2. Clearing stops the running scene, and attaching
 * restarts it through Play.
 */
using Holoville.HOTween.Core;
using UnityEngine;

public abstract class DuelPairAnimation : DuelBaseAnimation
{
    [SerializeField] protected GameObject _avatarContainer1 = null;
    [SerializeField] protected BaseAvatarAnimation.Direction _avatar1Direction;
    [SerializeField] protected GameObject _avatarContainer2 = null;
    [SerializeField] protected BaseAvatarAnimation.Direction _avatar2Direction;
    
    protected DuelAvatar _avatar1 = null;
    protected DuelAvatar _avatar2 = null;
    Vector3 _avatar1NameScale;
    Vector3 _avatar2NameScale;

    /// <summary>
    /// Number of attached avatars as counted by Setup, UpdateAvatar and ClearAvatar; each call
    /// moves it up or down rather than recounting the slots.
    /// </summary>
    public int readyCount { get; set; }

    public override void Awake()
    {
        base.Awake();
        // Divides 0.7 by the product of the root's and the container's x scales, so an avatar at
        // unit local scale keeps its name at 0.7 across these levels. Root 2 with container 0.5
        // gives 0.7, and root 2 with container 1 gives 0.35. Only x is read, so both are treated
        // as uniformly scaled.
        _avatar1NameScale = Vector3.one * 0.7f / (_root.localScale.x * _avatarContainer1.transform.localScale.x);
        _avatar2NameScale = Vector3.one * 0.7f / (_root.localScale.x * _avatarContainer2.transform.localScale.x);
        
    }

    public override void Init()
    {
        base.Init();
        readyCount = 0;
    }

    public virtual void Setup(DuelAvatar avatar1, DuelAvatar avatar2)
    {
        // avatar1 must not be null, since it is used straight away; a null avatar2 leaves the
        // count at 1 and the second container empty.
        this.readyCount = 1;
        _avatar1 = avatar1;
        _avatar1.transform.parent = _avatarContainer1.transform;
        _avatar1.transform.localPosition = Vector3.zero;
        _avatar1.transform.localScale = Vector3.one;
        _avatar1.direction = _avatar1Direction;

        _avatar1.playerName.transform.localScale = _avatar1NameScale;
        _avatar1.Play("Stand");

        _avatar2 = avatar2;

        if (avatar2 != null)
        {
            this.readyCount = 2;
            _avatar2.transform.parent = _avatarContainer2.transform;
            _avatar2.transform.localPosition = Vector3.zero;
            _avatar2.transform.localScale = Vector3.one;
            _avatar2.direction = _avatar2Direction;

            _avatar2.playerName.transform.localScale = _avatar2NameScale;
            _avatar2.Play("Stand");
        }
    }

    protected override void FormatAnimation()
    {
        // The string form stops only coroutines started with the same string, which is how Play
        // starts this one.
        StopCoroutine("CoAvatarAnimation");

        if (_avatar1 != null)
            _avatar1.FormatAnimation();

        if (_avatar2 != null)
            _avatar2.FormatAnimation();
    }

    public override void Play()
    {
        Stop();

        // With one avatar the pair scene cannot run, so each present avatar plays its bat
        // animation alone.
        if(readyCount == 2)
            StartCoroutine("CoAvatarAnimation");
        else
        {
            if (_avatar1 != null)
                _avatar1.PlayBat();
            if (_avatar2 != null)
                _avatar2.PlayBat();
        }

    }

    public override void ResetThenPlay()
    {
        // Restores the configured facings, because the scene coroutines change facings while they
        // run.
        if(_avatar1 != null)
            _avatar1.direction = _avatar1Direction;

        if (_avatar2 != null)
            _avatar2.direction = _avatar2Direction;

        Play();
    }

    public override void ClearAvatar(DuelAvatar avatar)
    {
        Stop();
        // An avatar that matches neither slot leaves the slots and the count unchanged, but the
        // scene is still stopped.
        if (avatar == _avatar1)
        {
            _avatar1 = null;
            readyCount--;
        }

        else if (avatar == _avatar2)
        {
            _avatar2 = null;
            readyCount--;
        }
    }

    public override bool HasAvatar(int avatarIndex)
    {
        return GetAvatar(avatarIndex) != null;
    }

    public override bool HasOpponent(int avatarIndex)
    {
        return GetOpponentAvatar(avatarIndex) != null;
    }

    DuelAvatar GetOpponentAvatar(int avatarIndex)
    {
        // Slot 1's opponent is slot 2 and the reverse; any other index has no opponent.
        if (avatarIndex == 1)
            return _avatar2;
        else if (avatarIndex == 2)
            return _avatar1;
        return null;
    }

    public override void CheckOpponentBack(int avatarIndex)
    {
        var opponent = GetOpponentAvatar(avatarIndex);

        if (opponent == null)
            return;

        // Reads the opponent's first recorded position. If that animation no longer holds the
        // opponent at its index, the opponent is released from this pair and sent off with
        // GoAndPlayAnimation(0, null, false).
        var animation = opponent.avatarPosition.animations[0];
        if (!animation.HasAvatar(opponent.avatarPosition.avatarIndexs[0]))
        {
            ClearAvatar(opponent);
            opponent.GoAndPlayAnimation(0, null, false);
        }
    }

    public override void UpdateAvatar(DuelAvatar avatar, int avatarIndex)
    {
        // An index other than 1 or 2 attaches nothing but still calls Play.
        if (avatarIndex == 1)
        {
            _avatar1 = avatar;
            _avatar1.transform.parent = _avatarContainer1.transform;
            _avatar1.direction = _avatar1Direction;
            _avatar1.transform.localPosition = Vector3.zero;
            _avatar1.transform.localScale = Vector3.one;
            _avatar1.playerName.transform.localScale = _avatar1NameScale;
            readyCount++;
        }
        else if (avatarIndex == 2)
        {
            _avatar2 = avatar;
            _avatar2.transform.parent = _avatarContainer2.transform;
            _avatar2.direction = _avatar2Direction;
            _avatar2.transform.localPosition = Vector3.zero;
            _avatar2.transform.localScale = Vector3.one;
            _avatar2.playerName.transform.localScale = _avatar2NameScale;
            readyCount++;
        }
        Play();
    }

    public override Transform GetAvatarContainer(int avatarIndex)
    {
        if (avatarIndex == 1)
            return _avatarContainer1.transform;

        return _avatarContainer2.transform;
    }

    DuelAvatar GetAvatar(int avatarIndex)
    {
        // Any index other than 1 maps to slot 2, unlike GetOpponentAvatar.
        if (avatarIndex == 1)
            return _avatar1;
        return _avatar2;
    }

    public override void AvatarLeave(int avatarIndex, bool isImmediate)
    {
        var avatar = GetAvatar(avatarIndex);
        if (avatar != null)
        {
            // Clears first, so the count drops and the scene stops before the avatar is sent away.
            ClearAvatar(avatar);
            avatar.GoAndPlayAnimation(1, null, isImmediate);
        }
    }
}
