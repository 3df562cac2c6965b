/*
 * Sets up and bows the same way as panel 001, but uses the player team facing front-right. It adds
 * a speech balloon that is hidden during setup and shaken into view as the bow starts. Loading
 * waits for every avatar atlas before the base load, and play holds 1.2 seconds after the bow
 * before the base sequence continues.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// コマ002
/// </summary>
public class ComaAnime002 : ComaAnimeBase
{
    [SerializeField]
    private UISprite _depthTarget;

    [SerializeField]
    private GameObject[] _avatarContainers;

    [SerializeField]
    private MotionObject _balloon;

    private List<BaseAvatarAnimation> _avatars;

    public override bool isPreLoadAsset { get { return true; } }

    public override void SetUp()
    {
        base.SetUp();

        _avatars = new List<BaseAvatarAnimation>();

        // 01と同じことしてる
        for (int i = 0; i < _avatarContainers.Length; ++i)
        {
            var container = _avatarContainers[i];
            var positionOrder = (i == 0 ? Obtero.Const.FieldingPositionType.Pitcher : Obtero.Const.FieldingPositionType.Fielder);
            var avatar = GetAvatar(ComaController.TeamType.Player, positionOrder, i);

            SetAvatarContainer(avatar, _depthTarget, container.transform);
            avatar.direction = BaseAvatarAnimation.Direction.FrontRight;
            PlayAnimation(avatar, PlayerAvatarAnimation.AnimationName.Stand, NpcAvatarAnimation.AnimationName.Stand);
            _avatars.Add(avatar);
        }

        // Hidden here, so the balloon stays off through setup and loading and only CoPlay switches
        // it on.
        _balloon.gameObject.SetActive(false);
    }

    protected override IEnumerator CoLoadAsset()
    {
        // load is the avatar count at the time of the call. If the list is empty, the wait loop
        // below ends at once.
        var load = _avatars.Count;
        var loaded = 0;

        // 01と同じことしてる
        foreach (var avatar in _avatars)
        {
            avatar.UpdateAtlas(() =>
            {
                ++loaded;
            });
        }

        //関数の呼び出し順序によっては最新Atlasが適応されないので、instance化直後ではなく、UpdateAtlasの処理を全て観察した段で使われるように調整

        while (loaded < load)
        {
            yield return 0;
        }

        yield return base.CoLoadAsset();
    }

    protected override IEnumerator CoPlay()
    {
        yield return new WaitForSeconds(0.5f);

        // 01と同じことしてる
        foreach (var avatar in _avatars)
        {
            PlayAnimation(avatar, PlayerAvatarAnimation.AnimationName.Bow, NpcAvatarAnimation.AnimationName.Bow);
        }

        // コマ独自の個性
        _balloon.gameObject.SetActive(true);
        // The balloon is activated first, then Setup runs, then Shake, which is the same order
        // every MotionObject in these panels follows.
        _balloon.Setup();
        _balloon.Shake(40, null);

        // The wait is 1.2 seconds here against 0.7 in panel 001, and the balloon's strength-40
        // shake starts at the beginning of it.
        yield return new WaitForSeconds(1.2f);

        yield return base.CoPlay();
    }

}
