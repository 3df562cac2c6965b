/*
 * Plays one score popup: it shows the number, slides its container up 70 units in 0.15 s, fades
 * out over 0.15 s, then calls the caller's callback. Play first kills any running tween and stops
 * the fade, so a fresh call restarts the popup cleanly even if the previous one had not finished.
 */
using UnityEngine;

using Holoville.HOTween;

public class MiniGameKnockScore : Beltelio.Scene.BaseScript
{
	[SerializeField]
    Transform _containerTransform   = null;
	[SerializeField]
    ColorObject _colorObject            = null;
    [SerializeField]
    NumberImage _scoreNumber            = null;



    public void Play(int score, OnComplete onComplete)
    {
        HOTween.Kill(_containerTransform);
        _colorObject.Stop();

        _scoreNumber.SetNumber(score);
        _colorObject.alpha = 1;
        _containerTransform.localPosition = Vector3.zero;

        HOTween.To(_containerTransform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(0,70)).Ease(Holoville.HOTween.EaseType.EaseOutCubic).OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(()=>{  

            _colorObject.ChangeAlpha(0, 0.15f, () => {
                if (onComplete !=null)
                {
                    onComplete();
                }
            }); 

        })));
    }

    public delegate void OnComplete();

}
