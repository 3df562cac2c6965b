/*
 * Spawns background snowballs in a loop. Every 0.1 seconds it picks two random balls and starts
 * each one that is idle, until Stop ends the loop. Speed changes are tweened over 0.5 seconds
 * through ballSpeed, whose setter passes each value to every ball.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;

public class MiniGameSnowBallFightAnotherBallController : BaseScript
{
    [SerializeField]
    private MiniGameSnowBallFightAnotherBall[] _balls;
    private float _ballSpeed;

    public float ballSpeed
    {
        get { return _ballSpeed; }
        set
        {
            _ballSpeed = value;
            foreach (MiniGameSnowBallFightAnotherBall ball in _balls)
            {
                ball.ChangeSpeed(_ballSpeed);
            }
        }
    }
    
    public override void Awake()
    {
        base.Awake();
        // The scene file held the background's balls.
        _balls = new[] { MiniGameController.Own<MiniGameSnowBallFightAnotherBall>(null, transform), MiniGameController.Own<MiniGameSnowBallFightAnotherBall>(null, transform) };
    }

    public void Play()
    {
        StartCoroutine(CoPlay());
    }

    private IEnumerator CoPlay()
    {
        while (true)
        {
            var ballIndex = Random.Range(0, _balls.Length);
            // Both picks can land on the same ball; the second then finds it playing and skips it,
            // so each tick starts one or two balls.
            if (!_balls[ballIndex].isPlaying)
            {
                _balls[ballIndex].Play();    
            }
            ballIndex = Random.Range(0, _balls.Length);
            if (!_balls[ballIndex].isPlaying)
            {
                _balls[ballIndex].Play();    
            }
            ballIndex = Random.Range(0, _balls.Length);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void ChangeSpeed(float speed)
    {
        // HOTween finds the property by the string "ballSpeed", so renaming the property stops the
        // tween from finding it.
        HOTween.To(this, 0.5f, new TweenParms().Prop("ballSpeed", speed));
    }

    public void Stop()
    {
        StopAllCoroutines();
    }
}
