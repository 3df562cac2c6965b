using UnityEngine;
using System.Collections;
using Obtero;
using Beltelio;
using Obtero.Models.Data;
using System.Collections.Generic;

/// <summary>
/// Plays the opening lines, then slides gifts in one at a time, waiting for a tap between gifts,
/// then reports completion.
/// </summary>
public class ExtraIncentiveAnime : Beltelio.Scene.BaseScript
{
	public enum BackgroundColor
	{
		Red,
		Yellow,
	}

	public delegate void ImpactDelegate(bool isSkip);
	public ImpactDelegate onImpact;

	public delegate void CompleteDelegate();
	public CompleteDelegate onComplete;

	private enum Part
	{
		None,
		Opening,
		Message,
		Impact,
		After,
	}

	[SerializeField]
	private GameObject _characterObj;
	[SerializeField]
	private CharacterTalker _characterTalker;
	[SerializeField]
	private BeginnerLoginBonusStamp _loginBonusStamp;
	[SerializeField]
	private SlideObject _onomatopoeiaSlider;
	[SerializeField]
	private GameObject _skipButtonObj;
	
	[SerializeField]
	private ExtraIncentiveItem _displayedItem;
	[SerializeField]
	private ExtraIncentiveItem _slideInItem;
	[SerializeField]
	private UISprite _backgroundPattern;
	[SerializeField]
	private UISprite _tapToNextSprite;
	[SerializeField]
	private UISprite _tapToStartSprite;
	[SerializeField]
	private ColorSelector _backgroundBaseColor;
	[SerializeField]
	private ColorSelector _backgroundBaseLineColorDark;
	[SerializeField]
	private ColorSelector _backgroundLineColorDark;
	[SerializeField]
	private ColorSelector _backgroundLineColorLight;

	private StoryData _story;
	private int _displayedCount;
	private List<UserGiftDetailData> _gifts;

	private bool _isPlay;
	private Part _part;
	private bool _messageSkip;
	private bool _isImpactSkip;
	private bool _enableSkip;

	public override void Init()
	{
		base.Init();

		_skipButtonObj.gameObject.SetActive(false);
		_loginBonusStamp.gameObject.SetActive(false);
		_displayedItem.gameObject.SetActive(false);
		_slideInItem.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sprite and color names come from the lowercased enum name, so Red gives "bg_ptn_red" and
	/// "taptonext_red". Every member needs matching sprites and color entries.
	/// </summary>
	public void SetBackgroundColor(BackgroundColor color)
	{
		string name = color.ToString().ToLower();
		_backgroundPattern.spriteName = "bg_ptn_" + name;
		_backgroundPattern.MakePixelPerfect();

		_tapToNextSprite.spriteName = "taptonext_" + name;
		_tapToNextSprite.MakePixelPerfect();
		_tapToStartSprite.spriteName = "taptostart_" + name;
		_tapToStartSprite.MakePixelPerfect();

		_backgroundBaseColor.ColorName = "bg_extra_incentive_base_color_" + name;
		_backgroundBaseLineColorDark.ColorName = "bg_extra_incentive_line_color_dark_" + name;
		_backgroundLineColorDark.ColorName = "bg_extra_incentive_line_color_dark_" + name;
		_backgroundLineColorLight.ColorName = "bg_extra_incentive_line_color_light_" + name;
	}

	public override void Awake()
	{
		base.Awake();
		// as the scene file wired
		UIButtonMessage m = _skipButtonObj.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapSkip";
	}

	public override void Format()
	{
		base.Format();
		_characterTalker.Release();
		_isPlay = false;
	}

	public void Setup(List<UserGiftDetailData> gifts, StoryData standingStory, ImpactDelegate onImpact, CompleteDelegate onComplete)
	{
		this.onImpact = onImpact;
		Setup(gifts, standingStory, onComplete);
	}

	/// <summary>
	/// The first line is loaded and then silenced, so the character is ready before Play but says
	/// nothing.
	/// </summary>
	private void Setup(List<UserGiftDetailData> gifts, StoryData standingStory, CompleteDelegate onComplete)
	{
		_story = standingStory;
		_gifts = gifts;

		if (_story != null && (_story.storySerifs != null) && _story.storySerifs.Count > 0)
		{
			TakerSetUp(0);
			_characterTalker.StopSpeak();
			_characterTalker.HideMessage();
		}

		this.onComplete = onComplete;
	}

	private void TakerSetUp(int storyIndex)
	{
		if (_story != null && _story.storySerifs != null && _story.storySerifs.Count > storyIndex)
		{
			StorySerifLargeData storySerif = _story.storySerifs[storyIndex];
			_characterTalker.SetUp(storySerif.characterId, storySerif.characterName, storySerif.serif, CharacterPicture.Size.Large, false, storySerif.expression);
		}
	}

	/// <summary>
	/// Repeat calls are ignored during a run. Only Format or Complete clears the flag.
	/// </summary>
	public void Play()
	{
		Debug.Log("PlayStartAnimation");
		if (_isPlay)
		{
			return;
		}

		_isPlay = true;
		_characterTalker.StopSpeak();
		_characterTalker.HideMessage();

		_part = Part.None;
		_messageSkip = false;
		_isImpactSkip = false;
		_enableSkip = false;

		_onomatopoeiaSlider.ResetPosition();
		_skipButtonObj.gameObject.SetActive(true);

		PlayOpening();
	}

	private void PlayOpening()
	{
		_part = Part.Opening;
		StartCoroutine(CoPlayOpening());
	}

	private void PlayImpact()
	{
		_skipButtonObj.gameObject.SetActive(false);
		_isImpactSkip = false;
		_enableSkip = false;
		_part = Part.Impact;
		StartCoroutine(CoPlayImpact());
	}

	private void PlayAfter()
	{
		_enableSkip = true;
		_part = Part.After;
		StartCoroutine(CoPlayAfter());
	}

	private IEnumerator CoPlayOpening()
	{
		if (_story != null)
		{
			yield return new WaitForSeconds(0.5f);

			if (!_characterObj.activeSelf)
			{
				_characterObj.SetActive(true);
			}

			if (_story.storySerifs != null && _story.storySerifs.Count > 0)
			{
				Debug.Log("TalkerPlayMessage");
				_part = Part.Message;
				int playCount = 0;
				// Each line waits for a tap, even after the talk has ended. One tap both finishes
				// the current line and moves on to the next.
				do
				{
					bool isTalking = true;
					_messageSkip = false;
					_enableSkip = true;
					_skipButtonObj.gameObject.SetActive(true);
					_characterTalker.PlayMessage(() => { isTalking = false; });

					while (!_messageSkip)
					{
						yield return 0;
					}
					if (isTalking)
					{
						_characterTalker.SkipTalk();
					}

					_skipButtonObj.gameObject.SetActive(false);
					_enableSkip = false;

					playCount++;
					if (playCount < _story.storySerifs.Count)
					{
						TakerSetUp(playCount);
					}

					yield return new WaitForSeconds(0.2f);
				} while (playCount < _story.storySerifs.Count);
				Debug.Log("TalkerCompleteMessage");
			}
		}

		// Called by name, so renaming PlayImpact breaks this without a compile error.
		Invoke("PlayImpact", 0.25f);
	}

	/// <summary>
	/// Runs once per gift. After a tap, PlayImpact restarts it until every gift has been shown.
	/// </summary>
	private IEnumerator CoPlayImpact()
	{
		if (_gifts == null || _gifts.Count == 0)
		{
			Debug.Log("No Gift");
			PlayAfter();
			yield break;
		}

		if (_displayedCount < _gifts.Count)
		{
			_slideInItem.Setup(_gifts[_displayedCount]);
		}

		if (onImpact != null)
		{
			onImpact(_messageSkip);
		}
		
		// The pause is shorter when the message phase was skipped.
		yield return new WaitForSeconds(_messageSkip ? 0.1f : 0.2f);

		SlideObject.Ready();

		_slideInItem.gameObject.SetActive(true);
		_slideInItem.ResetPosition();

		bool isSlide = true;
		_slideInItem.SlideIn(() => { isSlide = false; });

		while (isSlide)
		{
			yield return 0;
		}
		_displayedCount++;

		// The resting copy shows the gift that has just slid in.
		if (_displayedCount > 0 &&
			_displayedCount - 1 < _gifts.Count)
		{
			_displayedItem.gameObject.SetActive(true);
			_displayedItem.Setup(_gifts[_displayedCount - 1]);
		}
		// Waits one frame after the resting copy is set up before the slide-in copy is hidden.
		yield return 0;

		_slideInItem.gameObject.SetActive(false);

		_loginBonusStamp.gameObject.SetActive(true);
		_loginBonusStamp.Show(
				() => {
					_displayedItem.Shake();
				}
			);

		if (_gifts.Count > _displayedCount)
		{
			_skipButtonObj.gameObject.SetActive(true);
			_enableSkip = true;
			while (!_isImpactSkip)
			{
				yield return 0;
			}
			_enableSkip = false;
			_skipButtonObj.gameObject.SetActive(false);
			_loginBonusStamp.gameObject.SetActive(false);
			PlayImpact();
		}
		else
		{
			PlayAfter();
		}

	}

	private IEnumerator CoPlayAfter()
	{
		yield return new WaitForSeconds(0.5f);
		Complete();
	}

	private void Complete()
	{
		_skipButtonObj.gameObject.SetActive(false);

		// Cleared after the call, so a tap in the After part and the timed CoPlayAfter fire it
		// only once.
		if (onComplete != null)
		{
			onComplete();
			onComplete = null;
		}

		_onomatopoeiaSlider.SlideOut();
		_isPlay = false;
	}

	private void Skip()
	{
		// Taps during the opening delay and the slide-in are dropped. Only parts that set
		// _enableSkip accept them.
		if (!_isPlay || !_enableSkip)
		{
			return;
		}

		switch(_part)
		{
		case Part.None:
		case Part.Opening:
			break;
		case Part.Message:
			_messageSkip = true;
			_characterTalker.SkipSlide();
			_characterTalker.ShowMessage();
			break;
		case Part.Impact:
			_isImpactSkip = true;
			break;
		case Part.After:
			Complete();
			break;
		}
	}

	private void OnTapSkip()
	{
		Skip();
	}
}
