/*
 * Shows the player's action points in a slide-in panel and animates changes to them. Setup seeds
 * the count and frame style from the shared mini-game state, and Show and Hide slide the panel in
 * and out. Add counts the value up with a tween that writes through the currentPoint property, so
 * the number image redraws on every step.
 */
using UnityEngine;
using Holoville.HOTween;

public class MiniGameActionPoint : Beltelio.Scene.BaseScript {

    public delegate void OnCompleteDelegate();

    [SerializeField]
    private NumberImage _pointNumberImage;
    [SerializeField]
    private SparkEffect _spark;
    [SerializeField]
    private MotionObject _motion;
    [SerializeField]
    private SlideInOutObject _slide;
    [SerializeField]
    private UISprite _frameSprite;
    [SerializeField]
    private MiniGameGameItemEffect _itemEffect;
    [SerializeField]
    private GameObject _doubleBalloon;
    [SerializeField]
    private MiniGameShootDoubleNumber _shootDoubleNumber;

    private Tweener _tweener;
    private int _currentPoint;

    #region MutableAccessor

    /// <summary>
    /// Every write goes through this setter, including each tween step from Add, so the displayed
    /// number never lags the field.
    /// </summary>
    public int currentPoint {
        get { return _currentPoint; }
        set {
            _currentPoint = value;
            _pointNumberImage.SetNumber(_currentPoint);
        }
    }

    #endregion

    #region Public

    public void Setup() {
        var state = MiniGameHelper.GetMiniGameState();

        currentPoint = state.miniGame.actionPoint;

        // An item ratio above 1.0 marks a bonus round. For example, 2.0 picks the bonus frame and
        // shows the double balloon, while 1.0 or less keeps the normal frame and hides the
        // balloon.
        if (state.miniGame.itemRatio <= 1.0f) {
            _frameSprite.spriteName = "cutin_point_frame_normal";
            _doubleBalloon.gameObject.SetActive(false);
        } else {
            _frameSprite.spriteName = "cutin_point_frame_bonus";
            _doubleBalloon.gameObject.SetActive(true);
        }

        _itemEffect.Setup(state.miniGame.itemRatio, state.miniGame.itemData);
        _shootDoubleNumber.Setup(state.miniGame.itemRatio);
    }

    public void Show() {
        _slide.gameObject.SetActive(true);
        _slide.SlideIn();
    }

    public void Hide() {
        _slide.SlideOut(false, () => {
            _slide.gameObject.SetActive(false);
        });
    }

    public void Shoot(Vector3 position, MiniGameShootDoubleNumber.OnCompleteDelegate callback = null) {
        _shootDoubleNumber.ShootDouble(position, callback);
    }

    public void Add(int addPoint, float time = 0.4f, OnCompleteDelegate callback = null) {
        // A running tween is killed first so that two tweens never write currentPoint at once.
        if (_tweener != null) {
            _tweener.Kill();
        }

        _spark.Play();

        _motion.Setup();
        _motion.Shake(30.0f, null, 0.1f);

        _tweener = HOTween.To(this, 0.3f, new TweenParms().
                              Prop("currentPoint", currentPoint + addPoint).
                              OnComplete(() => {
            if (callback != null) {
                callback();
            }
        }));
    }

    #endregion
}
