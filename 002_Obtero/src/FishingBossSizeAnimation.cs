/*
 * Drives the boss-size result screen: it reads the fishing state into a Param, lays out hidden
 * panels, then plays a fixed timed sequence. The sequence is size count-up, title stamp, ranking
 * rows, a pause until tapped, then the player board, the bonus fly-in and the battle-point count.
 * Screen taps only set the shared _requireSkip flag, and each stage clears it and then checks it
 * to decide whether to shorten that stage. Once the sequence completes, the next tap slides every
 * panel out. Call order is Setup, then Play; Format later runs the hide-complete callback.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class FishingBossSizeAnimation : BaseGameAnimation
{
	public class Param
	{
		public float bossSize;

		public bool isNewSize;

		public long gotTotalBP;

		public long bossKillBonus;

		public FishingBossSizeRanking.Param ranking;

		public Param()
		{
			this.ranking = new FishingBossSizeRanking.Param();
		}

		/// <summary>
		/// Points earned before the bonus, e.g. 1200 total minus 200 bonus gives 1000, the value
		/// the count-up starts from.
		/// </summary>
		public long gotBpWithoutBonus
		{
			get
			{
				return this.gotTotalBP - this.bossKillBonus;
			}
		}
	}

	public delegate void CompleteDelegate();

	/// <summary>
	/// None after Setup, Playing from Play, Completed when CoPlay ends, and Hiding once a tap
	/// starts CoHide.
	/// </summary>
	public enum AnimationStatus
	{
		None,
		Playing,
		Completed,
		Hiding
	}

	[SerializeField]
	private FishingTitleStampAnimation _titleStampAnimation;

	[SerializeField]
	private ColorSpriteRender _titleLightColor;

	[SerializeField]
	private SlideInOutButton _titleSlide;

	[SerializeField]
	private SlideInOutButton _sizeCounterSlide;

	[SerializeField]
	private FishingBossSizeCounter _sizeCounter;

	[SerializeField]
	private UILabel _bossKillBonus;

	[SerializeField]
	private FadeInThenFlyAnimation _bossKillBonusAnimation;

	[SerializeField]
	private NumberImage _bossKillBonusForEffect;

	[SerializeField]
	private SlideInOutButton _rankingSlide;

	[SerializeField]
	private FishingBossSizeRanking _ranking;

	[SerializeField]
	private SlideInOutButton _playerBoardSlide;

	[SerializeField]
	private FishingResultBoard _playerBoard;

	[SerializeField]
	private NumberImageTweener _gotBattlePoint;

	private FishingBossSizeAnimation.Param _param;

	private FishingBossSizeAnimation.CompleteDelegate _onShowComplete;

	private FishingBossSizeAnimation.CompleteDelegate _onAnimationComplete;

	private FishingBossSizeAnimation.CompleteDelegate _onHidePrepare;

	private FishingBossSizeAnimation.CompleteDelegate _onHideComplete;

	private bool _isShowCompleted;

	private bool _requireSkip;

	private FishingBossSizeAnimation.AnimationStatus _animationStatus;

	public bool isPlaying
	{
		get
		{
			return this._animationStatus == FishingBossSizeAnimation.AnimationStatus.Playing;
		}
	}

	/// <summary>
	/// The "before" rankings may be null and are then left unset, while both "after" rankings are
	/// dereferenced directly. A size counts as new when there is no earlier ranking or the point
	/// rose, e.g. 42.5 to 50.1.
	/// </summary>
	private FishingBossSizeAnimation.Param CreateParam()
	{
		FishingState state = FishingServiceGenerated.New().GetState();
		FishingBossSizeAnimation.Param param = new FishingBossSizeAnimation.Param();
		param.bossSize = state.raidResultUserFishing.size;
		param.bossKillBonus = state.destroyedBonusPoint;
		param.gotTotalBP = state.miniGame.gotUserPoint;
		long rank = 0L;
		float size = 0f;
		if (state.userDailyRankingBefore != null)
		{
			rank = state.userDailyRankingBefore.rank;
			size = state.userDailyRankingBefore.point;
			param.ranking.playerRankBefore = new FishingBossSizeRanking.Rank(rank, size);
		}
		if (state.teamDailyRankingBefore != null)
		{
			rank = state.teamDailyRankingBefore.rank;
			size = state.teamDailyRankingBefore.point;
			param.ranking.teamRankBefore = new FishingBossSizeRanking.Rank(rank, size);
		}
		rank = state.userDailyRankingAfter.rank;
		size = state.userDailyRankingAfter.point;
		param.ranking.playerRankAfter = new FishingBossSizeRanking.Rank(rank, size);
		rank = state.teamDailyRankingAfter.rank;
		size = state.teamDailyRankingAfter.point;
		param.ranking.teamRankAfter = new FishingBossSizeRanking.Rank(rank, size);
		param.isNewSize = (state.userDailyRankingBefore == null || state.userDailyRankingBefore.point < state.userDailyRankingAfter.point);
		return param;
	}

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: a tap on the screen skips, then closes
		WireTaps("OnScreenClick");
	}

	/// <summary>
	/// Puts every panel in its hidden start state and resets the flags. The size counter is
	/// prepared to count from 0 up to the boss size.
	/// </summary>
	public void Setup()
	{
		this._param = this.CreateParam();
		this._titleSlide.Hide(true);
		this._sizeCounter.Setup(0f, this._param.bossSize, this._param.isNewSize);
		this._sizeCounterSlide.Hide(true);
		string empty = Localization.instance.Get("fishing_boss_size_kill_bonus");
		empty = string.Format(empty, this._param.bossKillBonus);
		this._bossKillBonus.text = empty;
		this._bossKillBonusForEffect.number = this._param.bossKillBonus;
		this._bossKillBonusAnimation.Setup();
		this._bossKillBonusAnimation.gameObject.SetActive(false);
		this._ranking.Setup(this._param.ranking);
		this._rankingSlide.Hide(true);
		this._playerBoard.Setup();
		this._playerBoardSlide.Hide(true);
		this._gotBattlePoint.number = this._param.gotBpWithoutBonus;
		this._requireSkip = false;
		this._isShowCompleted = false;
		this._animationStatus = FishingBossSizeAnimation.AnimationStatus.None;
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// _isShowCompleted is set only after the size counter has slid in, and CoPlay waits on it
	/// before showing the title.
	/// </summary>
	public void Show(FishingBossSizeAnimation.CompleteDelegate onShowComplete)
	{
		this._onShowComplete = onShowComplete;
		this._isShowCompleted = false;
		this._sizeCounterSlide.Show(false, new SlideInOutButton.CompleteDelegate(this.OnShowComplete));
	}

	private void OnShowComplete()
	{
		if (this._onShowComplete != null)
		{
			this._onShowComplete();
			this._onShowComplete = null;
		}
		this._isShowCompleted = true;
	}

	/// <summary>
	/// Play calls Show itself, so the slide-in and the count run at the same time.
	/// </summary>
	public void Play(float time, FishingBossSizeAnimation.CompleteDelegate onAnimationComplete = null, FishingBossSizeAnimation.CompleteDelegate onHidePrepare = null, FishingBossSizeAnimation.CompleteDelegate onHideComplete = null)
	{
		this._onHidePrepare = onHidePrepare;
		this._onHideComplete = onHideComplete;
		this._onAnimationComplete = onAnimationComplete;
		this.Show(null);
		this._animationStatus = FishingBossSizeAnimation.AnimationStatus.Playing;
		base.StartCoroutine(this.CoPlay(time));
	}

	private IEnumerator CoPlay(float time)
	{
		this._sizeCounter.Play(time);
		// Taps during the first half of the count are discarded by clearing the flag at the
		// midpoint. A later tap makes the title stage take its skip path.
		yield return new WaitForSeconds(time / 2f);
		this._requireSkip = false;
		// isCounting stays true through the counter's own scale animation, not just the number
		// tween.
		while (this._sizeCounter.isCounting)
		{
			yield return 0;
		}
		while (!this._isShowCompleted)
		{
			yield return 0;
		}
		this._titleSlide.Show(true, null);
		this._titleLightColor.gameObject.SetActive(false);
		// Unskipped, the stamp plays until it ends or a tap arrives, and the new-size icon
		// animates.
		if (!this._requireSkip)
		{
			bool waitStampTitleComplete = true;
			this._titleStampAnimation.Play(delegate
			{
				waitStampTitleComplete = false;
			});
			while (waitStampTitleComplete && !this._requireSkip)
			{
				yield return 0;
			}
			if (this._param.isNewSize)
			{
				this._sizeCounter.PlayNewSizeEffect(false);
				yield return new WaitForSeconds(0.1f);
			}
			if (this._requireSkip)
			{
				this._titleStampAnimation.Complete();
			}
			else
			{
				yield return new WaitForSeconds(0.2f);
			}
		}
		else
		{
			// Skipped, the stamp jumps to its end and the new-size icon appears at full scale.
			this._titleStampAnimation.Complete();
			if (this._param.isNewSize)
			{
				this._sizeCounter.PlayNewSizeEffect(true);
			}
		}
		this._titleLightColor.alpha = 0f;
		this._titleLightColor.gameObject.SetActive(true);
		this._titleLightColor.ChangeAlpha(1f, 0.2f, null, EaseType.Linear);
		// Waits 0.5 s normally or 0.2 s after a skip.
		float waitTime = (!this._requireSkip) ? 0.5f : 0.2f;
		this._requireSkip = false;
		yield return new WaitForSeconds(waitTime);
		// A tap during that wait shows the ranking already finished. Otherwise the ranking slides
		// in and its rows play until done.
		if (this._requireSkip)
		{
			this._requireSkip = false;
			this._ranking.Complete();
			this._rankingSlide.Show(true, null);
			yield return new WaitForSeconds(0.3f);
		}
		else
		{
			this._rankingSlide.Show(false, null);
			yield return new WaitForSeconds(0.4f);
			this._ranking.Play();
			while (this._ranking.isPlaying)
			{
				yield return 0;
			}
		}
		// A tap within the next 0.1 s skips the extra 0.2 s and also counts as the tap the loop
		// below waits for.
		this._requireSkip = false;
		yield return new WaitForSeconds(0.1f);
		if (!this._requireSkip)
		{
			yield return new WaitForSeconds(0.2f);
		}
		// The screen holds here until the player taps.
		while (!this._requireSkip)
		{
			yield return 0;
		}
		this._requireSkip = false;
		// Panels leave 0.05 s apart, then the player board slides in.
		this._rankingSlide.Hide(false);
		yield return new WaitForSeconds(0.05f);
		this._sizeCounterSlide.Hide(false);
		yield return new WaitForSeconds(0.3f);
		this._playerBoardSlide.Show(false, null);
		yield return new WaitForSeconds(0.3f);
		// A tap during the following 0.1 s is passed to the bonus animation's Play as its first
		// argument.
		this._requireSkip = false;
		yield return new WaitForSeconds(0.1f);
		this._bossKillBonusAnimation.gameObject.SetActive(true);
		this._bossKillBonusAnimation.ActiveAllObjects(true);
		this._bossKillBonusAnimation.Play(this._requireSkip, false, null, null);
		while (this._bossKillBonusAnimation.isPlaying)
		{
			yield return 0;
		}
		this._requireSkip = false;
		if (this._requireSkip)
		{
			this._bossKillBonusAnimation.Complete();
			this._gotBattlePoint.number = this._param.gotTotalBP;
		}
		else
		{
			// Counts from the pre-bonus points to the total over 0.3 s, e.g. 1000 to 1200, with a
			// looping coin sound.
			this._gotBattlePoint.number = this._param.gotBpWithoutBonus;
			this._gotBattlePoint.TweenTo(this._param.gotTotalBP, 0.3f, EaseType.Linear, NumberImageTweener.ResetType.Complete, null, null);
			Singleton<SoundManager>.Instance.PlayLoopSE(SeId.ResultGetCoin, 0, 1f);
		}
		// A tap during the count stops the tween and snaps the number to the total.
		while (this._gotBattlePoint.isTweening && !this._requireSkip)
		{
			yield return 0;
		}
		if (this._requireSkip)
		{
			this._gotBattlePoint.Stop();
			this._gotBattlePoint.number = this._param.gotTotalBP;
		}
		// Stops the looping coin sound on both paths.
		Singleton<SoundManager>.Instance.StopLoopSE();
		this._requireSkip = false;
		yield return new WaitForSeconds(0.05f);
		if (!this._requireSkip)
		{
			yield return new WaitForSeconds(0.1f);
		}
		this._playerBoard.Play(null);
		while (this._playerBoard.isPlaying)
		{
			yield return 0;
		}
		this.OnAnimationComplete();
		yield break;
	}

	private void OnAnimationComplete()
	{
		this._animationStatus = FishingBossSizeAnimation.AnimationStatus.Completed;
		if (this._onAnimationComplete != null)
		{
			this._onAnimationComplete();
			this._onAnimationComplete = null;
		}
	}

	/// <summary>
	/// Taps during playback only raise the flag. Once the status is Completed, a tap starts hiding,
	/// and the status then moves to Hiding.
	/// </summary>
	private void OnScreenClick()
	{
		this._requireSkip = true;
		if (this._animationStatus == FishingBossSizeAnimation.AnimationStatus.Completed)
		{
			this.Hide();
		}
	}

	private void Hide()
	{
		this._animationStatus = FishingBossSizeAnimation.AnimationStatus.Hiding;
		if (this._onHidePrepare != null)
		{
			this._onHidePrepare();
			this._onHidePrepare = null;
		}
		base.StartCoroutine(this.CoHide());
	}

	/// <summary>
	/// Slides out only the panels that are showing, 0.05 s apart. The 0.31 s wait lets the last
	/// slide finish before the object is disabled.
	/// </summary>
	private IEnumerator CoHide()
	{
		this._titleSlide.Hide(false);
		if (this._rankingSlide.isShowing)
		{
			this._rankingSlide.Hide(false);
			yield return new WaitForSeconds(0.05f);
		}
		if (this._sizeCounterSlide.isShowing)
		{
			this._sizeCounterSlide.Hide(false);
			yield return new WaitForSeconds(0.05f);
		}
		if (this._playerBoardSlide.isShowing)
		{
			this._playerBoardSlide.Hide(false);
		}
		yield return new WaitForSeconds(0.31f);
		this.OnHideComplete();
		yield break;
	}

	private void OnHideComplete()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs the hide-complete callback once, then drops the param and all stored callbacks.
	/// </summary>
	public override void Format()
	{
		if (this._onHideComplete != null)
		{
			this._onHideComplete();
			this._onHideComplete = null;
		}
		this._param = null;
		this._onHidePrepare = null;
		this._onHideComplete = null;
		this._onAnimationComplete = null;
		base.Format();
	}
}
