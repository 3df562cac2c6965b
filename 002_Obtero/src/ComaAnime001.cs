/*
 * Lines up one NPC avatar per container, the first as pitcher and the rest as fielders, all
 * standing and facing front-left, then has them bow together when the panel plays. Every avatar's
 * atlas has to finish updating before the base load continues, and the bow is held for 0.7 seconds
 * before the base play sequence runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// チームの全選手でお辞儀をする
/// </summary>
public class ComaAnime001 : ComaAnimeBase
{
    [SerializeField]
    private UISprite _depthTarget;

    [SerializeField]
    private GameObject[] _avatarContainers;

    private List<BaseAvatarAnimation> _avatars;

    /// <summary>
    /// ComaPage treats its page as preloading if any one panel returns true, and then waits on the
    /// load of every panel on that page.
    /// </summary>
    public override bool isPreLoadAsset { get { return true; } }

    public override void SetUp()
    {
        base.SetUp();

        _avatars = new List<BaseAvatarAnimation>();
        for (int i = 0; i < _avatarContainers.Length; ++i)
        {
            var container = _avatarContainers[i];
            var positionOrder = (i == 0 ? Obtero.Const.FieldingPositionType.Pitcher : Obtero.Const.FieldingPositionType.Fielder);
            var avatar = GetAvatar(ComaController.TeamType.Npc, positionOrder, i);

            SetAvatarContainer(avatar, _depthTarget, container.transform);
            avatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
            PlayAnimation(avatar, PlayerAvatarAnimation.AnimationName.Stand, NpcAvatarAnimation.AnimationName.Stand);
            _avatars.Add(avatar);
        }
    }

    protected override IEnumerator CoLoadAsset()
    {
        // Counts how many UpdateAtlas callbacks have fired and polls once per frame until all have
        // reported. With no containers, load is 0 and the loop is skipped. It reads _avatars, so
        // SetUp must already have filled the list.
        var load = _avatars.Count;
        var loaded = 0;
        foreach (var avatar in _avatars)
        {
            avatar.UpdateAtlas(() =>
            {
                ++loaded;
            });
        }

        while (loaded < load)
        {
            yield return 0;
        }

        yield return base.CoLoadAsset();
    }

    protected override IEnumerator CoPlay()
    {
        yield return new WaitForSeconds(0.5f);
        foreach (var avatar in _avatars)
        {
            PlayAnimation(avatar, PlayerAvatarAnimation.AnimationName.Bow, NpcAvatarAnimation.AnimationName.Bow);
        }
        yield return new WaitForSeconds(0.7f);

        yield return base.CoPlay();
    }
}
