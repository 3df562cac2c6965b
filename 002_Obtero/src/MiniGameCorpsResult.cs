/*
 * Drives the result screen shown after a corps raid battle. Setup reads the shared CorpsState once
 * and loads every widget with before and after values: enemy HP gauge, battle points, personal and
 * team rankings, BP milestone rewards and ability gain. Show starts CoShow, which plays those
 * widgets one after another and ends by calling ShowComplete. Skip also jumps to ShowComplete,
 * which snaps every widget to its final value and then chains the reward animation, the rank-up
 * popup and DoAfterSkipPlayRankup, which fires the completion callback. The Progression field
 * records how far that chain has gone, so no step runs twice; Setup must run before Show.
 */
using System.Collections;
using System.Collections.Generic;
using Obtero;
using static Obtero.Const;
using Obtero.Models.State;
using UnityEngine;
using Holoville.HOTween;
using Obtero.Common;
using Obtero.Models.Data;

/// <summary>
/// Expected call order is Awake, Setup, Show, then optionally Skip; Format clears per-run fields so
/// the object can be set up again.
/// </summary>
public class MiniGameCorpsResult : MiniGameResultBase
{
	[SerializeField]
	private MiniGameResultTitle _title;
	[SerializeField]
	private MiniGameHitPointGaugeResult _gauge;
	[SerializeField]
	private MiniGameResultWinBonusWithTimeUp _winBonus;
	[SerializeField]
	private MiniGameResultTotalBattlePoint _totalPersonalBattlePoint;
	[SerializeField]
	private MiniGameResultGetBattlePoint _getBattlePoint;
	[SerializeField]
	private PracticeAbilityViewer _normalAbilityViewer;
	[SerializeField]
	private PracticeAbilityViewer _bossAbilityViewer;
	[SerializeField]
	private MiniGameResultRank _userRank;
	[SerializeField]
	private MiniGameResultGetAbilityAnimation _gotAbilityAnimation;

	[SerializeField]
	GameObject _isWinDatasRoot;

	[SerializeField]
	MiniGameResultPoint _currentKnockDownPoint;
	[SerializeField]
	MiniGameResultRank _teamKnockDownPointRanking;
	[SerializeField]
	MiniGameResultEventPoint _teamTeamKnockDownPoint;

	[SerializeField]
	private GameObject _abilityTarget;
	/// <summary>
	/// Local positions for _abilityTarget, picked in Setup by _isBoss; the boss layout sits higher
	/// (y of -40 against -53).
	/// </summary>
	private Vector3 _normalAbilityTargetPosition = new Vector3(22f, -53f,0f);
	private Vector3 _bossAbilityTargetPosition = new Vector3(22f, -40f, 0f);

	[SerializeField]
	private ColorObject _alphaShield;

	/// <summary>
	/// Only meaningful after Setup has set _isBoss; before that it returns the normal viewer.
	/// </summary>
	public PracticeAbilityViewer abilityViewer { get { return _isBoss ? _bossAbilityViewer : _normalAbilityViewer; } }

	public override void Awake()
	{
		base.Awake();
		// as the prefab held them: the two ability viewers with their gauges (deeper than the placeholders reach)
		_normalAbilityViewer = Instantiate(Resources.Load<PracticeAbilityViewer>("PracticeAbilityViewer"), transform);
		_bossAbilityViewer = Instantiate(Resources.Load<PracticeAbilityViewer>("PracticeAbilityViewer"), transform);
	}

	[SerializeField]
	MiniGameResultRewardItemAnimationController _resultRewardItem;
	[SerializeField]
	GameObject _afterRewardItems;

	[SerializeField]
	GameObject _getRewardShield;

	/// <summary>
	/// Declaration order matters: Skip and ShowComplete compare these values with &lt; and &gt;=,
	/// so a new stage must be inserted where its comparisons stay correct.
	/// </summary>
	enum Progression
	{
		BeforeShow,
		BeforePlayReward,
		PlayingReward,
		AfterPlayReward,
		AfterPlayRankup
	}

	Progression _progression;

	CorpsState _state;

	Coroutine _showCoroutine;

	Tweener _tweener;

	IEnumerator _winBonusShowPoint;
	IEnumerator _winBonusShootPoint;

	/// <summary>
	/// Enemy life after the battle; zero or less means the enemy was defeated, which selects the
	/// win branches in CoShow and ShowComplete.
	/// </summary>
	int _remainLife;
	int _pointBonus;

	bool _skipAbility;
	/// <summary>
	/// True from the start of ShowComplete until DoAfterSkipPlayRankup ends, so Skip is ignored
	/// while that chain waits on the reward or rank-up callbacks.
	/// </summary>
	bool _isProgressComplete;
	bool _isDestroyUser;
	bool _isTimeUp;
	bool _isBoss;
	bool _isPlayRewardAnimation;

	public override void Setup()
	{
		// BeforeShow makes Skip a no-op until CoShow moves the stage forward.
		_progression = Progression.BeforeShow;

		base.Setup();

		_state = CorpsLogic.GetState();

		// Returning here leaves every widget unconfigured for this run.
		if (_state.miniGame == null) {
			Debug.LogError ("state.minigame is null");
			return;
		}

		var termData = _state.miniGame.GetTermData ();

		var corpsInfo = _state.corpsInfo;
		var before = _state.corpsInfo.beforeTeamCorpsRaidEnemy;
		var after = _state.corpsInfo.afterTeamCorpsRaidEnemy;
		var level = after.levelData;
		_isBoss = after.IsBoss();
		_isDestroyUser = corpsInfo.isDestroyUser;
		// Time-up can only apply to a boss enemy whose time has expired.
		_isTimeUp = _isBoss && after.IsExpired();
		_remainLife = after.remainLife;

		// Without level data the win bonus is zero, so the later subtraction and AddPoint change
		// nothing.
		if (level != null) {
			_pointBonus = level.bonusPoint;
		} else {
			_pointBonus = 0;
			Debug.LogError ("level Data is null");
		}

		// 最大HPを取る
		var levelData = MasterDataManager.GetStrongestCorpsEnemy(_state.eventId.Value, after.enemyData.type);
		if (levelData != null) {
			_gauge.largestHitPoint = levelData.life;
		}

		// The gauge starts at the enemy's life before the battle; CoShow later tweens it down to
		// _remainLife.
		_gauge.Setup(before.level, before.maxLife, before.remainLife, true);
		var current = _state.miniGame.GetTermTotalPoint(EventPointType.BP, termData.termNumber);
		_totalPersonalBattlePoint.Setup(_state.miniGame.initUserPoint, current);

		// power is the BP gained this term during this play: the current term total minus the
		// user's points when the minigame began.
		var power = current - _state.miniGame.initUserPoint;

		// The defeating player's count starts without the win bonus because CoShow adds it back
		// with AddPoint; with power 500 and bonus 100 the count shows 400 and then rises to 500.
		if (_remainLife <= 0 && _isDestroyUser) {
			_getBattlePoint.Setup (power - _pointBonus);
		} else {
			_getBattlePoint.Setup (power);
		}

		// Rank numbers fall as rank improves, so before > after colors the new rank orange; an
		// equal or worse rank stays black.
		Color inRankColor = new Color(1f, 0.258f, 0f );		//前よりランク良い
		Color outRankColor = new Color(0f,0f,0f);		//前よりランク悪い

		string title = string.Format(Localization.instance.Get("minigame_result_ranking_team_battle"),corpsInfo.GetTermName());

		_userRank.SetTitle(title);
		if (corpsInfo.rankingBefore != null && corpsInfo.rankingAfter != null) {
			_userRank.Setup ((int)corpsInfo.rankingBefore.rank, (int)corpsInfo.rankingAfter.rank, false);
			if(corpsInfo.rankingBefore.rank > corpsInfo.rankingAfter.rank ){
				_userRank.SetCurrentRankColor(inRankColor);
			}else {
				_userRank.SetCurrentRankColor(outRankColor);
			}
		} else {
			_userRank.SetupNoRank ();
        }

		//報酬
		_isPlayRewardAnimation = false;
		string _rewardTextFormat = "{0}BP達成報酬";

		// BP milestone rewards: when the event has none, the reward widget is hidden and the items
		// below move up to y 0.
		var eventPointIncentiveSections = MasterDataManager.GetEventPointIncentiveSections (_state.eventId.Value, EventPointType.BP);

		if (eventPointIncentiveSections != null && eventPointIncentiveSections.Count > 0) {
			long totalBP = _state.miniGame.GetTotalPoint(EventPointType.BP);
			_afterRewardItems.transform.localPosition = new Vector3(0f, -65f, 0f);

			_resultRewardItem.gameObject.SetActive (true);
			// ターゲットの設定
			EventPointIncentiveSectionLargeData eventPointIncentiveSectionTarget = eventPointIncentiveSections [0];
			// 獲得済み報酬
			EventPointIncentiveSectionLargeData eventPointIncentiveSectionRemains = null;

			List<EventPointIncentiveSectionLargeData> eventPointIncentiveSectionAddList = new List<EventPointIncentiveSectionLargeData>();

			// Collects every section above the BP held before play, stopping after the first one
			// above the new total. With 900 before, 2300 after and sections at 1000, 2000, 3000,
			// 4000, the list becomes 1000, 2000, 3000.
			for (var i = 0; i < eventPointIncentiveSections.Count; i++) {
				var eventPointRewardData = eventPointIncentiveSections[i];
				if (_state.miniGame.initTotalUserPoint < eventPointRewardData.point) {
					eventPointIncentiveSectionAddList.Add (eventPointRewardData);
					if (eventPointRewardData.point > totalBP) {
						break;
					}
				}
			}

			// The first collected section becomes the target; if none were collected the target
			// stays the first section in the list.
			if (eventPointIncentiveSectionAddList.Count > 0) {
				eventPointIncentiveSectionTarget = eventPointIncentiveSectionAddList [0];
				eventPointIncentiveSectionAddList.RemoveAt(0);
			}

			// ターゲットアイテム
			EventPointIncentiveSectionProductLargeData eventPointIncentiveProductTarget = eventPointIncentiveSectionTarget.GetProducts().Count > 0 ? eventPointIncentiveSectionTarget.GetProducts()[0] : null;

			// A second section is kept only when exactly one remains after removing the target, as
			// in 900 before, 1500 after, giving target 1000 and remains 2000.
			if (eventPointIncentiveSectionAddList.Count > 0 && eventPointIncentiveSectionAddList.Count == 1) {
				eventPointIncentiveSectionRemains = eventPointIncentiveSectionAddList[0];
			}

			// Two or more further sections use the list overload, as in the 1000, 2000, 3000
			// example where 2000 and 3000 are passed.
			if (eventPointIncentiveSectionAddList != null && eventPointIncentiveSectionAddList.Count > 1) {
				_resultRewardItem.Setup(eventPointIncentiveProductTarget, string.Format(_rewardTextFormat, eventPointIncentiveSectionTarget.point), eventPointIncentiveSectionAddList);
				_isPlayRewardAnimation = true;
				// 既にもらってる場合
			} else if (_state.miniGame.initTotalUserPoint < eventPointIncentiveSectionTarget.point && eventPointIncentiveSectionTarget.point <= totalBP) {
				EventPointIncentiveSectionProductLargeData tempRewardRemains = eventPointIncentiveSectionRemains != null && eventPointIncentiveSectionRemains.GetProducts().Count > 0 ? eventPointIncentiveSectionRemains.GetProducts()[0] : null;
				_resultRewardItem.Setup(eventPointIncentiveProductTarget, string.Format(_rewardTextFormat, eventPointIncentiveSectionTarget.point), false, tempRewardRemains, string.Format(_rewardTextFormat, eventPointIncentiveSectionRemains != null ? eventPointIncentiveSectionRemains.point : 0));
				_isPlayRewardAnimation = true;
				// まだもらってない場合
            } else if (totalBP < eventPointIncentiveSectionTarget.point) {
				_resultRewardItem.Setup(eventPointIncentiveProductTarget, string.Format(_rewardTextFormat, eventPointIncentiveSectionTarget.point), false, null, string.Empty);
				// 結果から直接遷移してきた場合
			} else {
				_resultRewardItem.Setup(eventPointIncentiveProductTarget, string.Format(_rewardTextFormat, eventPointIncentiveSectionTarget.point), true, null, string.Empty);
				_isPlayRewardAnimation = _state.miniGame.initTotalUserPoint < eventPointIncentiveSectionTarget.point;
			}
		} else {
			_afterRewardItems.transform.localPosition = new Vector3(0f, 0f, 0f);
			_resultRewardItem.gameObject.SetActive (false);
		}

		// The shield shifts right by 110 for boss results.
		if (_isBoss) {
			_getRewardShield.transform.localPosition = new Vector3(110f,0f,0f);
		} else {
			_getRewardShield.transform.localPosition = new Vector3(0f,0f,0f);
		}

		var abilityType = _state.abilityType.Value;
		// The ability ceiling before play includes the player's upper bonus.
		var beforeUpperAbility = _state.beforePlayer.GetUpperAbility(abilityType) + _state.beforePlayer.GetUpperAbilityBonus ();
		var beforeCurrentAbility = _state.beforePlayer.GetAbilityValue(abilityType);
		var currentAbility = _state.player.GetAbilityValue(abilityType);

		var beforeAbilityGaugePercent = _state.beforePlayer.GetAbilityGaugePercent(abilityType);
		// Adds the ability gained this play to the new gauge reading, giving the viewer one
		// combined end value.
		var afterAbilityGaugePercent = (currentAbility - beforeCurrentAbility) + _state.player.GetAbilityGaugePercent(abilityType);

		_skipAbility = false;

		//ボスか否かで表示する能力値グラフ切り替え
		_normalAbilityViewer.gameObject.SetActive (!_isBoss);
		_bossAbilityViewer.gameObject.SetActive (_isBoss);

		abilityViewer.Set(abilityType, beforeCurrentAbility, currentAbility, beforeUpperAbility
			, beforeAbilityGaugePercent, afterAbilityGaugePercent);
		_gotAbilityAnimation.Setup(abilityType, _state.additionalAbilityPoint);

		// Knock-down data is shown only when the enemy was defeated, by anyone in the team.
		if (_remainLife <= 0) { //とどめをさしてたら
			_isWinDatasRoot.gameObject.SetActive (true);
			//自分のchdp
			_currentKnockDownPoint.Setup ( corpsInfo.gotKnockDownPoint,corpsInfo.gotKnockDownPoint);
			
			//チームのchdpランク
			string rankingTitle = string.Format(Localization.instance.Get("minigame_result_team_knock_down_point_ranking_title"),corpsInfo.GetTermName());
			_teamKnockDownPointRanking.SetTitle(rankingTitle);
			
			// Team ranks are colored with the same rule as the user's rank; points come from the
			// current term's knock-down totals, defaulting to 0.
			if (corpsInfo.teamRanking != null && corpsInfo.teamRankingAfter != null) {
				_teamKnockDownPointRanking.Setup ((int)corpsInfo.teamRanking.rank, (int)corpsInfo.teamRankingAfter.rank, false);
				if (corpsInfo.teamRanking.rank > corpsInfo.teamRankingAfter.rank) {
					_teamKnockDownPointRanking.SetCurrentRankColor (inRankColor);
				} else {
					_teamKnockDownPointRanking.SetCurrentRankColor (outRankColor);
				}
				_teamTeamKnockDownPoint.Setup ( 
					corpsInfo.teamRanking.GetPoint(_state.corpsInfo.GetTermData().termNumber, EventPointType.KnockDownPoint, 0),
					corpsInfo.teamRankingAfter.GetPoint(_state.corpsInfo.GetTermData().termNumber, EventPointType.KnockDownPoint, 0)						
				);
			} else {
				_teamKnockDownPointRanking.SetupNoRank ();
				_teamTeamKnockDownPoint.Setup (0, 0);
			}
		} else {
			_isWinDatasRoot.gameObject.SetActive (false);
		}
		
		_abilityTarget.transform.localPosition = _isBoss ? _bossAbilityTargetPosition :  _normalAbilityTargetPosition;

		// The alpha shield stays hidden until a rank-up popup needs it.
		_alphaShield.gameObject.SetActive (false);
	}

	public override Coroutine Show(MiniGameResultController.OnCompleteDelegate onComplete)
	{
		// Kept so ShowComplete can stop the sequence when skipped.
		_showCoroutine = StartCoroutine(CoShow(onComplete));

		return _showCoroutine;
	}

	protected override IEnumerator CoShow(MiniGameResultController.OnCompleteDelegate onComplete)
	{
		_onComplete = onComplete;
		// From here Skip is allowed to jump to ShowComplete.
		_progression = Progression.BeforePlayReward;

		float showTime = 0.3f;


		_title.Play();

		while (_title.isPlaying) {
			yield return new WaitForEndOfFrame ();
		}
		yield return new WaitForSeconds (0.1f);

		_getBattlePoint.Play (showTime);

		while (_getBattlePoint.isPlaying) {
			yield return new WaitForEndOfFrame ();
		}

		yield return new WaitForSeconds (0.3f);

		// The tweener is stored so ShowComplete can kill it mid-animation.
		_gauge.UseSlowSlider (true);
		_tweener = _gauge.To (_remainLife, showTime);

		var pitch = SeId.GaugeUp.GetMinPitch();
		var pitchMax = SeId.GaugeUp.GetMaxPitch();
		var pitchUp = SeId.GaugeUp.GetUpPitch();

		// Plays the gauge sound every 0.02 s while the tween runs, raising the pitch by the step
		// until it reaches the maximum.
		while(_tweener != null && _tweener.isComplete == false)
		{
			SoundManager.Instance.PlaySEByEffect(SeId.GaugeUp, 1, EffectSESourceIndex.Index1, pitch);

			if(pitch < pitchMax){
				pitch += pitchUp;
			}

			yield return new WaitForSeconds (0.02f);
		}

		yield return new WaitForSeconds (0.3f);


		// Exactly one branch runs: boss time-up with life left, a teammate's defeating blow, or
		// the user's own defeating blow, which alone awards the bonus.
		if (_remainLife > 0 && _isTimeUp ) { //タイムアップボーナス
			_winBonus.ShowTxtTimeUp (true);
			_gauge.HidePointNumber ();
			_gauge.ShowCover ();

			yield return new WaitForSeconds (0.1f);
		} else if( _remainLife <= 0 && !_isDestroyUser){ //チームHPゲージ０TOP

			_winBonus.ShowTxtWinTeammate(true);
			_gauge.HidePointNumber ();
			_gauge.ShowCover ();

			yield return new WaitForSeconds (0.1f);
		}else if (_remainLife <= 0) {
			yield return new WaitForSeconds (0.1f);
			_gauge.ShowCover ();

			_winBonus.ShowTxtWin (true);

			yield return new WaitForSeconds (0.1f);

			_gauge.HidePointNumber();
			_winBonus.Setup (_pointBonus);
            // Shows the bonus figure, flies it to the battle-point counter, then adds it so the
            // counter reaches the full power value.
            yield return StartCoroutine (_winBonus.coShowBonusPoint ());
			yield return new WaitForSeconds (0.3f);

			yield return StartCoroutine (_winBonus.CoShootPoint (_getBattlePoint.transform.position));

			SoundManager.Instance.PlaySE(SeId.GaugeUp);

			_getBattlePoint.AddPoint (_pointBonus);

			yield return new WaitForSeconds (0.3f);
		}

		_totalPersonalBattlePoint.Play (showTime);

		while (_totalPersonalBattlePoint.isPlaying) {
			yield return new WaitForEndOfFrame ();
		}

		yield return new WaitForSeconds (0.1f);

		// おくりもの
		if (_progression == Progression.PlayingReward) {
			while(_progression == Progression.PlayingReward) yield return 0;
		} else {
			if (_isPlayRewardAnimation) {
				// PlayingReward makes Skip a no-op while the gift animation runs.
				_progression = Progression.PlayingReward;

				if (_isPlayRewardAnimation) {
					var isPlayingGift = true;
					_resultRewardItem.Play (() => {
						isPlayingGift = false;
					});
					while (isPlayingGift) {
						yield return null;
					}
				}

				// AfterPlayReward stops ShowComplete from replaying the gift.
				_progression = Progression.AfterPlayReward;

				yield return new WaitForSeconds(0.2f);
			}
		}

		{
			// 能力
			yield return StartCoroutine(_gotAbilityAnimation.CoPlay());

			var waiting = true;
			abilityViewer.PlayAbilityUp(null, () =>
				{
					waiting = false;
				});

			while (waiting && _skipAbility == false)
			{
				yield return 0;
			}
		}


		// ランクアップ
		if (_state.isRankup == true)
		{
			ShowAlphaShield();

			var isPlayingRankup = true;
			// Set before opening the popup so Skip is ignored while it is open and ShowComplete
			// will not open it again.
			_progression = Progression.AfterPlayRankup;

			PlayerRankupPopupWindow.Open(_state.beforePlayer, _state.player, () =>
				{
					isPlayingRankup = false;
				}, new Vector3(-1000f, -1000f, 0f));

			while (isPlayingRankup == true)
			{
				yield return null;
			}

			yield return new WaitForSeconds(0.2f);

			HideAlphaShield();
        }

		_userRank.Play();
        while (_userRank.isPlaying) {
            yield return new WaitForEndOfFrame ();
        }

        yield return new WaitForSeconds(0.2f);


		// Team knock-down widgets were only set up for a defeated enemy, so they only play then.
		if (_remainLife <= 0) {

			_teamKnockDownPointRanking.Play();
	        while (_teamKnockDownPointRanking.isPlaying) {
	            yield return new WaitForEndOfFrame ();
	        }
	        yield return new WaitForSeconds(0.2f);


	        _teamTeamKnockDownPoint.Play(showTime);
	        while (_teamTeamKnockDownPoint.isPlaying) {
	            yield return new WaitForEndOfFrame ();
	        }
	        yield return new WaitForSeconds(0.2f);		
		}

        // The normal end runs through the same completion path as a skip.
        ShowComplete ();
    }

    public override void Skip()
    {
		if (_isProgressComplete)
		{
			return;
		}

		// Skip works only in BeforePlayReward or AfterPlayReward; before Show, during the gift and
		// from the rank-up onward it does nothing.
		if (_progression <= Progression.BeforeShow || _progression == Progression.PlayingReward || _progression >= Progression.AfterPlayRankup)
		{
			return;
		}

		ShowComplete();
    }

	public override void ShowComplete()
	{
		// Set first so a Skip during the chain below returns immediately.
		_isProgressComplete = true;

		base.ShowComplete();

		// Stops every running animation before snapping widgets to their final values.
		if (_showCoroutine != null)
		{
			StopCoroutine(_showCoroutine);
			_showCoroutine = null;
		}

		if(_winBonusShowPoint != null){
			StopCoroutine(_winBonusShowPoint);
			_winBonusShowPoint = null;
		}

		if(_winBonusShootPoint != null){
			StopCoroutine(_winBonusShootPoint);
			_winBonusShootPoint = null;
		}

		if (_tweener != null)
		{
			_tweener.Kill();
			_tweener = null;
		}

		// Snaps the HP gauge to the final life and clears the slow trailing bar.
		_gauge.currentPoint = _remainLife;
        _gauge.SetSlowGaugeValue(0);

		_title.PlayComplete ();

		// Mirrors the CoShow branches; the defeating player's count completes with _pointBonus,
		// the amount CoShow adds with AddPoint, while all others complete with 0.
		if (_remainLife <= 0) {
			if (_isDestroyUser) {
				_getBattlePoint.PlayComplete (_pointBonus);
				_winBonus.ShowTxtWin (false);
				_gauge.ShowCover ();
			} else {
				_getBattlePoint.PlayComplete (0);
				_winBonus.ShowTxtWinTeammate (false);
				_gauge.ShowCover ();
			}
		} else if (_isTimeUp) {
			_getBattlePoint.PlayComplete (0);
			_winBonus.ShowTxtTimeUp (false);
			_gauge.ShowCover ();
		} else {
			_getBattlePoint.PlayComplete (0);
		}
		_totalPersonalBattlePoint.PlayComplete (0);

		abilityViewer.SetResult(false);

		// If the gift has not finished playing, it plays now and the chain resumes in its
		// callback, so completion is delayed until the gift ends.
		if(_progression < Progression.AfterPlayReward && _isPlayRewardAnimation){
			_progression = Progression.PlayingReward;

			if (_isPlayRewardAnimation) {
				_resultRewardItem.Play (() => {
					_progression = Progression.AfterPlayReward;
					DoAfterSkipReward ();
				});
			}
		} else {
			DoAfterSkipReward ();
		}
    }

    void DoAfterSkipReward ()
    {
		abilityViewer.SetResult(false);

		// ランクアップ
		if (_progression < Progression.AfterPlayRankup && _state.isRankup == true)
		{
			ShowAlphaShield();

			PlayerRankupPopupWindow.Open(_state.beforePlayer, _state.player, () =>
				{
					_progression = Progression.AfterPlayRankup;
					DoAfterSkipPlayRankup();
					HideAlphaShield();
				}, new Vector3(-1000f, -1000f, 0f));
		} else {
			DoAfterSkipPlayRankup ();
		}
	}

	void DoAfterSkipPlayRankup()
	{
		// Set again here because the non-rank-up path reaches this without passing the popup
		// callback.
		_progression = Progression.AfterPlayRankup;

		_userRank.PlayComplete();
		// Knock-down widgets are completed only when they were set up, that is for a defeated
		// enemy.
		if (_remainLife <= 0) {
			_currentKnockDownPoint.PlayComplete (0);
			_teamKnockDownPointRanking.PlayComplete();
			_teamTeamKnockDownPoint.PlayComplete(0);
		}

		// The callback is cleared after use so the result screen reports completion once.
		if (_onComplete != null)
		{
			_onComplete();
			_onComplete = null;
		}

		// Clears the guard set in ShowComplete once the whole chain has finished.
		_isProgressComplete = false;
	}

	public void ShowAlphaShield(){
		// Starts fully transparent and fades to 0.8 alpha over 0.3 s, dimming the screen behind
		// the rank-up popup.
		_alphaShield.alpha = 0f;
		_alphaShield.ChangeAlpha(0.8f,0.3f,null);
		_alphaShield.gameObject.SetActive(true);
	}

	public void HideAlphaShield(){
		_alphaShield.ChangeAlpha(0,0.3f,()=>{
			// Checked because the object may be gone by the time the 0.3 s fade ends.
			if( _alphaShield.gameObject != null){
				_alphaShield.gameObject.SetActive(false);
			}
		});
	}

	public override void Format()
	{
		// Clears per-run flags, references and the battle-point counter so the next Setup starts
		// fresh.
		base.Format();
		_isTimeUp = false;
		_isDestroyUser = false;
		_onComplete = null;
		_showCoroutine = null;
		_winBonusShowPoint = null;
		_winBonusShootPoint = null;
		_tweener = null;
		_getBattlePoint.Reset();
	}
}
