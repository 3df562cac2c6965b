/*
 * Plays the pair training start banner. A show clip runs to its end, then both texts shake and a
 * spark plays. The banner holds for a second and then plays its hide clip. The callback fires 0.3
 * seconds later.
 */
using Holoville.HOTween;
using Beltelio;
using System.Collections;
using UnityEngine;

public class PairTrainingStart : BaseGameAnimation
{
	[SerializeField]
	private MotionObject[] _txts;

	[SerializeField]
	private ParticleSystem _spark;

	[SerializeField]
	private Animation _animation;

	private BaseGameAnimation.OnBaseGameAnimationComplete _callback;

	public override void Awake()
	{
		// as the prefab filled: its two texts
		this._txts = new MotionObject[] { NGUITools.AddChild<MotionObject>(base.gameObject), NGUITools.AddChild<MotionObject>(base.gameObject) };
		// The text objects are created before base.Awake runs.
		base.Awake();
	}

	public override void Init()
	{
		base.Init();
		base.transform.localPosition = Vector3.zero;
		this._txts[0].gameObject.SetActive(false);
		this._txts[1].gameObject.SetActive(false);
	}

	public override void Play(BaseGameAnimation.OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);
		this._callback = callback;
		base.StartCoroutine(this.CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		this._animation.Play("PairTrainingStartShow");
		// Polls until the show clip stops, so the shake starts only after the banner is fully in.
		while (this._animation.isPlaying)
		{
			yield return null;
		}
		// Setup is called on each text before it shakes.
		this._txts[0].Setup();
		this._txts[1].Setup();
		this._txts[0].Shake(20f, null, 0.1f);
		this._txts[1].Shake(20f, null, 0.1f);
		this._spark.Clear();
		this._spark.Play();
		yield return new WaitForSeconds(1f);
		this._animation.Play("PairTrainingStartHide");
		yield return new WaitForSeconds(0.3f);
		if (this._callback != null)
		{
			this._callback();
		}
	}
}
