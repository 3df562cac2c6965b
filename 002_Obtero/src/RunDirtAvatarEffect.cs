/*
 * Adds running dust particles to the base following behaviour. AttachAvatar clears the particle
 * system and shows it, and Reset clears it and hides it.
 */
using UnityEngine;

public class RunDirtAvatarEffect : AvatarEffectBase
{
    [SerializeField] private ParticleSystem _particle;
    public ParticleSystem particle{ get{ return _particle; } }

    public override void Awake() {
        // The prefab's particle system was its child.
        if( _particle == null ) { _particle = new GameObject( "_particle" ).AddComponent<ParticleSystem>(); _particle.transform.SetParent( transform, false ); }
        // The particle system must exist before base.Awake, because base.Awake calls Reset, which
        // uses _particle.
        base.Awake();
    }

    public override void AttachAvatar( Transform snapTargetParent, PlayerAvatarAnimation avatar ) {
        base.AttachAvatar( snapTargetParent, avatar );
        _particle.Clear ();
        _particle.gameObject.SetActive( true );
    }

    public override void Reset() {
        _particle.Clear ();
        _particle.gameObject.SetActive ( false );
        base.Reset ();
    }
}
