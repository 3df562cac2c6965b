using UnityEngine;

public class RunDirtAvatarEffect : AvatarEffectBase
{
    [SerializeField] private ParticleSystem _particle;
    public ParticleSystem particle{ get{ return _particle; } }

    /// <summary>
    /// Clearing drops particles left from a previous avatar before showing again.
    /// </summary>
    public override void AttachAvatar( Transform snapTargetParent, PlayerAvatarAnimation avatar ) {
        base.AttachAvatar( snapTargetParent, avatar );
        _particle.Clear ();
        _particle.gameObject.SetActive( true );
    }

    public override void Reset() {
        // Clear before deactivating so no stale particles show on the next attach.
        _particle.Clear ();
        _particle.gameObject.SetActive ( false );
        base.Reset ();
    }
}
