using UnityEngine;

public class PitchingAnimation : Beltelio.Scene.BaseScript
{
    [SerializeField]
    PitchingPairAnimation[] _pairs;

    public void Setup(PlayerAvatarAnimation avatar3, PlayerAvatarAnimation avatar4)
    {
        // Only the first pair, when there is one, receives avatars, and any further pairs play with
        // whatever they were set up with.
        if (_pairs.Length > 0) _pairs[0].Setup(avatar3, avatar4);
    }

    public void Play()
    {
        foreach (var pair in _pairs)
        {
            pair.Play();
        }
    }
}
