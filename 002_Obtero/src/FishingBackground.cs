/*
 * Drives the fishing scene backdrop. On wake it records the layout of the land, landscape, water
 * and grass layers. Change tweens those layers toward preset layouts for a large fish rank, and
 * CoverShow and CoverHide fade a cover in and out. BossEncount swaps the normal and boss scenery,
 * and Reset puts everything back. Reset relies on the defaults that Awake records, so Awake must
 * run first.
 */
using UnityEngine;
using Holoville.HOTween;
using Obtero.Models.Data;

public class FishingBackground : Beltelio.Scene.BaseScript
{

    [SerializeField]
    private Transform _land;

    [SerializeField]
    private Transform _landscape;

    [SerializeField]
    private Transform _water;

    [SerializeField]
    private Transform _grass;

    [SerializeField]
    private Transform _normal;

    [SerializeField]
    private Transform _boss;

    [SerializeField]
    private Transform _bossWaterFrontCover;

    [SerializeField]
    private ColorObject _cover;

    /// <summary>
    /// Tweens started by Change and kept so Reset can kill them; each stays null until Change runs.
    /// </summary>
    private Tweener _landTweener;

    private Tweener _landscapeTweener;

    private Tweener _waterTweener;

    private Tweener _grassTweener;

    /// <summary>
    /// Target layouts for rank S and for ranks A and B. S lifts the layers higher and shrinks land
    /// and grass more, for example a land scale of 0.5 against 0.75.
    /// </summary>
    private readonly Vector3 _landRankAPosition = new Vector3(0f, 200f, 0f);

    private readonly Vector3 _landRankSPosition = new Vector3(0f, 265f, 0f);

    private readonly Vector3 _landRankAScale = new Vector3(0.75f, 0.75f, 1f);

    private readonly Vector3 _landRankSScale = new Vector3(0.5f, 0.5f, 1f);

    private readonly Vector3 _landscapeRankAPosition = new Vector3(0f, 475f, 0f);

    private readonly Vector3 _landscapeRankSPosition = new Vector3(0f, 480f, 0f);

    private readonly Vector3 _waterRankAPosition = new Vector3(0f, 186f, 0f);

    private readonly Vector3 _waterRankSPosition = new Vector3(0f, 255f, 0f);

    private readonly Vector3 _grassRankAScale = new Vector3(1f, 0.75f, 1f);

    private readonly Vector3 _grassRankSScale = new Vector3(1f, 0.5f, 1f);

    private Vector3 _defaultLandPosition;

    private Vector3 _defaultLandScale;

    private Vector3 _defaultLandscapePosition;

    private Vector3 _defaultWaterPosition;

    private Vector3 _defaultGrassScale;

    /// <summary>
    /// Captures the layout as placed in the scene so Reset can restore it after the rank tweens
    /// have moved it.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        _defaultLandPosition = _land.localPosition;
        _defaultLandScale = _land.localScale;
        _defaultLandscapePosition = _landscape.localPosition;
        _defaultWaterPosition = _water.localPosition;
        _defaultGrassScale = _grass.localScale;
    }

    /// <summary>
    /// Rank S gets 0.6 s tweens, while A and B get slower 0.8 s tweens that share the A targets.
    /// Any other rank leaves the backdrop unchanged. A second call overwrites the stored tweeners,
    /// so only the newest ones are reachable by Reset.
    /// </summary>
    public void Change(FishLargeData.Rank rank)
    {
        switch (rank)
        {
            case FishLargeData.Rank.S:
                _landTweener = HOTween.To(_land, 0.6f, new TweenParms().Prop("localPosition", _landRankSPosition).Prop("localScale", _landRankSScale).Ease(EaseType.EaseOutSine));
                _landscapeTweener = HOTween.To(_landscape, 0.6f, new TweenParms().Prop("localPosition", _landscapeRankSPosition).Ease(EaseType.EaseOutSine));
                _waterTweener = HOTween.To(_water, 0.6f, new TweenParms().Prop("localPosition", _waterRankSPosition).Ease(EaseType.EaseOutSine));
                _grassTweener = HOTween.To(_grass, 0.6f, new TweenParms().Prop("localScale", _grassRankSScale).Ease(EaseType.EaseOutSine));
                break;

            case FishLargeData.Rank.A:
            case FishLargeData.Rank.B:
                _landTweener = HOTween.To(_land, 0.8f, new TweenParms().Prop("localPosition", _landRankAPosition).Prop("localScale", _landRankAScale).Ease(EaseType.EaseOutSine));
                _landscapeTweener = HOTween.To(_landscape, 0.8f, new TweenParms().Prop("localPosition", _landscapeRankAPosition).Ease(EaseType.EaseOutSine));
                _waterTweener = HOTween.To(_water, 0.8f, new TweenParms().Prop("localPosition", _waterRankAPosition).Ease(EaseType.EaseOutSine));
                _grassTweener = HOTween.To(_grass, 0.8f, new TweenParms().Prop("localScale", _grassRankAScale).Ease(EaseType.EaseOutSine));
                break;
        }
    }

    /// <summary>
    /// Alpha is set to 0 before fading to 1 over 0.3 s, so the cover always fades in from
    /// transparent even if it was already visible. Stop runs before the new fade starts.
    /// </summary>
    public void CoverShow()
    {
        _cover.gameObject.SetActive(true);
        _cover.alpha = 0f;
        _cover.Stop();
        _cover.ChangeAlpha(1f, 0.3f);
    }

    /// <summary>
    /// The cover is deactivated only in the completion callback, so it stays visible for the whole
    /// 0.3 s fade.
    /// </summary>
    public void CoverHide()
    {
        _cover.Stop();
        _cover.ChangeAlpha(0f, 0.3f, () =>
        {
            _cover.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Leaves exactly one of the normal and boss scenery objects active.
    /// </summary>
    public void BossEncount(bool isBoss)
    {
        _normal.gameObject.SetActive(!isBoss);
        _boss.gameObject.SetActive(isBoss);
    }

    public void BossWaterFrontCoverActive(bool isActive)
    {
        _bossWaterFrontCover.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Kills the running tweens first; otherwise a tween still in progress would keep writing over
    /// the restored defaults on later frames.
    /// </summary>
    public void Reset()
    {
        if (_landTweener != null) _landTweener.Kill();
        if (_landscapeTweener != null) _landscapeTweener.Kill();
        if (_waterTweener != null) _waterTweener.Kill();
        if (_grassTweener != null) _grassTweener.Kill();
        _cover.gameObject.SetActive(false);
        _land.localPosition = _defaultLandPosition;
        _land.localScale = _defaultLandScale;
        _landscape.localPosition = _defaultLandscapePosition;
        _water.localPosition = _defaultWaterPosition;
        _grass.localScale = _defaultGrassScale;
    }

}
