/*
 * Shows a win banner for a mini game. Show picks the normal or boss text sprite and shrinks the
 * text from three times size to normal over 0.2 seconds. When that tween completes, it starts the
 * spark, a shake, paper particles and the light animation, and adds the boss light and star light
 * only for boss wins. Awake and Format hide the effect objects so a later Show starts from a
 * hidden state, and Hide turns off only the text and spark.
 */
using UnityEngine;
using Holoville.HOTween;

public class MiniGameWin : Beltelio.Scene.BaseScript {
  [SerializeField]
  private UISprite _txtSprite;
  [SerializeField]
  private Transform _txtTransform;
  [SerializeField]
  private SparkEffect _spark;
  [SerializeField]
  private ParticleSystem _paperParticle;
  [SerializeField]
  private Animation _lightAnimation;
  [SerializeField]
  private ParticleSystem _starLight;
  [SerializeField]
  private Transform _lightBossAnimation;
  
  private MotionObject _txtMotion;

  public override void Awake() {
    base.Awake();

    _txtTransform.gameObject.SetActive( false );
    _paperParticle.gameObject.SetActive( false );
    _lightAnimation.gameObject.SetActive( false );
    // _lightBossAnimation may be left unassigned, so it is null-checked here, in Format and in
    // Show; the other fields are used without checks.
    if ( _lightBossAnimation != null ) {
      _lightBossAnimation.gameObject.SetActive( false );
    }
    _starLight.gameObject.SetActive( false );

    // Cached for Show, which looks it up again if it is still null and skips the shake when the
    // text object has no MotionObject.
    _txtMotion = _txtTransform.gameObject.GetComponent<MotionObject>();
  }
  
  public override void Format() {
    base.Format();

    _txtTransform.gameObject.SetActive( false );
    _spark.gameObject.SetActive( false );
    _paperParticle.gameObject.SetActive( false );
    _lightAnimation.gameObject.SetActive( false );
    if ( _lightBossAnimation != null ) {
      _lightBossAnimation.gameObject.SetActive( false );
    }
    _starLight.gameObject.SetActive( false );
  }

  public void Show( bool isBoss = false ) {
    if ( isBoss ) {
      _txtSprite.spriteName = "txt_win_boss";
    } else {
      _txtSprite.spriteName = "txt_win";
    }
    _txtSprite.MakePixelPerfect();
    // The 2x sprite scale is set after MakePixelPerfect, so it is the scale that remains.
    _txtSprite.transform.localScale = new Vector3( 2f, 2f, 1f );

    _txtTransform.gameObject.SetActive( true );
    // The container starts at 3x and is tweened to 1x, and the effects wait for OnComplete so they
    // start on impact.
    _txtTransform.localScale = Vector3.one * 3f;

    if ( _txtMotion == null ) {
      _txtMotion = _txtTransform.gameObject.GetComponent<MotionObject>();
    }

    HOTween.To( _txtTransform, 0.2f, new TweenParms()
    .Prop( "localScale", Vector3.one ).Ease( EaseType.EaseInCubic ).OnComplete( () => {
        _spark.gameObject.SetActive( true );
        _spark.Play();
        if ( _txtMotion != null ) {
          _txtMotion.Setup();
          _txtMotion.Shake( 40f );
        }
      
        _paperParticle.gameObject.SetActive( true );
        _lightAnimation.gameObject.SetActive( true );

        _paperParticle.Clear();
        _paperParticle.Play();

      // The lambda captures isBoss, so the boss extras always match the sprite chosen above.
      if ( isBoss ) {
        if ( _lightBossAnimation != null ) {
          _lightBossAnimation.gameObject.SetActive( true );
        }
        _starLight.gameObject.SetActive( true );
      }
    } ) );
  }
  
  /// <summary>
  /// Leaves the paper particles and light animation active; Format turns those off.
  /// </summary>
  public void Hide() {
    _txtTransform.gameObject.SetActive( false );
    _spark.gameObject.SetActive( false );
  }
}
