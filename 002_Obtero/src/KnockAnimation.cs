/*
 * Drives knock pair animations: Setup passes two avatars to the first pair only, and Play starts
 * every pair.
 */
using UnityEngine;
using Beltelio.Scene;

/// <summary>
/// ノックアニメーションの制御
/// </summary>
public class KnockAnimation : BaseScript
{
    [SerializeField]
    private KnockPairAnimation[] _pairs;
    
    public void Setup(PlayerAvatarAnimation avatar1, PlayerAvatarAnimation avatar2)
    {
        // An empty _pairs array skips setup without error.
        if (_pairs.Length > 0) _pairs[0].Setup(avatar1, avatar2);
    }

    public void Play()
    {
        foreach (KnockPairAnimation pair in _pairs)
        {
            pair.Play();
        }
    }
}
