/*
 * Forwards calls to a serialized set of teammate avatars. SetUp pairs avatars and animation data
 * by index, and Enter, Idle, PlayJoy and PlayDepressed reach every avatar, skipping null slots.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;

public class MiniGameKnockTeammateAvatarController : Beltelio.Scene.BaseScript
{
    [SerializeField] MiniGameKnockTeammateAvatar[] _teammateAvatars;

    public void SetUp( List<PlayerAvatarAnimationData> animationDataList )
    {
        // Stops at the shorter of the two lists, so with three avatars and two data entries the
        // third avatar gets no setup; a null slot is logged and skipped without shifting the later
        // pairs.
        for ( int i = 0; i < _teammateAvatars.Length && i < animationDataList.Count; ++i )
        {
            MiniGameKnockTeammateAvatar teammateAvatar = _teammateAvatars[i];
            if (teammateAvatar == null)
            {
                Debug.LogError("_teammateAvatars contains null");
                continue;
            }

            teammateAvatar.SetUp( animationDataList[i] );
        }
    }

    public void Enter()
    {
        // Avatars that were never set up still receive Enter, which then returns early.
        foreach (var teammateAvatar in _teammateAvatars)
        {
            if (teammateAvatar == null)
            {
                continue;
            }

            teammateAvatar.Enter();
        }
    }

    public void Idle()
    {
        foreach (var teammateAvatar in _teammateAvatars)
        {
            if (teammateAvatar == null)
            {
                continue;
            }

            teammateAvatar.PlayStand();
        }
    }

    public void PlayJoy()
    {
        foreach (var teammateAvatar in _teammateAvatars)
        {
            if (teammateAvatar == null)
            {
                continue;
            }

            teammateAvatar.PlayJoy();
        }
    }

    public void PlayDepressed()
    {
        foreach (var teammateAvatar in _teammateAvatars)
        {
            if (teammateAvatar == null)
            {
                continue;
            }

            teammateAvatar.PlayDepressed();
        }
    }
}
