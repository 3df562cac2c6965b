/*
 * One tappable balloon in the fielder picker, built from a Resources prefab and tied to one wish
 * position. Awake wires the tap and draws the position's icon and name sprite, and Init shows the
 * unselected background and starts the float animation. PlayChoice stops the float, tweens the
 * balloon back to its rest point and, after a short delay, highlights it and punch-scales it.
 * PlayCancel removes the highlight, lifts the balloon and resumes the float at the clip time of
 * another playing balloon. Format kills any of the three tweens that are still held.
 */
using UnityEngine;

using Beltelio.Scene;
using Beltelio.Util;

using static Obtero.Const;

using Holoville.HOTween;

/// <summary>
/// 希望ポジション（野手）を選択するビューにある、風船.
/// </summary>
public class OrderWishPositionChoiceViewFielderBalloon : BaseScript {
    public delegate void OnTapBalloonDelegate( OrderWishPositionChoiceViewFielderBalloon balloon, Obtero.Const.WishPosition position );
    
    /// <summary>
    /// Clip in _animation used for the idle float; its time is read and set to keep the balloons in
    /// step.
    /// </summary>
    private const string _animationName = "PositionWishBalloonFloat";
    [SerializeField] private Obtero.Const.WishPosition _position = Obtero.Const.WishPosition.None;
    [SerializeField] private UISprite _backgroundSprite;
    [SerializeField] private UISprite _positionIconSprite;
    [SerializeField] private UISprite _positionNameSprite;
    [SerializeField] private Animation _animation;
    [SerializeField] private Transform _animT;
    [SerializeField] private Transform _scaleT;
    [SerializeField] private UISprite _pointSprite;
    /// <summary>
    /// Tweens are kept so a new one can kill the old one before starting, and so Format can stop
    /// them.
    /// </summary>
    private Tweener _animTweener;
    private Tweener _scaleTweener;
    private Tweener _pointTweener;
    
    public OnTapBalloonDelegate onTapBalloon;

    // ======================================.
    #region [public method].
    // ======================================.
    // The scene file filled each balloon's position.
    public static OrderWishPositionChoiceViewFielderBalloon Create( Transform parent, WishPosition position ) {
        // The prefab is loaded by name from a Resources folder and placed under the picker.
        var balloon = Instantiate( Resources.Load<OrderWishPositionChoiceViewFielderBalloon>( "OrderWishPositionChoiceViewFielderBalloon" ), parent );
        // The object name includes the position, for example "_balloon" followed by the enum name.
        balloon.name = "_balloon" + position; balloon._position = position;
        return balloon;
    }

    public override void Awake() {
        base.Awake();
        // as the scene file wired: the balloon's tap
        WireTaps( new GameObject[] { gameObject }, new string[] { "OnTapBalloon" } );
        ShowWishPosition();
    }

    public override void Init() {
        base.Init();
        UpdateViewChoice( false ); // 初期値は選ばれていない状態.
        PlayFloat();
    }

    public override void Format() {
        // Each tween is killed and its field cleared so that none keeps running after Format.
        if( _animTweener != null ) {
            _animTweener.Kill();
            _animTweener = null;
        }

        if( _scaleTweener != null ) {
            _scaleTweener.Kill();
            _scaleTweener = null;
        }

        if( _pointTweener != null ) {
            _pointTweener.Kill();
            _pointTweener = null;
        }

        base.Format();
    }
    #endregion // [public method].

    // ======================================.
    #region [private method];
    // ======================================.
    /// <summary>
    /// 自分の受注希望先を表示する.
    /// </summary>    
    private void ShowWishPosition() {
        _positionIconSprite.spriteName = SpriteNameUtil.GetWishPositionIconSpriteName( _position );
        _positionIconSprite.MakePixelPerfect();

        // The position's enum name is passed through StringUtil.CamelToSnake and fills the
        // placeholder of the name sprite.
        var name = StringUtil.CamelToSnake( _position.ToString() );
        _positionNameSprite.spriteName = string.Format( "fielder_position_txt_{0}", name );
        _positionNameSprite.MakePixelPerfect();
    }

    /// <summary>
    /// 風船浮遊アニメーションをスタート.
    /// </summary>
    private void PlayFloat( float startTime = 0f ) {
        // Setting time before Play starts the clip partway through, which PlayCancel uses to match
        // the other balloons.
        _animation[ _animationName ].time = startTime;
        _animation.Play( _animationName );
    }

    /// <summary>
    /// View を選択状態かどうかに更新.
    /// </summary>
    public void UpdateViewChoice( bool isChoice ) {
        _backgroundSprite.spriteName = isChoice ? "fielder_bg_selected" : "fielder_bg";
    }

    /// <summary>
    /// 風船を選んだ時の挙動.
    /// </summary>
    public void PlayChoice() {
        // The float clip is stopped first so it no longer moves _animT while the tween does.
        _animation.Stop();

        // 位置をセット.
        if( _animTweener != null ) _animTweener.Kill();
        // Tweens _animT back to its local origin over 0.1 seconds; OnComplete clears the field
        // once the tween ends.
        _animTweener = HOTween.To( _animT, 0.1f, new TweenParms().
             // 位置を初期値にセット.
            Prop( "localPosition", Vector3.zero ).
            Ease( EaseType.EaseInBack ).
            OnComplete( () => { _animTweener = null; } ) );

        // PlayStandBalloon runs 0.05 seconds later, halfway through the return tween, and it
        // applies the highlight.
        Invoke( "PlayStandBalloon", 0.05f );

        if( _pointTweener != null ) _pointTweener.Kill();
        // The point sprite jumps to 85% scale and then tweens to full size over 0.1 seconds.
        _pointSprite.transform.localScale = new Vector3( 0.85f, 0.85f, 0.85f );
        _pointTweener = HOTween.To( _pointSprite.transform, 0.1f, new TweenParms().
            Prop( "localScale", Vector3.one ).
            Ease( EaseType.EaseInBack ) );
    }

    /// <summary>
    /// 風船定位置移動アニメーション.
    /// </summary>
    private void PlayStandBalloon() {
        // スケールをセット.
        if( _scaleTweener != null ) _scaleTweener.Kill();
        // The highlight is set here rather than in PlayChoice, so it appears together with the
        // scale punch.
        UpdateViewChoice( true );
        _scaleT.localPosition = Vector3.zero;
        // Scale is set to 1.1 and then punched toward 1 over 0.5 seconds.
        _scaleT.localScale = new Vector3( 1.1f, 1.1f, 1.1f );
        _scaleTweener = HOTween.Punch( _scaleT, 0.5f, new TweenParms().
            Prop( "localScale", Vector3.one ).
            OnComplete( () => { _scaleTweener = null; } ), 0.5f, 0.2f );
    }

    public void PlayCancel( OrderWishPositionChoiceViewFielderBalloon[] balloons ) {
        UpdateViewChoice( false );

        if( _animTweener != null ) _animTweener.Kill();
        // Moves the balloon to local y 10 over 0.1 seconds; when that ends, the float restarts
        // from a time taken from the other balloons.
        _animTweener = HOTween.To( _animT, 0.1f, new TweenParms().
            Prop( "localPosition", _animT.transform.localPosition.SetY( 10 ) ).
            Ease( EaseType.Linear ).
            OnComplete( () => {
                _animTweener = null;
                // 再度浮遊させる.
                PlayFloat( GetStartTimeBalloonAnimation( balloons ) );
            } ) );
    }

    /// <summary>
    /// 自身と同じ時間から開始するようにするためのサーチ処理.
    /// </summary>
    private float GetStartTimeBalloonAnimation ( OrderWishPositionChoiceViewFielderBalloon[] balloons ) {
        // Returns the float clip time of the first balloon found playing, or 0 if no balloon is
        // playing; the cancelled balloon was stopped by PlayChoice, so another balloon's time is
        // used.
        float time = 0;

        foreach( var balloon in balloons ) {
            if( balloon._animation.isPlaying ) {
                time = balloon._animation[ _animationName ].time;
                break;
            }
        }

        return time;
    }


    /// <summary>
    /// 風船がタップされた時の挙動.
    /// </summary>
    private void OnTapBalloon () {
        // A tap before Init or after Format finds no handler and does nothing.
        if( onTapBalloon != null ) {
            onTapBalloon( this, _position );
        }
    }
    #endregion // [private method].
}
