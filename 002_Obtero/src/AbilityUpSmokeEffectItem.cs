/*
 * Plays a trail of smoke puffs at a target transform, using either _smokes (GameObjects with an
 * Animation clip) or _smokeParticles. Each run places one puff at a time, from the last array
 * entry downward, at the target's world x and y while keeping the puff's own z, with a wait
 * between puffs. _loopType picks a one-shot run or an endless one, and in the endless case Update
 * also drifts the particles by _addVector. Stop ends any run, and Reset clears the state and the
 * drift.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

public class AbilityUpSmokeEffectItem : BaseScript
{
	public enum SmokeType {
		Normal,
		Loop,
	}

	public enum LoopType {
		Normal,
		Loop,
	}

	[SerializeField] private GameObject[] _smokes = default (GameObject[]);
	[SerializeField] private AbilityUpSmokeEffectParticle[] _smokeParticles = default (AbilityUpSmokeEffectParticle[]);
	[SerializeField] private SmokeType _smokeType = SmokeType.Normal;

	private Vector3 _targetVector = default(Vector3);
	private Transform _target = default(Transform);
	private float _duration = 0.07f;
	private Vector3 _addVector = Vector3.zero;

	private LoopType _loopType;

	/// <summary>
	/// Copies the value into every particle's public _target, which each particle passes to its
	/// items as the tween destination.
	/// </summary>
	public Vector3 targetVector {
		set {
			_targetVector = value;

			foreach (var item in _smokeParticles) {
				item._target = _targetVector;
			}
		}
		get {
			return _targetVector;
		}
	}

	public override void Awake()
	{
		base.Awake ();

		Hide ();
	}

	/// <summary>
	/// The only overload that sets _loopType and _addVector. The two-argument overload below reuses
	/// whatever an earlier call left there.
	/// </summary>
	public void Play(Transform target, float duration, LoopType type, Vector3 addVector)
	{
		_target = target;
		_duration = duration;
		_loopType = type;
		_addVector = addVector;
		PlayAnimation ();
	}

	public void Play(Transform target, float duration)
	{
		_target = target;
		_duration = duration;
		PlayAnimation ();
	}

	/// <summary>
	/// Weaker grades get fewer puffs: the run covers indices from the last one down to the given
	/// one. With 10 smokes, Bad plays 3 (9 to 7), Good 4, Nice 5 and Excellent all 10; an array no
	/// longer than the start index plays none. This overload always uses _smokes and leaves
	/// _loopType as it is.
	/// </summary>
	public void Play(AbilityUpSceneBase.ResultType type, Transform target, float duration = 0.07f)
	{
		Hide ();

		_target = target;

		switch (type) {
		case AbilityUpSceneBase.ResultType.Bad:
			StartCoroutine (CoPlayNormalAnimation(7, duration));
			break;
		case AbilityUpSceneBase.ResultType.Good:
			StartCoroutine (CoPlayNormalAnimation(6, duration));
			break;
		case AbilityUpSceneBase.ResultType.Nice:
			StartCoroutine (CoPlayNormalAnimation(5, duration));
			break;
		case AbilityUpSceneBase.ResultType.Excellent:
			StartCoroutine (CoPlayNormalAnimation(0, duration));
			break;
		}
	}

	/// <summary>
	/// Zeroing the local positions undoes the drift Update added in loop mode.
	/// </summary>
	public void Reset()
	{
		Hide ();
		_loopType = LoopType.Normal;

		foreach (var item in _smokeParticles) {
			item.transform.localPosition = Vector3.zero;
		}

		foreach (var item in _smokes) {
			item.transform.localPosition = Vector3.zero;
		}
	}

	public void Hide()
	{
		foreach (var item in _smokeParticles) {
			item.gameObject.SetActive (false);
		}

		foreach (var item in _smokes) {
			item.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Stops this item's runs and each particle's own coroutine, but leaves active puffs where they
	/// are. Hide or Reset clears them.
	/// </summary>
	public void Stop()
	{
		StopAllCoroutines ();

		_loopType = LoopType.Normal;

		for (int i = _smokeParticles.Length - 1; i >= 0; i--) {
			_smokeParticles [i].Stop ();
		}
	}

	private void PlayAnimation()
	{
		Hide ();

		// For a one-shot run, _smokeType chooses between the animated _smokes and the particle
		// emitters.
		switch (_loopType) {
		case LoopType.Normal:
			if (_smokeType == SmokeType.Normal) {
				StartCoroutine (CoPlayNormalAnimation (0, _duration));
			} else {
				StartCoroutine (CoPlayAnimation (0, _duration));
			}
			break;
		case LoopType.Loop:
			StartCoroutine (CoPlayLoopAnimation (_duration));
			break;
		}
	}

	private IEnumerator CoPlayLoopAnimation(float duration)
	{
		// Never ends by itself; it runs until Stop or another StopAllCoroutines call on this
		// component ends it. Each placement re-reads the target position, so the puffs follow the
		// target.
		while (true) {
			for (int i = _smokeParticles.Length - 1; i >= 0; i--) {
				Vector3 position = new Vector3 (_target.transform.position.x, _target.transform.position.y, _smokeParticles [i].transform.position.z);
				_smokeParticles [i].transform.position = position;
				_smokeParticles [i].gameObject.SetActive (true);
				_smokeParticles [i].Play ();

				yield return new WaitForSeconds (duration);
			}

			// Yields one frame between passes, so the loop still yields when the particle array is
			// empty.
			yield return null;
		}
	}

	/// <summary>
	/// Plays from the last particle down to index lowestIndex, one every duration seconds.
	/// </summary>
	private IEnumerator CoPlayAnimation(int lowestIndex, float duration)
	{
		for (int i = _smokeParticles.Length - 1; i >= lowestIndex; i--) {
			Vector3 position = new Vector3 (_target.transform.position.x, _target.transform.position.y, _smokeParticles [i].transform.position.z);
			_smokeParticles [i].Reset ();
			_smokeParticles [i].transform.position = position;
			_smokeParticles [i].gameObject.SetActive (true);
			_smokeParticles [i].Play ();

			yield return new WaitForSeconds (duration);
		}
	}

	private IEnumerator CoPlayNormalAnimation(int lowestIndex, float duration)
	{
		for (int i = _smokes.Length - 1; i >= lowestIndex; i--) {
			Vector3 position = new Vector3 (_target.transform.position.x, _target.transform.position.y, _smokes [i].transform.position.z);
			_smokes [i].transform.position = position;
			_smokes [i].gameObject.SetActive (true);
			_smokes [i].GetComponent<Animation> ().Play ();

			yield return new WaitForSeconds (duration);
		}
	}

	/// <summary>
	/// Adds _addVector once per frame, not scaled by time, so the drift speed depends on frame
	/// rate.
	/// </summary>
	public void Update()
	{
		if (_loopType == LoopType.Loop) {
			foreach (var item in _smokeParticles) {
				item.transform.localPosition += _addVector;
			}
		}
	}
}
