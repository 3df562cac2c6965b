/*
 * Drives the practice result screen from the practice service state. Setup reads that state to
 * fill the four ability viewers, the total-ability number, the _kantokuAbilty / _kantokuCoin
 * objects and the speech text, and it places both avatars. Show pops the panel up and then starts
 * CoAnimationPlay. That coroutine waits for every ability gauge, counts up any coins earned, and
 * hands over to CoFooterAnimation for collected goods, the pair stamp, the speech bubble and the
 * OK button. While _canSkip is set, SkipAbilitiesAnimation can cut the first stage short by
 * jumping to final values and running the same footer. Hide with a callback pops everything down.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;
using static Obtero.Const;

public class PracticeResultPanel : BaseScript
{
	public delegate void OnShowComplete();
	public delegate void OnAnimationComplete();
	public delegate void OnHideComplete();

	/// <summary>
	/// Coins needed to show _kantokuCoin; Setup shows it only when the total ability did not rise,
	/// because _kantokuAbilty takes precedence.
	/// </summary>
	const int _kantokuCoinValue = 2000;
	private delegate void SparkEffectDelegate();

	[SerializeField]
	PlayerAvatarAnimation _playerAvatarPrefab;
	[SerializeField]
	CutieAvatarAnimation _cutieAvatarPrefab;
	[SerializeField]
	PopObject resultPopObject;
	[SerializeField]
	PopObject okButtonPopObject;
	[SerializeField]
	GameObject _kantokuAbilty;
	[SerializeField]
	GameObject _kantokuCoin;
	[SerializeField]
	PracticeAbilityViewer[] abilities;
	[SerializeField]
	NumberImage _totalAbilityNumber;
	[SerializeField]
	NumberImageTweener _getCoinNumber;
	[SerializeField]
	GameObject[] _coinEffects;
	[SerializeField]
	PracticeResultGoodsInfo _goodsInfo;
	[SerializeField]
	AirBurstEffect _goodsSparkEffect;
	[SerializeField]
	PracticeResultPairPlayerInfo _pairPlayerInfo;
	[SerializeField]
	AirBurstEffect _pairSparkEffect;
	[SerializeField]
	UIWidget _playerRenderQueue;
	[SerializeField]
	UIWidget _cutieRenderQueue;
	[SerializeField]
	GameObject _largeFukidashi;
	[SerializeField]
	UILabel _largeFukidashiText;
	[SerializeField]
	GameObject _smallFukidashi;
	[SerializeField]
	UILabel _smallFukidashiText;

	[SerializeField]
	float _popupScale;
	[SerializeField]
	float _popupTime;
	[SerializeField]
	float _popupShow;
	[SerializeField]
	float _popdownTime;
	[SerializeField]
	EaseType _popupEaseType = EaseType.EaseOutCirc;
	[SerializeField]
	EaseType _popdownEaseType = EaseType.EaseInCirc;
	[SerializeField]
	int _coinPlaySpeed;
	[SerializeField]
	float _coinPlayTimeMin;
	[SerializeField]
	float _coinScale;
	[SerializeField]
	float _coinupTime;
	[SerializeField]
	float _coinShow;
	[SerializeField]
	float _coindownTime;
	[SerializeField]
	EaseType _coinEaseType = EaseType.EaseOutCirc;
	[SerializeField]
	EaseType _coindownEaseType = EaseType.EaseInCirc;
	[SerializeField]
	Vector3 _stampShowScale;
	[SerializeField]
	float _stampInTime;
	[SerializeField]
	EaseType _stampInEaseType;
	[SerializeField]
	float _stampShakeRange;
	[SerializeField]
	float _stampShakeTime;
	[SerializeField]
	float _delayShowGoods;
	[SerializeField]
	float _delayShowPairPlayer;
	[SerializeField]
	float _waitCutieScoreEnd;
	
	[SerializeField]
	UIPanel _resultPanel;
	[SerializeField]
	UIPanel _resultAbilityPanel;
	[SerializeField]
	UIPanel _goodsPanel;
	[SerializeField]
	UIPanel _pairPanel;
	[SerializeField]
	UIPanel _coinEffectPanel;
	[SerializeField]
	UISprite _goodsIconSprite;
	[SerializeField]
	SparkEffect _goodsIconSpark;
	[SerializeField]
	UIAtlas _commonAtlas;

	int _oldTotalAbility;
	/// <summary>
	/// True only during the ability and coin stage of CoAnimationPlay; SkipAbilitiesAnimation
	/// returns early outside that window and clears it, so the footer is started at most once per
	/// run.
	/// </summary>
	bool _canSkip;
	/// <summary>
	/// Lets CoFooterAnimation play the coin burst itself when a skip stopped CoAnimationPlay before
	/// it got that far.
	/// </summary>
	bool _isPlayedGetCoinEffect;
	/// <summary>
	/// Added to each ability's upper limit from the player data before it is handed to the viewers.
	/// </summary>
	int _bonusUpperAbility;

	PlayerLargeData _player;
	PlayerLargeData _afterPlayer;
	CutieAvatarAnimation _cutieAvatar;
	PlayerAvatarAnimation _playerAvatar;
	OnHideComplete _onHideComplete;
	OnAnimationComplete _onAnimComplete;

	bool _isAbilityUpAnimating;
	/// <summary>
	/// Number of gauges filled so far in this run; CoTotalAbilityUp shows the old total plus this
	/// count.
	/// </summary>
	int _addedAbilty;
	/// <summary>
	/// Completion callbacks received; reaching 4, one per viewer made in Awake, ends the ability
	/// stage.
	/// </summary>
	int _abilityCounter;
	Color _abilityOldColor = ColorSelector.GetColorByName("txt_practice_result_ability_old");
	Color _abilityNewColor = ColorSelector.GetColorByName("txt_practice_result_ability_new");
	/// <summary>
	/// Lower bounds of the coin burst tiers, one per entry in _coinEffects; PlayCoinGetEffect picks
	/// the tier.
	/// </summary>
	int[] _gotCoinTargets = new int[] {0, 100, 500, 1000, 5000};

	public override void Awake()
	{
		// as the scene file filled: a viewer for each of the four practice abilities, a coin burst with its particles for each coin tier
		abilities = new PracticeAbilityViewer[4];
		for (int i = 0; i < abilities.Length; i++) abilities[i] = Instantiate(Resources.Load<PracticeAbilityViewer>("PracticeAbilityViewer"), transform);
		_coinEffects = new GameObject[_gotCoinTargets.Length];
		for (int i = 0; i < _coinEffects.Length; i++) _coinEffects[i] = NGUITools.AddChild<ParticleSystem>(_coinEffectPanel.gameObject).gameObject;
		// as the scene file filled: the coin count-up's speed, in coins a second
		_coinPlaySpeed = 600;
		base.Awake();
		_playerRenderQueue.gameObject.SetActive(false);
		_cutieRenderQueue.gameObject.SetActive(false);
		// Starts with every panel off, so nothing appears until Show.
		Hide();
	}

	public void Hide()
	{
		_resultPanel.gameObject.SetActive(false);
		_resultAbilityPanel.gameObject.SetActive(false);
		_goodsPanel.gameObject.SetActive(false);
		_pairPanel.gameObject.SetActive(false);
		_coinEffectPanel.gameObject.SetActive(false);
	}

	public override void Init()
	{
		// Keeps the result popup at zero scale until Show pops it up.
		resultPopObject.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Must run before Show, which plays the avatars stored here; the service state is read again
	/// later rather than kept whole.
	/// </summary>
	public void Setup(PlayerAvatarAnimation player, CutieAvatarAnimation cutieAvatar){
		var state = PracticeServiceGenerated.New().GetState();

		_bonusUpperAbility = state.bonusUpperAbility;
		_player = state.player;
		_afterPlayer = state.afterPlayer;
		
		_getCoinNumber.number = 0;
		
		_playerAvatar = player;
		_cutieAvatar = cutieAvatar;

		_goodsInfo.Setup();
		_pairPlayerInfo.Setup();

		SetupAbilities();
		
		_kantokuCoin.SetActive(false);
		_kantokuAbilty.SetActive(false);

		var hasTotalAbilityIncreased = false;
		// When either player record is missing, the total counts as not increased and only the
		// coin check decides.
		if (_player != null && _afterPlayer != null) {
			hasTotalAbilityIncreased = _afterPlayer.GetTotalAbility() > _player.GetTotalAbility();
		}

		if (hasTotalAbilityIncreased) {
			_kantokuAbilty.SetActive(true);
		} else if (state.gotCoin >= _kantokuCoinValue) {
			_kantokuCoin.SetActive(true);
		}
		
		SetAvatar();

		CutieSerifData csd = null;
		// Uses the current cutie's own line for this key when it has one, otherwise the localized
		// default.
		if (MyUserData.Instance.GetCurrentCutieData() != null){
			csd = MyUserData.Instance.GetCutieSerifData("practice_result_goods_collect", MyUserData.Instance.GetCurrentCutieData().id);
		}
		
		var serif = csd != null ? csd.serif : Localization.instance.Get("practice_result_goods_collect");

		// Both bubbles get the same text because which one appears is decided only at the end of
		// CoFooterAnimation.
		_largeFukidashiText.text = serif;
		_smallFukidashiText.text = serif;
		_smallFukidashi.SetActive(false);
		_largeFukidashi.SetActive(false);
		ResetAnimation();

		gameObject.SetActive(true);
	}

	private void SetAvatar()
	{
		_playerAvatar.gameObject.SetActive(true);
		// Each avatar is reparented beside its render-queue widget, reset to a fixed 1.13 scale at
		// the origin, and has its renderQueueAdjuster pointed at that widget.
		_playerAvatar.transform.parent = _playerRenderQueue.transform.parent;
		_playerAvatar.transform.localScale = new Vector3(1.13f, 1.13f, 1);
		_playerAvatar.transform.localPosition = Vector3.zero;
		_playerAvatar.renderQueueAdjuster.targetWidget = _playerRenderQueue;

		_cutieAvatar.gameObject.SetActive(true);
		_cutieAvatar.transform.parent = _cutieRenderQueue.transform.parent;
		_cutieAvatar.transform.localScale = new Vector3(1.13f, 1.13f, 1);
		_cutieAvatar.transform.localPosition = Vector3.zero;
		_cutieAvatar.renderQueueAdjuster.targetWidget = _cutieRenderQueue;
		_cutieAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
	}

	public void Show(OnShowComplete onShowComplete, OnAnimationComplete onAnimationComplete)
	{
		// Kept until CoFooterAnimation finishes, which is when the OK button has popped up.
		_onAnimComplete = onAnimationComplete;
		_resultPanel.gameObject.SetActive(true);
		_coinEffectPanel.gameObject.SetActive(true);
		_playerRenderQueue.gameObject.SetActive(true);
		_cutieRenderQueue.gameObject.SetActive(true);

		_playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
		_cutieAvatar.Play(CutieAvatarAnimation.AnimationName.Score);

		resultPopObject.PopUp(delegate {
			_resultAbilityPanel.gameObject.SetActive(true);

			if (_playerAvatar != null)
			{
				_playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
			}

			if (onShowComplete != null)
			{
				onShowComplete();
			}

			// Started by name so that SkipAbilitiesAnimation can stop it with
			// StopCoroutine("CoAnimationPlay"); a coroutine started from an IEnumerator cannot be
			// stopped by name.
			StartCoroutine("CoAnimationPlay");
		});
	}
	
	IEnumerator CoAnimationPlay()
	{
		_canSkip = true;
		_isPlayedGetCoinEffect = false;

		// Clears leftovers of any previous run before animating.
		ResetAnimation();
		
		var state = PracticeServiceGenerated.New().GetState();

		_cutieAvatar.Play(CutieAvatarAnimation.AnimationName.Score);
		_playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
		
		yield return new WaitForSeconds(0.5f);

		_addedAbilty = 0;
		_abilityCounter = 0;
		_isAbilityUpAnimating = true;
		foreach (var ability in abilities)
		{
			ability.PlayAbilityUp(OnGaugeFull, OnAbilityUpComplete);
		}

		// Polls each frame until OnAbilityUpComplete has heard from all four viewers.
		while (_isAbilityUpAnimating)
		{
			yield return 0;
		}

		var gotCoin = state.gotCoin;
		if (gotCoin > 0) {
			yield return new WaitForSeconds(0.5f);

			CoinPopup(_getCoinNumber.gameObject);
			yield return new WaitForSeconds(_coinupTime);
			
			yield return new WaitForSeconds(0.2f);
			SoundManager.Instance.PlayLoopSE(SeId.ResultGetCoin, 0);
			
			// The count-up lasts gotCoin / _coinPlaySpeed seconds, but never less than
			// _coinPlayTimeMin: at speed 600, 300 coins take 0.5 s and 1200 coins take 2 s.
			var coinTime = (float)gotCoin / (float)_coinPlaySpeed;
			coinTime = Mathf.Max(coinTime, _coinPlayTimeMin);
			_getCoinNumber.TweenTo(gotCoin, coinTime, EaseType.Linear, NumberImageTweener.ResetType.Complete, null, null);
			yield return new WaitForSeconds(coinTime);

			SoundManager.Instance.StopLoopSE();
			
			yield return new WaitForSeconds(_coinShow);
			
			PlayCoinGetEffect(gotCoin);
			_isPlayedGetCoinEffect = true;
			
			yield return new WaitForSeconds(0.5f);

			CoinPopdown(_getCoinNumber.gameObject);
			
			yield return new WaitForSeconds(0.2f);
		}
		
		// Closes the skip window before starting the footer, so a later skip cannot start
		// CoFooterAnimation a second time.
		_canSkip = false;

		StartCoroutine(CoFooterAnimation());
	}

	IEnumerator CoFooterAnimation(){
		var state = PracticeServiceGenerated.New().GetState();

		var gotCoin = state.gotCoin;
		// After a skip the count may not have finished, so the final number is set directly and
		// the burst played here.
		if (! _isPlayedGetCoinEffect && gotCoin > 0)
		{
			_getCoinNumber.number = gotCoin;
			PlayCoinGetEffect(gotCoin);
			yield return new WaitForSeconds(0.5f);
		}
		
		//グッツGET
		if (state.collectionItemIds.Count > 0){
			_goodsPanel.gameObject.SetActive(true);
			yield return new WaitForSeconds(_delayShowGoods);
			SoundManager.Instance.PlaySE(SeId.PracticeGetCollection, 0);
			yield return StampObject(_goodsInfo.gameObject, _goodsSparkEffect);

			// For each item, the existing icons shift right, a new icon is stamped at the first
			// slot's position, and after 0.3 s it is replaced by a permanent icon in _goodsInfo.
			for (int i = 0; i < state.collectionItemIds.Count; i ++)
			{
				_goodsInfo.MoveIconsRight(0.1f);
				yield return new WaitForSeconds(0.1f);

				var itemId = state.collectionItemIds[i];
				var itemData = MasterDataManager.GetItem(itemId);

				_goodsIconSprite.gameObject.transform.position = _goodsInfo.GetInitIconWorldPosition();
				_goodsIconSpark.transform.position = _goodsInfo.GetInitIconWorldPosition();

				var op = _goodsIconSprite.Show(itemData);
				// If loading the item image fails or leaves the sprite disabled, the error sprite
				// from the common atlas is used; this can run after the loop has moved on.
				op.OnCompleted(delegate
				{
					if (!op.Success || !_goodsIconSprite.enabled)
					{
						_goodsIconSprite.enabled = true;
						_goodsIconSprite.atlas = _commonAtlas;
						_goodsIconSprite.spriteName = "good_img_error";
					}
				});

				_goodsIconSprite.gameObject.SetActive(true);
				// Not yielded, so the stamp and spark run alongside the 0.3 s wait instead of
				// delaying it.
				StampObject(_goodsIconSprite.gameObject, _goodsIconSpark);
				yield return new WaitForSeconds(0.3f);
				
				_goodsInfo.CreateNewIcon(itemData);
				_goodsIconSprite.gameObject.SetActive(false);
			}
		}
		
		//バディ解散
		if (state.isPairTraining){
			_pairPanel.gameObject.SetActive(true);
			yield return new WaitForSeconds(_delayShowPairPlayer);
			SoundManager.Instance.PlaySE(SeId.PracticeGetCollection, 0);
			yield return StampObject(_pairPlayerInfo.gameObject, _pairSparkEffect);
      	}
		
		//評価セリフとボタン
		yield return new WaitForSeconds(_waitCutieScoreEnd);
		_cutieAvatar.Play(CutieAvatarAnimation.AnimationName.ScoreEnd);
		// Waits for the ScoreEnd clip to end before the speech bubble appears.
		while (_cutieAvatar.isPlaying) {
			yield return 0;
		}
		
		// The small bubble is used whenever the goods or pair panel was shown; otherwise the large
		// one.
		var isSmallFukidashi = state.collectionItemIds.Count > 0 || state.isPairTraining;
		var fukidashi = isSmallFukidashi ? _smallFukidashi : _largeFukidashi;
		fukidashi.transform.localScale = new Vector3(0.01f, 0.01f, 1);
		fukidashi.SetActive(true);
		var isShowingSerif = true;
		// Grows the bubble from 0.01 to full scale; the local flag, cleared in OnComplete, holds
		// the coroutine until the tween ends.
		HOTween.To(fukidashi.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one)
			.Ease(EaseType.EaseOutBack)
			.OnComplete(delegate{ isShowingSerif = false; })
		);
		while (isShowingSerif)
		{
			yield return 0;
		}

		okButtonPopObject.gameObject.SetActive(true);
		okButtonPopObject.transform.localScale = Vector3.zero;
		okButtonPopObject.PopUp();
		_cutieAvatar.Play(CutieAvatarAnimation.AnimationName.ScoreEndStay);
		_playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Joy);
		_playerAvatar.face = BaseAvatarAnimation.Face.Smiley;
		_cutieAvatar.currentWrapMode = WrapMode.Loop;
		_playerAvatar.currentWrapMode = WrapMode.Loop;
		_goodsSparkEffect.gameObject.SetActive(false);
		_pairSparkEffect.gameObject.SetActive(false);

		if (_onAnimComplete != null)
		{
			_onAnimComplete();
		}
	}
	
	void SkipAbilitiesAnimation()
	{
		if (!_canSkip)
		{
			return;
		}
		
		_canSkip = false;
		
		SoundManager.Instance.PlaySE(SeId.Button, 0);
		
		//ステータスの演出スキップ
		StopCoroutine("CoAnimationPlay");
		SoundManager.Instance.StopLoopSE();
		
		foreach (var ability in abilities)
		{
			ability.SetResult(false);
		}
		
		var practiceState = PracticeServiceGenerated.New().GetState();
		var oldTotalAbility = 0;
		var totalAbility = 0;
		// Both totals stay 0 when either player record is missing, so the number shows 0 in the
		// old color.
		if (practiceState.player != null && practiceState.afterPlayer != null)
		{
			oldTotalAbility = practiceState.player.GetTotalAbility();
			totalAbility = practiceState.afterPlayer.GetTotalAbility();
		}
		_totalAbilityNumber.number = totalAbility;
		_totalAbilityNumber.color = totalAbility > oldTotalAbility ? _abilityNewColor : _abilityOldColor;
		
		StartCoroutine(CoFooterAnimation());
	}
	
	void PlayCoinGetEffect(int gotCoin)
	{
		// Picks the tier i with _gotCoinTargets[i] <= gotCoin < _gotCoinTargets[i + 1]. With no
		// match the loop runs out and index stays at the last tier: 750 gives index 2, and 5000 or
		// 8000 gives index 4.
		var index = 0;
		for (int i = 0; i < _coinEffects.Length; i++)
		{
			index = i;
			
			if (i + 1 < _gotCoinTargets.Length)
			{
				if (_gotCoinTargets[i] <= gotCoin && gotCoin < _gotCoinTargets[i + 1])
				{
					break;
				}
			}
		}

		// Clears leftover particles before reactivating so that the burst starts fresh.
		_coinEffects[index].GetComponent<ParticleSystem>().Clear();
		_coinEffects[index].SetActive(true);
		SoundManager.Instance.PlaySE(SeId.GetCoinS, 3);
	}

	void SetupAbilities()
	{
		// Without both player records the viewers are left unset and the total number is not
		// initialized.
		if (_player != null && _afterPlayer != null)
		{
			_oldTotalAbility = _player.GetTotalAbility();
			_totalAbilityNumber.color = _abilityOldColor;
			_totalAbilityNumber.number = _oldTotalAbility;

			var abilityTypes = _afterPlayer.positionData.abilityTypesForPractice;
			for (var i = 0; i < abilityTypes.Count; i++)
		    {
				var abilityType = abilityTypes[i];
				var upperAbility = _player.GetUpperAbility(abilityType) + _bonusUpperAbility;
				var preValue = _player.GetAbilityValue(abilityType);
				var preGaugePer = _player.GetAbilityGaugePercent(abilityType);
				var newValue = _afterPlayer.GetAbilityValue(abilityType);
				// Gauge amount to animate: whole levels gained plus the after gauge value, so
				// going from 10 to 12 with an after gauge of 0.3 gives 2.3.
				var addGaugePer = (float)(newValue - preValue) + _afterPlayer.GetAbilityGaugePercent(abilityType);
				// Indexed by position, so abilityTypes must have no more entries than the four
				// viewers.
				abilities[i].Set(abilityTypes[i], preValue, newValue, upperAbility, preGaugePer, addGaugePer);
			}
		}
	}
	
	void OnGaugeFull()
	{
		_addedAbilty ++;
		// Restarting by name means a quick run of filled gauges shows one popup with the latest
		// count instead of several overlapping ones.
		StopCoroutine("CoTotalAbilityUp");
		StartCoroutine("CoTotalAbilityUp");
	}
	
	void OnAbilityUpComplete()
	{
		_abilityCounter ++;
		// Only the fourth callback ends the stage and replaces the running count with the exact
		// after total.
		if (_abilityCounter == 4)
		{
			_isAbilityUpAnimating = false;
			if (_afterPlayer != null)
			{
				_totalAbilityNumber.number = _afterPlayer.GetTotalAbility();
			}
		}
	}
	
	IEnumerator CoTotalAbilityUp()
	{
		// An old total of 120 with two gauges filled shows 122.
		_totalAbilityNumber.number = _oldTotalAbility + _addedAbilty;
		_totalAbilityNumber.color = _abilityNewColor;
		PopupObject(_totalAbilityNumber.gameObject);
		yield return new WaitForSeconds(_popupTime);
		
		yield return new WaitForSeconds(_popupShow);

		PopdownObject(_totalAbilityNumber.gameObject);
	}
	
	/// <summary>
	/// Returns the Coroutine so a caller can yield on it to wait for the stamp, or ignore it to let
	/// the stamp run in parallel.
	/// </summary>
	Coroutine StampObject(GameObject go, AirBurstEffect spark)
	{
		return StartCoroutine(CoStampObject(go, delegate{
			spark.gameObject.SetActive(true);
			spark.Play();
		}));
	}
	
	Coroutine StampObject(GameObject go, SparkEffect spark)
	{
		return StartCoroutine(CoStampObject(go, delegate{
			spark.gameObject.SetActive(true);
			spark.Play();
		}));
	}
	
	/// <summary>
	/// Shrinks from _stampShowScale to normal size, then fires the spark and the shake. It returns
	/// after half the shake time, so the next step starts while the shake still plays.
	/// </summary>
	IEnumerator CoStampObject(GameObject go, SparkEffectDelegate spark)
	{
		go.SetActive(true);
		go.transform.localScale = _stampShowScale;
		
		HOTween.To(go.transform, _stampInTime, new TweenParms().Prop("localScale", Vector3.one)
           .Ease(_stampInEaseType));
		
		yield return new WaitForSeconds(_stampInTime);
		
		spark();
		var motion = MotionObject.GetMotionObject(go);
		motion.Setup();
		motion.Shake(_stampShakeRange, null, _stampShakeTime);
		
		yield return new WaitForSeconds(_stampShakeTime / 2f);
	}

	public void Hide(OnHideComplete onHideComplete)
	{
		_onHideComplete = onHideComplete;
		// Pops down whichever bubble CoFooterAnimation showed, checking the large one first.
		var fukidashi = _largeFukidashi.activeSelf ? _largeFukidashi : _smallFukidashi;
		var motion = MotionObject.GetMotionObject(fukidashi);
		motion.PopDown(0.2f, null);
		StartCoroutine(CoHide());
	}
	
	IEnumerator CoHide()
	{
		okButtonPopObject.PopDown();
		yield return new WaitForSeconds(0.1f);
		// _onHideComplete fires only once the result popup's pop-down completes.
		resultPopObject.PopDown(delegate {
			if (_onHideComplete != null)
			{
				_onHideComplete();

			}
		});
	}

	public override void Format()
	{
		// Drops the callbacks so that a reused panel does not call back into an earlier caller.
		_onHideComplete = null;
		_onAnimComplete = null;

		base.Format();
	}

    void CoinPopup(GameObject go)
    {
		var motion = MotionObject.GetMotionObject(go);
		motion.gameObject.SetActive(true);
		// Sets up the motion object only the first time, then pops the object to _coinScale with
		// the coin timing.
		if (!motion.isInited)
		{
			motion.Setup();
		}
        motion.PopUp(_coinScale, _coinupTime, _coinEaseType, null);
    }
	
    void CoinPopdown(GameObject go)
    {
		var motion = MotionObject.GetMotionObject(go);
        motion.PopDown(_coindownTime, _coindownEaseType);
    }
    
    void PopupObject(GameObject go)
    {
		var motion = MotionObject.GetMotionObject(go);
		motion.gameObject.SetActive(true);
		// Same pattern as CoinPopup, but uses the _popup tuning values for the total-ability
		// number.
		if (!motion.isInited)
		{
			motion.Setup();
		}
        motion.PopUp(_popupScale, _popupTime, _popupEaseType, null);
    }
	
    void PopdownObject(GameObject go)
    {
		var motion = MotionObject.GetMotionObject(go);
        motion.PopDown(_popdownTime, _popdownEaseType);
    }

	//演出再生のためにリセット処理
	void ResetAnimation() {
		_smallFukidashi.SetActive(false);
		_largeFukidashi.SetActive(false);
		okButtonPopObject.gameObject.SetActive(false);
		_pairPlayerInfo.gameObject.SetActive(false);
		_pairSparkEffect.gameObject.SetActive(false);
		_goodsSparkEffect.gameObject.SetActive(false);
		_goodsInfo.gameObject.SetActive(false);
		// Restores the coin number's scale before the next run pops it up.
		_getCoinNumber.transform.localScale = Vector3.one;
		foreach (var coinEffect in _coinEffects) {
			coinEffect.SetActive(false);
		}
	}
}
