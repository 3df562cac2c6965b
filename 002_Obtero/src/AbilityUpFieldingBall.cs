/*
 * Shows a ball in a player's hand for a short moment during a catch. Catch attaches the effect
 * container to the player's "ItemL" bone, shows the ball and plays the burst effect aimed at the
 * target. It then schedules Reset 0.3 s later. Until Reset runs, LateUpdate pins the ball to the
 * target's position.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class AbilityUpFieldingBall : BaseScript
{
    [SerializeField]
    private AirBurstEffect _catchEffect;
    [SerializeField]
    private GameObject _ball;
    [SerializeField]
    private Transform _catchEffectTargetContainer;
    [SerializeField]
    private Transform _catchEffectTarget;

    private PlayerAvatarAnimation _player;
    private bool _isActive;
    private Transform _ballTransform;

    public override void Awake()
    {
        base.Awake();
        _ballTransform = _ball.transform;
    }

    public override void Init()
    {
        base.Init();
        _ball.gameObject.SetActive(false);
    }

    public void Catch(PlayerAvatarAnimation player)
    {
        // Kept so Reset can detach the container from the same player later.
        _player = player;
        _player.AttachObjectToBone("ItemL", _catchEffectTargetContainer.gameObject, true);
        

        _ball.gameObject.SetActive(true);
        _catchEffect.target = _catchEffectTarget;
        _catchEffect.Play();
        _isActive = true;

        // Invoke finds the method by its name string, so renaming Reset would stop this call
        // without a compile error.
        Invoke("Reset", 0.3f);
    }

    private void Reset()
    {
        Format();

        if (_player != null)
        {
            _player.DetachObjectToBone(_catchEffectTargetContainer.gameObject);
        }

        // Reparenting happens even when no player was stored, so the container always ends up
        // under this object again.
        _catchEffectTargetContainer.parent = transform;
        _catchEffect.target = null;
        _isActive = false;
    }

    public void LateUpdate()
    {
        // LateUpdate runs after Update and animation each frame, so the ball follows where the
        // bone-attached target is at the end of that frame.
        if (_isActive == true)
        {
            _ballTransform.position = _catchEffectTarget.position;
        }
    }
}
