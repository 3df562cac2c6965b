using UnityEngine;

public class TossBattingAnimation : Beltelio.Scene.BaseScript
{
    [SerializeField]
    TossBattingPairAnimation[] _pairs;

    public void Setup(PlayerAvatarAnimation avatar9, PlayerAvatarAnimation avatar10)
    {
        // Only the first pair, when there is one, receives the two avatars, and any further pairs
        // are played without setup.
        if (_pairs.Length > 0) _pairs[0].Setup(avatar9, avatar10);
    }

    public void Play()
    {
        foreach (var pair in _pairs)
        {
            pair.Play();
        }
    }
}
