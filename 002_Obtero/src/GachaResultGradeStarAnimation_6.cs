/*
 * Reveals six grade stars one by one, with a star animation, a shine particle burst, a hit effect
 * and a coin sound per star. CoRouteAnimation hides all six stars and effects, clears the six
 * particle systems and yields a single frame. It then shows slots 1 to 6 in order, waiting 0.15
 * seconds between one star and the next. The numbered fields form six matching triples, so _star4
 * goes with _hitEffect4 and _shineExplosion4. Unlike the four- and five-star sequences, no wait
 * follows the last star.
 */
using System.Collections;
using UnityEngine;
using Beltelio;
using Obtero;

public class GachaResultGradeStarAnimation_6 : GachaResultGradeStarAnimationBase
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
	private GameObject _star5;

	[SerializeField]
	private GameObject _star6;

	[SerializeField]
	private AirBurstEffect _hitEffect1;

	[SerializeField]
	private AirBurstEffect _hitEffect2;

	[SerializeField]
	private AirBurstEffect _hitEffect3;

	[SerializeField]
	private AirBurstEffect _hitEffect4;

	[SerializeField]
	private AirBurstEffect _hitEffect5;

	[SerializeField]
	private AirBurstEffect _hitEffect6;

	[SerializeField]
	private ParticleSystem _shineExplosion1;

	[SerializeField]
	private ParticleSystem _shineExplosion2;

	[SerializeField]
	private ParticleSystem _shineExplosion3;

	[SerializeField]
	private ParticleSystem _shineExplosion4;

	[SerializeField]
	private ParticleSystem _shineExplosion5;

	[SerializeField]
	private ParticleSystem _shineExplosion6;

	#endregion

	/// <summary>
	/// Run as a coroutine. It lasts one frame plus five gaps of 0.15 s, that is 0.75 seconds, and
	/// ends in the same frame that the sixth star appears.
	/// </summary>
	public override IEnumerator CoRouteAnimation()
	{
		_star1.SetActive( false );
		_star2.SetActive( false );
		_star3.SetActive( false );
		_star4.SetActive( false );
		_star5.SetActive( false );
		_star6.SetActive( false );
		_hitEffect1.gameObject.SetActive( false );
		_hitEffect2.gameObject.SetActive( false );
		_hitEffect3.gameObject.SetActive( false );
		_hitEffect4.gameObject.SetActive( false );
		_hitEffect5.gameObject.SetActive( false );
		_hitEffect6.gameObject.SetActive( false );
		_shineExplosion1.gameObject.SetActive( false );
		// Clear throws away any particles still alive from an earlier play, so a repeat run does
		// not show stale sparks.
		_shineExplosion1.Clear();
		_shineExplosion2.gameObject.SetActive( false );
		_shineExplosion2.Clear();
		_shineExplosion3.gameObject.SetActive( false );
		_shineExplosion3.Clear();
		_shineExplosion4.gameObject.SetActive( false );
		_shineExplosion4.Clear();
		_shineExplosion5.gameObject.SetActive( false );
		_shineExplosion5.Clear();
		_shineExplosion6.gameObject.SetActive( false );
		_shineExplosion6.Clear();
		// One frame passes between hiding everything and showing the first star.
		yield return null;

		_star1.SetActive( true );
		// Each star object needs an Animation component, since the GetComponent result is not
		// checked.
		_star1.GetComponent<Animation>().Play();
		_shineExplosion1.gameObject.SetActive( true );
		_shineExplosion1.Play();
		_hitEffect1.gameObject.SetActive( true );
		_hitEffect1.Play();
		// All six slots use the same sound id and the same second argument.
		SoundManager.Instance.PlaySE( SeId.GetCoinS, 3 );
		// The 0.15 s gaps set the rhythm; six stars give five gaps because the last slot has no
		// wait.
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
		yield return new WaitForSeconds( 0.15f );

		_star5.SetActive( true );
		_star5.GetComponent<Animation>().Play();
		_shineExplosion5.gameObject.SetActive( true );
		_shineExplosion5.Play();
		_hitEffect5.gameObject.SetActive( true );
		_hitEffect5.Play();
		SoundManager.Instance.PlaySE( SeId.GetCoinS, 3 );
		yield return new WaitForSeconds( 0.15f );

		// For the final slot the enumerator finishes right after these calls. Any caller waiting
		// on it resumes while the sixth star's animation and burst are still starting.
		_star6.SetActive( true );
		_star6.GetComponent<Animation>().Play();
		_shineExplosion6.gameObject.SetActive( true );
		_shineExplosion6.Play();
		_hitEffect6.gameObject.SetActive( true );
		_hitEffect6.Play();
		// Nothing is yielded after this sound, so the coroutine completes here.
		SoundManager.Instance.PlaySE( SeId.GetCoinS, 3 );
	}
}
