/*
 * Runs the boss encounter effects in steps. ShadowShow raises a dark shadow while the camera
 * shakes, ShadowHide sinks it again, and Sprash cuts it off with a large splash. Bounce and Fall
 * play the ending clips with a wall splash. Each step that takes a callback stores it in one
 * shared field and calls it when its tween or clip ends.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections;
using Beltelio;

// It carried its legacy Animation, as the scene file held it.
[RequireComponent(typeof(Animation))]
public class FishingBossEncount : Beltelio.Scene.BaseScript
{

    public delegate void OnCompleteDelegate();

    [SerializeField]
    private Transform _fall;

    [SerializeField]
    private Transform _sunshine;

    [SerializeField]
    private FishingWaterWall _wallSprash;

    [SerializeField]
    private ParticleSystem _sprashLarge;

    [SerializeField]
    private ParticleSystem _bossEmergencyBody;

    [SerializeField]
    private ParticleSystem _bossEmergencyEyeRight;

    [SerializeField]
    private ParticleSystem _bossEmergencyEyeLeft;

    [SerializeField]
    private Transform _bossEmergencyContainer;

    [SerializeField]
    private ColorObject _shadowColor;

    [SerializeField]
    private UIWidget _targetDepth;

    private Tweener _bossTweener;

    /// <summary>
    /// Shared by ShadowShow, Bounce and Fall; each call replaces the callback left by the previous
    /// one.
    /// </summary>
    private OnCompleteDelegate _onComplete;

    private readonly Vector3 _shadowShowPosition = new Vector3(0f, -330f, 0f);

    private readonly Vector3 _shadowHidePosition = new Vector3(0f, -550f, 0f);

    private RenderQueueAdjuster _sprashRenderQueue;

    /// <summary>
    /// Starts the shadow at y -550 and tweens it to -330 over 2 s, while the tint fades in over 0.3
    /// s and the camera shakes in a loop. The callback fires when the rise ends.
    /// </summary>
    public void ShadowShow(OnCompleteDelegate onComplete = null)
    {
        _onComplete = onComplete;
        _targetDepth.gameObject.SetActive(true);
        _bossEmergencyContainer.localPosition = _shadowHidePosition;
        _bossEmergencyBody.Play();
        _bossEmergencyEyeRight.Play();
        _bossEmergencyEyeLeft.Play();
        _shadowColor.gameObject.SetActive(true);
        _shadowColor.alpha = 0f;
        _shadowColor.ChangeAlpha(1f, 0.3f);
        Singleton<CameraManager>.Instance.ShakeLoop(5f, 0.01f);
        _bossTweener = HOTween.To(_bossEmergencyContainer, 2f, new TweenParms()
            .Prop("localPosition", _shadowShowPosition)
            .Ease(EaseType.EaseOutSine)
            .OnComplete(() => { if (_onComplete != null) _onComplete(); }));
    }

    /// <summary>
    /// Stops the camera shake, fades out the tint and drops the shadow back to -550 in 0.2 s. The
    /// tint and particles switch off only when that drop ends.
    /// </summary>
    public void ShadowHide()
    {
        Singleton<CameraManager>.Instance.ShakeStop();
        _shadowColor.ChangeAlpha(0f, 0.3f);
        _bossTweener = HOTween.To(_bossEmergencyContainer, 0.2f, new TweenParms()
            .Prop("localPosition", _shadowHidePosition)
            .Ease(EaseType.EaseInSine)
            .OnComplete(() =>
            {
                _shadowColor.gameObject.SetActive(false);
                _bossEmergencyBody.Stop();
                _bossEmergencyEyeRight.Stop();
                _bossEmergencyEyeLeft.Stop();
            }));
    }

    /// <summary>
    /// Kills the shadow tween so the shadow stops where it is, then swaps the shadow particles for
    /// the large splash.
    /// </summary>
    public void Sprash()
    {
        if (_bossTweener != null) _bossTweener.Kill();
        _bossEmergencyBody.Stop();
        _bossEmergencyEyeRight.Stop();
        _bossEmergencyEyeLeft.Stop();
        _sprashLarge.Play();
    }

    public void Bounce(OnCompleteDelegate onComplete)
    {
        _onComplete = onComplete;
        StartCoroutine(CoBounce());
    }

    /// <summary>
    /// Plays the sunshine clip with a wall splash and the fished sound, polls until no clip is
    /// playing, fades the looped sound over 0.3 s and then calls the stored callback.
    /// </summary>
    private IEnumerator CoBounce()
    {
        _shadowColor.gameObject.SetActive(false);
        _sprashLarge.Stop();
        _targetDepth.gameObject.SetActive(false);
        GetComponent<Animation>().Play("FishingBossSunshine");
        _wallSprash.gameObject.SetActive(true);
        _wallSprash.Play();
        Singleton<SoundManager>.Instance.PlaySE(SeId.FishingFished);

        while (GetComponent<Animation>().isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        Singleton<SoundManager>.Instance.StopFadeLoopSE(0.3f);
        _targetDepth.gameObject.SetActive(false);

        if (_onComplete != null) _onComplete();
    }

    public void Fall(OnCompleteDelegate onComplete)
    {
        _onComplete = onComplete;
        StartCoroutine(CoFall());
    }

    /// <summary>
    /// The fall and sunshine objects are hidden only after the fall clip ends; the wall splash and
    /// sound then play before the callback.
    /// </summary>
    private IEnumerator CoFall()
    {
        GetComponent<Animation>().Play("FishingBossFall");

        while (GetComponent<Animation>().isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        _fall.gameObject.SetActive(false);
        _sunshine.gameObject.SetActive(false);
        _wallSprash.gameObject.SetActive(true);
        _wallSprash.Play();
        Singleton<SoundManager>.Instance.PlaySE(SeId.FishingFished);

        if (_onComplete != null) _onComplete();
    }

    /// <summary>
    /// にげる
    /// </summary>
    public void Escape()
    {

    }

}
