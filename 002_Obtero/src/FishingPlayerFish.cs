/*
 * Extends the base fish with a bobber and two extra splashes. Throw shows the bobber and runs its
 * throw clip. Hit hides the bobber and starts the thrashing splash with a looping sound. Fished
 * stops both and plays the landing splash for the rank. FishSetting sets the fish's scale and
 * splash spot per rank and returns a per-rank upward offset to the base class. ChanceTime cancels
 * this fish's coroutines and tween and moves it into the enlarged chance view; Escape and Reset
 * take it out again.
 */
using System.Collections;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Assets;
using Holoville.HOTween;

/// <summary>
/// Player's bobber and fish: handles the throw, the thrashing splash, the landing with rank-based
/// scale and jump height, and the chance-time zoom and escape.
/// </summary>
// The bobber's prefab carried the Animation of its throw and escape.
[RequireComponent(typeof(Animation))]
public class FishingPlayerFish : FishingFish
{

    [SerializeField]
    private ParticleSystem _sprashRage;
    [SerializeField]
    private ParticleSystem _sprashFishedHigh;

    /// <summary>
    /// Visible from Throw until Hit, and the line's end point while it floats.
    /// </summary>
    [SerializeField]
    protected Transform _bobber; //浮きの移動用Trasform


    //魚の位置・拡大率の設定値群
    private readonly Vector3 _rankAScale = new Vector3(1f, 1f, 1f);
    private readonly Vector3 _rankBScale = new Vector3(1f, 1f, 1f);
    private readonly Vector3 _rankLowScale = new Vector3(-1f, 1f, 1f);
    private readonly Vector3 _rankToSFishPosition = new Vector3(76f, 67f, 0f);
    private readonly Vector3 _rankAToSFishScale = new Vector3(-0.3f, 0.3f, 1f);
    private readonly Vector3 _rankBToSFishScale = new Vector3(-0.5f, 0.5f, 1f);
    private readonly Vector3 _rankLowToSFishScale = new Vector3(-0.7f, 0.7f, 1f);

    //魚の跳ね上がり量の設定値群
    private readonly Vector3 _rankLowBouncePosition = new Vector3(0f, 280f, 0f);
    private readonly Vector3 _rankBBouncePosition = new Vector3(0f, 320f, 0f);
    private readonly Vector3 _rankABouncePosition = new Vector3(0f, 380f, 0f);

    //魚のスプラッシュ位置の設定値群
    private readonly Vector3 _rankASprashPosition = new Vector3(200f, 0f, 0f);

    //逃げ出す魚の位置の設定値群
    private readonly Vector3 _escapePosition = new Vector3(50f, 100f, 0f);

    //魚の初期位置の設定値群
    private readonly Vector3 _defaultPosition = new Vector3(-195f, -249f, 0f);


    public Transform bobbertTransform
    {
        get
        {
            return _bobber;
        }
    }

    public override void Setup(int fishDepth, UIWidget sprashDepth)
    {
        base.Setup(fishDepth, sprashDepth);
        // Both extra splashes take the given widget as their depth target.
        Adjuster(_sprashRage).targetWidget = sprashDepth;
        Adjuster(_sprashFishedHigh).targetWidget = sprashDepth;

    }


    public override Coroutine Throw()
    {

        _bobber.gameObject.SetActive(true);

        return base.Throw();
    }

    /// <summary>
    /// Ends when the bobber's throw clip stops, which is the point CoThrow on the avatar waits for.
    /// </summary>
    protected override IEnumerator CoThrow()
    {

        Animation animation = GetComponent<Animation>();

        animation.Play("FishingThrowBobber");
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.FishingThrow, 0);
        while (animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

    }

    public override void Hit()
    {
        base.Hit();
        _bobber.gameObject.SetActive(false);
        _sprashRage.Play();
        Beltelio.Singleton<SoundManager>.Instance.PlayLoopSE(SeId.FishingRage, 0, 1f);
    }

    protected override Vector3 FishSetting(FishLargeData fishData)
    {

        //魚のスプライトを設定
        _fishSprite.Show(fishData, false);

        //ランクごとの拡大率・スプラッシュ位置・跳ね上がり量の設定
        Vector3 fishFromPosition = Vector3.zero;
        // For example, rank B gives scale (1,1,1), puts the high splash at its origin and returns
        // (0,320,0). The default case, S included, leaves the high splash wherever it was last
        // placed.
        switch (fishData.rank)
        {
            case FishLargeData.Rank.A:
                _fishTransform.transform.localScale = _rankAScale;
                _sprashFishedHigh.transform.localPosition = _rankASprashPosition;
                fishFromPosition = _rankABouncePosition;
                break;
            case FishLargeData.Rank.B:
                _fishTransform.transform.localScale = _rankBScale;
                _sprashFishedHigh.transform.localPosition = Vector3.zero;
                fishFromPosition = _rankBBouncePosition;
                break;
            default:
                _fishTransform.transform.localScale = _rankLowScale;
                fishFromPosition = _rankLowBouncePosition;
                break;
        }

        return fishFromPosition;

    }

    public override void Fished(FishLargeData fishData)
    {

        base.Fished(fishData);

        Beltelio.Singleton<SoundManager>.Instance.StopLoopSE();
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.FishingFished, 0);

        // S plays the high splash like A and B, even though FishSetting sizes it as a low rank.
        switch (_currentRank)
        {
            case FishLargeData.Rank.B:
            case FishLargeData.Rank.A:
            case FishLargeData.Rank.S:
                _sprashFishedHigh.Play();
                break;
            default:
                _sprashFishedLow.Play();
                break;
        }

        //暴れスプラッシュを停止する
        _sprashRage.Clear();
        _sprashRage.Stop();

    }

    public void ChanceTime()
    {
        // Stops any coroutine or tween still moving this fish before the zoom starts.
        StopAllCoroutines();
        if (_tweener != null) _tweener.Kill();

        StartCoroutine(CoChanceTime());
    }

    private IEnumerator CoChanceTime()
    {
        // Resets to mirrored full size first, so the shrink always starts from the same scale.
        _fishTransform.localScale = new Vector3(-1f, 1f, 1f);

        //魚をチャンス拡大画面の位置へ移動
        Vector3 rankToSize;
        switch (_currentRank)
        {
            case FishLargeData.Rank.A:
                rankToSize = _rankAToSFishScale;
                break;
            case FishLargeData.Rank.B:
                rankToSize = _rankBToSFishScale;
                break;
            default:
                rankToSize = _rankLowToSFishScale;
                break;
        }

        // Two tweens run together: this object moves to the chance spot while the inner fish goes
        // to its parent's origin and shrinks to the rank's scale; only the second is awaited.
        HOTween.To(transform, 0.6f, new TweenParms().Prop("localPosition", _rankToSFishPosition).Ease(EaseType.EaseOutCubic));

        _tweener = HOTween.To(_fishTransform, 0.6f, new TweenParms().Prop("localPosition", Vector3.zero).Prop("localScale", rankToSize).Ease(EaseType.EaseOutCubic));

        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        //魚が跳ねる

        _tweener = HOTween.To(transform, 3.0f, new TweenParms().Prop("localPosition", _rankToSFishPosition + new Vector3(0f, 20f, 0f)).Ease(EaseType.Linear));

    }

    public void Escape()
    {

        StopAllCoroutines();

        // Puts the inner fish at the escape offset before the escape clip plays.
        _fishTransform.localPosition = _escapePosition;

        GetComponent<Animation>().Play("FishingEscape");

    }

    public override void Reset()
    {
        base.Reset();
        // The base reset runs first, then this object returns to its default local spot.
        transform.localPosition = _defaultPosition;
    }


}
