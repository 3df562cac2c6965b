/*
 * Stages the batter and pitcher figures of the batting mini game and drives their clips. Setup
 * builds or reuses a player avatar for the batter. It also builds an NPC or a player avatar for
 * the pitcher, chosen from the mini game state. Both set-ups count down in SetupComplete, so the
 * base completion runs only once both have reported. Play and ShowWin drive this object's own
 * Animation. SwingBatter chains the batter's swing clip and ready clip through coroutines that
 * share the _isSwing flag, and SetOffset shifts the pitcher for a left or right throw.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Obtero.Models.State;
using Obtero.Models.Data;
using static Obtero.Const;

public class MiniGameBattingAvatar : MiniGameAvatar {

	#region define
	[SerializeField]
	private Transform _batterContainer;
	[SerializeField]
	private Transform _pitcherContainer;

	[SerializeField]
	private Transform _batterIntoContainer;
	[SerializeField]
	private Transform _pitcherIntoContainer;

	[SerializeField]
	private MiniGameChanceTimeEffect _itemEffect;

	[SerializeField]
	private GameObject _bossAura;

	[SerializeField]
	private Transform _pitcherOffsetContainer;
	[SerializeField]
	private Vector3	_rightPitchOffset;
	[SerializeField]
	private Vector3	_leftPitchOffset;
	#endregion

	/// <summary>
	/// Number of avatar set-ups still to report; Setup sets it to 2 and each SetupComplete call
	/// takes one off.
	/// </summary>
	private int _setupTaskCount = 0;
	/// <summary>
	/// True while a batter clip coroutine runs; SwingBatter, BattingBatter and ReadyBatter start
	/// nothing while it is set.
	/// </summary>
	private bool _isSwing = false;

	/// <summary>
	/// Callback for the current swing, held here so CoSwing can call it at the end; each
	/// SwingBatter call made while _isSwing is false replaces it.
	/// </summary>
	private MiniGameAnimationController.OnCompleteDelegate _onComplete;

    private PlayerAvatarAnimation _batter;
    public PlayerAvatarAnimation batter {
        get {
            return _batter;
        }
    }
    // avatar or npc
    private NpcAvatarAnimation _pitcherNpc;
    private PlayerAvatarAnimation _pitcherPlayer;
    /// <summary>
    /// Prefers the NPC pitcher, then the player pitcher, and returns null when Setup has created
    /// neither.
    /// </summary>
    public BaseAvatarAnimation pitcher {
        get {
            if (_pitcherNpc != null) {
                return _pitcherNpc;
            } 
            if (_pitcherPlayer != null) {
                return _pitcherPlayer;
            }
            return _pitcherNpc;
        }
    }

	#region Unity
	public override void Awake() {
		base.Awake();

		this.SetDefaultPosition(new Transform[] {
			this._batterContainer,
			this._pitcherContainer
		});
	}

	public override void Setup(OnComplete onSetupComplete) {
		base.Setup(onSetupComplete);

        MiniGameState state = MiniGameHelper.GetMiniGameState();

        // One for the batter and one for the pitcher; the default case of the switch below reports
        // the pitcher's share itself so the count can still reach zero.
        this._setupTaskCount = 2;

        if (this._batter == null) {
            this._batter = this.SetAvatar<PlayerAvatarAnimation>(this._playerAvatarPrefab, this._batterIntoContainer);
        }

        PlayerAvatarAnimationData playerAvatarAnimationData = state.playerAvatarAnimationData;
        this._batter.SetUp(playerAvatarAnimationData, this.SetupComplete);

        switch (state.miniGame.characterType) {
            case CharacterType.Npc:
                // An existing NPC pitcher is reused; only when none exists is any player pitcher
                // released back to the pool before a new NPC is made, so the two kinds are never
                // held together.
                if (this._pitcherNpc == null) {
                    if (_pitcherPlayer != null) {
                        _pitcherPlayer.Release();
                        PoolingManager.Instance.ReleasePoolingObject(_pitcherPlayer);
                        _pitcherPlayer = null;
                    }
                    this._pitcherNpc = this.SetAvatar<NpcAvatarAnimation>(this._npcAvatarPrefab, this._pitcherIntoContainer);
                }
                NpcAvatarAnimationData npcAvatarAnimationData = new NpcAvatarAnimationData(state.miniGame.characterId, BaseAvatarAnimation.Figure.Normal, true, NpcAvatarAnimationData.CostumeType.Normal, 0);
                this._pitcherNpc.SetUp(npcAvatarAnimationData, this.SetupComplete);
                break;
            case CharacterType.Avatar:
                // An avatar-type opponent flagged to use an NPC id is drawn as an NPC, with the
                // same data built from characterId as in the Npc case.
                if (state.miniGame.isUsingNpcId) {
                    if (this._pitcherNpc == null) {
                        if (_pitcherPlayer != null) {
                            _pitcherPlayer.Release();
                            PoolingManager.Instance.ReleasePoolingObject(_pitcherPlayer);
                            _pitcherPlayer = null;
                        }
                        this._pitcherNpc = this.SetAvatar<NpcAvatarAnimation>(this._npcAvatarPrefab, this._pitcherIntoContainer);
                    }
                    npcAvatarAnimationData = new NpcAvatarAnimationData(state.miniGame.characterId, BaseAvatarAnimation.Figure.Normal, true, NpcAvatarAnimationData.CostumeType.Normal, 0);
                    this._pitcherNpc.SetUp(npcAvatarAnimationData, this.SetupComplete);
                    break;
                } else {
                    if (this._pitcherPlayer == null) {
                        if (_pitcherNpc != null) {
                            _pitcherNpc.Release();
                            PoolingManager.Instance.ReleasePoolingObject(_pitcherNpc);
                            _pitcherNpc = null;
                        }
                        this._pitcherPlayer = this.SetAvatar<PlayerAvatarAnimation>(this._playerAvatarPrefab, this._pitcherIntoContainer);
                    }
                    this._pitcherPlayer.SetUp(state.miniGame.rivalAnimationData, this.SetupComplete);
                }
                break;
			// Other character types have no pitcher to set up, so the pitcher's share of the count
			// is reported here.
			default:
				this.SetupComplete ();
				break;
        }
		// The aura shows only for a corps mini game whose raid enemy is set and is a boss; every
		// other case turns it off, so an earlier game's aura does not carry over.
		if (this._bossAura != null) {
			bool	isOn	= false;
			if (state.miniGame.IsCorps ()) {
				CorpsInfo info = (CorpsInfo)state.miniGame;
				if (info.teamCorpsRaidEnemy != null && info.teamCorpsRaidEnemy.IsBoss ()) {
					isOn = true;
				}
			}

			this._bossAura.gameObject.SetActive (isOn);
		}
	}

	/// <summary>
	/// With the count at 2, the first call lowers it to 1 and the second reaches 0 and calls the
	/// base completion once.
	/// </summary>
	protected override void SetupComplete() {
		this._setupTaskCount -= 1;
		if (this._setupTaskCount == 0) {
			base.SetupComplete();
		}
	}

	/// <summary>
	/// Calls Reset first, then plays the result's avatar clip; for example, HitLeft plays
	/// EventBattingAvatarHitLeftAnimation, while a Miss plays nothing after the reset.
	/// </summary>
	public void Play(MiniGameAnimationController.ActionResultType resultType) {
		this.Reset();
		if (resultType == MiniGameAnimationController.ActionResultType.Miss) {
		} else {
			this._animation.Play(string.Format("EventBattingAvatar{0}Animation", resultType));
		}
	}


	/// <summary>
	/// Starts a full swing only when no batter clip is running; otherwise both the call and its
	/// callback are dropped.
	/// </summary>
	public void SwingBatter(MiniGameAnimationController.OnCompleteDelegate onComplete) {
		if (!this._isSwing) {
			this._onComplete = onComplete;
			this.StartCoroutine (this.CoSwing ());
		}
	}

	/// <summary>
	/// Plays the swing clip, waits 0.05 seconds, plays the ready clip and only then calls the
	/// callback, each step waiting on the Coroutine returned below.
	/// </summary>
	private IEnumerator CoSwing() {
		yield return BattingBatter ();
		yield return new WaitForSeconds (0.05f);
		yield return ReadyBatter ();

		if (this._onComplete != null) {
			this._onComplete ();
		}
	}

	/// <summary>
	/// Returns the running coroutine so callers can yield on it, or null when a batter clip is
	/// already playing.
	/// </summary>
	public Coroutine BattingBatter() {
		if (!this._isSwing) {
			return this.StartCoroutine (this.CoBattingBatter ());
		}
		return null;
	}

	/// <summary>
	/// Sets _isSwing before the first yield, so it is already true when StartCoroutine returns. It
	/// is cleared once the batter's clip stops playing, which is checked at the end of each frame.
	/// </summary>
	private IEnumerator CoBattingBatter() {
		this._isSwing = true;
		SoundManager.Instance.PlaySE (SeId.GameBatterSwing);

		this._batter.Play (PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);
		while (this._batter.isPlaying) {
			yield return new WaitForEndOfFrame ();
		}
		this._isSwing = false;
	}

	public Coroutine ReadyBatter() {
		if (!this._isSwing) {
			return this.StartCoroutine (this.CoReadyBatter ());
		}
		return null;
	}

	/// <summary>
	/// Works like CoBattingBatter, but with the ready pose and no sound.
	/// </summary>
	private IEnumerator CoReadyBatter() {
		this._isSwing = true;

		this._batter.Play (PlayerAvatarAnimation.AnimationName.BattingSummaryReady);
		while (this._batter.isPlaying) {
			yield return new WaitForEndOfFrame ();
		}
		this._isSwing = false;
	}

	#endregion

	#region 特殊アイテム
	public override void PlaySpecialItemEffect () {
		this._itemEffect.Charge ();
	}
	public override void StopSpecialItemEffect() {
		this._itemEffect.Stop ();
	}
	#endregion

	public override void ShowWin() {
		this._animation.Play("MiniGameAvatarWinAnimation");
	}			

	/// <summary>
	/// Uses the serialized right offset when isLeftThrow is false and the left offset otherwise.
	/// </summary>
	public void SetOffset(bool isLeftThrow) {
		if (!isLeftThrow) {
			this._pitcherOffsetContainer.localPosition = this._rightPitchOffset;

		} else {
			this._pitcherOffsetContainer.localPosition = this._leftPitchOffset;
		}
	}
}
