/*
 * Animates the boss during a fishing battle. SetSize maps a fish size to a body height and a
 * reel-up duration. Show raises the top part, barks and then hides the controller's line effect.
 * Damage and Fish play the hit and reel-up sequences, and Reset hides the boss again. ChangeHead
 * is the shared step that swaps the head, mouth, jaw and neck sprites and moves the head point
 * exposed by fishTransform. Setup must come before Show, which reads the stored controller, and
 * SetSize before Fish, which uses fishedUpDuration and the body height.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections;

// It carried its legacy Animation, as the scene file held it.
[RequireComponent(typeof(Animation))]
public class FishingBossBattle : Beltelio.Scene.BaseScript
{

    /// <summary>
    /// Head looks applied by ChangeHead: Normal, Anger and Bark share the closed head sprite, while
    /// DamageStrong and DamageNormal share the open one.
    /// </summary>
    public enum Status
    {
        Normal,
        Anger,
        Bark,
        DamageStrong,
        DamageNormal,
    }

    [SerializeField]
    private Transform _bossContainer;

    [SerializeField]
    private UISprite _bodySprite;

    [SerializeField]
    private UISprite _headSprite;

    [SerializeField]
    private UISprite _headMouseSprite;

    [SerializeField]
    private UISprite _faceSprite;

    [SerializeField]
    private UISprite _chinSprite;

    [SerializeField]
    private UISprite _tongueSprite;

    [SerializeField]
    private UISprite _toothSprite;

    [SerializeField]
    private UISprite _neckSprite;

    [SerializeField]
    private Transform _headContainer;

    [SerializeField]
    private Transform _topContainer;

    [SerializeField]
    private Transform _bottomContainer;

    [SerializeField]
    private Transform _topIntoContainer;

    [SerializeField]
    private ParticleSystem _sprashIdle;

    [SerializeField]
    private ParticleSystem _sprashDamage;

    [SerializeField]
    private ParticleSystem _sprashFished;

    [SerializeField]
    private Transform _headPoint;

    private MotionObject _headMotion;

    private Tweener _tweener;

    /// <summary>
    /// The size range that SetSize clamps to, plus the body heights and reel-up durations it
    /// interpolates between.
    /// </summary>
    private const float _miniSize = 3f;

    private const float _maxSize = 30f;

    private const float _miniBodyHeight = 20f;

    private const float _maxBodyHeight = 6400f;

    private const float _miniDuration = 0.1f;

    private const float _maxDuration = 2f;

    /// <summary>
    /// Seconds the Fish tween takes to pull the boss up; stays 0 until SetSize runs.
    /// </summary>
    public float fishedUpDuration { get; private set; }

    /// <summary>
    /// Where the clamped size lies in the 3 to 30 range, as a value from 0 to 1.
    /// </summary>
    private float _currentPercent;

    private FishingController _fishingController;

    private Transform _fishTransform;

    /// <summary>
    /// Hidden start position that Reset gives the top container; Show tweens it from here up to
    /// zero.
    /// </summary>
    private readonly Vector3 _defaultBossPosition = new Vector3(0f, -700f, 0f);

    /// <summary>
    /// Head point positions for the closed head and the two damage heads; ChangeHead picks one for
    /// each status.
    /// </summary>
    private readonly Vector3 _noramlPointPosition = new Vector3(74f, 307f, 0f);

    private readonly Vector3 _damageStrongPointPosition = new Vector3(268f, 891f, 0f);

    private readonly Vector3 _damageWeakPointPosition = new Vector3(7f, 616f, 0f);

    /// <summary>
    /// Returns the head point, so anything following this transform moves with every head change.
    /// </summary>
    public Transform fishTransform
    {
        get { return _headPoint; }
    }

    /// <summary>
    /// The head Animation drives the wink, and the MotionObject is the one Damage uses to shake the
    /// top part.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // The head's legacy Animation and the top's MotionObject, as the scene file held them.
        _headContainer.gameObject.AddComponent<Animation>();
        _topContainer.gameObject.AddComponent<MotionObject>();
        _headMotion = _topContainer.gameObject.GetComponent<MotionObject>();
    }

    /// <summary>
    /// セットアップをします
    /// </summary>
    public void Setup(FishingController controller)
    {
        _fishingController = controller;
    }

    /// <summary>
    /// サイズを変更します
    /// </summary>
    public void SetSize(float size)
    {
        // Clamps the size to 3..30 and interpolates linearly. For size 16.5 the percent is (16.5 -
        // 3) / 27 = 0.5, the duration is 0.1 + 1.9 * 0.5 = 1.05 s and the body height is ceil(20 +
        // 6380 * 0.5) = 3210. A size of 1 clamps to 3, giving 0.1 s and height 20.
        size = size < _miniSize ? _miniSize : size;
        size = size > _maxSize ? _maxSize : size;
        _currentPercent = (size - _miniSize) / (_maxSize - _miniSize);
        fishedUpDuration = _miniDuration + (_maxDuration - _miniDuration) * _currentPercent;
        _bodySprite.height = Mathf.CeilToInt(_miniBodyHeight + (_maxBodyHeight - _miniBodyHeight) * _currentPercent);
    }

    /// <summary>
    /// 表示します
    /// </summary>
    public Coroutine Show(bool animation = true)
    {
        return StartCoroutine(CoShow(animation));
    }

    /// <summary>
    /// Activates the containers, then tweens the top part to zero over 0.3 s, or 0 s when animation
    /// is false, polling the tween at each frame end. Afterwards it barks for 1.3 s, hides the
    /// controller's line effect and returns to the normal head.
    /// </summary>
    private IEnumerator CoShow(bool animation)
    {
        _bossContainer.gameObject.SetActive(true);
        _topContainer.gameObject.SetActive(true);
        ChangeHead(Status.Normal);
        _sprashIdle.Play();
        _sprashFished.Play();
        _tweener = HOTween.To(_topContainer, animation ? 0.3f : 0f, new TweenParms()
            .Prop("localPosition", Vector3.zero)
            .Ease(EaseType.EaseOutBack)
            .OnComplete(() =>
            {
                _sprashFished.Stop();
            }));
        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
        _sprashFished.Stop();
        ChangeHead(Status.Bark);
        yield return new WaitForSeconds(1.3f);
        _fishingController.lineEffect.gameObject.SetActive(false);
        ChangeHead(Status.Normal);
    }

    private void BarkAnimation()
    {
        StopWink();
        _headMouseSprite.spriteName = "boss_head_1_2";
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.FishingBossBark);
        _fishingController.lineEffect.gameObject.SetActive(true);
    }

    /// <summary>
    /// Restarts the idle splash, the body idle clip and the head wink.
    /// </summary>
    public void Idle()
    {
        _sprashIdle.Play();
        GetComponent<Animation>().Play("FishingBossIdle");
        AutoWink();
    }

    /// <summary>
    /// The wink plays on the head's own Animation, separate from the body Animation on this object.
    /// </summary>
    private void AutoWink()
    {
        _faceSprite.spriteName = "boss_face_1";
        _headContainer.GetComponent<Animation>().Play("FishingBossWink");
    }

    /// <summary>
    /// Stops the head animation and hides the face; Anger turns the face back on afterwards.
    /// </summary>
    private void StopWink()
    {
        _headContainer.GetComponent<Animation>().Stop();
        _faceSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// ダメージを受けます
    /// </summary>
    public Coroutine Damage(int dice)
    {
        return StartCoroutine(CoDamage(dice));
    }

    /// <summary>
    /// Chooses the reaction from the dice value. Above 4 (for example 5) gives the strong head. A
    /// value of 3 or 4 gives the normal damage head but plays the same strong clip. A value of 2 or
    /// less gives the angry head and the weak clip. Every case then shoves the top part 100 to the
    /// left, swaps the idle splash for the damage splash, shakes the head and camera, stops the
    /// looped sound and roars. After 0.6 s it moves back, stops the clip and returns to the normal
    /// head.
    /// </summary>
    private IEnumerator CoDamage(int dice)
    {
        if (dice > 4)
        {
            ChangeHead(Status.DamageStrong);
            GetComponent<Animation>().Stop();
            GetComponent<Animation>().Play("FishingBossDamageStrong");
        }
        else if (dice > 2)
        {
            ChangeHead(Status.DamageNormal);
            GetComponent<Animation>().Stop();
            GetComponent<Animation>().Play("FishingBossDamageStrong");
        }
        else
        {
            ChangeHead(Status.Anger);
            GetComponent<Animation>().Stop();
            GetComponent<Animation>().Play("FishingBossDamageWeak");
        }
        _topContainer.localPosition = new Vector3(-100f, 0f, 0f);
        _sprashDamage.Play();
        _sprashIdle.Stop();
        _headMotion.Setup();
        _headMotion.Shake(_miniBodyHeight, null, _miniDuration);
        Beltelio.Singleton<CameraManager>.Instance.Shake(60f, null, _miniDuration);
        Beltelio.Singleton<SoundManager>.Instance.StopLoopSE();
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.FishingBossRoar);
        yield return new WaitForSeconds(0.6f);
        _topContainer.localPosition = new Vector3(0f, 0f, 0f);
        GetComponent<Animation>().Stop();
        ChangeHead(Status.Normal);
    }

    /// <summary>
    /// 釣られます
    /// </summary>
    public Coroutine Fish()
    {
        return StartCoroutine(CoFish());
    }

    /// <summary>
    /// Pulls the whole boss up to the body height plus 500 over fishedUpDuration; a height of 3210
    /// ends at y 3710 after 1.05 s. Once the tween completes, the looped reel sound fades over 0.3
    /// s and the fished splash stops.
    /// </summary>
    private IEnumerator CoFish()
    {
        _topContainer.localPosition = Vector3.zero;
        _sprashIdle.Stop();
        _sprashDamage.Play();
        _sprashFished.Play();
        ChangeHead(Status.DamageStrong);
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.FishingBossRoar);
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.FishingFished);
        Beltelio.Singleton<SoundManager>.Instance.PlayLoopSE(SeId.FishingBossFished);
        _tweener = HOTween.To(_bossContainer, fishedUpDuration, new TweenParms().Prop("localPosition", new Vector3(0f, _bodySprite.height + 500, 0f)).Ease(EaseType.EaseOutSine));
        _bottomContainer.gameObject.SetActive(true);
        while (!_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
        Beltelio.Singleton<SoundManager>.Instance.StopFadeLoopSE(0.3f);
        _sprashFished.Stop();
    }

    /// <summary>
    /// The first switch sets the parts shared by the closed or damage head group, and the second
    /// sets the parts specific to each status. The neck reset and MakePixelPerfect run for every
    /// status, so the head sprite takes the size of its new sprite.
    /// </summary>
    private void ChangeHead(Status status)
    {
        switch (status)
        {
            case Status.Normal:
            case Status.Anger:
            case Status.Bark:
                _headSprite.spriteName = "boss_head_1";
                _headPoint.localPosition = _noramlPointPosition;
                _headMouseSprite.gameObject.SetActive(true);
                _headMouseSprite.spriteName = "boss_head_1_1";
                _chinSprite.gameObject.SetActive(false);
                _tongueSprite.gameObject.SetActive(false);
                _toothSprite.gameObject.SetActive(false);
                _neckSprite.fillAmount = 1f;
                _headContainer.localPosition = Vector3.zero;
                _headContainer.localRotation = Quaternion.Euler(Vector3.zero);
                break;

            case Status.DamageStrong:
            case Status.DamageNormal:
                // Damage heads hide the mouth, show the chin and teeth, show only 30 percent of
                // the neck and shift the head down and to the right.
                _headSprite.spriteName = "boss_head_2";
                _headMouseSprite.gameObject.SetActive(false);
                _chinSprite.gameObject.SetActive(true);
                _toothSprite.gameObject.SetActive(true);
                StopWink();
                _neckSprite.fillAmount = 0.3f;
                _headContainer.localPosition = new Vector3(100f, -200f, 0f);
                _headContainer.localRotation = Quaternion.Euler(Vector3.zero);
                break;
        }

        switch (status)
        {
            case Status.Normal:
                AutoWink();
                break;

            case Status.Anger:
                StopWink();
                _faceSprite.gameObject.SetActive(true);
                _faceSprite.spriteName = "boss_face_2";
                break;

            case Status.Bark:
                StopWink();
                GetComponent<Animation>().Play("FishingBossBark");
                break;

            case Status.DamageStrong:
                _headPoint.localPosition = _damageStrongPointPosition;
                _tongueSprite.gameObject.SetActive(true);
                _chinSprite.transform.localPosition = _toothSprite.transform.localPosition = Vector3.zero;
                _chinSprite.transform.localRotation = _toothSprite.transform.localRotation = Quaternion.Euler(Vector3.zero);
                break;

            // DamageNormal offsets the chin and teeth together and tilts them 20 degrees;
            // DamageStrong puts them back at zero.
            case Status.DamageNormal:
                _headPoint.localPosition = _damageWeakPointPosition;
                _tongueSprite.gameObject.SetActive(false);
                _chinSprite.transform.localPosition = _toothSprite.transform.localPosition = new Vector3(137f, 61f, 0f);
                _chinSprite.transform.localRotation = _toothSprite.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 20f));
                break;
        }
        _neckSprite.transform.localPosition = Vector3.zero;
        _neckSprite.transform.localRotation = Quaternion.Euler(Vector3.zero);
        _headSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Restores the state Show expects: normal head, top part hidden at its start position, bottom
    /// part hidden, and the boss container back at zero after Fish lifted it.
    /// </summary>
    public void Reset()
    {
        ChangeHead(Status.Normal);
        GetComponent<Animation>().Stop();
        _topContainer.localPosition = _defaultBossPosition;
        _topContainer.gameObject.SetActive(false);
        _bottomContainer.localPosition = Vector3.zero;
        _bottomContainer.gameObject.SetActive(false);
        _bossContainer.localPosition = Vector3.zero;
    }

}
