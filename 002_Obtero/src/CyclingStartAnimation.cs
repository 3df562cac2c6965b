/*
 * Plays the "ready" text intro. Play first resets the text to hidden, transparent and scaled by
 * 2.46. The coroutine then fades the text in while tweening its scale to 1 over 0.3 s, bursts the
 * spark particles at 0.2 s, and starts the CyclingStartAnimation clip 0.9 s after that.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CyclingStartAnimation : MonoBehaviour
{
    [SerializeField]
    ColorObject _txtColor;

    /// <summary>
    /// パっと光る感じの
    /// </summary>
    [SerializeField]
    ParticleSystem _sparkEffect;


    /// <summary>
    /// 準備OKテキストを表示するためのアニメーション
    /// </summary>
    [SerializeField]
    Animation _animation;

    readonly float _initScale = 2.46f;

    void InitAnimation()
    {
        // The reset runs before every Play, so a repeated Play starts from the same pose.
        transform.localPosition = Vector3.zero;
        _txtColor.gameObject.SetActive(false);

        _txtColor.transform.localScale = new Vector3(_initScale, _initScale, 1);
        _txtColor.alpha = 0;
    }

    /// <summary>
    /// 準備OK！のテキストをイイ感じに表示するためのアニメーション
    /// </summary>
    public void Play()
    {
        InitAnimation();
        StartCoroutine(CoPlayAnimation());
    }

    public IEnumerator CoPlayAnimation()
    {
        _txtColor.gameObject.SetActive(true);

        _txtColor.ChangeAlpha(1, 0.3f);

        HOTween.To(_txtColor.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic));

        yield return new WaitForSeconds(0.2f);

        // Clear drops leftover particles, so a replay gives a fresh burst.
        _sparkEffect.Clear();
        _sparkEffect.Play();

        yield return new WaitForSeconds(0.9f);

        _animation.Play("CyclingStartAnimation");

        yield return new WaitForSeconds(0.3f);

    }
}
