using UnityEngine;
using System.Collections;
using Beltelio;
using static Obtero.Const;

/// <summary>
/// ガチャリザルトの星出現アニメ 基底
/// </summary>
public abstract class GachaResultGradeStarAnimationBase : MonoBehaviour {
	protected virtual void Awake()
	{
		// The prefab's stars each carried their legacy Animation.
		foreach (Transform t in GetComponentsInChildren<Transform>(true)) if (t.name.StartsWith("_star") && t.GetComponent<Animation>() == null) t.gameObject.AddComponent<Animation>();
	}

	/// <summary>
	/// アニメ再生
	/// </summary>
	public abstract IEnumerator CoRouteAnimation();
}
/// <summary>
/// ガチャリザルトの星出現アニメ 1つ
/// </summary>
public class GachaResultGradeStarAnimation_1 : GachaResultGradeStarAnimationBase {
	[SerializeField] GameObject _star;

	/// <summary>ヒットエフェクト </summary>
	[SerializeField]AirBurstEffect _hitEffect;
	
	/// <summary> シャインエクスプロージョン </summary>
	[SerializeField] ParticleSystem _shineExplosion;

	/// <summary>
	/// アニメ再生
	/// </summary>
	public override IEnumerator CoRouteAnimation()
	{
		// Hidden first so a replay starts with no star showing.
		_star.SetActive(false);
		_hitEffect.gameObject.SetActive(false);
		_shineExplosion.gameObject.SetActive(false);
		_shineExplosion.Clear();

		// One frame passes between hiding and showing so the star animation and particles restart.
		yield return null;
		// ヒットエフェクト再生
		_hitEffect.gameObject.SetActive(true);
		_hitEffect.Play();
		// シャインエクスプロージョン
		_shineExplosion.gameObject.SetActive(true);
		_shineExplosion.Play();

		// アニメーション再生
		_star.SetActive(true);
		_star.GetComponent<Animation>().Play();

		// 効果音再生
		SoundManager soundManager = Beltelio.Singleton<SoundManager>.Instance;
		// Each star plays the same sound; the 0.15 second wait after it sets the gap between
		// stars.
		soundManager.PlaySE(SeId.GetCoinS, 3);

		// 0.15秒待機
		yield return new WaitForSeconds(0.15f);
	}
}

/// <summary>
/// ガチャリザルトの星出現アニメ ★2つ
/// </summary>
public class GachaResultGradeStarAnimation_2 : GachaResultGradeStarAnimationBase {
	[SerializeField] GameObject _star1;
	[SerializeField] GameObject _star2;

	/// <summary>ヒットエフェクト </summary>
	[SerializeField]AirBurstEffect _hitEffect1;
	[SerializeField]AirBurstEffect _hitEffect2;
	
	/// <summary> シャインエクスプロージョン </summary>
	[SerializeField] ParticleSystem _shineExplosion1;
	[SerializeField] ParticleSystem _shineExplosion2;

	/// <summary>
	/// アニメ再生
	/// </summary>
	public override IEnumerator CoRouteAnimation()
	{
		// 最初は非表示
		_star1.SetActive(false);
		_star2.SetActive(false);
		_hitEffect1.gameObject.SetActive(false);
		_hitEffect2.gameObject.SetActive(false);
		_shineExplosion1.gameObject.SetActive(false);
		_shineExplosion1.Clear();
		_shineExplosion2.gameObject.SetActive(false);
		_shineExplosion2.Clear();
		SoundManager soundManager = Beltelio.Singleton<SoundManager>.Instance;

		// After a one-frame reset, the stars appear one by one, 0.15 seconds apart.
		yield return null;
		// 1つ目
		
		// アニメーション再生
		_star1.SetActive(true);
		_star1.GetComponent<Animation>().Play();

		// シャインエクスプロージョン
		_shineExplosion1.gameObject.SetActive(true);
		_shineExplosion1.Play();

		// ヒットエフェクト再生
		_hitEffect1.gameObject.SetActive(true);
		_hitEffect1.Play();

		// 効果音再生
		soundManager.PlaySE(SeId.GetCoinS, 3);

		// 0.15秒待機
		yield return new WaitForSeconds(0.15f);

		// 2つ目

		// アニメーション再生
		_star2.SetActive(true);
		_star2.GetComponent<Animation>().Play();

		// シャインエクスプロージョン
		_shineExplosion2.gameObject.SetActive(true);
		_shineExplosion2.Play();

		// ヒットエフェクト再生
		_hitEffect2.gameObject.SetActive(true);
		_hitEffect2.Play();

		// 効果音再生
		soundManager.PlaySE(SeId.GetCoinS, 3);

		// 0.15秒待機
		yield return new WaitForSeconds(0.15f);
	}
}

/// <summary>
/// ガチャリザルトの星出現アニメ ★3つ
/// </summary>
public class GachaResultGradeStarAnimation_3 : GachaResultGradeStarAnimationBase {
	[SerializeField] GameObject _star1;
	[SerializeField] GameObject _star2;
	[SerializeField] GameObject _star3;

	/// <summary>ヒットエフェクト </summary>
	[SerializeField]AirBurstEffect _hitEffect1;
	[SerializeField]AirBurstEffect _hitEffect2;
	[SerializeField]AirBurstEffect _hitEffect3;
	
	/// <summary> シャインエクスプロージョン </summary>
	[SerializeField] ParticleSystem _shineExplosion1;
	[SerializeField] ParticleSystem _shineExplosion2;
	[SerializeField] ParticleSystem _shineExplosion3;

	/// <summary>
	/// アニメ再生
	/// </summary>
	public override IEnumerator CoRouteAnimation()
	{
		// 最初は非表示
		_star1.SetActive(false);
		_star2.SetActive(false);
		_star3.SetActive(false);
		_hitEffect1.gameObject.SetActive(false);
		_hitEffect2.gameObject.SetActive(false);
		_hitEffect3.gameObject.SetActive(false);
		_shineExplosion1.gameObject.SetActive(false);
		_shineExplosion1.Clear();
		_shineExplosion2.gameObject.SetActive(false);
		_shineExplosion2.Clear();
		_shineExplosion3.gameObject.SetActive(false);
		_shineExplosion3.Clear();

		// Three stars take three waits of 0.15 seconds, about 0.45 seconds after the first frame.
		yield return null;
		// 1つ目
		
		// アニメーション再生
		_star1.SetActive(true);
		_star1.GetComponent<Animation>().Play();

		// シャインエクスプロージョン
		_shineExplosion1.gameObject.SetActive(true);
		_shineExplosion1.Play();

		// ヒットエフェクト再生
		_hitEffect1.gameObject.SetActive(true);
		_hitEffect1.Play();

		// 効果音再生
		SoundManager soundManager = Beltelio.Singleton<SoundManager>.Instance;
		soundManager.PlaySE(SeId.GetCoinS, 3);

		// 0.15秒待機
		yield return new WaitForSeconds(0.15f);

		// 2つ目

		// アニメーション再生
		_star2.SetActive(true);
		_star2.GetComponent<Animation>().Play();

		// シャインエクスプロージョン
		_shineExplosion2.gameObject.SetActive(true);
		_shineExplosion2.Play();

		// ヒットエフェクト再生
		_hitEffect2.gameObject.SetActive(true);
		_hitEffect2.Play();

		// 効果音再生
		soundManager.PlaySE(SeId.GetCoinS, 3);

		// 0.15秒待機
		yield return new WaitForSeconds(0.15f);

		// 3つ目

		// アニメーション再生
		_star3.SetActive(true);
		_star3.GetComponent<Animation>().Play();

		// シャインエクスプロージョン
		_shineExplosion3.gameObject.SetActive(true);
		_shineExplosion3.Play();

		// ヒットエフェクト再生
		_hitEffect3.gameObject.SetActive(true);
		_hitEffect3.Play();

		// 効果音再生
		soundManager.PlaySE(SeId.GetCoinS, 3);

		// 0.15秒待機
		yield return new WaitForSeconds(0.15f);
	}
}
