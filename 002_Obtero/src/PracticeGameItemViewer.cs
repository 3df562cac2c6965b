/*
 * Animates one game item's experience gauge on a practice result. Set derives the before and after
 * fill ratios from the item's current experience and the amount just gained, each clamped to 0..1,
 * and draws the starting state. PlayGaugeUp then tweens the experienceGauge property linearly to
 * the new ratio. When the gauge reaches 1, the setter pauses the tween for a short full-gauge
 * effect in CoGaugeFull. SetResult jumps to the final state at any time.
 */
using Obtero.Models.Data;
using UnityEngine;
using Obtero.Common;
using Obtero.Assets;
using Holoville.HOTween;


/// <summary>
/// ゲームアイテム成長制御
/// </summary>
public class PracticeGameItemViewer : MonoBehaviour
{
    // Complete
    public delegate void OnComplete();
    // CompleteEndTweener
    public delegate void OnCompleteEndTweener();
    // GaugeFull
    public delegate void OnGaugeFull();
	
	/// <summary>
	/// Gauge units per second. For example, a rise from 0.5 to 0.8 at 0.5 lasts 0.6 seconds.
	/// </summary>
	[SerializeField] float				_gaugeUpSpeed = 0.5f;
	[SerializeField] ItemIcon			_gameItemIcon;
	[SerializeField] GameObject			_maxIcon;
	[SerializeField] UISlider			_newExperienceSlider;
	[SerializeField] GameObject			_newExperienceSliderThumb;
	[SerializeField] UISlider			_oldExperienceSlider;
	[SerializeField] UISprite			_oldExperienceForeground;
	[SerializeField] GameObject			_gaugeFullEffect;
	[SerializeField] float				_seGaugeStep;

	float _sePitch = SeIdExt.GetMinPitch( SeId.GaugeUp );
	float _sePitchMax = SeIdExt.GetMaxPitch( SeId.GaugeUp );
	float _sePitchUp = SeIdExt.GetUpPitch( SeId.GaugeUp );
	float _sePrevGauge = 0.0f;

    readonly Color _experienceOldColor = ColorSelector.GetColorByName( "txt_practice_result_ability_old" );
    readonly Color _experienceNewColor = ColorSelector.GetColorByName( "txt_practice_result_ability_new" );
    /// <summary>
    /// Full gauge. Because the target ratio is clamped to this, it is reached only as the tween's
    /// last value.
    /// </summary>
    readonly float MaxExperienceGaugeValue = 1f;

    Tweener _tweener = null ;
	UserGameItemLargeData _gameItemData = null ;
	int _oldExperiencePoint = 0 ;
	float _oldExperienceGaugeValue = 0.0f ;
	float _newExperienceGaugeValue = 0.0f ;
	float _gaugeUpDuration = 0f ;
	bool _isExperienceMax = false;	//経験値maxに達しているかどうか
	bool _isOldExperienceMax = false;	//古い経験値maxに達しているかどうか
	bool _isGaugeCompleted = false;

    OnGaugeFull _onGaugeFull = null ;
    OnComplete _onComplete = null ;

    int _experiencePoint = 0;
    float _experienceGaugeValue = 0;

    public int experiencePoint
    {
        set
        {
            _experiencePoint = value;
        }
        get { return _experiencePoint; }
    }

    /// <summary>
    /// HOTween writes this property by name from PlayGaugeUp, so renaming it breaks the tween.
    /// </summary>
    public float experienceGauge
    {
        set
        {
            _experienceGaugeValue = value;
            PlayGaugeSe();
            if (_experienceGaugeValue >= MaxExperienceGaugeValue)
            {
                GaugeFull();
            }
            _newExperienceSlider.value = _experienceGaugeValue;
        }
        get { return _experienceGaugeValue; }
    }

	/// <summary>
	/// grewUpExperience is the experience just gained, and the item's stored experience already
	/// includes it. A null item gives zero gauges, no max flags and a hidden icon.
	/// </summary>
	public void Set( UserGameItemLargeData gameItemData, int grewUpExperience )
	{
		_gameItemData = gameItemData;
		if( _tweener != null ) {
			_tweener.Kill();
		}
		
		//icon
		if ( _gameItemIcon != null ) {
			_gameItemIcon.SetGameItemData ( _gameItemData, 1 );
			_gameItemIcon.gameObject.SetActive ( !( _gameItemData == null ) );
		}
		
		//ゲームアイテム固有のフラグ
		_isExperienceMax = CheckExperienceMax( _gameItemData, 0 );
		// Example: experience 80, gain 30 and cap 100 give old point 50, old gauge 0.5, new gauge
		// 0.8 and neither max flag.
		_isOldExperienceMax = CheckExperienceMax( _gameItemData, grewUpExperience );
		_oldExperiencePoint = GetOldExperiencePoint( gameItemData, grewUpExperience );
		_oldExperienceGaugeValue = GetOldExperienceGaugeValue( gameItemData, grewUpExperience );
		_newExperienceGaugeValue = GetNewExperienceGaugeValue( gameItemData );
		_experiencePoint = _oldExperiencePoint;
		_experienceGaugeValue = _oldExperienceGaugeValue;
		
		// Uses the clamped ratios, so a gain past the cap still ends at 1.
		_gaugeUpDuration = ( _newExperienceGaugeValue - _oldExperienceGaugeValue ) / _gaugeUpSpeed;

		_gaugeFullEffect.SetActive( false );
		_newExperienceSliderThumb.SetActive( false );
		
		//set old gauge value and colors
		_oldExperienceForeground.gameObject.SetActive (true);
		// Both sliders start at the old ratio, and the tween moves only the new slider.
		_oldExperienceSlider.value = _oldExperienceGaugeValue;
		_newExperienceSlider.value = _oldExperienceGaugeValue;
		
		//max flg
		_maxIcon.SetActive( _isOldExperienceMax );
	}

	public void PlayGaugeUp( OnGaugeFull onGaugeFull, OnComplete onComplete )
	{
		_onGaugeFull = onGaugeFull;
		_onComplete = onComplete;
		_sePitch = SeIdExt.GetMinPitch( SeId.GaugeUp );
		_sePitchMax = SeIdExt.GetMaxPitch( SeId.GaugeUp );
		_sePitchUp = SeIdExt.GetUpPitch( SeId.GaugeUp );

		_sePrevGauge = experienceGauge;
		_isGaugeCompleted = false;

        //// 既にmax
		if( _isOldExperienceMax ) {
			// An item already at the cap before the gain completes synchronously, with no tween.
			Completed();
			return;
		}
	
		_newExperienceSliderThumb.SetActive( true );
		_tweener = HOTween.To(this, _gaugeUpDuration, new TweenParms()
				.Prop("experienceGauge", _newExperienceGaugeValue)
				.Ease(EaseType.Linear)
				.OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(Completed))
		);
	}
	
	/// <summary>
	/// リザルト画面用
	/// </summary>
	public void SetResult()
	{
		_isGaugeCompleted = true;
		StopAllCoroutines();

		// SetGaugeValue
		_oldExperienceSlider.value = ( _newExperienceGaugeValue >= MaxExperienceGaugeValue ) ? MaxExperienceGaugeValue : _oldExperienceGaugeValue;
		_newExperienceSlider.value = _newExperienceGaugeValue;
		_newExperienceSlider.gameObject.SetActive( true );

		// Disable Gauge + Animation
		_gaugeFullEffect.SetActive( false );
		_newExperienceSliderThumb.SetActive( false );

		// Animation
		if( _tweener != null ) {
			// Killed without calling Completed, so onComplete is not invoked from here.
			_tweener.Kill();
			_tweener = null;
		}
		//max flg
		_maxIcon.SetActive( _isExperienceMax );
	}
	
	void Completed()
	{
		_isGaugeCompleted = true;
		_newExperienceSliderThumb.SetActive( false );
		if( _onComplete != null ) { _onComplete() ; }
	}


	void GaugeFull()
	{
		if( _onGaugeFull != null ) { _onGaugeFull(); }
		// Holds the tween during the effect. CoGaugeFull resumes it after 0.2 seconds, unless
		// StopAllCoroutines in SetResult ends the coroutine first.
		_tweener.Pause();
		StartCoroutine( "CoGaugeFull" );
	}

	System.Collections.IEnumerator CoGaugeFull()
	{
		// effect
		_gaugeFullEffect.SetActive( true );
		_newExperienceSliderThumb.SetActive( false );
		
		//max flg
		_maxIcon.SetActive( _isExperienceMax );
		
		yield return new WaitForSeconds( 0.2f );
		_gaugeFullEffect.SetActive( false );
		// The new slider drops to 0 and the old one fills, so the finished level reads as full.
		// The thumb stays hidden once the item is at the cap.
		_newExperienceSlider.value = 0.0f;	// を1.0fいれてしまっているので
		_newExperienceSliderThumb.SetActive( !_isExperienceMax );
		
		//set new gauge value if arereach to max
		_oldExperienceSlider.value = MaxExperienceGaugeValue;
		
		// gauge tween
		_tweener.Play();
	}
	
	/// <summary>
	/// Se : ゲージ音
	/// </summary>
	void PlayGaugeSe()
	{
		// A sound plays only after the gauge has risen more than _seGaugeStep since the last one.
		// Each sound raises the pitch while it is below the maximum.
		if( experienceGauge > _sePrevGauge + _seGaugeStep ) {
			_sePrevGauge = experienceGauge ;
			Beltelio.Singleton<SoundManager>.Instance.PlaySEByEffect( SeId.GaugeUp, 1, EffectSESourceIndex.Index1, _sePitch ) ;
			if( _sePitch < _sePitchMax ) {
				_sePitch += _sePitchUp ;
			}
		}
	}
	
	bool CheckExperienceMax( UserGameItemLargeData userGameItem, int grewUpExpPoint = 0 )
	{
		if ( userGameItem == null ) {
			return false;
		}
		
		// Subtracting the gain tests the experience before growth, and passing 0 tests the current
		// experience.
		int checkExpPoint = userGameItem.experiencePoint - grewUpExpPoint;
		
		return ( checkExpPoint >= userGameItem.gameItem.maxExperiencePoint );
	}
	
	int GetOldExperiencePoint( UserGameItemLargeData userGameItem, int grewUpExpPoint )
	{
		if ( userGameItem == null ) {
			return 0;
		}
		
		// Experience before growth; a negative result is clamped to 0.
		int checkExpPoint =  userGameItem.experiencePoint - grewUpExpPoint;
		return ( checkExpPoint >= 0 ) ? checkExpPoint : 0;
	}
	
	float GetOldExperienceGaugeValue( UserGameItemLargeData userGameItem, int addExpPoint )
	{
		float gaugeValue;
		
		if ( userGameItem == null ) {
			return 0.0f;
		}
		
		// Example: experience 120 with cap 100 and gain 10 gives 1.1, which is clamped to 1.
		gaugeValue = ( float ) ( userGameItem.experiencePoint - addExpPoint ) / ( float ) userGameItem.gameItem.maxExperiencePoint;
		
		//if gaugevalue under zero set zero
		gaugeValue = ( gaugeValue >= 0.0f ) ? gaugeValue : 0.0f;
		
		//if gaugevalue over max set max gauge value
		gaugeValue = ( gaugeValue <= 1.0f ) ? gaugeValue : 1.0f;
		
		return gaugeValue;
	}
	
	float GetNewExperienceGaugeValue ( UserGameItemLargeData userGameItem )
	{
		float gaugeValue;
		
		if ( userGameItem == null ) {
			return 0.0f;
		}
		
		// Same ratio without subtracting the gain. For example, experience 40 of 100 gives 0.4.
		gaugeValue = ( float ) userGameItem.experiencePoint / ( float ) userGameItem.gameItem.maxExperiencePoint;
		
		//if gaugevalue under zero set zero
		gaugeValue = ( gaugeValue >= 0.0f ) ? gaugeValue : 0.0f;
		
		//if gaugevalue over max set max gauge value
		gaugeValue = ( gaugeValue <= 1.0f ) ? gaugeValue : 1.0f;
		
		return gaugeValue;
	}
}
