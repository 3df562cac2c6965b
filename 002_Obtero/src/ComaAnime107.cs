/*
 * SetUp must run before playback: it hides the line effect and caches the Animation that the play
 * coroutine starts and waits on.
 */
using UnityEngine;
using System.Collections;

public class ComaAnime107 : ComaAnimeBase
{
    //オブジェクト
	[SerializeField] private GameObject _lineEffect;
	
    private Animation _animation;

    public override void SetUp()
    {
        base.SetUp();

        _lineEffect.gameObject.SetActive(false);

        _animation = GetComponent<Animation>();
    }

    protected override IEnumerator CoPlay()
    {
        //通常アニメーション
        yield return new WaitForSeconds(0.1f);
        _animation.Play("ComaAnime107");
        _lineEffect.gameObject.SetActive(true);
        // Polls once per frame so the base routine runs only after the clip ends.
        while (_animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return base.CoPlay();
    }
}
