/*
 * Plays the opening tutorial sequence: a title card, six typed lines over a demo, a white flash
 * and two shaken closing texts, then a callback. Awake builds the text objects when none were
 * assigned, and Setup puts everything into its hidden start state. Play then runs CoPlayAnimation.
 * Skip stops the demo coroutine and sets _isSkip, after which every wait is passed over. The
 * remaining steps then finish at once, and the callback comes after a white fade.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
using Beltelio;

public class TutorialAnimation : BaseScript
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
	TutorialDemoController _tutorialDemoController;
	[SerializeField]
	GameObject _skipButton;

	/// <summary>
	/// Entry 0 is the title card and entries 1 to 6 are typed in turn. _typingDuration and
	/// _txtWaitTime are indexed the same way and must keep the same length.
	/// </summary>
	string[] _txtList = new string[]{
		"ー那一天的夢ー",
		"小時候在\n甲子園球場所看到那熾熱的戰鬥",
		"那就是我開始打棒球的契機",
		"現在，我也終於成為了高校球兒\n是時候以甲子園為目標了！！",
		"不斷地練習不斷地努力…\n與夥伴們同心協力…",
		"以頂點為目標…\n…榮光…鼾…鼾…",
		"呣喵？",
	};

	/// <summary>
	/// Seconds per character: TutorialTextAnimation multiplies it by the line length, so a
	/// 10-character line at 0.15 types out in 1.5 s.
	/// </summary>
	float[] _typingDuration = new float[]{
		0f,			//無しｓ
		0.15f,		//小時候在
		0.15f,		//那就是我開始打棒球的契機
		0.15f,		//現在，我也終於成為了高校球兒
		0.15f,		//不斷地練習不斷地努力…
		0.25f,		//以頂點為目標…
		0.3f,
	};

	float[] _txtWaitTime = new float[]{
		1f,			//無しｓ
		1.3f,		//小時候在
		1.3f,		//那就是我開始打棒球的契機
		1.3f,		//現在，我也終於成為了高校球兒
		1.3f,		//不斷地練習不斷地努力…
		1.5f,		//以頂點為目標…
		1.8f,
	};
	

	OnCompleteDelegate _callback;
	/// <summary>
	/// Holds the demo coroutine so Skip can stop it.
	/// </summary>
	Coroutine          _playRoutine;

	bool _isSkip;




	public override void Awake()
	{
		base.Awake();
		// The scene file held a text for each line and two closing texts, each with its colour.
		if (_txtColors.Length == 0)
		{
			// Nine colour objects are made: seven for the lines plus the two closing texts at
			// indexes 7 and 8. Only the first seven also go into _txts.
			_txts = new TutorialTextAnimation[_txtList.Length];
			_txtColors = new ColorObject[_txtList.Length + 2];
			for (int i = 0; i < _txtColors.Length; i++)
			{
				TutorialTextAnimation txt = Instantiate(Resources.Load<TutorialTextAnimation>("TutorialTextAnimation"), transform);
				_txtColors[i] = txt.gameObject.AddComponent<ColorObject>();
				if (i < _txts.Length) _txts[i] = txt;
			}
		}
		// The scene file wired the skip button to the scene's SkipTutorialDemo.
		UIButtonMessage skip = _skipButton.AddComponent<UIButtonMessage>(); skip.target = transform.parent.gameObject; skip.functionName = "SkipTutorialDemo";
		Setup();
	}

	public void Setup()
	{
		_skipButton.SetActive(false);
		// Y and Z scale are set to zero so the white cover is collapsed; near the end the sequence
		// tweens it to full scale for the flash.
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


		_txts[0].gameObject.SetActive(true);
		_txts[0].SetText(_txtList[0]);
		// Inside CoAlphaWait the title fades in over 0.3 s, holds for 1 s and fades out over 0.3
		// s, framed by the 1.2 s wait before and the 0.5 s wait after.
		_txtColors[0].alpha = 0.0f;
		
		if(!_isSkip)yield return new WaitForSeconds(1.2f);
		if(!_isSkip)yield return StartCoroutine(CoAlphaWait(_txtColors[0], 1f));
		if(!_isSkip)yield return new WaitForSeconds(0.5f);
		if(!_isSkip)_playRoutine = StartCoroutine(_tutorialDemoController.CoPlay());
		if(!_isSkip)yield return new WaitForSeconds(0.3f);
		_black.ChangeAlpha(0.6f,1.0f);
		// Entries 1 to 6 each type out, stay up for their _txtWaitTime and then hide. When
		// skipping, each entry is shown and hidden in the same frame.
		for(int i = 1;i <= 6;i++)
		{
			_txts[i].gameObject.SetActive(true);
			if(!_isSkip)yield return StartCoroutine(CoTypingWait(_txts[i], _txtList[i], _typingDuration[i]));
			if(!_isSkip)yield return new WaitForSeconds(_txtWaitTime[i]);
			_txts[i].gameObject.SetActive(false);
		}
		HOTween.To(_white.transform,0.2f,new TweenParms()
			.Prop("localScale",Vector3.one)
			.Ease(EaseType.EaseOutCubic));
		_dust.gameObject.SetActive(false);
		_tutorialDemoController.StopPlaying();
		if(!_isSkip)yield return new WaitForSeconds(0.1f);
		// Index 7 is the first closing text, shaken at 40 and held for 1.3 s before a 0.1 s fade.
		_txtColors[7].alpha = 1.0f;
		_txtColors[7].gameObject.SetActive(true);
		_txtMotion.Setup();
		_txtMotion.Shake(40);
		if(!_isSkip)yield return new WaitForSeconds(1.3f);

		_txtColors[7].ChangeAlpha(0,0.1f);
		if(!_isSkip)yield return new WaitForSeconds(0.1f);

		_txtColors[8].gameObject.SetActive(true);
		_txtColors[8].alpha = 1.0f;

		// Each motion piece of the second closing text appears 0.1 s after the previous one.
		foreach(MotionObject mo in _txt9Motions)
		{
			mo.gameObject.SetActive(true);
			mo.Setup();
			mo.Shake(20);
			if(!_isSkip)yield return new WaitForSeconds(0.1f);
		}
		if(!_isSkip)yield return new WaitForSeconds(0.8f);
		_txtColors[8].ChangeAlpha(0,0.1f);
		if(!_isSkip)yield return new WaitForSeconds(0.1f);
		_txtColors[8].gameObject.SetActive(false);

		// On skip, the white cover fades in over 0.6 s and the callback runs when that fade
		// finishes. Otherwise the callback runs now and the white cover fades out 0.6 s later.
		if(_callback != null)
		{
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

		if(!_isSkip)
		{
			yield return new WaitForSeconds(0.6f);
			_white.ChangeAlpha(0,0.6f);
		}

	}

	/// <summary>
	/// Activates the object, fades it in, holds for duration, fades it out and deactivates it. With
	/// _isSkip set, the fades are started but not waited for.
	/// </summary>
	IEnumerator CoAlphaWait(ColorObject co,float duration, float changeAlphaTime = 0.3f)
	{
		co.gameObject.SetActive(true);
		co.ChangeAlpha(1,changeAlphaTime);
		if(!_isSkip)yield return new WaitForSeconds(duration);
		co.ChangeAlpha(0,changeAlphaTime);
		if(!_isSkip)yield return new WaitForSeconds(changeAlphaTime);
		co.gameObject.SetActive(false);
	}

	/// <summary>
	/// Checks once per frame until the text reports it is done, and stops waiting as soon as
	/// _isSkip is set.
	/// </summary>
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
	/// Only stops the demo and sets the flag. The running CoPlayAnimation sees the flag at its next
	/// check and finishes the rest without waiting.
	/// </summary>
	public void Skip()
	{

		_skipButton.SetActive(false);
		_tutorialDemoController.StopPlaying();
		if(_playRoutine != null)
		{
			StopCoroutine(_playRoutine);
			_playRoutine = null;
		}
		_isSkip = true;
	}
		
}
