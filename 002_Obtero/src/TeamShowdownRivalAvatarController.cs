/*
 * Shows up to five rival avatars for a team showdown, building them from the state returned by
 * TeamShowdownLogic.GetState and placing opponent i at spot i. SetUp stores the showdown
 * controller and runs UpdateRivalAvatar, which creates or re-fills the avatars. Enter then plays
 * their entrance and sets the current rival to slot 0, and NextRival moves the current rival to
 * the first opponent still alive. Player opponents and NPC-id opponents come from two separate
 * lists, and the player list is used whenever it is not null. The remaining methods pass hide,
 * cheer, idle, pause and resume on to every avatar that exists.
 */
using System;
using UnityEngine;
using Beltelio;
using Beltelio.Util;
using Beltelio.Scene;
using Obtero.Models.Data;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Obtero.Models.State;

/// <summary>
/// キャラ対戦キャラ表示コントローラ
/// </summary>
public class TeamShowdownRivalAvatarController : BaseScript
{
    /// <summary>
    /// With all five slots filled, CoEnter starts slots 3, 1, 0, 2, 4 in that order and CoLeave
    /// runs the reverse order, 4, 2, 0, 1, 3.
    /// </summary>
    public static readonly int[] enterOrders = new int[] { 3, 1, 0, 2, 4 }; // 見切れが少ないように順番を指定して出す
    private const int MAX_RIVAL = 5;

    /// <summary>
    /// Spots are indexed 0 to 4. Awake replaces this array with copies loaded from Resources, and
    /// AddRivalAvatar hands the avatar in slot i the spot at index i.
    /// </summary>
    [SerializeField]
    private TeamShowdownAvatarPosition[] _positions = new TeamShowdownAvatarPosition[MAX_RIVAL];

    [SerializeField]
    private TeamShowdownRivalAvatar _rivalPlayerAvatarPrefab;
    [SerializeField]
    private TeamShowdownRareSchoolPlayerAvatar _rareSchoolPlayerRivalAvatarPrefab;
    [SerializeField]
    private TeamShowdownNpcIdPlayerAvatar _npcIdPlayerRivalAvatarPrefab;
    [SerializeField]
    private TeamShowdownRareSchool _rareTeamEnterAnimation;

    /// <summary>
    /// Holds one avatar per opponent slot. An entry stays null for a slot that was never filled,
    /// and avatars are kept and reused across UpdateRivalAvatar calls unless the team kind changes.
    /// </summary>
    private readonly TeamShowdownRivalAvatar[] _rivalPlayerAvatars = new TeamShowdownRivalAvatar[MAX_RIVAL];

    public TeamShowdownRivalAvatar currentRivalPlayer
    {
        get {
            // The index starts at -1, so this returns null until Enter or NextRival sets it.
            var index = _currentRivalIndex;
            if ((0 <= index) && (index < _rivalPlayerAvatars.Length))
            {
                return _rivalPlayerAvatars[index];
            }
            else
            {
                return null;
            }
        }
    }

    private int _currentRivalIndex = -1;
    /// <summary>
    /// Holds the team kind seen on the last UpdateRivalAvatar call. It is null before the first
    /// call, which makes that first call take the destroy path.
    /// </summary>
    private bool? _isNpcTeam;
    private TeamShowdownController _showdownController;

    public override void Awake()
    {
        base.Awake();
        // as the scene file filled: the five rivals' spots, and the rival player's prefab
        _positions = new TeamShowdownAvatarPosition[MAX_RIVAL];
        for (int i = 0; i < MAX_RIVAL; i++)
        {
            // Each spot is a fresh instance of the same Resources asset, parented under this
            // object and numbered by its slot. PlayCheer compares these numbers to find the
            // current rival.
            _positions[i] = Instantiate(Resources.Load<TeamShowdownRivalAvatarPosition>(typeof(TeamShowdownRivalAvatarPosition).Name), transform);
            _positions[i].index = i;
        }
        // Only the regular rival prefab is loaded here; the two NPC-team prefabs keep their
        // serialized values.
        _rivalPlayerAvatarPrefab = Resources.Load<TeamShowdownRivalPlayerAvatar>(typeof(TeamShowdownRivalPlayerAvatar).Name);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void SetUp(TeamShowdownController showdownController)
    {
        _showdownController = showdownController;
        // This call must come after the controller is stored, because AddRivalAvatar passes the
        // controller on to each avatar's SetUp.
        UpdateRivalAvatar();
    }

    /// <summary>
    /// ライバル対戦者アバター作成・データ差し替えを行う
    /// </summary>
    public void UpdateRivalAvatar()
    {
        var state = TeamShowdownLogic.GetState();
        // reset
        foreach (var v in _rivalPlayerAvatars)
        {
            if (v != null)
            {
                v.Release();
            }
        }

        // Avatars are destroyed only when the team kind differs from the last call, because the
        // prefab chosen in AddRivalAvatar depends on it. Otherwise they are kept and set up again
        // with the new data.
        if (!_isNpcTeam.HasValue || state.isNpcTeam != _isNpcTeam.Value)
        {
            for (var i = 0; i < _rivalPlayerAvatars.Length; ++i)
            {
                if (_rivalPlayerAvatars[i] == null)
                {
                    continue;
                }
                Destroy(_rivalPlayerAvatars[i].gameObject);
                _rivalPlayerAvatars[i] = null;
            }
        }
        _isNpcTeam = state.isNpcTeam;

        var showdownOpponents = state.showdownOpponents;
        var showdownNpcIdOpponents = state.showdownNpcIdOpponents;
        if (showdownOpponents != null) // 選手キャラ対戦
        {
            for (var i = 0; i < showdownOpponents.Count; ++i)
            {
                // Slots past the fifth have no spot or avatar entry. A list of seven opponents
                // logs an error and shows only opponents 0 to 4.
                if (i >= MAX_RIVAL)
                {
                    Debug.LogError("players are too many: " + showdownOpponents.Count);
                    break;
                }

                var opponentData = showdownOpponents[i];
                // A missing or defeated opponent gets no SetUp or Idle call. With lives 2, 0, 1,
                // only slots 0 and 2 are set up again.
                if (opponentData == null || opponentData.remainLife <= 0)
                {
                    continue;
                }

                // 作成 もしくは 生きているキャラならデータ差し替え、DOTweenをクリアして、Idle状態にしておく
                var rivalPlayer = AddRivalAvatar(opponentData, null, i, state.isNpcTeam);
                rivalPlayer.Idle(true);
            }
        }
        else if (showdownNpcIdOpponents != null) // nPCキャラ対戦
        {

            for (var i = 0; i < showdownNpcIdOpponents.Count; ++i)
            {
                if (i >= MAX_RIVAL)
                {
                    Debug.LogError("players are too many: " + showdownNpcIdOpponents.Count);
                    break;
                }

                var opponentData = showdownNpcIdOpponents[i];
                if (opponentData == null || opponentData.remainLife <= 0)
                {
                    continue;
                }

                // 作成 もしくは 生きているキャラならデータ差し替え、DOTweenをクリアして、Idle状態にしておく
                var npcPlayer = AddRivalAvatar(null, opponentData, i, state.isNpcTeam);
                npcPlayer.Idle(true);
            }
        }
    }

    /// <summary>
    /// Returns the avatar for the slot, cloning one only when the slot is empty, then hands it the
    /// data, its spot and the showdown controller. The prefab follows the team kind: a non-NPC team
    /// uses the regular rival prefab, an NPC team with player data uses the rare-school prefab, and
    /// an NPC team with only NPC-id data uses the NPC-id prefab. A reused avatar keeps the prefab
    /// it was cloned from, even if the kind of data passed later changes.
    /// </summary>
    private TeamShowdownRivalAvatar AddRivalAvatar(ShowdownOpponentData player, ShowdownNpcOpponentData npcIdPlayer, int index, bool isNpc)
    {
        // 作成 もしくは 生きているキャラならデータ差し替え、DOTweenをクリアして、Idle状態にしておく
        if (_rivalPlayerAvatars[index] == null)
        {
            TeamShowdownRivalAvatar prefab = null;
            if (!isNpc)
            {
                prefab = _rivalPlayerAvatarPrefab;
            }
            else
            {
                if (player != null)
                {
                    prefab = _rareSchoolPlayerRivalAvatarPrefab;
                }
                else
                {
                    Debug.Log("Using npc id prefab");
                    prefab = _npcIdPlayerRivalAvatarPrefab;
                }
            }

            // アバター作成
            var rivalAvatar = Beltelio.Util.ObjectUtil.CloneGameObject<TeamShowdownRivalAvatar>(prefab, transform);
            rivalAvatar.transform.parent = transform;
            _rivalPlayerAvatars[index] = rivalAvatar;
        }

        var currentRivalPlayer = _rivalPlayerAvatars[index];
        // The avatar is activated on every call, whether it was just cloned or reused.
        currentRivalPlayer.gameObject.SetActive(true);
        currentRivalPlayer.SetUp(player, npcIdPlayer, _positions[index], _showdownController);

        return currentRivalPlayer;
    }

    /// <summary>
    /// アニメなしでキャラを非表示
    /// </summary>
    public void Hide()
    {
        foreach (var v in _rivalPlayerAvatars)
        {
            if (v != null)
            {
                v.Hide();
            }
        }
    }

    public delegate void CompleteDelegate();
    /// <summary>
    /// Holds the one-shot callback for NextRival. A new NextRival call overwrites any callback not
    /// yet fired, and OnNextRivalComplete clears it after calling it.
    /// </summary>
    private CompleteDelegate _onNextRivalComplete;

    /// <summary>
    /// 次の対戦相手を持ってくる。連打できないので、準備中は何もしない 
    /// </summary>
    public void NextRival(CompleteDelegate onComplete = null)
    {
        _onNextRivalComplete = onComplete;

        // If the current rival still has life, no new rival is chosen and the callback fires at
        // once, without the Ready animation.
        var rival = currentRivalPlayer;
        if (rival != null)
        {
            // 対戦中のキャラがまだ生きているなら、そのキャラと対戦する
            if ((rival.playerData != null && rival.playerData.remainLife > 0)
                || (rival.npcPlayerData != null && rival.npcPlayerData.remainLife > 0))
            {
                OnNextRivalComplete();
                return;
            }
        }

        var state = TeamShowdownLogic.GetState();
        // 生きているキャラのindexを探し出す
        // 選手キャラ対戦
        var showdownOpponents = state.showdownOpponents;
        // The first opponent with life is chosen, so lives 0, 0, 3 set the index to 2. If no
        // opponent has life, the index keeps its earlier value.
        if (showdownOpponents != null)
        {
            for (var i = 0; i < showdownOpponents.Count; ++i)
            {
                var opponentData = showdownOpponents[i];
                if (opponentData != null && opponentData.remainLife > 0)
                {
                    _currentRivalIndex = i;
                    break;
                }
            }
        }
        else // nPCキャラ対戦
        {
            var showdownNpcIdOpponents = state.showdownNpcIdOpponents;
            for (var i = 0; i < showdownNpcIdOpponents.Count; ++i)
            {
                var opponentData = showdownNpcIdOpponents[i];
                if (opponentData != null && opponentData.remainLife > 0)
                {
                    _currentRivalIndex = i;
                    break;
                }
            }
        }

        rival = currentRivalPlayer;
        if (rival != null)
        {
            // The callback is passed to Ready, so onComplete runs only when the avatar reports
            // that it is ready.
            rival.Ready(OnNextRivalComplete);
        }
        else
        {
            Debug.LogError("rival is null: index? " + _currentRivalIndex);
        }
    }

    private void OnNextRivalComplete()
    {
        if (_onNextRivalComplete != null)
        {
            _onNextRivalComplete();
            _onNextRivalComplete = null;
        }
    }


    /// <summary>
    /// 登場アニメ
    /// </summary>
    public Coroutine Enter()
    {
        // Each entrance resets the current rival to slot 0, without searching for a living
        // opponent.
        _currentRivalIndex = 0;

        // Stopping by name works because CoEnter is started by name below, so a second Enter call
        // cancels the first call's staggered sequence.
        StopCoroutine("CoEnter");

        // NPC teams use the separate rare-team animation, which receives the avatar and spot
        // arrays and returns its own coroutine. CoEnter is not run for them.
        if (_isNpcTeam.HasValue && _isNpcTeam.Value)
        {
            _rareTeamEnterAnimation.gameObject.SetActive(true);
            _rareTeamEnterAnimation.Setup(_rivalPlayerAvatars, _positions);
            return _rareTeamEnterAnimation.Show(null);
        }

        return StartCoroutine("CoEnter");
    }

    private IEnumerator CoEnter()
    {
        // Counts the entrances still running: it is raised before each Enter and lowered in that
        // avatar's callback. With five avatars, the last one starts 1.2 seconds after the first,
        // and the coroutine ends only once all five callbacks have run.
        var entering = 0;
        foreach (var i in enterOrders)
        {
            var rivalPlayer = _rivalPlayerAvatars[i];
            if (rivalPlayer != null) // playerがいる場合のみ
            {
                // よびだし。open系の共通アニメからスタートする
                entering++;
                rivalPlayer.Enter(()=>entering--);

                yield return new WaitForSeconds(0.3f);
            }
        }

        // Each yield of 0 waits one frame before the count is checked again.
        while (entering > 0)
            yield return 0;
    }

    public Coroutine Leave()
    {
        // This coroutine is started from an IEnumerator rather than by name, so the StopCoroutine
        // call in Enter does not stop it.
        return StartCoroutine(CoLeave());
    }

    private IEnumerator CoLeave()
    {
        // Uses the same counting as CoEnter but walks enterOrders backwards with a 0.05 second
        // gap, so the last slot to enter is the first to leave.
        var leaving = 0;
        for (int i = enterOrders.Length - 1; i >= 0; i--) 
        {
            var index = enterOrders[i];
            var rivalPlayer = _rivalPlayerAvatars[index];
            if (rivalPlayer != null) // playerがいる場合のみ
            {
                leaving++;
                rivalPlayer.Leave(() => leaving--);
                yield return new WaitForSeconds(0.05f);
            }
        }

        while (leaving > 0)
            yield return 0;
    }

    /// <summary>
    /// アニメなしでデータだけ差し替える
    /// </summary>
    public void UpdateDataOnly()
    {
        // Refreshes the avatars in place. Each avatar reads from the list that matches the data it
        // already holds, and a slot past the end of that list has its held data set to zero life
        // instead of receiving new data.
        var state = TeamShowdownLogic.GetState();
        for (var i = 0; i < _rivalPlayerAvatars.Length; ++i)
        {
            var rivalPlayer = _rivalPlayerAvatars[i];
            // Slots that were never filled, or never given data, are skipped.
            if (rivalPlayer == null || (rivalPlayer.playerData == null && rivalPlayer.npcPlayerData == null))
            {
                continue;
            }

            if (rivalPlayer.playerData != null)
            {
                if (i < state.showdownOpponents.Count)
                {
                    rivalPlayer.SetData(state.showdownOpponents[i], null);
                }
                else
                {
                    if (rivalPlayer.playerData != null)
                    {
                        rivalPlayer.playerData.remainLife = 0;
                    }
                }
            }
            else
            {
                if (i < state.showdownNpcIdOpponents.Count)
                {
                    rivalPlayer.SetData(null, state.showdownNpcIdOpponents[i]);
                }
                else
                {
                    if (rivalPlayer.npcPlayerData != null)
                    {
                        rivalPlayer.npcPlayerData.remainLife = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// まだライバルが残っていた場合に応援アニメ
    /// </summary>
    public void PlayCheer(bool isTeamwork)
    {
        foreach (var rivalAvatar in _rivalPlayerAvatars)
        {
            if (rivalAvatar != null)
            {
                // Compares spot numbers, so the avatar at the current rival's spot keeps its
                // present animation while the others cheer.
                if (currentRivalPlayer != null && currentRivalPlayer.avatarPosition.index == rivalAvatar.avatarPosition.index)
                {
                    continue; // 現在対戦中ならスルー
                }

                rivalAvatar.PlayCheer(isTeamwork);
            }
        }
    }

    public void StopCheer()
    {
        foreach (var rivalAvatar in _rivalPlayerAvatars)
        {
            if (rivalAvatar != null)
            {
                // Idle(true) is the same call UpdateRivalAvatar makes after setting up each
                // avatar.
                rivalAvatar.Idle(true); 
            }
        }
    }

    public void Pause()
    {
        foreach (var v in _rivalPlayerAvatars)
        {
            if (v != null)
            {
                v.Pause();
            }
        }
    }

    public void Resume()
    {
        foreach (var v in _rivalPlayerAvatars)
        {
            if (v != null)
            {
                v.Resume();
            }
        }
    }

    public override void Format()
    {
        base.Format();
        // Drops the controller and any pending NextRival callback, so no stale callback fires
        // after this.
        _showdownController = null;
        _onNextRivalComplete = null;
    }
}
