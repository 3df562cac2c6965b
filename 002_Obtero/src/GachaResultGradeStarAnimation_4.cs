/*
 * Reveals four grade stars one after another, each with its own star animation, shine particle
 * burst, hit effect and coin sound. CoRouteAnimation first hides every star and effect and clears
 * the particle systems, then waits one frame. It then lights the slots in order 1 to 4, spaced
 * 0.15 seconds apart. The four star, hit and shine fields are paired by their number, so slot 2
 * always uses _star2, _hitEffect2 and _shineExplosion2.
 */
using System.Collections;
using UnityEngine;
using Beltelio;
using Obtero;

public class GachaResultGradeStarAnimation_4 : GachaResultGradeStarAnimationBase
{
	#region Serialize Fields

	[SerializeField]
	private GameObject _star1;

	[SerializeField]
	private GameObject _star2;

	[SerializeField]
	private GameObject _star3;

	[SerializeField]
	private GameObject _star4;

	[SerializeField]
	private AirBurstEffect _hitEffect1;

	[SerializeField]
	private AirBurstEffect _hitEffect2;

	[SerializeField]
	private AirBurstEffect _hitEffect3;

	[SerializeField]
	private AirBurstEffect _hitEffect4;

	[SerializeField]
	private ParticleSystem _shineExplosion1;

	[SerializeField]
	private ParticleSystem _shineExplosion2;

	[SerializeField]
	private ParticleSystem _shineExplosion3;

	[SerializeField]
	private ParticleSystem _shineExplosion4;

	#endregion

	/// <summary>
	/// Runs as a coroutine. The total length is one frame plus 4 × 0.15 = 0.6 seconds before the
	/// enumerator finishes.
	/// </summary>
	public override IEnumerator CoRouteAnimation()
	{
		_star1.SetActive( false );
		_star2.SetActive( false );
		_star3.SetActive( false );
		_star4.SetActive( false );
		_hitEffect1.gameObject.SetActive( false );
		_hitEffect2.gameObject.SetActive( false );
		_hitEffect3.gameObject.SetActive( false );
		_hitEffect4.gameObject.SetActive( false );
		_shineExplosion1.gameObject.SetActive( false );
		// Clear drops particles left over from an earlier run, so a replay starts with empty
		// bursts instead of showing old ones.
		_shineExplosion1.Clear();
		_shineExplosion2.gameObject.SetActive( false );
		_shineExplosion2.Clear();
		_shineExplosion3.gameObject.SetActive( false );
		_shineExplosion3.Clear();
		_shineExplosion4.gameObject.SetActive( false );
		_shineExplosion4.Clear();
		// The one-frame yield separates the reset from the first reveal.
		yield return null;

		_star1.SetActive( true );
		// Each star object needs an Animation component, because the result of GetComponent is
		// used without a null check.
		_star1.GetComponent<Animation>().Play();
		_shineExplosion1.gameObject.SetActive( true );
		_shineExplosion1.Play();
		_hitEffect1.gameObject.SetActive( true );
		_hitEffect1.Play();
		// The same sound id and second argument are used for every star, so all four hits sound
		// alike.
		SoundManager.Instance.PlaySE( SeId.GetCoinS, 3 );
		yield return new WaitForSeconds( 0.15f );

		_star2.SetActive( true );
		_star2.GetComponent<Animation>().Play();
		_shineExplosion2.gameObject.SetActive( true );
		_shineExplosion2.Play();
		_hitEffect2.gameObject.SetActive( true );
		_hitEffect2.Play();
		SoundManager.Instance.PlaySE( SeId.GetCoinS, 3 );
		yield return new WaitForSeconds( 0.15f );

		_star3.SetActive( true );
		_star3.GetComponent<Animation>().Play();
		_shineExplosion3.gameObject.SetActive( true );
		_shineExplosion3.Play();
		_hitEffect3.gameObject.SetActive( true );
		_hitEffect3.Play();
		SoundManager.Instance.PlaySE( SeId.GetCoinS, 3 );
		yield return new WaitForSeconds( 0.15f );

		_star4.SetActive( true );
		_star4.GetComponent<Animation>().Play();
		_shineExplosion4.gameObject.SetActive( true );
		_shineExplosion4.Play();
		_hitEffect4.gameObject.SetActive( true );
		_hitEffect4.Play();
		SoundManager.Instance.PlaySE( SeId.GetCoinS, 3 );
		// This trailing wait keeps the coroutine running for 0.15 s after the fourth star, so
		// whoever waits on it sees the last burst begin before the sequence counts as done.
		yield return new WaitForSeconds( 0.15f );
	}
}
