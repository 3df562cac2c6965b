using UnityEngine;
using System.Collections;

/// <summary>
/// チーム対抗戦の対戦ボタンのエフェクト
/// </summary>
public class TeamShowdownVsButtonEffect : MonoBehaviour
{
	#region SerializeField及びプロパティ

	/// <summary>
	/// ライト
	/// </summary>
	[SerializeField]
	private Transform _light;

	/// <summary>
	/// ライトのアニメーション
	/// </summary>
	[SerializeField]
	private UISpriteAnimation _lightAnimation;

	/// <summary>
	/// 炎
	/// </summary>
	[SerializeField]
	private SpriteAnimationObject _fire;

	#endregion

	#region privateフィールド

	/// <summary>
	/// 演出コルーチン
	/// </summary>
	private IEnumerator _coPlay;

	#endregion

	#region ユーザー定義メソッド

	/// <summary>
	/// 初期化
	/// </summary>
	public void Setup()
	{
		_light.gameObject.SetActive(false);
		_fire.gameObject.SetActive(false);
	}

	/// <summary>
	/// リセット
	/// </summary>
	private void Reset()
	{
		if (_coPlay != null)
		{
			StopCoroutine(_coPlay);
			_coPlay = null;
		}
		_light.gameObject.SetActive(false);
		_fire.gameObject.SetActive(false);
	}

	/// <summary>
	/// エフェクトを再生する
	/// </summary>
	/// <param name="isNormal"> 通常バーの試合か </param>
	public void Play(bool isNormal)
	{
		Reset();
		if (isNormal)
		{
			_light.gameObject.SetActive(true);
		}
		else
		{
			_fire.gameObject.SetActive(true);
			_coPlay = CoPlay();
			// Fire replays every 1.5 seconds indefinitely until Stop or another Play calls Reset.
			StartCoroutine(_coPlay);
		}
	}

	/// <summary>
	/// 演出コルーチン
	/// </summary>
	/// <returns></returns>
	private IEnumerator CoPlay()
	{
		while (true)
		{
			_fire.Play();
			yield return new WaitForSeconds(1.5f);
		}
	}


	/// <summary>
	/// エフェクトを止める
	/// </summary>
	public void Stop()
	{
		Reset();
	}

	#endregion
}
