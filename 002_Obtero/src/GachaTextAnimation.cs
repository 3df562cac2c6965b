/*
 * Pops a text object in from three times its size to normal scale over 0.2 seconds. When the
 * shrink is done it plays a spark effect and shakes each configured motion once. Awake creates the
 * spark effect by cloning the prefab into the effect container, and Play turns the object on and
 * starts the sequence.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;

public class GachaTextAnimation : BaseScript
{
	[SerializeField]
	private MotionObject[] _motions;

	[SerializeField]
	private GameObject _effectContainer;

	[SerializeField]
	private SparkEffect _prefab;

	#region Attributes

	private SparkEffect _effect;

	#endregion

	public override void Awake()
	{
		base.Awake();
		// A single clone is made per instance and reused on every Play.
		this._effect = ObjectUtil.CloneGameObject( this._prefab );
		this._effect.transform.parent = this._effectContainer.transform;
		this._effect.transform.localPosition = Vector3.zero;
		this._effect.transform.localScale = Vector3.one;
		this._effect.depth = 100;
	}

	public void Play()
	{
		this.gameObject.SetActive( true );
		StartCoroutine( this.CoPlayAnimation() );
	}

	private IEnumerator CoPlayAnimation()
	{
		transform.localScale = Vector3.one * 3.0f;
		var tweener = HOTween.To(
			transform,
			0.2f,
			new TweenParms()
				.Prop( "localScale", Vector3.one )
				.Ease( EaseType.EaseInCubic ) );

		// The loop checks the tween each frame and moves on only after it reports complete.
		while ( tweener.isComplete == false )
		{
			yield return new WaitForEndOfFrame();
		}

		this._effect.Play();
		// An empty _motions array makes nothing shake, and the spark still plays.
		foreach ( var motion in this._motions )
		{
			motion.Setup();
			motion.Shake();
		}
	}
}
