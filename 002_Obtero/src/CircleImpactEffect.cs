/*
 * On Init, plays the ripple sprite animation with the argument 3 and starts the particle system
 * from the callback passed to it.
 */
using UnityEngine;
using Beltelio.Scene;

/// <summary>
/// 波紋のエフェクト
/// </summary>
public class CircleImpactEffect : BaseScript {

    [SerializeField]
    private ParticleSystem _particle;

    [SerializeField]
    private SpriteAnimationObject _sprite;


    //初期化
    public override void Init() {
        base.Init();
        _sprite.Play( 
            () => {
                _particle.Play();
            },
            3
        );
    }
}
