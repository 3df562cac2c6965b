/*
 * Endlessly crossfades two sprites: each pass tweens sprite 1's alpha to a and sprite 2's to 1 - a
 * over _time seconds, then starts the opposite pass while _active is set.
 */
using UnityEngine;
using Holoville.HOTween;
using Beltelio.Scene;

public class CyclingRriverReflection : BaseScript
{
    [SerializeField]
    private float _time;

    [SerializeField]
    SpriteRenderer _spriteRenderer1;

    [SerializeField]
    SpriteRenderer _spriteRenderer2;

    private bool _active = false;

    public override void Awake()
    {
        base.Awake();

        _active = true;
        ChangeAlpha(0);
    }

    /// <summary>
    /// With _active cleared, the running pass finishes without starting another.
    /// </summary>
    public override void Format()
    {
        base.Format();

        _active = false;
    }

    /// <summary>
    /// Killing old tweens first keeps passes from stacking. From Awake's a = 0, sprite 1 fades out
    /// as sprite 2 fades in, then they swap.
    /// </summary>
    public void ChangeAlpha(float a)
    {
        Color c = Color.white;
        c.a = a;
        HOTween.Kill(_spriteRenderer1);
        HOTween.To(_spriteRenderer1, _time, new TweenParms().Prop("color", c).Ease(EaseType.Linear));

        Color d = Color.white;
        d.a = 1f - a;
        HOTween.Kill(_spriteRenderer2);
        HOTween.To(_spriteRenderer2, _time, new TweenParms().Prop("color", d).Ease(EaseType.Linear).OnComplete(()=>
        {
            if (_active)
            {
                ChangeAlpha(1f-a);
            }
        }));
    }
}
