/*
 * Drives an ability gauge UI on top of the Meter base. Setup fills the base sprite and shows the
 * ability icon, the level and the remaining points. UpdateTo turns a target level and point count
 * into a timed add on the base, and the overridden hooks animate the rising upper sprite with a
 * climbing-pitch sound. When the base reports an overflow, OnOverLimit pauses iTween work on this
 * object while a coroutine plays the level-up pop, empties both fills and resumes, adding the
 * max-badge animation once the upper limit is reached. OnComplete restores the number layout and
 * clears _isAnimating, which gates OnClick's sliding cover, while Preview and ResetPreview draw a
 * hypothetical level without changing level or number.
 */
using Holoville.HOTween;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// number, max, nextNum, percent and the add-over-time machinery come from the Meter base; every
/// override here calls the base first and then adds visuals and sound.
/// </summary>
public class CutieAbilityMeter : Meter
{
    /// <summary>
    /// Callback type for CoPlayAbilityUpperAnimation, invoked once its light effect starts fading
    /// out.
    /// </summary>
    public delegate void OnFinish();

    /// <summary>
    /// Committed fill; it stays at the starting value while an add is running.
    /// </summary>
    [SerializeField]
    private UISprite meter;
    /// <summary>
    /// Fill drawn ahead of meter, tracking the base percent during an add and the previewed value
    /// during Preview.
    /// </summary>
    [SerializeField]
    private UISprite upmeter;

    [SerializeField]
    private NumberImage currentNumberImage;
    [SerializeField]
    private NumberImage currentNumberBorderImage;
    [SerializeField]
    private ColorObject currentNumberColor;
    [SerializeField]
    private ColorObject currentNumberBorderColor;

    /// <summary>
    /// Second copy of the level digits, shown only during the level-up pop, where it scales and
    /// fades over the current number.
    /// </summary>
    [SerializeField]
    private NumberImage nextNumberImage;
    [SerializeField]
    private NumberImage nextNumberBorderImage;
    [SerializeField]
    private ColorObject nextNumberColor;
    [SerializeField]
    private ColorObject nextNumberBorderColor;

    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UISprite label;

    [SerializeField]
    private SparkEffect spark;

    /// <summary>
    /// Highlight that is lit while the ability is at its upper limit and during a level-up; its
    /// alpha is driven by SetMaxLayout and OverLimitAnimation.
    /// </summary>
    [SerializeField]
    private ColorObject light;

    [SerializeField]
    private GameObject container;

    [SerializeField]
    private AbilityParticle particle;

    [SerializeField]
    private ParticleSystem _levelUpParticle;

    [SerializeField]
    private UnityEngine.GameObject _coverObject;

    [SerializeField]
    private UnityEngine.GameObject _insideObject;

    /// <summary>
    /// Gauge points per second used by UpdateTo to derive the add duration.
    /// </summary>
    [SerializeField]
    private float _abilityGaugeUpSpeed = 60f;

    /// <summary>
    /// Cap in seconds on that duration, so large jumps still finish quickly.
    /// </summary>
    [SerializeField]
    private float _abilityGaugeUpMaxTime = 1.2f;

    [SerializeField]
    private UnityEngine.GameObject _insideNormalObject;

    /// <summary>
    /// Shows max minus number, the points still needed for the next level.
    /// </summary>
    [SerializeField]
    private NumberImage _abilityGaugeNumberImage;

    [SerializeField]
    private UnityEngine.GameObject _insideMaxObject;

    [SerializeField]
    private MotionObject _maxObject;

    [SerializeField]
    private RotationObject _lightRotationPrefab;

    /// <summary>
    /// Looked up lazily by Shake; it stays null if the object has no MotionObject.
    /// </summary>
    private MotionObject _motionObject;

    /// <summary>
    /// Captured in Setup and written back in OnComplete, so Setup must run before any add finishes.
    /// </summary>
    private UnityEngine.Vector3 _originNumberPosition;

    /// <summary>
    /// Toggled only by OnClick and CloseCover; true while the cover is slid down.
    /// </summary>
    private bool _isOpen;

    /// <summary>
    /// Set in AddInTime and cleared in OnComplete; while it is true, OnClick ignores input.
    /// </summary>
    private bool _isAnimating;

    /// <summary>
    /// Level at which the max layout and the max animation apply.
    /// </summary>
    private int _abilityUpper;

    /// <summary>
    /// Realtime after which OnAddUpdate may play the next gauge sound.
    /// </summary>
    private float _upAbilityTime;

    [SerializeField]
    private float _abilityPitchDelay = 0.02f;

    /// <summary>
    /// Current pitch of the gauge sound; AddInTime resets it to the minimum before each add, and
    /// OnAddUpdate raises it.
    /// </summary>
    private float _pitch = SeIdExt.GetMinPitch(SeId.GaugeUp);

    private float _pitchMax = SeIdExt.GetMaxPitch(SeId.GaugeUp);

    private float _pitchUp = SeIdExt.GetUpPitch(SeId.GaugeUp);

    /// <summary>
    /// Distance the cover slides down when opened, used to scale CloseCover's duration.
    /// </summary>
    private const float _coverMove = 100f;

    /// <summary>
    /// Tweeners are stored so OverLimitAnimation can poll isComplete before moving to its next
    /// step.
    /// </summary>
    private Tweener _tweenerNumberBase;

    private Tweener _tweenerNumberBorderBase;

    private Tweener _tweenerNumberLight;

    private Tweener _tweenerNumberBorderLight;

    private Tweener _tweenerContainer;

    /// <summary>
    /// Scale applied to the whole meter while a preview shows a non-zero change.
    /// </summary>
    [SerializeField]
    private UnityEngine.Vector3 _previewScalingScale = new UnityEngine.Vector3(1.1f, 1.1f, 1f);

    /// <summary>
    /// When false, the gauge is drawn white instead of the ability's color, both in Setup and in
    /// OnComplete.
    /// </summary>
    [SerializeField]
    private bool _isChangeGaugeColor = true;

    [SerializeField]
    private UnityEngine.Color _defaultNumberColor = UnityEngine.Color.white;
    [SerializeField]
    private UnityEngine.Color _upPreviewNumberColor = UnityEngine.Color.yellow;
    [SerializeField]
    private UnityEngine.Color _downPreviewNumberColor = UnityEngine.Color.blue;

    private int _level;
    /// <summary>
    /// Setting the level refreshes the current digits and the remaining count but leaves the fill
    /// untouched.
    /// </summary>
    public int level
    {
        get
        {
            return this._level;
        }
        set
        {
            this._level = value;
            this.currentNumberImage.SetNumber((long)value);
            if (this.currentNumberBorderImage != null)
            {
                this.currentNumberBorderImage.SetNumber((long)value);
            }
            this.UpdateRemainNumber();
        }
    }

    private CutieAbilityType _abilityType;
    /// <summary>
    /// The private setter picks sprites named from the type's snake-case string, and
    /// MakePixelPerfect resizes each sprite to its new image.
    /// </summary>
    public CutieAbilityType abilityType{
        get
        {
            return this._abilityType;
        }
        private set
        {
            this._abilityType = value;
            string text = value.ToSnakeString();
            if (this.icon != null)
            {
                this.icon.spriteName = "ability_icon_" + text;
                this.icon.MakePixelPerfect();
            }
            if (this.label != null)
            {
                this.label.spriteName = "ability_txt_" + text;
                this.label.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// The base Setup must run first, because GetFillAmount reads percent and UpdateRemainNumber
    /// reads max and number from the base.
    /// </summary>
    public void Setup(int gauge, int gaugeMaxScale, CutieAbilityType abilityType, int abilityLevel, int abilityUpper)
    {
        this.Setup(gauge, gaugeMaxScale);
        this.abilityType = abilityType;
        this.level = abilityLevel;
        this._abilityUpper = abilityUpper;
        // nextNum is the number of points per level, which UpdateTo uses to flatten level and
        // points into one total.
        this.nextNum = gaugeMaxScale;
        this.meter.fillAmount = this.GetFillAmount();
        if (this._isChangeGaugeColor)
        {
            this.meter.color = ConstCutieAbilityTypeExt.GaugeColor(abilityType);
        }
        else
        {
            this.meter.color = UnityEngine.Color.white;
        }

        this.upmeter.fillAmount = 0f;
        // Cached here so that OnComplete can put the digits back after animations move them.
        this._originNumberPosition = this.currentNumberImage.transform.localPosition;
        // Being at or above the upper limit shows the max badge and keeps the light lit.
        bool isMax = abilityLevel >= abilityUpper;
        this.SetMaxLayout(isMax);
        this.UpdateRemainNumber();
    }

    /// <summary>
    /// Hides the next-number layer and makes both number layers fully opaque, so later ChangeAlpha
    /// fades start from visible; the light starts hidden.
    /// </summary>
    private void Start()
    {
        nextNumberImage.gameObject.SetActive(false);

        if (nextNumberBorderImage != null)
        {
            nextNumberBorderImage.gameObject.SetActive(false);
        }

        nextNumberColor.alpha = 1;

        if (nextNumberBorderColor != null)
        {
            nextNumberBorderColor.alpha = 1;
        }
        currentNumberColor.alpha = 1;

        if (currentNumberBorderColor != null)
        {
            currentNumberBorderColor.alpha = 1;
        }
        light.alpha = 0;
    }
    
    /// <summary>
    /// After the base starts the add, the meter is pinned to the current fill and the upper fill is
    /// recolored to the up color, which OnComplete tweens back.
    /// </summary>
    public override void AddInTime(float n, System.Action completeCallback, Action levelupCallback, Action<float> updateCallback, float time)
    {
        base.AddInTime(n, completeCallback, levelupCallback, updateCallback, time);

        meter.fillAmount = GetFillAmount();
        upmeter.color = ConstCutieAbilityTypeExt.UpGaugeColor(_abilityType);
        spark.Play();
        Shake();

        _pitch = SeIdExt.GetMinPitch(SeId.GaugeUp);
        _isAnimating = true;
        // Setting the sound gate to now makes the first OnAddUpdate play the sound at once.
        _upAbilityTime = Time.realtimeSinceStartup;
    }

    public void UpdateTo(int level, int number, Action completeCallback = null, Action levelupCallback = null, Action<float> updateCallback = null)
    {
        // Level and points are flattened using nextNum: with nextNum 100, going from level 2 with
        // 30 points to level 3 with 10 points gives 310 - 230 = 80.
        float n = level * this.nextNum + number - (this.level * this.nextNum + this.number);
        // A target equal to or below the current value does nothing, so the gauge never animates
        // downward.
        if (n <= 0f)
        {
            return;
        }
        // Continuing the example, 80 / 60 = 1.33 s, which the cap reduces to 1.2 s.
        float time = n / _abilityGaugeUpSpeed;
        time = Mathf.Min(time, _abilityGaugeUpMaxTime);
        this.AddInTime(n, completeCallback, levelupCallback, updateCallback, time);
        UpdateRemainNumber();
    }

    /// <summary>
    /// Only the upper fill follows the base value, so the gap between the two sprites shows the
    /// amount being added.
    /// </summary>
    protected override void OnAddUpdate(float val)
    {
        base.OnAddUpdate(val);
        upmeter.fillAmount = GetFillAmount();

        // Sounds are throttled to one per _abilityPitchDelay seconds of real time, so they still
        // play while game time is scaled.
        if (Time.realtimeSinceStartup >= _upAbilityTime)
        {
            SoundManager.Instance.PlaySEByEffect(SeId.GaugeUp, 1, EffectSESourceIndex.Index2, _pitch);
            // Pitch rises by one step per sound and stops climbing once it has reached or passed
            // _pitchMax.
            if (_pitch < _pitchMax)
            {
                _pitch += _pitchUp;
            }
            _upAbilityTime = Time.realtimeSinceStartup + _abilityPitchDelay;
        }
    }

    /// <summary>
    /// Pausing iTween on this object (children excluded) holds the meter while the level-up
    /// sequence runs; OverLimitAnimation resumes it at its end.
    /// </summary>
    protected override void OnOverLimit()
    {
        base.OnOverLimit();
        iTween.Pause(gameObject, false);
        StartCoroutine(OverLimitAnimation());
        return;
    }

    /// <summary>
    /// Plays the level-up sequence: light and container swell, a particle plays, both number layers
    /// pop to twice their size, the next layer fades out, then everything shrinks back before
    /// iTween resumes.
    /// </summary>
    private System.Collections.IEnumerator OverLimitAnimation()
    {
        this.light.ChangeAlpha(1, 0.1f, null, EaseType.Linear);
        _tweenerContainer = HOTween.To(this.container.transform, 0.3f, new TweenParms().Prop("localScale", UnityEngine.Vector3.one * 1.2f).Ease(EaseType.EaseInOutSine));
        // Waits for whatever particle.Play returns before the level changes.
        yield return particle.Play();

        // The level setter already updates the current digits and the remaining count; the calls
        // below also set the border and next layers.
        level++;
        currentNumberImage.SetNumber(level);

        if (currentNumberBorderImage != null)
        {
            currentNumberBorderImage.SetNumber(level);
        }
        nextNumberImage.SetNumber(level);

        if (nextNumberBorderImage != null)
        {
            nextNumberBorderImage.SetNumber(level);
        }
        this.nextNumberColor.gameObject.SetActive(true);
        if (nextNumberBorderColor != null)
        {
            this.nextNumberBorderColor.gameObject.SetActive(true);
        }
        this._tweenerNumberBase = HOTween.To(this.currentNumberColor.transform, 0.2f, new TweenParms().Prop("localScale", UnityEngine.Vector3.one * 2.0f).Ease(EaseType.EaseOutBack));
        if (currentNumberBorderColor != null)
        {
            this._tweenerNumberBorderBase = HOTween.To(this.currentNumberBorderColor.transform, 0.2f, new TweenParms().Prop("localScale", UnityEngine.Vector3.one * 2.0f).Ease(EaseType.EaseOutBack));
        }

        this._tweenerNumberLight = HOTween.To(this.nextNumberColor.transform, 0.2f, new TweenParms().Prop("localScale", UnityEngine.Vector3.one * 2.0f).Ease(EaseType.EaseOutBack));
        if (nextNumberBorderColor != null)
        {
            this._tweenerNumberBorderLight = HOTween.To(this.nextNumberBorderColor.transform, 0.2f, new TweenParms().Prop("localScale", UnityEngine.Vector3.one * 2.0f).Ease(EaseType.EaseOutBack));
        }
        this.nextNumberColor.alpha = 1f;
        if (nextNumberBorderColor != null)
        {
            this.nextNumberBorderColor.alpha = 1f;
        }
        _levelUpParticle.Play();
        Beltelio.Singleton<SoundManager>.Instance.PlaySEByEffect(SeId.GetCoinL, 0, EffectSESourceIndex.Index3, 2);

        // Both fills are emptied because the new level starts from zero.
        upmeter.fillAmount = 0f;
        meter.fillAmount = 0f;

        // Taken after the increment; it decides whether the light stays lit and whether the max
        // animation follows.
        bool isUpper = level >= _abilityUpper;

        if (!isUpper)
        {
            light.ChangeAlpha(0, 0.1f);
        }

        // Polls each frame until the next-number pop has finished before fading that layer out.
        while (!this._tweenerNumberLight.isComplete)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
        }

        if (nextNumberBorderColor != null)
        {
            while (!this._tweenerNumberBorderLight.isComplete)
            {
                yield return new UnityEngine.WaitForEndOfFrame();
            }
        }

        this.nextNumberColor.ChangeAlpha(0f, 0.3f);

        if (nextNumberBorderColor != null)
        {
            this.nextNumberBorderColor.ChangeAlpha(0f, 0.3f);
        }

        // Matches the 0.3 s fade above, so the shrink starts once the layer is invisible.
        yield return new UnityEngine.WaitForSeconds(0.3f);

        this._tweenerNumberBase = HOTween.To(this.currentNumberColor.transform, 0.3f, new TweenParms().Prop("localScale", UnityEngine.Vector3.one).Ease(EaseType.EaseInOutSine));
        if (currentNumberBorderColor != null)
        {
            this._tweenerNumberBorderBase = HOTween.To(this.currentNumberBorderColor.transform, 0.3f, new TweenParms().Prop("localScale", UnityEngine.Vector3.one).Ease(EaseType.EaseInOutSine));
        }

        while (!this._tweenerNumberBase.isComplete)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
        }

        if (currentNumberBorderColor != null)
        {
            while (!this._tweenerNumberBorderBase.isComplete)
            {
                yield return new UnityEngine.WaitForEndOfFrame();
            }
        }

        this.nextNumberColor.gameObject.SetActive(false);
        if (nextNumberBorderColor != null)
        {
            this.nextNumberBorderColor.gameObject.SetActive(false);
        }
        _tweenerContainer = HOTween.To(container.transform, 0.3f, new TweenParms().Prop("localScale", UnityEngine.Vector3.one).Ease(EaseType.EaseInOutSine));

        while (!this._tweenerContainer.isComplete)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
        }

        // Resuming lets any remaining fill continue after the pop.
        iTween.Resume(gameObject, false);
        if(isUpper){
            StartCoroutine(CoPlayAbilityUpperAnimation());
        }
        yield break;
    }

    /// <summary>
    /// Pops the max badge from 2x to 1x, fades in a cloned rotating light and sparks, shakes the
    /// badge after 0.11 s, then after one more second fades the light out; the clone is destroyed
    /// when its fade completes.
    /// </summary>
    public IEnumerator CoPlayAbilityUpperAnimation(OnFinish onFinish = null)
    {
        if (_maxObject != null)
        {
            _maxObject.transform.localScale = new UnityEngine.Vector3(2f, 2f, 1f);
            _maxObject.gameObject.SetActive(true);
        }
        // The clone is parented to this meter and drawn at depth 9 at 60% scale.
        var lightAnim = Beltelio.Util.ObjectUtil.CloneGameObject<RotationObject>(this._lightRotationPrefab, transform);
        lightAnim.depth = 9;
        lightAnim.transform.localScale = new UnityEngine.Vector3(0.6f, 0.6f, 1f);

        var lightAnimColor = ColorObject.GetOrAddColorObject(lightAnim.gameObject);
        lightAnimColor.alpha = 0f;
        lightAnimColor.ChangeAlpha(1, 0.1f);

        if (_maxObject != null)
        {
            HOTween.To(_maxObject.transform, 0.15f, new TweenParms().Prop("localScale", UnityEngine.Vector3.one).Ease(EaseType.EaseOutBack));
        }

        PlaySpark();
        yield return new WaitForSeconds(0.11f);
        if (_maxObject != null)
        {
            _maxObject.Shake(12f, null, 0.1f);
        }

        yield return new WaitForSeconds(1f);

        // onFinish runs right after this fade starts, about 1.11 s after the animation began and
        // before the clone is destroyed.
        lightAnimColor.ChangeAlpha(0, 0.3f, () =>
        {
            Destroy(lightAnim.gameObject);
            return;
        });

        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// The light object is always activated; only its alpha depends on the max state.
    /// </summary>
    private void SetMaxLayout(bool isMax)
    {
        if (_maxObject != null)
        {
            _maxObject.gameObject.SetActive(isMax);
        }

        light.gameObject.SetActive(true);
        light.alpha = isMax ? 1 : 0;
    }

    /// <summary>
    /// Returns the upper fill to the normal gauge color, which requires a ColorObject on upmeter,
    /// and resets the number layers to their Setup position and opacity. Clearing _isAnimating here
    /// re-enables OnClick.
    /// </summary>
    protected override void OnComplete()
    {
        base.OnComplete();
        if(_isChangeGaugeColor){
            upmeter.GetComponent<ColorObject>().ChangeColor(ConstCutieAbilityTypeExt.GaugeColor(_abilityType), 0.3f);
        }else{
            upmeter.GetComponent<ColorObject>().ChangeColor(UnityEngine.Color.white, 0.3f);
        }

        this.currentNumberImage.number = this.level;
        this.currentNumberImage.transform.localPosition = this._originNumberPosition;

        if (this.currentNumberBorderImage != null)
        {
            this.currentNumberBorderImage.number = this.level;
            this.currentNumberBorderImage.transform.localPosition = this._originNumberPosition;
        }
        this.currentNumberColor.alpha = 1;

        if (this.currentNumberBorderColor != null)
        {
            this.currentNumberBorderColor.alpha = 1;
        }

        this.nextNumberColor.alpha = 0;
        this.nextNumberColor.gameObject.SetActive(false);

        if (this.nextNumberBorderColor != null)
        {
            this.nextNumberBorderColor.alpha = 0;
            this.nextNumberBorderColor.gameObject.SetActive(false);
        }

        _isAnimating = false;

        UpdateRemainNumber();
    }

    public void PlaySpark()
    {
        spark.Play();
    }

    /// <summary>
    /// Does nothing when no MotionObject is attached.
    /// </summary>
    public void Shake()
    {
        if (_motionObject == null)
        {
            _motionObject = this.GetComponent<MotionObject>();
        }

        if (_motionObject != null)
        {
            _motionObject.Shake(20f, null, 0.1f);
        }
    }

    public void OnClick()
    {
        // アニメーションしてる間はreturn
        if (_isAnimating || HOTween.IsTweening(_coverObject.transform))
        {
            return;
        }

        // プラクティス中のみ
        if (PracticeController.instance != null 
                && !PracticeController.instance.dice.isReady)
        {
            // When a practice session exists, clicks are ignored until its dice is ready.
            return;
        }

        // 開いてる時はclose
        if (_isOpen)
        {
            this.CloseCover();
            return;
        }

        // open
        this._isOpen = true;
        SoundManager.Instance.PlaySE(SeId.SlideTab, 0);

        // The normal or max inside layout is switched only when both objects are assigned.
        if(_insideNormalObject != null && _insideMaxObject != null){
            if(level >= _abilityUpper){
                _insideNormalObject.SetActive(false);
                _insideMaxObject.SetActive(true);
            }else{
                _insideNormalObject.SetActive(true);
                _insideMaxObject.SetActive(false);
                UpdateRemainNumber();
            }
        }

        // Requires a BoxCollider on this object. The collider is stretched 100 units down, with
        // its center moved 50 down, to cover the area the cover slides into, so the same object
        // still catches the closing click.
        BoxCollider collider = (UnityEngine.BoxCollider)this.GetComponent<Collider>();
        collider.size = new UnityEngine.Vector3((float)this.meter.width, this.meter.height + 100f, 1);
        collider.center = new UnityEngine.Vector3(0, -50f, 0);

        if(_insideObject != null){
            _insideObject.SetActive(true);
        }

        // Slides the cover down by _coverMove over 0.2 s.
        HOTween.To(this._coverObject.transform, 0.2f, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(0f, -100f, 0f)).Ease(EaseType.EaseOutBack));
    }

    /// <summary>
    /// With max 100 and number 37.6 this shows 63, because number is truncated before subtracting.
    /// </summary>
    private void UpdateRemainNumber()
    {
        if (_abilityGaugeNumberImage != null)
        {
            _abilityGaugeNumberImage.SetNumber(max - (int)number);
        }
    }

    public void CloseCover()
    {
        if (!this._isOpen)
        {
            return;
        }

        this._isOpen = false;
        SoundManager.Instance.PlaySE(SeId.SlideTab, 0);

        // Stops an opening slide that is still running, so the close starts from the cover's
        // current position.
        if (HOTween.IsTweening(_coverObject.transform))
        {
            HOTween.Kill(_coverObject.transform);
        }

        BoxCollider collider = (UnityEngine.BoxCollider)this.GetComponent<Collider>();
        collider.size = new UnityEngine.Vector3((float)this.meter.width, this.meter.height, 1f);
        collider.center = UnityEngine.Vector3.zero;
        // The duration scales with the distance left to travel, keeping the speed constant: at y =
        // -100 it is 0.2 s, at y = -40 it is 0.08 s. The inside object is hidden only after the
        // slide ends.
        HOTween.To(this._coverObject.transform, -0.2f * _coverObject.transform.localPosition.y / _coverMove, new TweenParms().Prop("localPosition", UnityEngine.Vector3.zero).Ease(EaseType.EaseOutCubic).OnComplete(() =>
        {
            if(_insideObject != null){
                _insideObject.SetActive(false);
            }
        }));
    }

    private float GetFillAmount(){
        return GetFillAmount(this.percent);
    }

    /// <summary>
    /// Maps 0..1 into the visible arc. Radial fills map 0 to 0.12 and 1 to 0.88, so 0.5 stays 0.5;
    /// other fills map 1 to 1.0, so 0.5 gives 0.56.
    /// </summary>
    private float GetFillAmount(float val){
        if(this.meter.fillDirection == UISprite.FillDirection.Radial360){
            return val * 0.76f + 0.12f;
        }else{
            return val * 0.88f + 0.12f;
        }
    }

    /// <summary>
    /// Shows what the gauge would look like after gaining lv levels and upGauge points, without
    /// touching level or number, and returns the previewed level rather than the displayed digit.
    /// </summary>
    public virtual int Preview(UserCutieLargeData cutie, int lv, int upGauge)
    {
        // With no change requested, the meter is restored and the current level is returned.
        if(lv == 0 && upGauge == 0){
            ResetPreview();
            return level;
        }

        // The preview level is capped at the cutie's upper limit for this ability.
        int previewAbilityLevel = System.Math.Min(level + lv, cutie.GetUpperAbility(this.abilityType));
        // A negative lv that would reach zero or below is clamped to level 1 and shown with empty
        // fills.
        if(previewAbilityLevel <= 0){
             previewAbilityLevel = 1;

            currentNumberImage.color = upGauge > 0 || lv > 0 ? _upPreviewNumberColor : _downPreviewNumberColor;
            currentNumberImage.SetNumber(previewAbilityLevel);
            if(currentNumberBorderImage != null){
                currentNumberBorderImage.SetNumber(previewAbilityLevel);
            }

            this.meter.fillAmount = 0f;
            this.upmeter.fillAmount = 0f;

            this.transform.localScale = _previewScalingScale;

        }else{
            // プレビュー値
            float previewTotalScale = (lv == 0 ? (cutie.GetTotalScale(abilityType, previewAbilityLevel) + number + upGauge) : (cutie.GetTotalScale(abilityType, previewAbilityLevel) + upGauge));

            // 次の段階で必要なトータル値
            float nextNeedTotalScale = cutie.GetTotalScale(abilityType, previewAbilityLevel + 1);

            // 上限値
            int upperCabilityLevel = cutie.GetUpperAbility(abilityType);
            // The preview total keeps the current points only when lv is 0; otherwise it starts
            // from the new level's base. If GetTotalScale gives 200, 300 and 450 for levels 3, 4
            // and 5, then level 3 with 50 points and upGauge 120 gives 370, and this loop stops at
            // level 4.
            for (; previewAbilityLevel < upperCabilityLevel; previewAbilityLevel++)
            {
                nextNeedTotalScale = cutie.GetTotalScale(abilityType, previewAbilityLevel + 1);
                // 次の段階が必要な値以下ならbreak
                if (previewTotalScale < nextNeedTotalScale)
                {
                    break;
                }
            }

            // 愛情度際チェック
            if(abilityType == CutieAbilityType.Love){
                // Love never previews more than one level above the current level.
                if(previewAbilityLevel > level){
                    previewAbilityLevel = level + 1;
                }
                if(previewAbilityLevel >= upperCabilityLevel && cutie.loveRank.isMax(cutie.cutieId)){
                    // At the love upper limit with a maxed rank, the preview is pinned one below
                    // upperLove and the next threshold is recomputed for it.
                    previewAbilityLevel = cutie.loveRank.upperLove - 1;
                    nextNeedTotalScale = cutie.GetTotalScale(abilityType, previewAbilityLevel + 1);
                }
            }

            // この段階で必要なメーター数をだす
            float nowAbilityScale = previewTotalScale - cutie.GetTotalScale(abilityType, previewAbilityLevel);
            // Continuing the example, nowAbilityScale is 70 and needScale is 150, so a radial fill
            // gives 0.467 * 0.76 + 0.12 = 0.47. If the loop ran up to the upper limit, needScale
            // is 0 and the fill falls back to 0.
            float needScale = nextNeedTotalScale - cutie.GetTotalScale(abilityType, previewAbilityLevel);

            // プレビューの値を計算
            float previewVal = 0;
            if( nowAbilityScale != 0 && needScale != 0){
                previewVal = GetFillAmount(nowAbilityScale / needScale);
            }else{
                previewVal = 0;
            }

            // プレビューの番号
            int previewUpper = previewAbilityLevel;

            // メーターにセットする
            if(currentNumberImage != null){
                currentNumberImage.color = upGauge > 0 || lv > 0 ? _upPreviewNumberColor : _downPreviewNumberColor;

                if(abilityType == CutieAbilityType.Love && previewAbilityLevel >= upperCabilityLevel && !cutie.loveRank.isMax(cutie.cutieId)){
                    // Love at its upper limit with a rank that is not maxed shows the digit 1.
                    previewUpper = 1;
                }

                currentNumberImage.SetNumber(previewUpper);
                if(currentNumberBorderImage != null){
                    currentNumberBorderImage.SetNumber(previewUpper);
                }
            }
            // That same love case, or any higher preview, shows a full upper fill over the current
            // fill; a lower preview empties both fills, and an unchanged level shows the partial
            // preview fill.
            if(abilityType == CutieAbilityType.Love && cutie.loveRank != null && previewAbilityLevel >= upperCabilityLevel && !cutie.loveRank.isMax(cutie.cutieId)){
                this.meter.fillAmount = GetFillAmount();
                this.upmeter.fillAmount = 1f;
            }else if(previewUpper > this.level){
                this.meter.fillAmount = GetFillAmount();
                this.upmeter.fillAmount = 1f;
            }else if(previewUpper < this.level){
                this.meter.fillAmount = 0f;
                this.upmeter.fillAmount = 0f;
            }else{

                this.meter.fillAmount = GetFillAmount();
                this.upmeter.fillAmount = previewVal;
            }

            if(upGauge != 0 || lv != 0){
                this.transform.localScale = _previewScalingScale;
            }
        }

        UpdateRemainNumber();

        return previewAbilityLevel;
    }

    /// <summary>
    /// Puts both fills back to the committed fill, and the digits, color and scale back to the real
    /// level.
    /// </summary>
    public virtual void ResetPreview(){
        this.meter.fillAmount = GetFillAmount();
        this.upmeter.fillAmount = GetFillAmount();

        if(currentNumberImage != null){
            currentNumberImage.color = _defaultNumberColor;
            currentNumberImage.SetNumber(level);
            if(currentNumberBorderImage != null){
                currentNumberBorderImage.SetNumber(level);
            }
        }
        this.transform.localScale = UnityEngine.Vector3.one;

        UpdateRemainNumber();
    }
}
