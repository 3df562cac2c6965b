/*
 * Plays a one-shot tap burst and then switches itself off. The sprite stays hidden until Play.
 * Play returns the ColorObject to the position captured in Awake, tweens it up by _move with cubic
 * ease-out over _duration, and fades it from 1 to 0 over the same time. Init calls Play
 * automatically.
 */
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;

public class AbilityTimingTapParticleEffect : BaseScript
{
  // インスペクタ用
  [SerializeField] private ColorObject _colorObject; // カラーオブジェクト.

  // インスペクタ用
  [SerializeField] private UISprite _sprite; // スプライト.

  // インスペクタ用
  [SerializeField] private int _move; // 移動量.

  // インスペクタ用
  [SerializeField] private float _duration; // 時間.

  // 初期化ポジション.
  private Vector3 _defaultPosition;

  public override void Awake()
  {
    base.Awake();

    _sprite.enabled = false;
    // Every Play restarts from this captured position, so a replay does not begin from where the
    // last tween stopped.
    _defaultPosition = _colorObject.transform.localPosition;
  }

  public override void Init()
  {
    base.Init();

    Play();
  }

  public void Play()
  {
    _sprite.enabled = true;
    _colorObject.transform.localPosition = _defaultPosition;
    // The target X and Z are 0, so any starting X or Z offset is tweened away while the object
    // rises.
    HOTween.To(_colorObject.transform, _duration, new TweenParms().Prop("localPosition", new Vector3(0,_defaultPosition.y + _move,0)).Ease(EaseType.EaseOutCubic));
    _colorObject.alpha = 1;
    _colorObject.ChangeAlpha(0, _duration, () => {
      // When the fade ends, the whole object is deactivated, so it must be reactivated before it
      // can play again.
      gameObject.SetActive(false);
    });
  }
}
