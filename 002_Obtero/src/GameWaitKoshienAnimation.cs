/*
 * Variant of the game-wait animation that plays Sweeping2 instead and, on each callback, restarts
 * a second particle system after the base one.
 */
using UnityEngine;

public class GameWaitKoshienAnimation : GameWaitAnimation
{
    [SerializeField]
    private ParticleSystem _particle2;

    public override void Play(){
        _npc.onPlay = OnPlay;
        _npc.Play(NpcAvatarAnimation.AnimationName.Sweeping2);
    }

    protected override void OnPlay() {
        base.OnPlay();

        if( _particle2 != null ) {
            _particle2.Stop();
            _particle2.Play();
        }
    }



}
