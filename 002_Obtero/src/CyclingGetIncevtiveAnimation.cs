/*
 * Plays the love-meter reward sequence for the cycling event. Setup reads the state and the old
 * and new point data. PlayPointUp zooms the heart and bonus item toward the center and fills the
 * meter; when a reward is ready to receive, it shows the got and next reward popups before
 * everything slides back and the completion callback runs. Taps go to OnScreenTap, which uses the
 * _canGetItem, _isGettingItem and _isFinishing flags to jump to the reward stage, speed up the
 * popups or end the sequence early. PlayComplete runs the same skip path as a coroutine and then
 * shows the final values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using DG.Tweening;
using Holoville.HOTween;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Common;
using static Obtero.Const;
using Obtero;

public class CyclingGetIncevtiveAnimation : BaseScript
{
	[SerializeField] private CyclingLoveMeter _loveMeter;
	[SerializeField] private CyclingLoveMeter _loveMeterForAnimation;
	[SerializeField] private Transform _heartRoot;
	[SerializeField] private UISprite _loveMeterHeart;
	[SerializeField] private NumberImageTweener _loveMeterPercentNum;
	[SerializeField] private Transform _bonusItemRoot;
	[SerializeField] private UIWidget _bonusBackground;
	[SerializeField] private ColorObject _shield;
	[SerializeField] private ParticleSystem _addHeartEffect;

	[SerializeField] private PopObject _gotIncentivePopup;
	[SerializeField] private ItemIcon _gotIncentiveItemIcon;
	[SerializeField] private UILabel _gotIncentiveItemName;
	[SerializeField] private PopObject _nextIncentivePopup;
	[SerializeField] private ItemIcon _nextIncentiveItemIcon;
	[SerializeField] private UILabel _nextIncentiveItemName;
	[SerializeField] private ParticleSystem _lpShootEffect;
	[SerializeField] private ParticleSystem _heartHitEffect;
	[SerializeField] private ParticleSystem _heartMaxEffect;
	[SerializeField] private Animation _heartMaxAnimation;

	/// <summary>
	/// Set by a tap while reward popups run; the popup code reads it to show or hide a popup at
	/// once and to cut the tap wait short, and clears it before each wait.
	/// </summary>
	private bool _isSkip = false;
	private CyclingState _state;
	/// <summary>
	/// The old data's incentive level selects the reward just earned; the new data's level selects
	/// the next reward and the fill target.
	/// </summary>
	private UserEventPointWithIncentiveLevelData _oldLovePointData;
	private UserEventPointWithIncentiveLevelData _newLovePointData;
	/// <summary>
	/// Points of the next section, used as the divisor of the meter target when no reward is ready.
	/// </summary>
	private long _levelUpPoint;

	/// <summary>
	/// Zoomed layout that the heart and bonus item tween into; CoSkipPointUp snaps to the same
	/// values and compares the heart position with this target.
	/// </summary>
	private readonly Vector3 HeartInfoTargetPosition = new Vector3(-70f, -258f, 0f);
	private readonly Vector3 HeartInfoZoomScale = new Vector3(3.6f, 3.6f, 1f);
	private readonly Vector3 BonusItemTargetPosition = new Vector3(-251f, -393f, 0f);
	private readonly Vector3 BonusItemZoomScale = new Vector3(1.5f, 1.5f, 1f);
	/// <summary>
	/// Resting positions captured in Setup and restored by CoAnimationFinish; they are read from
	/// the live transforms, so Setup has to run while the roots are at rest.
	/// </summary>
	private Vector3 _oldHeartPosition;
	private Vector3 _oldBonusPosition;
	/// <summary>
	/// Seconds a reward popup stays up before it closes on its own, unless a tap ends the wait
	/// sooner.
	/// </summary>
	private const float TapWaitTime = 1.2f;
	/// <summary>
	/// Bonus background width in the zoomed layout; CoAnimationFinish puts it back to 212.
	/// </summary>
	private const int BonusItemBackground = 200;

	/// <summary>
	/// _canGetItem is true while a received reward is still to be shown, and _isGettingItem is true
	/// while the reward popups run; together they pick the branch in OnScreenTap.
	/// </summary>
	private bool _canGetItem = false;
	private bool _isGettingItem = false;
	/// <summary>
	/// Set at the end of CoAnimationFinish; once it is set, CoSkipPointUp no longer runs the reward
	/// stage.
	/// </summary>
	private bool _hasPlayed = false;
	/// <summary>
	/// Set once CoAnimationFinish has started; a tap then no longer starts another finish.
	/// </summary>
	private bool _isFinishing = false;

	public delegate IEnumerator AnimationFinishDelegate();
	public delegate void CompleteDelegate();
	private CompleteDelegate _onAllComplete;

	/// <summary>
	/// _startCoroutine is the running CoPlayPointUp, stopped on a skip or an early finish;
	/// _skipCoroutine keeps repeated taps from starting more than one CoSkipPointUp.
	/// </summary>
	private Coroutine _startCoroutine;
	private Coroutine _skipCoroutine;

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: a tap on the screen skips the reward animation
		WireTaps("OnScreenTap");
	}

	/// <summary>
	/// Must run before PlayPointUp or PlayComplete: it resets every flag and coroutine handle, puts
	/// both meters at the old values and takes the level-up divisor from the section of the new
	/// level.
	/// </summary>
	public void Setup( UserEventPointWithIncentiveLevelData oldLovePointData, UserEventPointWithIncentiveLevelData newLovePointData )
	{
		_state = CyclingLogic.GetState();
		_oldLovePointData = oldLovePointData;
		_newLovePointData = newLovePointData;

		_canGetItem = false;

		var nextSection = GetIncentiveSection( _newLovePointData.incentiveLevel );

		// 表示するプランの報酬IDが受け取り状態であるか
		if ( _state.cyclingInfo.hasReceiveIncentive == 1 )
		{
			_canGetItem = true;
		}

		_oldHeartPosition = _heartRoot.localPosition;
		_oldBonusPosition = _bonusItemRoot.localPosition;
		
		_loveMeter.Setup( oldLovePointData );
		_loveMeterForAnimation.Setup( oldLovePointData );

		if( nextSection != null)
		{
			_levelUpPoint = nextSection.GetPoint();
		}
		else
		{
			// nextSectionがnullの場合は一時的に1にしておく
			_levelUpPoint = 1;
		}

		_hasPlayed = false;
		_isFinishing = false;
		_isSkip = false;
		_startCoroutine  = null;
		_skipCoroutine = null;
	}
	/// <summary>
	/// Runs CoSkipPointUp to its end, which includes the popups and the finish when a reward is
	/// pending and not yet played, then forces both meters to the new values.
	/// </summary>
	public IEnumerator PlayComplete()
	{
		yield return StartCoroutine( CoSkipPointUp() );

		_loveMeter.ShowIncentive( _newLovePointData );
		_loveMeterForAnimation.ShowIncentive( _newLovePointData );
	}
	/// <summary>
	/// The callback is stored first so that both the null-data exit and CoAnimationFinish report
	/// completion through it.
	/// </summary>
	public void PlayPointUp( CompleteDelegate onComplete )
	{
		_onAllComplete = onComplete;

		if( _newLovePointData == null )
		{
			Debug.LogError( "New cutie love point data is null" );

			if( _onAllComplete != null )
			{
				_onAllComplete();
			}

			return;
		}

		_startCoroutine = StartCoroutine( CoPlayPointUp() );
	}
	private IEnumerator CoPlayPointUp()
	{
		var time = 0.5f;

		// 表示復活
		_shield.alpha = 0;
		_shield.gameObject.SetActive( true );
		_shield.ChangeAlpha( time, 0.3f );

		// The animation meter is turned on a frame before the real meter is turned off, so a meter
		// stays visible through the swap.
		_loveMeterForAnimation.gameObject.SetActive( true );
		yield return null;
		_loveMeter.gameObject.SetActive( false );

		// Center側へｽﾗｲﾄｲﾝ
		HOTween.To( _heartRoot, time, new TweenParms().Prop( "localPosition",HeartInfoTargetPosition ).Prop( "localScale", HeartInfoZoomScale ).Ease( EaseType.EaseInOutSine ) );
		HOTween.To( _bonusItemRoot, time, new TweenParms().Prop( "localPosition", BonusItemTargetPosition ).Prop( "localScale", BonusItemZoomScale ).Ease( EaseType.EaseInOutSine ) );
		HOTween.To( _bonusBackground, time, new TweenParms().Prop( "width", BonusItemBackground ).Ease( EaseType.EaseInOutSine ) );

		yield return new WaitForSeconds( time );
		yield return new WaitForSeconds( 0.1f );

		// The current fill is only logged here; the fill tween below starts from it.
		var percent = _loveMeterHeart.fillAmount;

		Debug.Log( "percent:  " + percent );

		// Target fill is full when a reward is ready, otherwise the share of the next level; for
		// example, incentivePoint 300 with _levelUpPoint 1000 gives 0.3, and the percent number
		// counts up to 30.
		float maxPercent;
		
		if ( _canGetItem )
		{
			maxPercent = 1;
		}
		else
		{
			maxPercent = (float)_newLovePointData.incentivePoint / (float)_levelUpPoint;
		}

		var heartTime = 0.6f;

		// AddHeart runs in its own coroutine; the loop sound and the fill tween start 0.2 s after
		// it.
		AddHeart( heartTime );
		yield return new WaitForSeconds( 0.2f );

		// 加算音
		SoundManager.Instance.PlayLoopSE( SeId.HeartLoop );

		UpdateLoveMeter( maxPercent, heartTime );

		yield return new WaitForSeconds( heartTime );

		// 加算音止める
		SoundManager.Instance.StopLoopSE();

		if ( _canGetItem )
		{
			// MAXエフェクト終了待ち
			_heartMaxEffect.gameObject.SetActive( true );
			_heartMaxEffect.Play();
			_heartMaxAnimation.Play( "CyclingLoveGaugeMax" );

			SoundManager.Instance.PlaySE( SeId.HeartBig );

			// Waits until both the particle effect and the max animation have ended, then hides
			// the zoomed group before the reward popups.
			while( _heartMaxEffect.isPlaying || _heartMaxAnimation.isPlaying )
			{
				yield return null;
			}

			_heartRoot.gameObject.SetActive( false );
			_bonusItemRoot.gameObject.SetActive( false );

			// CoAnimationFinish is passed as the callback, so the slide-back starts only after the
			// popups have closed.
			StartCoroutine( CoGetItem( CoAnimationFinish ) );
		}
		else
		{
			StartCoroutine( CoAnimationFinish() );
		}
	}
	/// <summary>
	/// Shows the earned reward from the old level's section, then the next reward from the new
	/// level's section, each as a popup that animates or, when _isSkip is set, appears and
	/// disappears at once. At the end it clears _isGettingItem and starts onComplete if one is
	/// given; CoSkipPointUp passes null and runs the finish itself.
	/// </summary>
	private IEnumerator CoGetItem( AnimationFinishDelegate onComplete )
	{
		// Here _isSkip means a tap ended the wait in CoSkipPointUp, so the shield is brought back
		// before the popups appear at once.
		if ( _isSkip )
		{
			_shield.gameObject.SetActive( true );
			_shield.ChangeAlpha( 0.5f, 0.2f );
		}

		// アイテム獲得したのでIncentiveGetAnimationへ
		_canGetItem = false;
		_isGettingItem = true;

		// GOT報酬
		var gotSection = GetIncentiveSection( _oldLovePointData.incentiveLevel );

		if ( gotSection != null )
		{
			yield return StartCoroutine( CoShowGotIncentiveProducts( gotSection ) );
		}

		// 次の報酬
		var nextSection = GetIncentiveSection( _newLovePointData.incentiveLevel );
		EventPointIncentiveSectionProductLargeData nextIncentive = GetNextIncentive( nextSection );

		if ( nextIncentive != null )
		{
			_nextIncentiveItemIcon.SetData( nextIncentive );
			_nextIncentiveItemName.text = nextIncentive.GetProductNameWithOutAmount();
			SoundManager.Instance.PlaySE( SeId.PracticeGetCollection );

			// isWaiting is cleared by the PopUp completion callback, and the loop below checks it
			// each frame.
			bool isWaiting = true;

			ShieldManager.Instance.DisplayClearShield();

			if ( _isSkip )
			{
				_nextIncentivePopup.gameObject.SetActive( true );
				isWaiting = false;
				ShieldManager.Instance.HideClearShield();
			}
			else
			{
				_nextIncentivePopup.PopUp( () =>
				{
					isWaiting = false;
					ShieldManager.Instance.HideClearShield();
				} );	
			}

			while ( isWaiting )
			{
				yield return 0;
			}

			// After an instant popup there is a 0.3 s pause; _isSkip is then cleared, so only a
			// new tap or the end of TapWaitTime closes the popup.
			if ( _isSkip )
			{
				yield return new WaitForSeconds( 0.3f );
			}
			_isSkip = false;

			// タップして戻る待ち
			float deltaTime = 0;

			while ( !_isSkip && deltaTime < TapWaitTime )
			{
				deltaTime += Time.deltaTime;
				yield return 0;
			}

			isWaiting = true;

			// 戻るのはすぐでも良いのでShield表示しない
			if ( _isSkip )
			{
				_nextIncentivePopup.gameObject.SetActive( false );
				isWaiting = false;
			}
			else
			{
				ShieldManager.Instance.DisplayClearShield();
				_nextIncentivePopup.PopDown( () =>
				{
					isWaiting = false;
					ShieldManager.Instance.HideClearShield();
				} );				
			}

			
			while ( isWaiting )
			{
				yield return 0;
			}

		}

		_isGettingItem = false;

		if ( onComplete != null )
		{
			StartCoroutine( onComplete() );
		}
	}
	/// <summary>
	/// Runs the same show, wait and close cycle as the next-reward popup for each non-null product,
	/// and ends at once when the list is null or empty.
	/// </summary>
	private IEnumerator CoShowGotIncentiveProducts( EventPointIncentiveSectionLargeData section )
	{
		List<EventPointIncentiveSectionProductLargeData> products = section.GetProducts();

		if ( products == null || products.Count == 0 )
		{
			yield break;
		}

		foreach ( EventPointIncentiveSectionProductLargeData product in products )
		{
			// 1行しか格納していないため１つのみ対応する
			if ( product == null )
			{
				continue;
			}

			ShieldManager.Instance.DisplayClearShield();

			SoundManager.Instance.PlaySE( SeId.PracticeGetCollection );

			_gotIncentiveItemIcon.SetData( product );
			_gotIncentiveItemName.text = product.GetProductNameWithOutAmount();

			bool isWaiting = true;
			_gotIncentivePopup.gameObject.SetActive( true );

			// タップでスキップされた場合はPopupしない
			if ( _isSkip )
			{
				isWaiting = false;
				ShieldManager.Instance.HideClearShield();
			}
			else
			{
				_gotIncentivePopup.PopUp( () =>
				{
					isWaiting = false;
					ShieldManager.Instance.HideClearShield();
				} );
			}

			while ( isWaiting )
			{
				yield return 0;
			}

			if ( _isSkip )
			{
				yield return new WaitForSeconds( 0.3f );
			}
			_isSkip = false;

			// タップして戻る待ち
			float deltaTime = 0;

			while ( !_isSkip && deltaTime < TapWaitTime )
			{
				deltaTime += Time.deltaTime;
				yield return 0;
			}

			 isWaiting = true;

			// 戻るのはすぐでも良いのでShield表示しない
			if ( _isSkip )
			{
				isWaiting = false;
				_gotIncentivePopup.gameObject.SetActive( false );
			}
			else
			{
				ShieldManager.Instance.DisplayClearShield();

				_gotIncentivePopup.PopDown( () =>
				{
					isWaiting = false;
					ShieldManager.Instance.HideClearShield();
				} );
			}			
			
			while ( isWaiting )
			{
				yield return 0;
			}
		}
	}
	/// <summary>
	/// Halts the running point-up: the main coroutine, the tweens on the animated objects, the
	/// add-heart effect and the loop sound. It goes on only while the reward stage is pending and
	/// not yet played. Then it snaps to the zoomed layout with a full meter and enters the get-item
	/// state, so a tap now sets _isSkip. It waits up to TapWaitTime and then runs the popups and
	/// the finish in order.
	/// </summary>
	private IEnumerator CoSkipPointUp()
	{
		if ( _startCoroutine != null )
		{
			StopCoroutine( _startCoroutine );
			_startCoroutine = null;
		}

		HOTween.Kill( _bonusItemRoot );
		HOTween.Kill( _heartRoot );
		HOTween.Kill( _bonusBackground );
		HOTween.Kill( _loveMeterHeart );
		HOTween.Kill( _loveMeterPercentNum );
		
		// エフェクト止める
		_addHeartEffect.Stop();
		_addHeartEffect.Clear();
		_addHeartEffect.gameObject.SetActive( false );

		if ( SoundManager.Instance.isPlayingLoopSE )
		{
			SoundManager.Instance.StopLoopSE();
		}

		// 演出中はスキップ可能なので、ここに処理は一連のスキップの入口として処理

		if ( _hasPlayed == false && _canGetItem )
		{
			_shield.gameObject.SetActive( true );
			_shield.ChangeAlpha( 0.5f, 0.3f );

			_loveMeter.gameObject.SetActive( false );
			_loveMeterForAnimation.SetLoveMeter( 1 );

			// The layout is written only when the heart is away from the zoomed target, such as
			// when the skip cut the slide-in short.
			if ( _heartRoot.localPosition != HeartInfoTargetPosition )
			{
				_heartRoot.localPosition = HeartInfoTargetPosition;
				_heartRoot.localScale = HeartInfoZoomScale;
				_heartRoot.gameObject.SetActive( true );

				_bonusItemRoot.localPosition = BonusItemTargetPosition;
				_bonusItemRoot.localScale = BonusItemZoomScale;
				_bonusItemRoot.gameObject.SetActive( true );

				_bonusBackground.width = BonusItemBackground;
				_bonusBackground.gameObject.SetActive( true );
			}

			_loveMeterForAnimation.gameObject.SetActive( true );

			_canGetItem = false;
			_isGettingItem = true;
			_isSkip = false;

			// タップして戻る待ち
			float deltaTime = 0;

			// A tap here goes through the get-item branch of OnScreenTap and sets _isSkip, which
			// ends this wait and makes CoGetItem show its popups at once.
			while ( _isSkip == false && deltaTime < TapWaitTime )
			{
				deltaTime += Time.deltaTime;
				yield return 0;
			}

			_loveMeterForAnimation.gameObject.SetActive( false );

			yield return StartCoroutine( CoGetItem( null ) );

			yield return StartCoroutine(CoAnimationFinish() );
		}
	}
	private void AddHeart( float time )
	{
		StartCoroutine( CoAddHeart( time ) );
	}
	/// <summary>
	/// Emits for the given time, then stops emission and waits for the remaining particles to die
	/// out before turning both effects off.
	/// </summary>
	private IEnumerator CoAddHeart( float time )
	{
		_addHeartEffect.gameObject.SetActive( true );
		_addHeartEffect.Play();

		_lpShootEffect.gameObject.SetActive( true );
		_lpShootEffect.Play();

		yield return new WaitForSeconds( time );;

		_addHeartEffect.Stop();
		_lpShootEffect.Stop();

		while ( _addHeartEffect.isPlaying || _lpShootEffect.isPlaying )
		{
			yield return null;
		}
		_lpShootEffect.gameObject.SetActive( false );
		_addHeartEffect.gameObject.SetActive( false );
	}
	/// <summary>
	/// Tweens the heart fill and the percent number to the same target over the same time; the
	/// number is floored, so 0.999 shows 99.
	/// </summary>
	private void UpdateLoveMeter( float percent, float time )
	{
		HOTween.To( _loveMeterHeart, time, new TweenParms().Prop( "fillAmount", percent ) );
		_loveMeterPercentNum.TweenTo( Mathf.FloorToInt(percent * 100), time, EaseType.Linear, NumberImageTweener.ResetType.Complete );

		StartCoroutine( CoHeartHitEffect( time ) );
	}
	/// <summary>
	/// Same emit, drain and hide pattern as CoAddHeart, applied to the hit effect.
	/// </summary>
	private IEnumerator CoHeartHitEffect( float time )
	{
		_heartHitEffect.gameObject.SetActive( true );
		_heartHitEffect.Play();

		yield return new WaitForSeconds( time );;

		_heartHitEffect.Stop();

		while ( _heartHitEffect.isPlaying )
		{
			yield return null;
		}

		_heartHitEffect.gameObject.SetActive( false );
	}

	/// <summary>
	/// Three branches, checked in order: a pending reward starts CoSkipPointUp once, running popups
	/// get _isSkip, and otherwise the point-up is stopped and the finish starts unless it has
	/// already started.
	/// </summary>
	private void OnScreenTap()
	{
		// 報酬を獲得可能な場合は報酬獲得演出をスキップ
		if ( _canGetItem )
		{
			if ( _skipCoroutine == null )
			{
				_skipCoroutine = StartCoroutine( CoSkipPointUp() );
			}
		}
		// 報酬を獲得が始まったのであればステート遷移させない
		else if ( _isGettingItem )
		{
			// タップ出来る時にのみ
			_isSkip = true;
		}
		else
		{
			if ( _isFinishing )
			{
				return;
			}

			if ( _startCoroutine != null )
			{
				StopCoroutine( _startCoroutine );
				_startCoroutine = null;
			}

			StartCoroutine( CoAnimationFinish() );
		}
	}
	/// <summary>
	/// Puts the new values on both meters and turns the heart and bonus roots back on, since the
	/// max path hid them. It then returns them to the resting layout, at once after a skip or by
	/// tween after 0.2 s.
	/// </summary>
	private IEnumerator CoAnimationFinish()
	{
		_isFinishing = true;
		var time = 0.5f;

		_loveMeter.ShowIncentive( _newLovePointData );
		_loveMeterForAnimation.ShowIncentive( _newLovePointData );
		_loveMeterForAnimation.gameObject.SetActive( true );
		_heartRoot.gameObject.SetActive( true );
		_bonusItemRoot.gameObject.SetActive( true );

		if ( SoundManager.Instance.isPlayingLoopSE )
		{
			SoundManager.Instance.StopLoopSE();
		}		

		// Spot側へｽﾗｲﾄｲﾝ
		if ( _isSkip )
		{
			_heartRoot.localPosition = _oldHeartPosition;
			_heartRoot.localScale = Vector3.one;

			_bonusItemRoot.localPosition = _oldBonusPosition;
			_bonusItemRoot.localScale = Vector3.one;

			_bonusBackground.width = 212;

			_shield.ChangeAlpha(0, 0.3f);
		}
		else
		{
			yield return new WaitForSeconds( 0.2f );

			HOTween.To( _heartRoot, time, new TweenParms().Prop( "localPosition", _oldHeartPosition ).Prop( "localScale", Vector3.one ).Ease( EaseType.EaseInOutSine ) );
			HOTween.To( _bonusItemRoot, time, new TweenParms().Prop( "localPosition", _oldBonusPosition ).Prop( "localScale", Vector3.one ).Ease( EaseType.EaseInOutSine ) );
			HOTween.To( _bonusBackground, time, new TweenParms().Prop( "width", 212 ).Ease( EaseType.EaseInOutSine ) );

			_shield.ChangeAlpha(0, 0.3f);

			yield return new WaitForSeconds( time );;

		}

		// The real meter is turned on a frame before the animation copy is turned off; after that,
		// _hasPlayed is set and the caller's callback runs.
		_loveMeter.gameObject.SetActive( true );
		_shield.gameObject.SetActive( false );
		yield return null;

		_loveMeterForAnimation.gameObject.SetActive( false );
		yield return 0;

		_hasPlayed = true;

		if( _onAllComplete != null)
		{
			_onAllComplete();
		}
	}
	/// <summary>
	/// Looks up the master data section for the state's event, the BP point type and the given
	/// level; the result may be null, and each caller checks for that.
	/// </summary>
	private EventPointIncentiveSectionLargeData GetIncentiveSection( int level )
	{
		return MasterDataManager.GetEventPointIncentiveLevelSection( _state.eventId.Value,EventPointType.BP, level);
	}
	/// <summary>
	/// Returns the first non-null product of the section, or null when the section is null or has
	/// no non-null product; a null result skips the next-reward popup.
	/// </summary>
	private EventPointIncentiveSectionProductLargeData GetNextIncentive( EventPointIncentiveSectionLargeData nextSection )
	{
		EventPointIncentiveSectionProductLargeData nextIncentive = null;

		if ( nextSection != null )
		{
			// 次に表示するプランの報酬のマスターデータを取得
			List<EventPointIncentiveSectionProductLargeData> nextIncentiveData = nextSection.GetProducts();

			if ( nextIncentiveData != null && nextIncentiveData.Count > 0 )
			{
				foreach ( EventPointIncentiveSectionProductLargeData incentive in nextIncentiveData )
				{
					// 1行しか格納していないので
					if ( incentive != null )
					{
						nextIncentive = incentive;
						break;
					}
				}
			}
		}

		return nextIncentive;
	}
}
