/*
 * Drives a level gauge for one ability. Setup fills in the icon, label, level and base fill.
 * UpdateTo turns a target level and count into an amount and a duration for the base meter's timed
 * add. While the add runs, OnAddUpdate grows the overlay fill and plays a rising tick sound. Each
 * time the gauge passes its limit, OnOverLimit pauses iTween on this object while a coroutine
 * plays the level-up effects, raises the level and resumes it. OnComplete restores colours and
 * number layout and clears _isAnimating, which lets OnClick slide the cover open to show either
 * the points left or the max panel.
 */
using Obtero;
using static Obtero.Const;
using Beltelio;
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

/// <summary>
/// 能力メーター
/// </summary>
public class AbilityMeter : Meter
{
	/// <summary>The variant (sub id) of a sound effect: the plain one, or the one made for repeated ticks.</summary>
	private enum EffectSequence
	{
		Immediate = 0,
		Delay = 1,
	}

	private static class SoundConfig
	{
		/// <summary>Twice the normal pitch.</summary>
		public const float VOLUME_2F = 2f;
	}

	public delegate void OnFinish();

	[SerializeField]
	UISprite meter;

	[SerializeField]
	UISprite upmeter;

	[SerializeField]
	NumberImage currentNumberImage;

	[SerializeField]
	ColorObject currentNumberColor;

	[SerializeField]
	MotionObject currentNumberMotion;

	[SerializeField]
	NumberImage nextNumberImage;

	[SerializeField]
	ColorObject nextNumberColor;

	[SerializeField]
	UISprite icon;

	[SerializeField]
	UISprite label;

	[SerializeField]
	SparkEffect spark;

	[SerializeField]
	ColorObject light;

	[SerializeField]
	GameObject container;

	[SerializeField]
	AbilityParticle particle;

	[SerializeField]
	ParticleSystem _levelUpParticle;

	[SerializeField]
	GameObject _coverObject;

	[SerializeField]
	GameObject _insideObject;

	[SerializeField]
	GameObject _insideNormalObject;

	[SerializeField]
	NumberImage _abilityGaugeNumberImage;

	[SerializeField]
	GameObject _insideMaxObject;

	[SerializeField]
	MotionObject _maxObject;

	[SerializeField]
	RotationObject _lightRotationPrefab;

	[SerializeField]
	private float _abilityGaugeUpSpeed = 60;

	[SerializeField]
	private float _abilityGaugeUpMaxTime = 1.2f;

	[SerializeField]
	private float _abilityPitchDelay = 0.02f;

	/// <summary>
	/// Looked up lazily by Shake and cached here; it stays null if the object has no MotionObject.
	/// </summary>
	MotionObject _motionObject;
	Vector3 _originNumberPosition;
	/// <summary>
	/// _isOpen tracks the cover and is toggled by OnClick and CloseCover; _isAnimating is set by
	/// AddInTime and cleared by OnComplete, and OnClick is ignored while it is set.
	/// </summary>
	bool _isOpen = false;
	bool _isAnimating = false;
	int _abilityUpper;
	/// <summary>
	/// Real time at or after which OnAddUpdate may play the next tick sound.
	/// </summary>
	float _upAbilityTime;

	Tweener _tweenerNumberBase;
	Tweener _tweenerNumberLight;
	Tweener _tweenerContainer;

	int _level;
	AbilityType _abilityType;

	/// <summary>
	/// Current tick pitch; AddInTime resets it to the minimum and each tick in OnAddUpdate raises
	/// it by _pitchUp.
	/// </summary>
	float _pitch = SeId.GaugeUp.GetMinPitch();
	float _pitchMax = SeId.GaugeUp.GetMaxPitch();
	float _pitchUp = SeId.GaugeUp.GetUpPitch();

	const float _yMove = 100f;
	/// <summary>
	/// The distance the cover slides down when opened; OnClick stretches the click collider by the
	/// same amount, and CloseCover scales its duration by it.
	/// </summary>
	const float _coverMove = 120f;

	public int level {
		get {
			return _level;
		}
		// Setting the level also redraws the current number, so the level++ in OverLimitAnimation
		// updates the display.
		set {
			_level = value;
			currentNumberImage.SetNumber(value);
		}
	}

	public AbilityType abilityType {
		get {
			return _abilityType;
		}
		// Sprite names are built from the snake-case type name as ability_icon_<name> and
		// ability_txt_<name>.
		private set {
			_abilityType = value;
			var abilityName = _abilityType.ToSnakeString();
			icon.spriteName = "ability_icon_" + abilityName;
			icon.MakePixelPerfect();
			label.spriteName = "ability_txt_" + abilityName;
			label.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Setup by count of acquired ability and ability type.
	/// </summary>
	/// <param name="abilityUpper">Ability count per level</param>
	public void Setup(int abilityGauge, int abilityGaugeMax, AbilityType abilityType, int abilityLevel, int abilityUpper)
	{
		// as the prefab carried: the up gauge's colour object
		if (upmeter.GetComponent<ColorObject> () == null) upmeter.gameObject.AddComponent<ColorObject> ();
		// Initilize runs here as well as in Start, so the number and light alphas are set even
		// when Setup comes first; its flag limits it to one run.
		Initilize ();
		Setup (abilityGauge, abilityGaugeMax);
		this.abilityType = abilityType;
		level = abilityLevel;
		_abilityUpper = abilityUpper;
		// nextNum is the count per level that UpdateTo uses to flatten a level and a number into
		// one total.
		nextNum = abilityGaugeMax;
		meter.fillAmount = GetFillAmount ();
		meter.color = abilityType.GaugeColor();

		// Saved so OnComplete can put the number back in place after any motion.
		_originNumberPosition = currentNumberImage.transform.localPosition;
		// At or above the upper level, the max badge and the full light show from the start.
		var isMax = (abilityLevel >= abilityUpper);
		SetMaxLayout (isMax);
	}

	void Start()
	{
		Initilize ();
	}

	bool _initilized = false;
	void Initilize()
	{
		if (_initilized == true) {
			return;
		}
		_initilized = true;
		nextNumberImage.gameObject.SetActive (false);
		nextNumberColor.alpha = 1;
		currentNumberColor.alpha = 1;
		light.alpha = 0;
	}

	public override void AddInTime (float n, System.Action completeCallback, System.Action levelupCallback, System.Action<float> updateCallback, float time)
	{
		base.AddInTime (n, completeCallback, levelupCallback, updateCallback, time);
		// The base meter shows the current value, while upmeter fills toward the target in
		// OnAddUpdate.
		meter.fillAmount = GetFillAmount ();
		upmeter.color = _abilityType.UpGaugeColor();
		spark.Play ();
		Shake ();
		// The pitch restarts low, and the time stamp is set to now so the first update tick sounds
		// at once.
		_pitch = SeId.GaugeUp.GetMinPitch();
		_isAnimating = true;
		_upAbilityTime = Time.realtimeSinceStartup;
	}

	public void UpdateTo(int level, int number,  System.Action completeCallback = null,  System.Action levelupCallback = null, System.Action<float> updateCallback = null)
	{
		// Both positions are flattened to level * nextNum + number. For example, with nextNum 10,
		// going from level 2 number 3 (23) to level 3 number 5 (35) gives n = 12.
		float n = level * nextNum + number - (this.level * nextNum + this.number);
		// A zero gain or a drop reports completion straight away, without animating.
		if (n <= 0) {
			if (completeCallback != null) {
				completeCallback ();
			}
			return;
		}
		// Duration grows with the gain at _abilityGaugeUpSpeed per second and is capped. With the
		// defaults, 12 takes 0.2 s, and 120 would take 2 s, capped to 1.2 s.
		float time = n / _abilityGaugeUpSpeed;
		time = Mathf.Min (time, _abilityGaugeUpMaxTime);
		AddInTime (n, completeCallback, levelupCallback, updateCallback, time);
	}

    protected override void OnAddUpdate(float val)
    {
        base.OnAddUpdate(val);
        upmeter.fillAmount = GetFillAmount();
        // Limits the tick sound to one per _abilityPitchDelay of real time, whatever the frame
        // rate.
        if (Time.realtimeSinceStartup >= _upAbilityTime)
        {
            Singleton<SoundManager>.Instance.PlaySEByEffect(SeId.GaugeUp, (int)EffectSequence.Delay, EffectSESourceIndex.Index2, _pitch);
            // The pitch stops rising once it has reached or passed _pitchMax.
            if (_pitch < _pitchMax)
            {
                _pitch += _pitchUp;
            }
            _upAbilityTime = Time.realtimeSinceStartup + _abilityPitchDelay;
        }
    }

	protected override void OnOverLimit ()
	{
		base.OnOverLimit ();
		// iTween motion on this object stops during the level-up sequence, and OverLimitAnimation
		// resumes it at its end.
		iTween.Pause (gameObject, false);
		StartCoroutine (OverLimitAnimation ());
	}

	IEnumerator OverLimitAnimation()
	{
		light.ChangeAlpha (1, 0.1f);
		_tweenerContainer = HOTween.To (container.transform, 0.3f, new TweenParms ().Prop ("localScale", Vector3.one * 1.2f).Ease (EaseType.EaseInOutSine));
		// Waits on the particle's coroutine, which ends when the particle's first animation stops.
		yield return particle.Play ();
		level++;

		currentNumberImage.SetNumber (level);
		nextNumberImage.SetNumber (level);
		nextNumberColor.gameObject.SetActive (true);
		_tweenerNumberBase = HOTween.To (currentNumberColor.transform, 0.2f, new TweenParms ().Prop ("localScale", Vector3.one * 2f).Ease (EaseType.EaseOutBack));
		_tweenerNumberLight = HOTween.To (nextNumberColor.transform, 0.2f, new TweenParms ().Prop ("localScale", Vector3.one * 2f).Ease (EaseType.EaseOutBack));
		nextNumberColor.alpha = 1f;
		_levelUpParticle.Play ();
		Singleton<SoundManager>.Instance.PlaySEByEffect(SeId.GetCoinL, (int)EffectSequence.Immediate, EffectSESourceIndex.Index3, SoundConfig.VOLUME_2F);

		upmeter.fillAmount = 0;
		meter.fillAmount = 0;

		// When the new level reaches the upper limit, the light stays lit, matching what
		// SetMaxLayout shows at max.
		var isUpper = (level >= _abilityUpper);
		if (isUpper == false) {
			light.ChangeAlpha (0, 0.1f);
		}
		// Each stage waits for the previous tween: the numbers swell, the overlay number fades,
		// the base number shrinks back, and then the container returns to normal size.
		while (_tweenerNumberLight.isComplete == false) {
			yield return new WaitForEndOfFrame ();
		}
		nextNumberColor.ChangeAlpha (0f, 0.3f);
		yield return new WaitForSeconds (0.3f);
		_tweenerNumberBase = HOTween.To (currentNumberColor.transform, 0.3f, new TweenParms ().Prop ("localScale", Vector3.one).Ease (EaseType.EaseInOutSine));
		while (_tweenerNumberBase.isComplete == false) {
			yield return new WaitForEndOfFrame ();
		}
		nextNumberColor.gameObject.SetActive (false);
		_tweenerContainer = HOTween.To (container.transform, 0.3f, new TweenParms ().Prop ("localScale", Vector3.one).Ease (EaseType.EaseInOutSine));
		while (_tweenerContainer.isComplete == false) {
			yield return new WaitForEndOfFrame ();
		}
		iTween.Resume (gameObject, false);

		// The max celebration starts only after the container has settled and iTween has resumed.
		if (isUpper) {
			StartCoroutine (CoPlayAbilityUpperAnimation ());
		}
	}

	public IEnumerator CoPlayAbilityUpperAnimation( OnFinish onFinish = null )
	{
		_maxObject.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
		_maxObject.gameObject.SetActive( true );
		// Each call makes its own light clone under this transform, and the clone is destroyed
		// when its fade-out ends.
		var lightAnim = Beltelio.Util.ObjectUtil.CloneGameObject<RotationObject>(_lightRotationPrefab, transform);
		const int DEPTH = 9;
		lightAnim.depth = DEPTH;
		lightAnim.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
		var colorObject = ColorObject.GetOrAddColorObject(lightAnim.gameObject);
		colorObject.alpha = 0;
		colorObject.ChangeAlpha(1, 0.1f);

		HOTween.To(_maxObject.transform, 0.15f, new TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.EaseOutBack)
		);

		PlaySpark();

		yield return new WaitForSeconds( 0.11f );
		// The shake starts 0.11 s in, just before the 0.15 s scale-down tween ends.
		_maxObject.Shake(12.0f, null, 0.1f);

		yield return new WaitForSeconds( 1.0f );
		colorObject.ChangeAlpha(0, 0.3f, () => {
			Object.Destroy(lightAnim.gameObject);
		});

		// onFinish runs as the fade-out begins; it does not wait for the clone to be removed.
		if (onFinish != null) {
			onFinish();
		}
	}

	void SetMaxLayout(bool isMax)
	{
		_maxObject.gameObject.SetActive (isMax);
		// The light stays active in both cases, and only its alpha marks the max state.
		light.gameObject.SetActive (true);
		light.alpha = isMax ? 1 : 0;
	}

	protected override void OnComplete ()
	{
		base.OnComplete ();
		// Uses the ColorObject that Setup makes sure upmeter has.
		upmeter.GetComponent<ColorObject> ().ChangeColor (_abilityType.GaugeColor (), 0.3f);
		currentNumberImage.number = level;
		currentNumberImage.transform.localPosition = _originNumberPosition;
		currentNumberColor.alpha = 1;
		nextNumberColor.alpha = 0;
		nextNumberColor.gameObject.SetActive (false);
		_isAnimating = false;
	}

	public void PlaySpark ()
	{
		spark.Play ();
	}

	public void Shake()
	{
		if (_motionObject == null) {
			_motionObject = GetComponent<MotionObject> ();
		}
		if (_motionObject != null) {
			_motionObject.Shake (20f);
		}
	}

	public void OnClick()
	{
		// Clicks are ignored while the gauge animates, while the cover is moving, or while a
		// practice dice exists and is not ready.
		if (_isAnimating || HOTween.IsTweening(_coverObject.transform)) {
			return;
		}
		if (PracticeController.instance != null && !PracticeController.instance.dice.isReady) {
			return;
		}
		if (_isOpen) {
			CloseCover ();
		} else {
			_isOpen = true;

			//能力タブタッチ
			Singleton<SoundManager>.Instance.PlaySE(SeId.SlideTab);

			//能力メーター開く
			if (level >= _abilityUpper) {
				_insideNormalObject.SetActive(false);
				_insideMaxObject.SetActive(true);
			} else {
				_insideNormalObject.SetActive(true);
				_insideMaxObject.SetActive(false);
				// Shows the points left to the next level; for example, max 10 with number 3 shows
				// 7.
				_abilityGaugeNumberImage.SetNumber(max - (int)number);
			}

			var collider = (BoxCollider)GetComponent<Collider>();
			// The collider reaches _coverMove further down, and its centre moves down by half
			// that, so the area of the opened cover stays clickable.
			collider.size = new Vector3( meter.width, meter.height + _coverMove, 1.0f );
			collider.center = new Vector3(0, -_coverMove / 2, 0);
			_insideObject.SetActive (true);
			HOTween.To (_coverObject.transform, 0.2f, new TweenParms ()
				.Prop ("localPosition", new Vector3 (0, -_coverMove, 0)).Ease (EaseType.EaseOutBack));
		}
	}

	public void CloseCover()
	{
		if (!_isOpen) {
			return;
		}
		_isOpen = false;

		//能力タブタッチ
		Singleton<SoundManager>.Instance.PlaySE(SeId.SlideTab);

		//能力メーター閉じる
		if (HOTween.IsTweening(_coverObject.transform)) {
			HOTween.Kill(_coverObject.transform);
		}
		var collider = (BoxCollider)GetComponent<Collider>();
		collider.size = new Vector3( meter.width, meter.height, 1.0f );
		collider.center = Vector3.zero;
		// The duration matches the remaining distance: fully open at y = -120 takes 0.2 s, and
		// halfway at -60 takes 0.1 s.
		HOTween.To (_coverObject.transform, -0.2f * _coverObject.transform.localPosition.y / _coverMove, new TweenParms ()
			.Prop ("localPosition", Vector3.zero).Ease (EaseType.EaseOutCubic)
			.OnComplete(() => {
				// The inside panel is hidden only once the cover is back over it.
				_insideObject.SetActive(false);
			})
		);
	}

	float GetFillAmount ()
	{
		// Maps percent 0..1 onto 0.12..0.88 of the sprite; for example, 0 gives 0.12, 0.5 stays
		// 0.5 and 1 gives 0.88.
		return percent * 0.76f + 0.12f;
	}
}
