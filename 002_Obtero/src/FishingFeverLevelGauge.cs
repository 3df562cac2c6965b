/*
 * Drives a fever gauge slider and its level number, either set at once or tweened with HOTween.
 * Setup and its two wrappers write the fill and the level, cap the level by a stored limit, and
 * hide the skipped-points number. UpdateGauge tweens the fill through the gaugeValue property and
 * applies the level only when that tween ends. CoUpdateGaugeWithSkippedPoint first flies the
 * skipped-points number to the gauge and then hands over to UpdateGauge. The limit set by
 * SetupWithLimitLevel stays in effect for every later call until it is set again.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections;
using UnityEngine;

/// <summary>
/// フィーバー中の表示専用のフィーバーゲージ
/// </summary>
public class FishingFeverLevelGauge :  Beltelio.Scene.BaseScript 
{
    /// <summary>
    /// 通常のゲーム表示色
    /// </summary>
    [SerializeField]
    private string _spriteNameForNormalGauge = string.Empty;

    /// <summary>
    /// 最大レベル表示色
    /// </summary>
    [SerializeField]
    private string _spriteNameForMaxGauge = string.Empty;

    /// <summary>
    /// ゲージ
    /// </summary>
    [SerializeField]
    private UISlider _gaugeSlider;

    /// <summary>
    /// レベルの数字
    /// </summary>
    [SerializeField]
    private NumberImage _levelNumber;

    /// <summary>
    /// 動き用オブジェクト
    /// </summary>
    [SerializeField]
    private MotionObject _motionObject;

    [SerializeField]
    private SparkEffect _sparkEffect;

    [SerializeField]
    private NumberImage _remainTime;

    [SerializeField]
    private UISprite _numberBackground;

    /// <summary>
    /// フィーバーがスキップされた数値を表示する（表示しなきゃバグ発生するよ）
    /// </summary>
    [SerializeField]
    private NumberImage _skippedFeverNumber;

    /// <summary>
    /// 表示されるフィーバー積算レベル
    /// </summary>
    private Obtero.Models.Data.TeamEventFeverPointDetailData.Level _feverLevel;

    /// <summary>
    /// フィーバー最大レベル
    /// </summary>
    private Obtero.Models.Data.TeamEventFeverPointDetailData.Level _limitLevel = Obtero.Models.Data.TeamEventFeverPointDetailData.Level.LevelMax;

    /// <summary>
    /// ゲージの値
    /// </summary>
    public float gaugeValue
    {
        get
        {
            return _gaugeSlider.value;
        }
        set
        {
            _gaugeSlider.value = value;

            // Only an exact 1.0 switches to the max sprite, so 0.999 keeps the normal one; either
            // swap happens only when the foreground is a UISprite and that sprite name is filled
            // in, otherwise the sprite is left as it is.
            if( value == 1.0f )
            {
                if( _gaugeSlider.foregroundWidget is UISprite && !string.IsNullOrEmpty( _spriteNameForMaxGauge ) )
                {
                    ( ( UISprite )_gaugeSlider.foregroundWidget ).spriteName = _spriteNameForMaxGauge;
                }
            }
            else
            {
                if( _gaugeSlider.foregroundWidget is UISprite && !string.IsNullOrEmpty( _spriteNameForNormalGauge ) )
                {
                    ( ( UISprite )_gaugeSlider.foregroundWidget ).spriteName = _spriteNameForNormalGauge;
                }
            }
        }
    }

    /// <summary>
    /// 表示されるフィーバー積算レベル
    /// </summary>
    public Obtero.Models.Data.TeamEventFeverPointDetailData.Level feverLevel
    {
        get
        {
            return _feverLevel;
        }

        private set
        {
            // Clamps by comparing the enum's integer values: if the limit casts to 3 and the level
            // to 5, 3 is stored and shown. The limit starts at LevelMax and only
            // SetupWithLimitLevel changes it.
            _feverLevel = ( int )value > ( int )_limitLevel ? _limitLevel : value;
            _levelNumber.number = ( int )_feverLevel;
        }
    }

    /// <summary>
    /// ゲージとラベル付きで設定する
    /// </summary>
    public void SetupWithRemainText( float percent, Obtero.Models.Data.TeamEventFeverPointDetailData.Level level, string remainTimeText )
    {
        // The remaining time replaces the number background only at LevelMax with a non-empty
        // text; any other case shows the background and clears the time, so an old text does not
        // stay after the level drops.
        if( level == Obtero.Models.Data.TeamEventFeverPointDetailData.Level.LevelMax && !string.IsNullOrEmpty( remainTimeText ) )
        {
            _numberBackground.gameObject.SetActive( false );
            _remainTime.SetNumberFormat( remainTimeText );
        }
        else
        {
            _numberBackground.gameObject.SetActive( true );
            _remainTime.Clear();
        }

        Setup( percent, level );
    }

    public void SetupWithLimitLevel( float percent, Obtero.Models.Data.TeamEventFeverPointDetailData.Level level, Obtero.Models.Data.TeamEventFeverPointDetailData.Level limit )
    {
        // Stored before Setup so the clamp in feverLevel already uses the new limit.
        _limitLevel = limit;
        Setup( percent, level );
    }

    /// <summary>
    /// ゲージとラベルを設定する
    /// </summary>
    public void Setup( float percent, Obtero.Models.Data.TeamEventFeverPointDetailData.Level level )
    {
        // 値を設定
        gaugeValue = percent;
        feverLevel = level;

        // スキップ中表示のために殺しておく
        if( _skippedFeverNumber != null )
        {
            // Zeroed and hidden here so it only appears during CoUpdateGaugeWithSkippedPoint.
            _skippedFeverNumber.number = 0;
            _skippedFeverNumber.gameObject.SetActive( false );
        }

        // 揺れを設定
        if( _motionObject != null )
        {
            _motionObject.Setup();
        }
    }

    /// <summary>
    /// ゲージ更新
    /// </summary>
    public void UpdateGauge( float percent, Obtero.Models.Data.TeamEventFeverPointDetailData.Level level, bool animate, float time )
    {
        // Stops any tween still running on this gauge, so a new update does not compete with an
        // earlier one for gaugeValue.
        HOTween.Kill( this );

        if( animate )
        {
            TweenParms tp = new TweenParms();
            // HOTween finds the property by this name, so renaming gaugeValue breaks the
            // animation; the setter runs on each tween step, so the max sprite appears when the
            // fill reaches 1.
            tp.Prop( "gaugeValue", percent )
                .OnComplete(
                    new TweenDelegate.TweenCallback( () =>
                    {
                        // The level number changes only once the fill has finished, not when the
                        // animation starts.
                        this.feverLevel = level;
                    } )
                );

            HOTween.To( this
                    , time
                    , tp
                );

            if( _motionObject != null )
            {
                _motionObject.Shake( 20f, null, 0.1f );
            }
            if( _sparkEffect != null )
            {
                _sparkEffect.Play();
            }
        }
        else
        {
            // Without animation no shake or spark plays, and both values apply at once.
            this.gaugeValue = percent;
            this.feverLevel = level;
        }
    }

    /// <summary>
    /// フィーバー更新スキップ付き
    /// </summary>
    public IEnumerator CoUpdateGaugeWithSkippedPoint( float percent, Obtero.Models.Data.TeamEventFeverPointDetailData.Level level, bool animate, float time, int point )
    {
        // Without the skipped-points number the coroutine logs an error and ends without updating
        // the gauge.
        if( _skippedFeverNumber == null )
        {
            Debug.LogError( "FeverGuage的SkipNumber為Null！" );
            yield break;
        }
        Vector3 cachePos = _skippedFeverNumber.transform.localPosition;

        // スキップポイント表示設定からの移動
        _skippedFeverNumber.gameObject.SetActive( true );
        _skippedFeverNumber.number = point;

        // Moves the number in world space onto the gauge's own position; the wait below matches
        // the 0.3 s duration, so the number is hidden only on arrival.
        HOTween.To( _skippedFeverNumber.transform, 0.3f, new TweenParms().Prop( "position", this.transform.position ) );
        yield return new WaitForSeconds( 0.3f );

        // 戻しておく
        _skippedFeverNumber.gameObject.SetActive( false );
        // Restores the cached local position so the next call starts from the same place.
        _skippedFeverNumber.transform.localPosition = cachePos;

        UpdateGauge( percent, level, animate, time );
    }
}
