/*
 * Controls the local player's avatar in team showdown. SetUp binds it to the serialized position,
 * builds a normal-costume animation from the player data, and shows the level effect and idle
 * pose. While random batting is on, a once-per-second poll starts a batter routine coroutine once
 * the scheduled time passes, and the routine schedules the next one. Pause stops the poll and any
 * running routine, while Release and Format cancel the poll.
 */
using System.Collections;
using Obtero.Models.Data;
using UnityEngine;

public class TeamShowdownPlayerAvatar : TeamShowdownAvatar
{
    [SerializeField]
    private TeamShowdownAvatarPosition _playerAvatarPosition;
    private ShowdownPlayerData _playerData;

    /// <summary>
    /// Replaces the base idle pose with CalledShot.
    /// </summary>
    protected override PlayerAvatarAnimation.AnimationName _idleAnimation { get { return PlayerAvatarAnimation.AnimationName.CalledShot; } }

    private IEnumerator _coBatting;
    private float _nextAutoBatting;
    private bool _isPlayingBatting;

    public virtual void SetUp(TeamShowdownController battleController, ShowdownPlayerData playerData)
    {
        Setup(battleController, _playerAvatarPosition);
        UpdatePlayer(playerData);
        PlayLevelEffect(playerData.showdownPlayerStatus.level, false);
        Idle();
    }

    public void UpdatePlayer(ShowdownPlayerData player)
    {
        _playerData = player;

        var animationData = PlayerAvatarAnimationData.Create(_playerData, PlayerAvatarAnimationData.CostumeType.Normal);
        UpdatePlayerAvatarAnimationData(animationData);
    }

    public override void Pause()
    {
        base.Pause();
        StopRandomBatting();
    }

    /// <summary>
    /// isTeamwork is not used. The first routine is scheduled 2 to 4 seconds out, and cancelling
    /// first keeps a single poll running.
    /// </summary>
    public void PlayRandomBatting(bool isTeamwork)
    {
        _nextAutoBatting = Time.realtimeSinceStartup + UnityEngine.Random.Range(2.0f, 4.0f);
        CancelInvoke("CheckRandomBatting");
        InvokeRepeating("CheckRandomBatting", 1.0f, 1.0f);
    }

    public void StopRandomBatting()
    {
        CancelInvoke("CheckRandomBatting");
        if (_coBatting != null)
        {
            StopCoroutine(_coBatting);
            _coBatting = null;
        }
        _isPlayingBatting = false;
    }

    /// <summary>
    /// Skips while the scheduled time has not come or a routine is playing.
    /// </summary>
    void CheckRandomBatting()
    {
        if (Time.realtimeSinceStartup < _nextAutoBatting)
            return;

        if (_isPlayingBatting)
            return;

        _coBatting = CoPlayBatting();
        StartCoroutine(_coBatting);
    }

    /// <summary>
    /// The next time is set only after the routine ends: a routine ending at 20.0 with a draw of
    /// 4.5 allows the next one at 24.5 or later.
    /// </summary>
    IEnumerator CoPlayBatting()
    {
        if (!CanContinuePlayAction())
            yield break;

        _isPlayingBatting = true;
        _playerAvatarAnimation.Play(PlayerAvatarAnimation.AnimationName.BatterRoutine);

        while (isAnimationPlaying)
            yield return 0;

        Idle();
        _isPlayingBatting = false;
        _nextAutoBatting = Time.realtimeSinceStartup + UnityEngine.Random.Range(4.0f, 7.0f);
    }

    public override void Release()
    {
        base.Release();
        CancelInvoke("CheckRandomBatting");
    }

    public override void Format()
    {
        base.Format();
        CancelInvoke("CheckRandomBatting");
    }
}
