using UnityEngine;

/// <summary>
/// UIスライダートゥイーン
/// </summary>
public class UISliderTweener : Beltelio.Scene.BaseScript {

    [SerializeField] UISlider _slider;

    /// <summary>
    /// The gauge value.
    /// </summary>
    public float gaugeValue {
        get {
            return _slider.value;
        }
        set {
            _slider.value = value;
        }
    }

    /// <summary>
    /// Set the specified value.
    /// </summary>
    /// <param name="value">Value.</param>
    public void Set( float value ) {
        gaugeValue = value;
    }

    /// <summary>
    /// To the specified value and time.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <param name="time">Time.</param>
    public void To( float value, float time = 0.3f ) {
        // Each call starts a new tween. Tweens already running on this object are not stopped
        // here. "gaugeValue" must match the property name, since HOTween looks it up by
        // reflection.
        Holoville.HOTween.HOTween.To(
            this
            , time
            , new Holoville.HOTween.TweenParms()
            .Prop( "gaugeValue", value )
            );
    }
}
