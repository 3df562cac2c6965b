/*
 * Shows the speed and name of a thrown ball. Show picks both from the throw type, drawing the
 * speed at random from a band set for each type, and then fades the panel in. Hide snaps the panel
 * transparent and disables it. Special throws show no speed, and the name label then moves to the
 * centre.
 */
using UnityEngine;
using static Obtero.Const;
using Obtero.Service;
using Obtero.Models.State;
using Obtero.Models.Data;
using System;

public class MiniGameBallStatus : Beltelio.Scene.BaseScript {
    [SerializeField]
    private UILabel _ballSpeedLabel;
    [SerializeField]
    private UILabel _ballTypeLabel;
    [SerializeField]
    private ColorObject _colorObject;
    /// <summary>
    /// Appended straight after the number with no space, as in 85Km/h.
    /// </summary>
    private readonly string _ballSpeedString = "Km/h";
    private readonly string _ballTypeCurve = "曲球";
    private readonly string _ballTypeFast = "快速球";
    private readonly string _ballTypeFork = "指叉球";
    private readonly string _ballTypeShuuto = "噴射球";
    private readonly string _ballTypeSlow = "小便球";
    private readonly string _ballTypeKnuckle = "蝴蝶球";
    private readonly string _ballTypeScrew = "screw";
    private readonly string _ballTypeSlider = "slider";
    private readonly string _ballTypeRainDragon = "極、蛟龍";
    private readonly string _ballTypeFlyDragon = "裂、飛龍";
    private readonly string _ballTypeSkyDragon = "激、天龍";
    private readonly string _ballTypeWhiteDragon = "神、白龍";
    private readonly string _ballTypeGaryouTensei = "臥竜点睛";
    private readonly string _ballTypePenerate = "瘋狂射擊";
    private readonly string _ballTypeUpper = "上位射擊";
    /// <summary>
    /// The name sits at this offset under the speed when a speed is shown, and at the origin when
    /// it is not.
    /// </summary>
    private readonly Vector3 _typeLabelBottomPosition = new Vector3(0f, -7f, 0f);
    private readonly Vector3 _typeLabelCenterPosition = Vector3.zero;

    /// <summary>
    /// Starting at zero alpha means the first Show fades in from invisible.
    /// </summary>
    public override void Awake() {
        base.Awake();

        _colorObject.alpha = 0f;
    }

    /// <summary>
    /// Each call draws the speed again, so showing the same type twice can give two different
    /// speeds.
    /// </summary>
    public void Show(ThrowType type) {
        switch(type) {
            // Random.Range with int bounds excludes the upper one, so this band gives 80 to 89
            // km/h.
            case ThrowType.CurveBall1:
                _ballSpeedLabel.text = UnityEngine.Random.Range(80, 90) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeCurve;
                break;
            case ThrowType.CurveBall2:
                _ballSpeedLabel.text = UnityEngine.Random.Range(90, 110) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeCurve;
                break;
            // Right- and left-handed variants share a band and a name. The four fast-ball levels
            // step up in 10 km/h bands, from 110–119 at level 1 to 140–149 at level 4.
            case ThrowType.FastBall1:
            case ThrowType.LeftFastBall1:
                _ballSpeedLabel.text = UnityEngine.Random.Range(110, 120) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeFast;
                break;
            case ThrowType.FastBall2:
            case ThrowType.LeftFastBall2:
                _ballSpeedLabel.text = UnityEngine.Random.Range(120, 130) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeFast;
                break;
            case ThrowType.FastBall3:
            case ThrowType.LeftFastBall3:
                _ballSpeedLabel.text = UnityEngine.Random.Range(130, 140) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeFast;
                break;
            case ThrowType.FastBall4:
            case ThrowType.LeftFastBall4:
                _ballSpeedLabel.text = UnityEngine.Random.Range(140, 150) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeFast;
                break;
            // Fork level 2 starts at 100, which leaves a gap above level 1's band of 80 to 89.
            case ThrowType.ForkBall1:
            case ThrowType.LeftForkBall1:
                _ballSpeedLabel.text = UnityEngine.Random.Range(80, 90) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeFork;
                break;
            case ThrowType.ForkBall2:
            case ThrowType.LeftForkBall2:
                _ballSpeedLabel.text = UnityEngine.Random.Range(100, 110) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeFork;
                break;
            case ThrowType.ShuutoBall1:
                _ballSpeedLabel.text = UnityEngine.Random.Range(90, 100) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeShuuto;
                break;
            // Slow balls and level-1 knuckle balls share the lowest band, 70 to 79 km/h.
            case ThrowType.SlowBall1:
            case ThrowType.LeftSlowBall1:
                _ballSpeedLabel.text = UnityEngine.Random.Range(70, 80) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeSlow;
                break;
            case ThrowType.KnuckleBall1:
            case ThrowType.LeftKnuckleBall1:
                _ballSpeedLabel.text = UnityEngine.Random.Range(70, 80) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeKnuckle;
                break;
            case ThrowType.KnuckleBall2:
            case ThrowType.LeftKnuckleBall2:
                _ballSpeedLabel.text = UnityEngine.Random.Range(90, 100) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeKnuckle;
                break;
            case ThrowType.LeftScrewBall1:
                _ballSpeedLabel.text = UnityEngine.Random.Range(80, 90) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeScrew;
                break;
            // Like the second curve ball, the second screw level uses a wider 20 km/h band, 90 to
            // 109.
            case ThrowType.LeftScrewBall2:
                _ballSpeedLabel.text = UnityEngine.Random.Range(90, 110) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeScrew;
                break;
            case ThrowType.LeftSliderBall1:
                // The slider's name depends on the game type. In a left-hand pitching duel it
                // shows the shuuto name instead, which is read from the practice state fetched
                // here.
                PracticeState state = PracticeRaidServiceGenerated.New().GetState();
                _ballSpeedLabel.text = UnityEngine.Random.Range(90, 100) + _ballSpeedString;
                if(state.miniGame.miniGameType == MinigameType.PitchingDuelLeft) {
                    _ballTypeLabel.text = _ballTypeShuuto;
                } else {
                    _ballTypeLabel.text = _ballTypeSlider;
                }
                break;
            // Each named special throw clears the speed label, and the empty label is what moves
            // the name to the centre below.
            case ThrowType.RainDragonBall:
                _ballSpeedLabel.text = string.Empty;
                _ballTypeLabel.text = _ballTypeRainDragon;
                break;
            case ThrowType.FlyDragonBall:
                _ballSpeedLabel.text = string.Empty;
                _ballTypeLabel.text = _ballTypeFlyDragon;
                break;
            case ThrowType.SkyDragonBall:
                _ballSpeedLabel.text = string.Empty;
                _ballTypeLabel.text = _ballTypeSkyDragon;
                break;
            case ThrowType.WhiteDragonBall:
                _ballSpeedLabel.text = string.Empty;
                _ballTypeLabel.text = _ballTypeWhiteDragon;
                break;
            case ThrowType.GaryoTenseiBall:
                _ballSpeedLabel.text = string.Empty;
                _ballTypeLabel.text = _ballTypeGaryouTensei;
                break;
            case ThrowType.PenerateBall:
                _ballSpeedLabel.text = string.Empty;
                _ballTypeLabel.text = _ballTypePenerate;
                break;
            case ThrowType.UpperBall:
                _ballSpeedLabel.text = string.Empty;
                _ballTypeLabel.text = _ballTypeUpper;
                break;
            // Any type not listed falls back to a fast ball at 90 to 99 km/h.
            default:
                _ballSpeedLabel.text = UnityEngine.Random.Range(90, 100) + _ballSpeedString;
                _ballTypeLabel.text = _ballTypeFast;
                break;
        }
        // The choice reads the label text set just above, so an empty speed string is what centres
        // the name.
        if(string.IsNullOrEmpty(_ballSpeedLabel.text)) {
            _ballTypeLabel.transform.localPosition = _typeLabelCenterPosition;
        } else {
            _ballTypeLabel.transform.localPosition = _typeLabelBottomPosition;
        }
        // The object is enabled before the alpha is driven to 1 so the fade is visible; Hide
        // undoes both steps.
        _colorObject.gameObject.SetActive(true);
        _colorObject.ChangeAlpha(1f, 0.2f);
    }

    /// <summary>
    /// Setting alpha to zero as well as disabling the object makes the next Show fade in from
    /// invisible.
    /// </summary>
    public void Hide() {
        _colorObject.alpha = 0f;
        _colorObject.gameObject.SetActive(false);
    }
}
