using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;

public class TutorialMovieAnimation : BaseScript
{
	public delegate void OnCompleteDelegate();

	[SerializeField]
	TutorialTextAnimation[] _txts;
	[SerializeField]
	ColorObject[] _txtColors;
	[SerializeField]
	MotionObject[] _txt9Motions;
	[SerializeField]
	MotionObject _txtMotion;
	[SerializeField]
	ColorObject _white;
	[SerializeField]
	ColorObject _black;
	[SerializeField]
	GameObject _dust;
	[SerializeField]
	GameObject _letterBox;
	[SerializeField]
	GameObject _skipButton;

	string[] _txtList = new string[]{
		"從小時候開始\n就一直夢想要踏上的甲子園！",
		"培養與隊友的友情…\n忍受嚴厲的訓練…",
		"終於來到了最終戰！",
		"令人屏息的攻防戰！\n堅持不懈的精神…",
		"辛苦的時候有夥伴互相扶持",
		"通往甲子園的…門票…",
		"…終於…鼾…\n鼾…",
		"呣喵？",
	};

	float[] _typingDuration = new float[]{
		0.25f,		//從小時候開始
		0.22f,		//培養與隊友的友情…
		0.2f,		//終於來到了最終戰！
		0.2f,		//令人屏息的攻防戰！
		0.13f,		//辛苦的時候有夥伴互相扶持
		0.15f,		//通往甲子園的
		0.15f,		//…終於…
		0.2f,
	};

	float[] _txtWaitTime = new float[]{
		2.0f,		//從小時候開始
		1.8f,		//培養與隊友的友情…
		2.5f,		//終於來到了最終戰！
		2.5f,		//令人屏息的攻防戰！
		1.8f,		//辛苦的時候有夥伴互相扶持
		1f,			//通往甲子園的
		1.2f,		//…終於…
		1.3f,
	};
	

	OnCompleteDelegate _callback;
	Coroutine          _playRoutine;

	bool _isSkip;




	public override void Awake()
	{
		base.Awake();
		Setup();
	}

	public void Setup()
	{
		_skipButton.SetActive(false);
		_white.transform.localScale = new Vector3(1,0,0);
		foreach(TutorialTextAnimation txt in _txts)
		{
			txt.Clear();
		}
		foreach(ColorObject co in _txtColors)
		{
			co.gameObject.SetActive(false);
		}
		foreach(MotionObject mt in _txt9Motions)
		{
			mt.gameObject.SetActive(false);
		}
		_black.alpha = 1;
		_black.gameObject.SetActive(true);
		_white.alpha = 1;
		_letterBox.gameObject.SetActive(true);
		gameObject.SetActive(true);
		_dust.gameObject.SetActive(true);
	}



	public void Play(OnCompleteDelegate callback)
	{
		_callback = callback;
		StartCoroutine(CoPlayAnimation());
	}


	IEnumerator CoPlayAnimation()
	{
		_skipButton.SetActive(true);
		// Not guarded, so the dimming also runs when skipped.
		_black.ChangeAlpha(0.6f,1.0f);

		int txtListSize = _txtList.Length;
		// Loops over all of _txtList, so _txts and both timing arrays need at least 8 entries
		// each.
		for(int i = 0; i < txtListSize; i++)
		{
			_txts[i].gameObject.SetActive(true);
			if(!_isSkip)yield return StartCoroutine(CoTypingWait(_txts[i], _txtList[i], _typingDuration[i]));
			// This wait has no skip guard. Each remaining line still holds for its full wait time
			// after Skip.
			yield return new WaitForSeconds(_txtWaitTime[i]);
			_txts[i].gameObject.SetActive(false);
		}
		HOTween.To(_white.transform,0.2f,new TweenParms()
			.Prop("localScale",Vector3.one)
			.Ease(EaseType.EaseOutCubic));
		_dust.gameObject.SetActive(false);
		if(!_isSkip)yield return new WaitForSeconds(0.1f);
		// Indices 8 and 9 are used here, so _txtColors needs at least 10 entries.
		_txtColors[8].alpha = 1.0f;
		_txtColors[8].gameObject.SetActive(true);
		_txtMotion.Setup();
		_txtMotion.Shake(40);
		if(!_isSkip)yield return new WaitForSeconds(1.3f);
		_txtColors[8].ChangeAlpha(0,0.1f);
		if(!_isSkip)yield return new WaitForSeconds(0.1f);

		_txtColors[9].gameObject.SetActive(true);
		_txtColors[9].alpha = 1.0f;
		foreach(MotionObject mo in _txt9Motions)
		{
			mo.gameObject.SetActive(true);
			mo.Setup();
			mo.Shake(20);
			if(!_isSkip)yield return new WaitForSeconds(0.1f);
		}
		if(!_isSkip)yield return new WaitForSeconds(0.8f);
		_txtColors[9].ChangeAlpha(0,0.1f);
		if(!_isSkip)yield return new WaitForSeconds(0.1f);
		_txtColors[9].gameObject.SetActive(false);

		if(_callback != null)
		{
			// On skip, the callback waits for the white overlay to fade fully in.
			if(_isSkip)
			{
				_white.ChangeAlpha(1.0f, 0.6f, () => 
				{
					_callback();
				});
			}
			else
			{
				_callback();
			}
		}

		_letterBox.gameObject.SetActive(false);
		_black.gameObject.SetActive(false);

		// Without a skip, the white overlay fades back out 0.6 s after the callback.
		if(!_isSkip)
		{
			yield return new WaitForSeconds(0.6f);
			_white.ChangeAlpha(0,0.6f);
		}

	}

	IEnumerator CoAlphaWait(ColorObject co,float duration, float changeAlphaTime = 0.3f)
	{
		co.gameObject.SetActive(true);
		co.ChangeAlpha(1,changeAlphaTime);
		if(!_isSkip)yield return new WaitForSeconds(duration);
		co.ChangeAlpha(0,changeAlphaTime);
		if(!_isSkip)yield return new WaitForSeconds(changeAlphaTime);
		co.gameObject.SetActive(false);
	}

	IEnumerator CoTypingWait(TutorialTextAnimation ta,string st, float duration = 0.15f)
	{
		ta.ChangeText(st, duration);
		while(ta.isPlaying)
		{
			yield return new WaitForEndOfFrame();
			if(_isSkip)break;

		}
	}

	/// <summary>
	/// Only sets a flag. The main coroutine notices it at its next guarded step.
	/// </summary>
	public void Skip()
	{
		_skipButton.SetActive(false);
		if(_playRoutine != null)
		{
			StopCoroutine(_playRoutine);
			_playRoutine = null;
		}
		_isSkip = true;
	}
		
}
