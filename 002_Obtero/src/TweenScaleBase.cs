/*
 * Animates a scale value with HOTween by tweening the scaleValue property, whose setter hands each
 * value to the SetScale hook that subclasses override. Play snaps to the origin scale when one is
 * known, then tweens or jumps to _toScale. Revert tweens back to the origin and clears _hasChange
 * when it finishes. The origin is filled lazily by Setup, and the base Setup sets it only when the
 * option flag is on, so Revert warns and stops if no origin was ever set.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// スケールのアニメーション処理
/// </summary>
public class TweenScaleBase : Beltelio.Scene.BaseScript {

    /// <summary>
    /// スケール設定
    /// </summary>
    [System.Serializable]
    public class ScaleOption {
        /// <summary>
        /// When false, the base Setup leaves _originScale null, and an override of Setup must
        /// supply it.
        /// </summary>
        public bool useThisScaleAsOriginScale;
        public Vector3 originScale = Vector3.one;
    }

    [SerializeField] protected ScaleOption _option;
    [SerializeField] protected Vector3 _toScale = Vector3.one;
    Vector3 _scaleValue;

    /// <summary>
    /// もとの拡張率
    /// </summary>
    protected Vector3? _originScale;

    /// <summary>
    /// スケール変更したフラグ
    /// </summary>
    protected bool _hasChange;

    /// <summary>
    /// スケールを設定
    /// </summary>
    /// <value>The scale value.</value>
    public Vector3 scaleValue {
        get {
            return _scaleValue;
        }
        set {
            _scaleValue = value;
            SetScale( _scaleValue );
        }
    }

    /// <summary>
    /// ボタンの“前拡張率”を設定
    /// このオブジェクトに外部からアニメーションがかけられてデフォルトのや値忘れたとか
    /// そういうことを避けたいので必ずどこかで事前に設定しておくこと、いいね
    /// </summary>
    protected virtual void Setup() {
        if ( _option.useThisScaleAsOriginScale ) {
            _originScale = _option.originScale;
        }
    }

    /// <summary>
    /// アニメーションを開始する
    /// </summary>
    /// <param name="time">アニメーション時間</param>
    /// <param name="easeType">イージングの種類</param>
    public void Play( float time, EaseType easeType = EaseType.Linear ) {
        if ( _originScale == null ) {
            Setup();
        }

        // Starting from the origin makes each Play run the full range, even if an earlier tween
        // stopped midway.
        if ( _originScale != null ) {
            scaleValue = _originScale.Value;
        }

        _hasChange = true;
        HOTween.Kill( this );
        // A time of zero or less skips the tween and sets the end scale at once.
        if ( time > 0f ) {
            HOTween.To(
                this
                , time
                , new TweenParms()
                .Prop( "scaleValue", _toScale )
                .Ease( easeType )
            );
        }
        else {
            scaleValue = _toScale;
        }
    }

    /// <summary>
    /// アニメーションを逆再生して最初の状態に戻す
    /// </summary>
    /// <param name="time">アニメーション時間</param>
    /// <param name="easeType">イージングの種類</param>
    public void Revert( float time, EaseType easeType = EaseType.Linear ) {
        // There is nothing to undo unless Play has run since the last completed revert.
        if ( !_hasChange ) return;

        if ( _originScale == null ) {
            Debug.LogWarning( "Must set _originScale in Setup() function." );
            return;
        }

        HOTween.Kill( this );
        if ( time > 0f ) {
            HOTween.To(
                this
                , time
                , new TweenParms()
                .Prop( "scaleValue", _originScale )
                .Ease( easeType )
                .OnComplete( OnRevertComplete )
            );
        }
        else {
            scaleValue = _originScale.Value;
            // Called directly here so that an instant revert also clears _hasChange.
            OnRevertComplete();
        }
    }

    /// <summary>
    /// 逆再生が終わった時呼ばれる
    /// </summary>
    void OnRevertComplete() {
        _hasChange = false;
    }

    protected virtual void SetScale( Vector3 scale ) {

    }

    /// <summary>
    /// Stop this instance.
    /// </summary>
    public void Stop() {
        // Stop leaves _hasChange set, so a later Revert still returns to the origin.
        if ( HOTween.IsTweening( this ) ) {
            HOTween.Kill( this );
        }
    }
}
