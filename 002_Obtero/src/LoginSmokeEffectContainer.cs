/*
 * Play starts every sprite animation in the serialized smoke array at the same time.
 */
using UnityEngine;

public class LoginSmokeEffectContainer : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private SpriteAnimationObject[] _smokes;

    public void Play()
    {
        foreach(SpriteAnimationObject smoke in _smokes)
        {
            smoke.Play();
        }
    }
}
