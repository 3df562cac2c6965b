/*
 * Animates one ability's growth on a practice result. Set loads the old and new values and draws
 * the starting state. PlayAbilityUp then tweens the abilityGauge property linearly toward the new
 * gauge. Gauge values are cumulative, so each whole number crossed is one level gained. The
 * property setter detects each crossing, pauses the tween and runs CoGaugeFull to pop the number
 * and raise the value before resuming. SetResult jumps to the final state at any point, and
 * CheckMaxAbilty fills everything once the cap is reached.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using Obtero;
using static Obtero.Const;
using Obtero.Models;
using Obtero.Common;
using Obtero.Assets;

/// <summary>
/// 習得能力制御
/// </summary>
public class PracticeAbilityViewer : MonoBehaviour
{
	// Complete
	public delegate void OnComplete();
	// CompleteEndTweener
	public delegate void OnCompleteEndTweener();
	// GaugeFull
	public delegate void OnGaugeFull();
	
	/// <summary>
	/// Gauge units per second. Set divides the gauge gain by it, so going from 0.3 to 1.7 at 0.5
	/// takes 2.8 seconds.
	/// </summary>
	[SerializeField] float				_abilityGaugeUpSpeed = 0.5f;
	[SerializeField] UILabel			_abilityName;
	[SerializeField] NumberImage		_abilityNumber;
	[SerializeField] SpriteResizer		_abilityIcon;
	[SerializeField] GameObject			_maxIcon;
	[SerializeField] UISlider			_newAbilitySlider;
	[SerializeField] GameObject			_newAbilitySliderThumb;
	[SerializeField] UISlider			_oldAbilitySlider;
	[SerializeField] UISprite			_oldAbilityForeground;
	[SerializeField] GameObject			_gaugeFullEffect;
		
	[SerializeField] float				_popupScale;
	[SerializeField] float				_popupTime;
	[SerializeField] EaseType			_popupEaseType	= EaseType.EaseOutCirc;
	[SerializeField] float				_popupShow;
	[SerializeField] float				_popdownTime;
	[SerializeField] EaseType			_popdownEaseType = EaseType.EaseInCirc;

	[SerializeField] float				_seGaugeStep;

    readonly Color _abilityOldColor = ColorSelector.GetColorByName( "txt_practice_result_ability_old" );
    readonly Color _abilityNewColor = ColorSelector.GetColorByName( "txt_practice_result_ability_new" );

    AbilityType _abilityType = AbilityType.Control;
	int _abilityValue = 0;
	float _abilityGauge = 0.0f;
	int _abilityValueMax = 0;
	int _newAbilityValue = 0;
	int _oldAbilityValue = 0;
	float _newAbilityGauge = 0.0f;
	float _oldAbilityGauge = 0f;
	
	/// <summary>
	/// Next whole-number level threshold for the raw tween value. Set starts it at 1, and each fill
	/// raises it by one.
	/// </summary>
	float _maxAbilityGauge = 0f;
	float _abilityUpDuration = 0f;
	bool _isGaugeCompleted = false;
	Tweener _tweener = null;

	OnGaugeFull _onGaugeFull;
	OnComplete _onComplete;

	float _sePitch = SeIdExt.GetMinPitch( SeId.GaugeUp );
	float _sePitchMax = SeIdExt.GetMaxPitch( SeId.GaugeUp );
	float _sePitchUp = SeIdExt.GetUpPitch( SeId.GaugeUp );
	float _sePrevGauge = 0.0f;

    public AbilityType abilityType
    {
        get { return _abilityType; }
    }

    public int abilityValue
    {
        set
        {
            if( value > _abilityValue ) {
                _abilityNumber.color = _abilityNewColor ;
            }
            _abilityValue = value;
            _abilityNumber.number = value;
        }
        get { return _abilityValue; }
    }

    /// <summary>
    /// HOTween writes this property by name from PlayAbilityUp, so renaming it breaks the tween.
    /// The sound check runs on the raw value before it is wrapped.
    /// </summary>
    public float abilityGauge
    {
        set
        {
            _abilityGauge = value;
            PlayGaugeSe();
            // Example with threshold 1: raw 1.02 fires GaugeFull and moves the threshold to 2,
            // leaving 1.02 stored for this update. The next raw 1.05 is below 2 and wraps to 0.05,
            // the fill of the new level.
            if (_abilityGauge >= _maxAbilityGauge)
            {
                GaugeFull();
                _maxAbilityGauge++;
            }
            else
            {
                _abilityGauge %= 1f;
            }
            _newAbilitySlider.value = _abilityGauge;
        }
        get { return _abilityGauge; }
    }


	/// <summary>
	/// Gauges are cumulative: the new gauge may pass 1, and its whole part counts the levels to
	/// fill on top of the old gauge. This must run before PlayAbilityUp, which reads every field
	/// set here.
	/// </summary>
	public void Set( AbilityType abilityType, int oldAbilityValue, int newAbilityValue, int abilityMax,
		float oldAbilityGauge, float newAbilityGauge )
	{
		if( _tweener != null ) {
			_tweener.Kill();
		}

		_abilityType = abilityType;
		_abilityValueMax = abilityMax;
		_oldAbilityGauge = oldAbilityGauge;
		_oldAbilityValue = oldAbilityValue;
		_newAbilityGauge = newAbilityGauge;
		_newAbilityValue = newAbilityValue;
		_abilityGauge = oldAbilityGauge;
		_abilityValue = oldAbilityValue;
		_abilityUpDuration = ( newAbilityGauge - oldAbilityGauge ) / _abilityGaugeUpSpeed;
		_maxAbilityGauge = 1.0f;

		_gaugeFullEffect.SetActive( false );
		_newAbilitySliderThumb.SetActive( false );

		// Capped at the max level, the target gauge is floored to a whole number no larger than the
		// remaining levels so the tween stops at the last fill and never goes past it.
		if( _newAbilityValue > _abilityValueMax )
        {
			_newAbilityValue = _abilityValueMax;
			// Example: old value 8, cap 10 and new gauge 3.4 give min(3, 2) = 2, so exactly two
			// fills play.
			_newAbilityGauge = Mathf.Min( Mathf.FloorToInt( _newAbilityGauge ), _abilityValueMax - _oldAbilityValue );
		}

		//icon
		_abilityIcon.spriteName = SpriteNameUtil.GetAbilityIcon( _abilityType );

		//ability name
		_abilityName.text = _abilityType.SpacingLabel();

		//ability number
		abilityValue = oldAbilityValue;
        _abilityNumber.color = _abilityOldColor ;

		//max flg
		bool isMax = oldAbilityValue >= abilityMax;
		_maxIcon.SetActive (isMax);
		if ( isMax ) {
			// Only the local copy becomes full, so both sliders draw full. _oldAbilityGauge keeps
			// the real value for SetResult.
			oldAbilityGauge = 1.0f;
		}

		//set old gauge value and colors
		_oldAbilityForeground.spriteName = _abilityType.GaugeBarSpriteName();
		_oldAbilityForeground.gameObject.SetActive (true);
		_oldAbilitySlider.value = oldAbilityGauge;
		_newAbilitySlider.value = oldAbilityGauge;
	}

	/// <summary>
	/// Callbacks are kept for GaugeFull and Completed. onGaugeFull runs at each level filled, and
	/// onComplete runs when the tween ends or there is nothing to play. SetResult calls neither.
	/// </summary>
	public void PlayAbilityUp( OnGaugeFull onGaugeFull, OnComplete onComplete )
	{
		_onGaugeFull = onGaugeFull;
		_onComplete = onComplete;
		_sePitch = SeIdExt.GetMinPitch( SeId.GaugeUp );
		_sePitchMax = SeIdExt.GetMaxPitch( SeId.GaugeUp );
		_sePitchUp = SeIdExt.GetUpPitch( SeId.GaugeUp );

		_sePrevGauge = abilityGauge;
		_isGaugeCompleted = false;

        // 既にmax
		bool isMax = abilityValue >= _abilityValueMax;
		// At the cap or with no gain, Completed runs synchronously inside this call and no tween
		// is created.
		if( isMax || _newAbilityGauge <= _abilityGauge ) {
			Completed();
			return;
		}

		_newAbilitySliderThumb.SetActive( true );
		_tweener = HOTween.To(this, _abilityUpDuration, new TweenParms()
				.Prop("abilityGauge", _newAbilityGauge)
				.Ease(EaseType.Linear)
				.OnComplete(new TweenDelegate.TweenCallback(Completed))
		);
	}

	void GaugeFull()
    {
		if( _onGaugeFull != null ) { _onGaugeFull(); }
		// Pausing holds the gauge while the level-up plays, and CoGaugeFull resumes it. The
		// coroutine is started by name, and StopAllCoroutines in SetResult ends it.
		_tweener.Pause();
		StartCoroutine( "CoGaugeFull" );
	}

	System.Collections.IEnumerator CoGaugeFull()
    {
		// effect
        _gaugeFullEffect.SetActive( true );
		_newAbilitySliderThumb.SetActive( false );

		// NumberUp
		MotionObject motion = MotionObject.GetMotionObject( _abilityNumber.gameObject );
		if( !motion.isInited ) {
			motion.Setup();
		}
		motion.PopUp( _popupScale, _popupTime, _popupEaseType, null );
        abilityValue ++;

		Beltelio.Singleton<SoundManager>.Instance.PlaySE( SeId.GaugeUp, 0 );

		// At the cap this fills the old gauge and shakes the max icon. Below the cap it hides the
		// old gauge, which no longer matches the current level.
		CheckMaxAbilty( abilityValue, true, true );

		yield return new WaitForSeconds(_popupTime);

		// Blink
		yield return new WaitForSeconds( _popupShow );
		motion.PopDown( _popdownTime, _popdownEaseType, null );
		yield return new WaitForSeconds( _popdownTime );

		yield return new WaitForSeconds( 0.2f );
		_gaugeFullEffect.SetActive( false );
		_newAbilitySlider.value = 0.0f;	// を1.0fいれてしまっているので
		_newAbilitySliderThumb.SetActive( !_isGaugeCompleted );
		
		// gauge tween
		_tweener.Play();
	}

	/// <summary>
	/// 習得能力最大ならすべてをMAXに
	/// </summary>
	void CheckMaxAbilty( int ability, bool isShakeMaxIcon, bool autoDisableOldGauge )
    {
		if( ability >= _abilityValueMax ) {
			_oldAbilityForeground.gameObject.SetActive( true );
			_oldAbilitySlider.value = 1.0f;
			_maxIcon.SetActive( true );
			if( isShakeMaxIcon ) {
				var motion = MotionObject.GetMotionObject( _maxIcon ) ;
				motion.Setup() ;
				motion.Shake( 8.0f, null ) ;
			}
		} else if( autoDisableOldGauge ) {
			_oldAbilityForeground.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Se : ゲージ音
	/// </summary>
	void PlayGaugeSe()
	{
		// Example: with step 0.1 and previous 0.3, a gauge of 0.35 plays nothing, while 0.41 plays
		// and moves the previous mark to 0.41. The pitch can end one step above the maximum.
		if( abilityGauge > _sePrevGauge + _seGaugeStep ) {
			_sePrevGauge = abilityGauge ;
			Beltelio.Singleton<SoundManager>.Instance.PlaySEByEffect( SeId.GaugeUp, 1, EffectSESourceIndex.Index1, _sePitch ) ;
			if( _sePitch < _sePitchMax ) {
				_sePitch += _sePitchUp ;
			}
		}
	}

	void Completed()
	{
		_isGaugeCompleted = true;
		_newAbilitySliderThumb.SetActive( false );
		if( _onComplete != null ) { _onComplete() ; }
	}

	/// <summary>
	/// 手動で終了させる
	/// </summary>
	public void SetResult( bool hasWaitForEndOfTweener=false )
	{
		_isGaugeCompleted = true;
		// This ends a level-up pause midway. It runs before the wait coroutine below is started,
		// so that coroutine is not stopped.
		StopAllCoroutines();

		// SetGaugeValue
		_oldAbilitySlider.value = _oldAbilityGauge;
		// Only the fraction of the final gauge is drawn, so 2.4 draws 0.4. The old gauge stays
		// visible only when no level was gained.
		_newAbilitySlider.value = _newAbilityGauge % 1.0f;
		_oldAbilityForeground.gameObject.SetActive( _oldAbilityValue == _newAbilityValue );

		// Disable Gauge + Animation
		_gaugeFullEffect.SetActive( false );
		_newAbilitySliderThumb.SetActive( false );

		// Animation
		if( _tweener != null ) {
			if( hasWaitForEndOfTweener ) {
				_tweener.Kill();
				// Waits until no HOTween tween is running on the number's transform before writing
				// the final number.
				StartCoroutine( CoWaitForEndOfTweener( () => {
					_tweener = null ;
					SetResultAbilityNumberAndCheckMaxAbility() ;
				} ) ) ;
			} else {
				_tweener.Kill();
				_tweener = null;
				SetResultAbilityNumberAndCheckMaxAbility() ;
			}
		} else {
			SetResultAbilityNumberAndCheckMaxAbility() ;
		}
	}
	
	/// <summary>
	/// 前の演出が終了するまで待つ
	/// </summary>
	System.Collections.IEnumerator CoWaitForEndOfTweener( OnCompleteEndTweener onComplete )
	{
		while( HOTween.IsTweening( _abilityNumber.transform ) ) {
			yield return null ;
		}
		if( onComplete != null ) { onComplete() ; }
	}
	
	/// <summary>
	/// 最後に、能力値を移動させて、MAXをチェック
	/// </summary>
	void SetResultAbilityNumberAndCheckMaxAbility()
	{
		// Written straight to the number image, so _abilityValue is not updated. The scale reset
		// clears any scale left by a popup that was cut short.
		_abilityNumber.number = _newAbilityValue ;
		_abilityNumber.color = ( _newAbilityValue > _oldAbilityValue ) ? _abilityNewColor : _abilityOldColor ;
		_abilityNumber.transform.localScale = Vector3.one ;
		CheckMaxAbilty( _newAbilityValue, false, false );
	}

}
