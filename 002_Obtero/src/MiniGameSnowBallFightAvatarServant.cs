/*
 * Servant enemy variant. Setup places the avatar inside its own container and records the fake
 * sprite's starting transform, so Reset can restore that transform along with a fixed container
 * offset and sprite name; Hit only plays a hit clip.
 */
using Holoville.HOTween;
using UnityEngine;
using Obtero.Models;
using Obtero.Service;
using Beltelio;
using Beltelio.Extension;
using Beltelio.Scene;

public class MiniGameSnowBallFightAvatarServant : MiniGameSnowBallFightAvatarEnemy
{
    [SerializeField]
    private UISprite _fakeSprite;
    [SerializeField]
    private Transform _avatarContainer;
    [SerializeField]
    private Animation _animation;

    private Vector3 _defaultFakePosition;
    private Quaternion _defaultFakeRotation;

    public override void Setup(int charaId, UIWidget depthTarget)
    {
        base.Setup(charaId, depthTarget);

        _avatar.transform.parent = _avatarContainer;
        _avatar.transform.localPosition = Vector3.zero;
        _avatar.transform.localScale = Vector3.one;

        // Captured after base.Setup, so Reset returns the fake sprite to this pose.
        _defaultFakePosition = _fakeSprite.transform.localPosition;
        _defaultFakeRotation = _fakeSprite.transform.localRotation;
    }

    /// <summary>
    /// Replaces the base Hit entirely without calling it, so only this clip plays.
    /// </summary>
    public override void Hit(MiniGameCutin.ResultType resultType)
    {
        _animation.Play("SnowBallServantHit");
    }

    public override void Reset()
    {
        base.Reset();

        _avatarContainer.transform.localPosition = new Vector3(70, -85, 0);

        _fakeSprite.transform.localPosition = _defaultFakePosition;
        _fakeSprite.transform.localRotation = _defaultFakeRotation;
        _fakeSprite.spriteName = "kakashi_5";
    }
}
