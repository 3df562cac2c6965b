/*
 * Plays two fire effects for chance time, and each returns a coroutine that callers can yield on.
 * FireTail plays a sound, moves the tail particles to a fixed start, and runs until the Animation
 * on the same object stops. FireBurst runs until the burst particle system stops playing. Reset
 * hides both effects.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// チャンスタイム用の火炎車演出
/// </summary>
public class MeteorEffectChanceTimeFire : MeteorEffectBase
{
	#region fields

	[SerializeField] private ParticleSystem _fireTail;
	[SerializeField] private ParticleSystem _fireBurst;

	/// <summary>
	/// Applied again at the start of every FireTail, so each play begins from the same local point.
	/// </summary>
	private readonly Vector3 _initFireTailPosition = new Vector3(177f, 214f, 0);

	#endregion


	#region public methods

	/// <summary>演出再生</summary>
	public Coroutine FireTail()
	{
		return StartCoroutine(CoFireTail());
	}

	private IEnumerator CoFireTail()
	{
		SoundManager.Instance.PlaySE(SeId.EventSpecialItemUse);
		_fireTail.transform.localPosition = _initFireTailPosition;
		_fireTail.gameObject.SetActive(true);
		_fireTail.Play();
		// The Animation must sit on the same object as the tail ParticleSystem.
		var fireTailAnimation = _fireTail.GetComponent<Animation>();
		fireTailAnimation.Play();
		while (fireTailAnimation.isPlaying)
		{
			yield return null;
		}
	}

	public Coroutine FireBurst()
	{
		return StartCoroutine(CoFireBurst());
	}

	private IEnumerator CoFireBurst()
	{
		_fireBurst.gameObject.SetActive(true);
		_fireBurst.Play();
		while (_fireBurst.isPlaying)
		{
			yield return null;
		}
	}

	public override void Reset()
	{
		base.Reset();
		_fireTail.gameObject.SetActive(false);
		_fireBurst.gameObject.SetActive(false);
	}

	#endregion
}
