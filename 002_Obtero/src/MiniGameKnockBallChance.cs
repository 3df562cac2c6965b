/*
 * Chance-time ball that adds a show effect, a fading button and a shrinking circle to the knock
 * ball. Show plays the effect and fades the button in 0.2 s later. HideButton fades the button out
 * without deactivating it, and ShowCircle shrinks the circle from 3.5 times to normal size.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;

public class MiniGameKnockBallChance : MiniGameKnockBall 
{
    [SerializeField]
    private MiniGameKnockChanceTimeShowEffect _effect;

    [SerializeField]
    private ColorObject _button;

    [SerializeField]
    private Transform _circle;

    public override void Setup()
    {
        base.Setup();

        _effect.Setup();
        _button.gameObject.SetActive(false);
        _circle.gameObject.SetActive(false);
        // Alpha starts at 0 so the fade in CoShow begins from invisible.
        _button.alpha = 0;
    }

    public void Show()
    {
        StartCoroutine(CoShow());
    }

    private IEnumerator CoShow()
    {
        _effect.Play();
        yield return new WaitForSeconds(0.2f);
        _button.gameObject.SetActive(true);
        _button.ChangeAlpha(1, 0.1f, null, EaseType.Linear);
    }

    public void HideButton()
    {
        _button.ChangeAlpha(0, 0.1f, null, EaseType.Linear);
    }

    public void ShowCircle(float time = 0.2f)
    {
        _circle.gameObject.SetActive(true);
        _circle.localScale = new Vector3(3.5f, 3.5f, 1f);
        HOTween.To(_circle, time, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear));
    }
}
