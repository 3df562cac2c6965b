/*
 * Coordinates the teammate avatars from the raid team state. The number of attacked-player
 * animations, capped by the number of teammate slots, decides how many slots get an avatar, ready
 * up and throw. ThrowCombo starts the staggered throws plus a separate wait coroutine that reports
 * each finished slot to the caller's delegate. If the state has no animation list, Setup, Ready
 * and ThrowCombo do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models;
using Obtero.Service;
using Beltelio;
using Beltelio.Extension;
using Beltelio.Scene;

public class MiniGameSnowBallFightAvatarTeammateController : BaseScript
{
    [SerializeField]
    private List<MiniGameSnowBallFightAvatarTeammate> _teammates;

    public void Setup(UIWidget targetDepth)
    {
        RaidTeamState raidState = RaidTeamServiceGenerated.New().GetState();

        if(raidState.attackedPlayerAnimations.IsNotNull())
        {
            // E.g. 2 animations and 4 slots: slots 0 and 1 get animations, and slots 2 and 3 are
            // set up with null.
            int attackedPlayerCount = Mathf.Min(raidState.attackedPlayerAnimations.Count, _teammates.Count);
            for (int i = 0; i < _teammates.Count; i++)
            {
                if (i < attackedPlayerCount)
                {
                    _teammates[i].Setup(raidState.attackedPlayerAnimations[i], targetDepth);
                }
                else
                {
                    // Unused slots are still set up, with no animation.
                    _teammates[i].Setup(null, targetDepth);
                }
            }
        }
    }

    public void Ready()
    {
        RaidTeamState raidState = RaidTeamServiceGenerated.New().GetState();

        if (raidState.attackedPlayerAnimations.IsNotNull())
        {
            int attackedPlayerCount = Mathf.Min(raidState.attackedPlayerAnimations.Count, _teammates.Count);
            // Only slots that hold an animation play the ready pose.
            for (int i = 0; i < attackedPlayerCount; i++)
            {
                _teammates[i].Ready();
            }
        }
    }

    public void ThrowCombo(MiniGameSnowBallFightResultDefinition.Location location, OnCompleteDelegate onComplete)
    {
        RaidTeamState raidState = RaidTeamServiceGenerated.New().GetState();

        if (raidState.attackedPlayerAnimations.IsNotNull())
        {
            int attackedPlayerCount = Mathf.Min(raidState.attackedPlayerAnimations.Count, _teammates.Count);
            // Both coroutines start on the same frame; the throw loop staggers teammates 0.05 s
            // apart.
            StartCoroutine(CoThrowCombo(attackedPlayerCount, location));
            StartCoroutine(CoThrowComboWait(onComplete));
        }
    }

    private IEnumerator CoThrowCombo(int teammateCount, MiniGameSnowBallFightResultDefinition.Location location)
    {
        for (int i = 0; i < teammateCount; i++)
        {
            _teammates[i].ThrowCombo(location);

            // Delay between consecutive teammates' throws.
            yield return new WaitForSeconds(0.05f);
        }
    }

    private IEnumerator CoThrowComboWait(OnCompleteDelegate onComplete)
    {
        // Walks every slot, not only the throwing ones, and waits for each in turn to stop
        // playing.
        for (int i = 0; i < _teammates.Count; i++)
        {
            while (_teammates[i].isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            // The delegate fires once per slot, with false for each slot except the last index,
            // which gets true; e.g. 4 slots give false, false, false, true.
            if (onComplete != null)
            {
               if (i >= _teammates.Count - 1)
               {
                    onComplete(true);
               }
               else
               {
                    onComplete(false);
               }
            }
        }
    }

    public void Stop()
    {
        foreach (MiniGameSnowBallFightAvatarTeammate teammate in _teammates)
        {
            teammate.Stop();
        }
    }

    /// <summary>
    /// Slots without an avatar are skipped, so the list can be shorter than the slot count.
    /// </summary>
    public List<PlayerAvatarAnimation> GetAvatarList()
    {
        List<PlayerAvatarAnimation> avatarList = new List<PlayerAvatarAnimation>();

        for (int i = 0; i < _teammates.Count; i++)
        {
            if (_teammates[i].avatar != null)
            {
                avatarList.Add(_teammates[i].avatar);
            }
        }

        return avatarList;
    }

    public void Reset()
    {
        foreach (MiniGameSnowBallFightAvatarTeammate teammate in _teammates)
        {
            teammate.Reset();
        }
    }

    /// <summary>
    /// isLast is true only for the final callback of a ThrowCombo sequence.
    /// </summary>
    public delegate void OnCompleteDelegate(bool isLast);
}
