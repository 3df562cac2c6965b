/*
 * Runs the ability-up presentation with two AbilityUpSceneBase objects, a base scene and a result
 * scene. Both share one set of avatars, background and line controllers, and their coroutines run
 * on this component. Play activates the base scene and starts its main animation. StartAnimation
 * and ChangeAniamtion start further base-scene coroutines. ResultAnimation swaps to the result
 * scene and waits for its result coroutine. Avatars must be assigned through the properties before
 * Play or ResultAnimation copies them into a scene.
 */
using System.Collections;
using Beltelio.Scene;
using UnityEngine;

// アニメーションコントローラー.
public class AbilityUpAnimationController : BaseScript
{
  // インスペクタ用
  [SerializeField] private AbilityUpSceneBase _base; // 基礎.
  [SerializeField] private AbilityUpSceneBase _result; // 結果.
  [SerializeField] private UIWidget _depth; // 深度.
  [SerializeField] private AbilityUpBgController _bg; // 背景.
  [SerializeField] private AbilityUpLineController _line; // 背景ライン.

  /// プレイヤー
  protected PlayerAvatarAnimation _player; // プレイヤーアバター.
  public PlayerAvatarAnimation player
  {
    get { return _player; }
    set {
      _player = value;
      // The setter dereferences the new value, so assigning null throws. Every assigned avatar
      // renders relative to the shared _depth widget.
      _player.renderQueueAdjuster.targetWidget = _depth;
    }
  }

  // プレイヤー(味方).
  protected PlayerAvatarAnimation _another;
  public PlayerAvatarAnimation another
  {
    get { return _another; }
    set {
      _another = value;
      _another.renderQueueAdjuster.targetWidget = _depth;
    }
  }

  // モブ.
  protected MobAvatarAnimation _mob;
  public MobAvatarAnimation mob
  {
    get { return _mob; }
    set {
      _mob = value;
      _mob.renderQueueAdjuster.targetWidget = _depth;
    }
  }

  /// <summary>
  /// AbilityUp演出開始
  /// </summary>
  public Coroutine Play()
  {
    // 基礎
    _line.Reset();
    _result.gameObject.SetActive(false);
    _base.gameObject.SetActive(true);
    _base.player = player;
    _base.another = another;
    _base.mob = mob;
    _base.bg = _bg;
    _base.line = _line;
    // The coroutine runs on this component, not on _base, so deactivating this object stops it.
    return StartCoroutine(_base.CoPlayAnimation());
  }

  /// <summary>
  /// AbilityUp演出の開始アニメーション
  /// </summary>
  /// <returns>コルーチン</returns>
  public Coroutine StartAnimation()
  {
    return StartCoroutine(_base.CoStartAnimation());
  }

  /// <summary>
  /// AbilityUp演出の変更アニメーション
  /// </summary>
  /// <returns>コルーチン</returns>
  public Coroutine ChangeAniamtion()
  {
    return StartCoroutine(_base.CoChangeAnimation());
  }

  /// <summary>
  /// AbilityUp演出結果
  /// </summary>
  public IEnumerator ResultAnimation(AbilityUpSceneBase.ResultType type, AbilityUpSceneBase.OnShowResultDelegate onShowResult, AbilityUpSceneBase.OnShowScoreDelegate onShowScore)
  {
    // The result scene is filled before the base scene is switched off. The result coroutine then
    // starts on this component while _result is active.
    _result.gameObject.SetActive(true);
    _result.player = player;
    _result.another = another;
    _result.mob = mob;
    _result.bg = _bg;
    _result.line = _line;
    _base.gameObject.SetActive(false);

    // The caller's result and score callbacks pass straight through, and this method finishes only
    // when the result coroutine has finished.
    yield return StartCoroutine(_result.CoResultAnimation(type, onShowResult, onShowScore));
  }
}
