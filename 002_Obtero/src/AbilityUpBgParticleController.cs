/*
 * On Init, plays the left or right straight particle clip on four Animations, chosen by
 * _direction. The second top and bottom pair runs at half speed and starts halfway through its
 * clip, so the two pairs drift out of phase.
 */
using Beltelio.Scene;
using UnityEngine;
using Holoville.HOTween;

// AbilityUp 背景コントローラー
public class AbilityUpBgParticleController : BaseScript
{
  public enum Direction {
    Left, // 左方向
    Right, // 右方向
  }

  // インスペクター用
  [SerializeField] private Animation _topAnimation1; // 背景パーティクル上用アニメーション1
  [SerializeField] private Animation _bottomAnimation1; // 背景パーティクル下用アニメーション1
  [SerializeField] private Animation _topAnimation2; // 背景パーティクル上用アニメーション2
  [SerializeField] private Animation _bottomAnimation2; // 背景パーティクル下用アニメーション2
  [SerializeField] private Direction _direction; // パーティクルの向き

  public override void Init()
  {
    base.Init();
    if(_direction == Direction.Left)
    {
      _topAnimation1.Play("BgParticleStraightLeftAnimation");
      _bottomAnimation1.Play("BgParticleStraightLeftAnimation");
      _topAnimation2.Play("BgParticleStraightLeftAnimation");
      _bottomAnimation2.Play("BgParticleStraightLeftAnimation");
      // Speed is set on the state named by each Animation's default clip, so it reaches the played
      // clip only when that clip is the default.
      _topAnimation2[_topAnimation2.clip.name].speed = 0.5f;
      _bottomAnimation2[_bottomAnimation2.clip.name].speed = 0.5f;
    }
    else
    {
      _topAnimation1.Play("BgParticleStraightRightAnimation");
      _bottomAnimation1.Play("BgParticleStraightRightAnimation");
      _topAnimation2.Play("BgParticleStraightRightAnimation");
      _bottomAnimation2.Play("BgParticleStraightRightAnimation");
      _topAnimation2[_topAnimation2.clip.name].speed = 0.5f;
      _bottomAnimation2[_bottomAnimation2.clip.name].speed = 0.5f;
    }
    // This jumps to the middle of the clip; for example, a 2 s clip starts at 1 s.
    _topAnimation2[_topAnimation2.clip.name].time = _topAnimation2[_topAnimation2.clip.name].length / 2;
    // The bottom pair uses the first bottom Animation's clip name and length. This holds only when
    // both bottom Animations share that clip.
    _bottomAnimation2[_bottomAnimation1.clip.name].time = _bottomAnimation1[_bottomAnimation1.clip.name].length / 2;
  }
}
