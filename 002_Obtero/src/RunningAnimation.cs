using UnityEngine;

public class RunningAnimation : Beltelio.Scene.BaseScript
{
    [SerializeField]
    RunningPairAnimation[] _pairs;

    public void Setup(PlayerAvatarAnimation avatar5, PlayerAvatarAnimation avatar6, PlayerAvatarAnimation avatar7, PlayerAvatarAnimation avatar8)
    {
        // Only the first pair, when there is one, is given the four avatars; other pairs are played
        // but never set up here.
        if (_pairs.Length > 0) _pairs[0].Setup(avatar5, avatar6, avatar7, avatar8);
    }

    public void Play()
    {
        foreach(var pair in _pairs)
        {
            pair.Play();
        }
    }
}
