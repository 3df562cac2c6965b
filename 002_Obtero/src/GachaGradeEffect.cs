using UnityEngine;

public class GachaGradeEffect_2 : MonoBehaviour {
	/// <summary>シャイン </summary>
	[SerializeField] ParticleSystem _shine;

	void OnEnable () {
		AnimationPlay();
	}

	void AnimationPlay()
	{
		// Cleared and hidden on every enable so replaying the grade effect starts from no
		// particles.
		_shine.gameObject.SetActive(false);
		_shine.Clear();
		StartCoroutine(CoRouteAnimation());
	}

	System.Collections.IEnumerator CoRouteAnimation()
	{
		// shineは自動的に再生されないので手動でON
		yield return null;
		_shine.gameObject.SetActive(true);
		_shine.Play();
	}


}

public class GachaGradeEffect_4 : MonoBehaviour {
	/// <summary>シャイン </summary>
	[SerializeField] ParticleSystem _shine;

	/// <summary> 背面演出 </summary>
	[SerializeField] ParticleSystem _backEffect;

	void OnEnable () {
		AnimationPlay();
	}

	void AnimationPlay()
	{
		_shine.gameObject.SetActive(false);
		_shine.Clear();
		_backEffect.gameObject.SetActive(false);
		_backEffect.Clear();
		StartCoroutine(CoRouteAnimation());
	}

	System.Collections.IEnumerator CoRouteAnimation(){
		// shineは自動的に再生されないので手動でON
		yield return null;
		_shine.gameObject.SetActive(true);
		_shine.Play();

		// backEffectは自動的に再生されないので手動でON
		_backEffect.gameObject.SetActive(true);
		_backEffect.Play();

	}


}

public class GachaGradeEffect_5 : MonoBehaviour {
	/// <summary>シャイン </summary>
	[SerializeField] ParticleSystem _shine;

	/// <summary> 背面演出 1</summary>
	[SerializeField] ParticleSystem _backEffect1;
	
	/// <summary> 背面演出 2</summary>
	[SerializeField] ParticleSystem _backEffect2;

	void OnEnable () {
		AnimationPlay();
	}

	void AnimationPlay()
	{
		_shine.gameObject.SetActive(false);
		_shine.Clear();
		_backEffect1.gameObject.SetActive(false);
		_backEffect1.Clear();
		_backEffect2.gameObject.SetActive(false);
		_backEffect2.Clear();
		StartCoroutine(CoRouteAnimation());
	}

	System.Collections.IEnumerator CoRouteAnimation(){
		// shineは自動的に再生されないので手動でON
		yield return null;
		_shine.gameObject.SetActive(true);
		_shine.Play();

		// backEffectは自動的に再生されないので手動でON
		_backEffect1.gameObject.SetActive(true);
		_backEffect1.Play();
		_backEffect2.gameObject.SetActive(true);
		_backEffect2.Play();
	}


}

public class GachaGradeEffect_6 : MonoBehaviour {
	/// <summary>シャイン </summary>
	[SerializeField] ParticleSystem _shine;

	/// <summary> 背面演出 1</summary>
	[SerializeField] ParticleSystem _backEffect1;
	
	/// <summary> 背面演出 2</summary>
	[SerializeField] ParticleSystem _backEffect2;

	/// <summary> 紙吹雪演出</summary>
	[SerializeField] ParticleSystem _kamifubuki;

	void OnEnable () {
		AnimationPlay();
	}

	void AnimationPlay()
	{
		_shine.gameObject.SetActive(false);
		_shine.Clear();
		_backEffect1.gameObject.SetActive(false);
		_backEffect1.Clear();
		_backEffect2.gameObject.SetActive(false);
		_backEffect2.Clear();
		_kamifubuki.gameObject.SetActive(false);
		_kamifubuki.Clear();
		StartCoroutine(CoRouteAnimation());
	}

	System.Collections.IEnumerator CoRouteAnimation(){
		// shineは自動的に再生されないので手動でON
		yield return null;
		_shine.gameObject.SetActive(true);
		_shine.Play();

		// backEffectは自動的に再生されないので手動でON
		_backEffect1.gameObject.SetActive(true);
		_backEffect1.Play();
		_backEffect2.gameObject.SetActive(true);
		_backEffect2.Play();

		// kamifubukiは自動的に再生されないので手動でON
		_kamifubuki.gameObject.SetActive(true);
		_kamifubuki.Play();
	}
}
