/*
 * Shows a teammate's caught fish. FishSetting sizes the fish by rank, tilts the sprite, mirrors it
 * for the FrontRight facing, and returns a bounce position that is higher for rank Z. Fished runs
 * the base catch behaviour and then plays the low splash effect. ChangeNumber stops every
 * coroutine on this component and starts a shrink that ends with the fish hidden.
 */
using Holoville.HOTween;
using Beltelio;
using Obtero.Assets;
using Obtero.Models.Data;
using UnityEngine;

public class FishingTeammateFish : FishingFish
{
    [SerializeField] private UIAtlas _fishAtlas;
    [SerializeField] private UIAtlas _rankSAtlas;

    [HideInInspector] public BaseAvatarAnimation.Direction direction;

    /// <summary>
    /// Every rank scale has a negative x, so the fish is mirrored by default. Rank Z is drawn
    /// largest at 1.2, and S and A smallest at 0.35.
    /// </summary>
    readonly Vector3 _rankZTeammateScale = new Vector3(-1.2f, 1.2f, 1);
    readonly Vector3 _rankSTeammateScale = new Vector3(-0.35f, 0.35f, 1);
    readonly Vector3 _rankATeammateScale = new Vector3(-0.35f, 0.35f, 1);
    readonly Vector3 _rankBTeammateScale = new Vector3(-0.6f, 0.6f, 1);
    readonly Vector3 _rankLowTeammateScale = new Vector3(-0.9f, 0.9f, 1);

    readonly Vector3 _rankZFishRotation = new Vector3(0, 0, 270);
    readonly Vector3 _defaultFishRotation = new Vector3(0, 0, 300);

    readonly Vector3 _defaultBouncePosition = new Vector3(0, 280, 0);
    readonly Vector3 _rankZBouncePosition = new Vector3(0, 600, 0);


    protected override Vector3 FishSetting(FishLargeData fishData)
    {
        _fishSprite.Show(fishData, false);
        // Any rank not listed here, including ranks below B, falls to the default scale of 0.9.
        switch (fishData.rank)
        {
            case FishLargeData.Rank.Z:
                _fishTransform.transform.localScale = _rankZTeammateScale;
                break;
            case FishLargeData.Rank.S:
                _fishTransform.transform.localScale = _rankSTeammateScale;
                break;
            case FishLargeData.Rank.A:
                _fishTransform.transform.localScale = _rankATeammateScale;
                break;
            case FishLargeData.Rank.B:
                _fishTransform.transform.localScale = _rankBTeammateScale;
                break;
            default:
                _fishTransform.transform.localScale = _rankLowTeammateScale;
                break;
        }

        if (fishData.rank == FishLargeData.Rank.Z)
        {
            _fishSprite.transform.localRotation = Quaternion.Euler(_rankZFishRotation);
        }
        else
        {
            _fishSprite.transform.localRotation = Quaternion.Euler(_defaultFishRotation);
        }

        // This must run after the switch, because the switch replaces the whole scale. A rank B
        // fish facing FrontRight goes from (-0.6, 0.6, 1) to (0.6, 0.6, 1), facing the other way.
        if (direction == BaseAvatarAnimation.Direction.FrontRight)
        {
            _fishTransform.transform.localScale = new Vector3(_fishTransform.transform.localScale.x * -1, _fishTransform.transform.localScale.y, _fishTransform.transform.localScale.z);
        }

        _fishSprite.MakePixelPerfect();

        // A rank Z fish bounces to y 600 and every other rank to y 280.
        if (fishData.rank == FishLargeData.Rank.Z)
        {
            return _rankZBouncePosition;
        }
        else
        {
            return _defaultBouncePosition;
        }
    }

    public override void Fished(FishLargeData fishData)
    {
        base.Fished(fishData);
        _sprashFishedLow.Play();
    }

    public Coroutine ChangeNumber()
    {
        // Stopping all coroutines here means a second call restarts the shrink instead of running
        // two at once.
        StopAllCoroutines();
        return StartCoroutine(CoChangeNumber());
    }

    System.Collections.IEnumerator CoChangeNumber()
    {
        // The target is 0.8 of the scale at the moment the coroutine starts. A fish at 0.6 shrinks
        // to 0.48 over 0.4 s.
        _tweener = HOTween.To(_fishTransform, 0.4f, new TweenParms().Prop("localScale", _fishTransform.localScale * 0.8f).Ease(EaseType.EaseOutCubic));

        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        // Callers can yield on the returned Coroutine to wait until the fish is hidden.
        _fishTransform.gameObject.SetActive(false);
    }
}
