/*
 * A tappable ability button inside the ability gauge cut-in. Setting abilityType fills the icon
 * and label. Awake finds the parent AbilityGaugeAnimationManager and its UI. Ready arms the
 * button. The next press disables the collider, disarms the button, tells the manager to LoopTap
 * and plays the tap effect, so each Ready allows one press. PlayTapEffect moves the UI's tap
 * effect to the touch point and sets both lights' alpha to zero.
 */
using DG.Tweening;
using Holoville.HOTween;
using Beltelio.Scene;
using Obtero;
using UnityEngine;

// as the prefab carried: the collider that OnPress switches off
[RequireComponent(typeof(BoxCollider))]
public class AbilityUpButton : BaseScript
{
  // インスペクタ用
  [SerializeField] private UISprite _icon; // アイコン
  [SerializeField] private UILabel _abilityLabel;
  [SerializeField] private AbilityGaugeAnimationManager _animationManager; // 管理クラス
  [SerializeField] private AbilityGaugeUI _ui; // 格納クラス
  [SerializeField] private SpriteRenderer _light; // 光背景
  [SerializeField] private SpriteRenderer _tapLight; // 光背景

  //　タップ出来る状態かどうか
  bool _isReady;


  // 能力の種類
  private Obtero.Const.AbilityType _abilityType;

  public Obtero.Const.AbilityType abilityType
  {
    set
    {
      _abilityType = value;
      // The icon and label are optional, and a missing one is skipped.
      if(_icon != null)
      {
        _icon.spriteName = SpriteNameUtil.GetAbilityIcon(_abilityType);
        _icon.MakePixelPerfect();
      }

      if(_abilityLabel != null)
      {
        _abilityLabel.text = _abilityType.Label();
      }
    }
  }

  public override void Awake()
  {
    base.Awake();
    // as the scene file pointed them: the cut-in's own manager above this button, and its UI
    _animationManager = GetComponentInParent<AbilityGaugeAnimationManager>();
    _ui = _animationManager.ui;
  }

  public void Ready()
  {
    _isReady = true;
  }

  public void OnPress(bool isPress)
  {
    if(isPress && _isReady)
    {
      // Once the collider is off, the button receives no further presses until something enables
      // it again.
      GetComponent<Collider>().enabled = false;
      _isReady = false;
      _animationManager.LoopTap();
      PlayTapEffect();
    }
  }

  public void PlayTapEffect()
  {
    Vector3 diff = Vector3.zero;
    if( UICamera.currentTouch != null )
    {
      var targetCamera = UICamera.currentTouch.pressedCam;
      var mousePos     = UICamera.currentTouch.pos;
      Vector3 pos = targetCamera.ScreenToWorldPoint( mousePos );
      // diff is the touch point in the button's own space. Adding it to the button's local
      // position places the effect where the finger landed. With no current touch, diff stays zero
      // and the effect sits at the button itself.
      diff = transform.InverseTransformPoint(pos);
    }

    // エフェクト再生
    _ui.SetTapEffectPosition(transform.localPosition + diff);
    _ui.TapEffect();

    // Only alpha changes; the lights keep their colour.
    _light.color = new Color(_light.color.r, _light.color.g, _light.color.b, 0);
    _tapLight.color = new Color(_tapLight.color.r, _tapLight.color.g, _tapLight.color.b, 0);
  }
}
