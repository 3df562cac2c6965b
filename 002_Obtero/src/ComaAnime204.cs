/*
 * Plays a panel animation while a ball shakes and a loop sound plays; SetUp caches the Animation
 * the play coroutine starts and waits on.
 */
using UnityEngine;
using System.Collections;
using Beltelio;

public class ComaAnime204 : ComaAnimeBase
{
    [SerializeField] private MotionObject _ball;

    private Animation _animation;

    public override void SetUp()
    {
        base.SetUp();

        _animation = GetComponent<Animation>();
    }

    protected override IEnumerator CoPlay()
    {
        //モーションオブジェクト
        _ball.Setup();
        _ball.ShakeLoop(20f, 0.01f);

		//通常アニメーション
        _animation.Play("ComaAnime204");

        SoundManager.Instance.PlayLoopSE(SeId.AbilityUpLoop, 0, 1f);

        while (_animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        // Shake and loop sound stop only after the clip ends, so they last as long as it.
        _ball.ShakeStop();
        SoundManager.Instance.StopLoopSE();

        yield return base.CoPlay();
    }
}
