/*
 * Particle effect whose Play ignores its arguments and restarts the particle system from empty.
 * Setting depth also copies the value to a target widget.
 */
using UnityEngine;

/// <summary>
/// エフェクトのクラス
/// </summary>
public class ContinueSmoke : BaseGameAnimation {

   
    [SerializeField]
    UIWidget _depthTarget;

    [SerializeField]
    ParticleSystem _particle;

    /// <summary>
    /// 深さの設定
    /// </summary>
    /// <value>The depth.</value>
    public int depth 
    {
        get{ return _depth; }
        set
        {
            _depth = value;
            _depthTarget.depth = _depth; 
        }
    }

    [SerializeField]
    int _depth;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Init()
    {
        base.Init();
    }

    public override void Play(params object[] args)
    {
        PlayAnimation();
    }

    /// <summary>
    /// アニメーションの再生
    /// </summary>
    void PlayAnimation()
    {
        // Clearing first removes particles left from an earlier play, so each play starts fresh.
        _particle.Clear();
        _particle.Play();
    }
}
