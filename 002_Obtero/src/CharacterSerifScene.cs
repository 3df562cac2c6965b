/*
 * Shows a character speaking one line in a balloon over an optional background, with an optional
 * title bar and an extra background object loaded from an asset bundle. A Setup overload stores
 * the Param and lays out the character, balloon colour, background sprite, option object, bar and
 * panel depths. Appear then shows the character and plays the line, sliding the character in first
 * when the stored Param is new or differs from the previous one. A load counter shared by Setup
 * and Format lets a later call drop a pending option-object load. Format and FormatParam clear the
 * stored Param, so the next Setup slides in again.
 */
using UnityEngine;
using System;
using Obtero;
using Obtero.Common;
using Obtero.Assets;
using Beltelio.Util;

public class CharacterSerifScene : SceneRoot
{
	#region param

	/// <summary>
	/// Layout settings for one appearance. AreEqual compares character id and offset, balloon
	/// colour and offset, and the background fields, but not characterType, characterScale,
	/// panelDepth or backgroundPanelDepth. A Param that differs only in those counts as equal, so
	/// Setup does not trigger the slide-in.
	/// </summary>
	[Serializable]
	public class Param
	{
		public Obtero.Const.CharacterType characterType = Obtero.Const.CharacterType.Npc;

		public int characterId = 101;

		public Vector2 characterPixelOffset = new Vector2(-185f, 0f);

		/// <summary>
		/// Null leaves the character at scale one, through the ?? in Setup.
		/// </summary>
		public Vector3? characterScale = null;

		public BalloonColor balloonColor;

		public Vector2 balloonPixelOffset = new Vector2(-70, 41);

		public string backgroundAssetBundleName;

		public string backgroundAtlasName;
		/// <summary>
		/// Used only when the bundle name or atlas name is empty; a bundle name plus atlas name
		/// takes precedence and loads asynchronously.
		/// </summary>
		public UIAtlas backgroundAtlas;
		public string backgroundSpriteName;

		public string backgroundOptionAssetBundleName;
		public string backgroundOptionObjectName;

		public Vector3 backgroundPosition = new Vector3(0, 134, 0);

		public Vector3 backgroundScale = new Vector3(1, 1, 1);

		/// <summary>
		/// Null puts the background panel one below panelDepth: with the default 9 it gets 8, while
		/// the main panel takes 9 and the border panel 10.
		/// </summary>
		public int? backgroundPanelDepth = null;
		public int panelDepth = 9;

		public bool AreEqual(Param myParam)
		{
			if (myParam == null)
				return false;

			return AreEqualCharacter(myParam) && AreEqualBalloon(myParam) && AreEqualBackground(myParam);
		}

		public bool AreEqualCharacter(Param myParam)
		{
			if (myParam == null)
				return false;

			return characterId == myParam.characterId && characterPixelOffset == myParam.characterPixelOffset;
		}

		public bool AreEqualBalloon(Param myParam)
		{
			if (myParam == null)
				return false;

			return balloonColor == myParam.balloonColor && balloonPixelOffset == myParam.balloonPixelOffset;
		}

		public bool AreEqualBackground(Param myParam)
		{
			if (myParam == null)
				return false;

			// The vector fields use Unity's ==, which treats nearly equal vectors as equal.
			return backgroundAssetBundleName == myParam.backgroundAssetBundleName &&
			       backgroundAtlasName == myParam.backgroundAtlasName &&
			       backgroundAtlas == myParam.backgroundAtlas &&
			       backgroundSpriteName == myParam.backgroundSpriteName &&
			       backgroundScale == myParam.backgroundScale &&
			       backgroundPosition == myParam.backgroundPosition && 
			       backgroundOptionAssetBundleName == myParam.backgroundOptionAssetBundleName &&
			       backgroundOptionObjectName == myParam.backgroundOptionObjectName;
		}
	}

	/// <summary>
	/// One spoken line and the expression shown while it plays; Appear(SerifParam) unpacks it.
	/// </summary>
	public class SerifParam
	{
		public string serif = string.Empty;

		public Obtero.Const.CharacterExpression expression;

		public SerifParam(string serif = "", Obtero.Const.CharacterExpression expression = Obtero.Const.CharacterExpression.Normal)
		{
			this.serif = serif;
			this.expression = expression;
		}
	}

	/// <summary>
	/// Each value maps to a suffix in GetBalloonColorName that picks the balloon sprite set; a
	/// value outside the four falls back to the same suffix as Brown.
	/// </summary>
	public enum BalloonColor
	{
		Brown = 0,
		Blue,
		Pink,
		Yellow
	}

	#endregion

	#region NGUI objects

	[SerializeField]
	private UIPanel _backgroundPanel;

	[SerializeField]
	private UIPanel _panel;

	[SerializeField]
	private UIPanel _borderPanel;

	[SerializeField]
	private CharacterTalker _character;

	[SerializeField]
	private UIAnchor _characterAnchor;

	[SerializeField]
	private GameObject _balloonObj;

	[SerializeField]
	private UIAnchor _balloonAnchor;

	[SerializeField]
	private UISprite _balloonNameSprite;

	[SerializeField]
	private UISprite _balloonSpikeSprite;

	[SerializeField]
	private UISprite _balloonBackgroundSprite;

	[SerializeField]
	private UISprite _backgroundSprite;

	[SerializeField]
	private BarWithTitle _barWithTitle;

	#endregion

	#region constants

	private const string COLOR_NAME_BROWN = "";

	private const string COLOR_NAME_BLUE = "_blue";

	private const string COLOR_NAME_PINK = "_pink";

	private const string COLOR_NAME_YELLOW = "_yellow";

	/// <summary>
	/// Each pattern takes the colour suffix at {0}: for Blue the name part becomes
	/// pop_bg_blue_name.
	/// </summary>
	private const string SPRITE_NAME_BALLOON_NAME = "pop_bg{0}_name";

	private const string SPRITE_NAME_BALLOON_SPIKE = "pop_bg{0}_2";

	private const string SPRITE_NAME_BALLOON_BACKGROUND = "pop_bg{0}_1";

	/// <summary>
	/// Passed twice to SlideIn, and used as the PlaySerif delay in seconds when no slide runs.
	/// </summary>
	public const float TIME_SLIDEIN_ROUTINE_WAIT = 0.5f;
	
	/// <summary>
	/// ExpanseBackground sets the background sprite to this height on devices with a safe area and
	/// scales the width to keep the aspect ratio.
	/// </summary>
	private const int EXPANSION_HEIGHT = 494;

	#endregion

	#region properties

	public CharacterTalker character
	{
		get
		{
			return _character;
		}
	}

	#endregion

	#region members

	/// <summary>
	/// The Param last given to Setup. It is null until then and after Format or FormatParam, which
	/// makes the next Setup choose the slide-in.
	/// </summary>
	private Param _param = null;
	private string _serif = string.Empty;
	/// <summary>
	/// Set by Setup when the character should slide in on the next Appear. AppearInternal clears
	/// it, so later lines with the same Param play in place.
	/// </summary>
	private bool _useAppearSlide = false;

	private GameObject _optionObject;
	/// <summary>
	/// Incremented by each Setup(string) and by Format. A pending option load captures the value
	/// when it starts and drops its result if the value has changed.
	/// </summary>
	private int _optionLoadId = 0;
	private Action _onComplete = null;

	#endregion


	#region setup

	public override void Awake()
	{
		// The scene file kept this scene loaded across scene changes: the screens that speak through it look it up once and reuse it.
		cacheType = CacheType.Always;
		base.Awake();
	}

	/// <summary>
	/// Takes the display name from master data according to characterType: Cutie through GetCutie
	/// and Npc through the npcs table, both by characterId. Any other type passes an empty name. A
	/// null param does nothing.
	/// </summary>
	public void Setup(Param param, BarWithTitle.Param barParam = null)
	{
		if (param == null)
		{
			return;
		}

		string characterName = string.Empty;
		switch (param.characterType)
		{
		case Const.CharacterType.Cutie:
			characterName = MasterDataManager.GetCutie(param.characterId).name;
			break;
		case Const.CharacterType.Npc:
			characterName = MasterDataManager.npcs[param.characterId].name;
			break;
		}

		Setup(param, characterName, barParam);
	}

	public void Setup(Param param, string characterName, BarWithTitle.Param barParam = null)
	{
		if (param == null)
		{
			return;
		}

		// The character slides in unless a previous Param exists and equals the new one. The
		// comparison must run before _param is replaced.
		_useAppearSlide = true;

		if (_param != null && param != null)
		{
			_useAppearSlide = !AreEqualParam(param);
		}
		_param = param;

		this.Setup(characterName, barParam);
	}

	/// <summary>
	/// Rebuilds the whole display from the stored _param, so it can be called again with a new name
	/// or bar without passing the Param. It does nothing before a Param has been stored.
	/// </summary>
	public void Setup(string characterName, BarWithTitle.Param barParam = null)
	{
		if (_param == null)
		{
			return;
		}

		//reset components
		_optionLoadId++;
		if (_optionObject != null)
		{
			Destroy(_optionObject);
			_optionObject = null;
		}

		//charcter
		_character.SetUp(_param.characterId, characterName, CharacterPicture.Size.Normal);
		_characterAnchor.pixelOffset = _param.characterPixelOffset;
		_character.transform.localScale = _param.characterScale ?? Vector3.one;

		//balloon
		SetBalloonColor(_param.balloonColor);
		_balloonAnchor.pixelOffset = _param.balloonPixelOffset;

		//background
		if (!string.IsNullOrEmpty(_param.backgroundAssetBundleName) && !string.IsNullOrEmpty(_param.backgroundAtlasName))
		{
			_backgroundSprite.Show(_param.backgroundAssetBundleName, _param.backgroundAtlasName, _param.backgroundSpriteName).OnCompleted((op) =>
				{
					// The callback may run after this scene is destroyed or after the sprite is
					// disabled; Unity's == null check on this covers destruction.
					if (op.Success && this != null && _backgroundSprite != null && _backgroundSprite.enabled)
					{
						_backgroundSprite.MakePixelPerfect();
						ExpanseBackground();
						_backgroundSprite.transform.localPosition = _param.backgroundPosition;
						_backgroundSprite.transform.localScale = _param.backgroundScale;
						// The clip range is (centre x, centre y, width, height): for position y
						// 134 and height 300, the centre y is 134 + 150 = 284.
						_panel.clipRange = _backgroundPanel.clipRange = new Vector4(0,
							_backgroundSprite.transform.localPosition.y + _backgroundSprite.height * 0.5f,
							_backgroundSprite.width,
							_backgroundSprite.height);
					}
				});
		}
		else if (_param.backgroundAtlas != null)
		{
			_backgroundSprite.atlas = _param.backgroundAtlas;
			_backgroundSprite.spriteName = _param.backgroundSpriteName;
			_backgroundSprite.MakePixelPerfect();
			ExpanseBackground();
			_backgroundSprite.transform.localPosition = _param.backgroundPosition;
			_backgroundSprite.transform.localScale = _param.backgroundScale;
		}
		else
		{
			_backgroundSprite.atlas = null;
		}

		//background option
		if (!string.IsNullOrEmpty(_param.backgroundOptionAssetBundleName))
		{
			var info = Obtero.Assets.AssetInfo.CharacterSerifBackgroundOption(_param.backgroundOptionAssetBundleName);
			// Capture the counter for this load so the callback can tell whether a later Setup or
			// Format has replaced it.
			int loadId = _optionLoadId;
			this.GetContext().BeginLoad<GameObject>(info.AssetBundleName, info.AssetName)
				.ContinueWith((op) =>
					{
						if (op.Success && this != null && loadId == _optionLoadId)
						{
							GameObject optionPrefab = op.Result;
							if (optionPrefab != null)
							{
								// The clone is created in a later callback. A Setup or Format that
								// runs before the load finishes discards the result, so no clone
								// is made.
								_optionObject = ObjectUtil.CloneGameObject(optionPrefab, _backgroundPanel.transform);
								_optionObject.transform.localPosition = _param.backgroundPosition;
								_optionObject.transform.localScale = _param.backgroundScale;

								UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(_optionObject.gameObject);

								ComponentSetupper.FindAndAddComponentInChildren(_optionObject.gameObject);

								ComponentSetupper.FindAndSetupButtonInChildren(_optionObject.gameObject, gameObject);

								ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(_optionObject.gameObject);

								_optionObject.gameObject.SetActive(true);

								// With an object name set, only the clone's direct children whose
								// name matches exactly stay active, and all others are turned off.
								// With no name, the children keep the prefab's states.
								if (!string.IsNullOrEmpty(_param.backgroundOptionObjectName))
								{
									for (int i = 0; i < _optionObject.transform.childCount; i ++)
									{
										var child = _optionObject.transform.GetChild(i);
										bool active = child.gameObject.name.Equals(_param.backgroundOptionObjectName);
										child.gameObject.SetActive(active);
									}
								}
							}
						}
					});
		}

		//bar with title
		_barWithTitle.transform.localPosition = _param.backgroundPosition + Vector3.up;
		if (barParam == null)
		{
			_barWithTitle.gameObject.SetActive(false);
		}
		else
		{
			_barWithTitle.Setup(barParam);
		}
		// The border panel is shown only while the bar is active.
		_borderPanel.gameObject.SetActive(_barWithTitle.gameObject.activeSelf);


		//panels' depths
		Vector4 clipRange = new Vector4(0,
			_backgroundSprite.transform.localPosition.y + _backgroundSprite.height * 0.5f,
			_backgroundSprite.width,
			_backgroundSprite.height);

		_panel.depth = _param.panelDepth;
		_borderPanel.depth = _param.panelDepth + 1;
		_backgroundPanel.depth = _param.backgroundPanelDepth ?? (_param.panelDepth - 1);

		_panel.clipRange = clipRange;
		_backgroundPanel.clipRange = clipRange;

		//active
		_character.gameObject.SetActive(!_useAppearSlide);
		_balloonObj.SetActive(!_useAppearSlide);
	}

	public void UpdateTitle(string text)
	{
		_barWithTitle.UpdateTitle(text);
	}

	/// <summary>
	/// Changes all three balloon sprites together and resizes each to its sprite's native size.
	/// </summary>
	public void SetBalloonColor(BalloonColor balloonColor)
	{
		string color = GetBalloonColorName(balloonColor);

		//name part
		_balloonNameSprite.spriteName = string.Format(SPRITE_NAME_BALLOON_NAME, color);
		_balloonNameSprite.MakePixelPerfect();

		//spike part
		_balloonSpikeSprite.spriteName = string.Format(SPRITE_NAME_BALLOON_SPIKE, color);
		_balloonSpikeSprite.MakePixelPerfect();

		//background part
		_balloonBackgroundSprite.spriteName = string.Format(SPRITE_NAME_BALLOON_BACKGROUND, color);
		_balloonBackgroundSprite.MakePixelPerfect();
	}

	private string GetBalloonColorName(BalloonColor balloonColor)
	{
		switch (balloonColor)
		{
		case BalloonColor.Brown:
			return string.Empty;
		case BalloonColor.Blue:
			return COLOR_NAME_BLUE;
		case BalloonColor.Pink:
			return COLOR_NAME_PINK;
		case BalloonColor.Yellow:
			return COLOR_NAME_YELLOW;
		}

		return string.Empty;
	}

	#endregion

	#region others


	/// <summary>
	/// Returns false when no Param is stored or myParam is null, which Setup reads as a change and
	/// so triggers the slide-in.
	/// </summary>
	public bool AreEqualParam(Param myParam)
	{
		if (_param == null || myParam == null)
			return false;

		return _param.AreEqual(myParam);
	}

	public void Appear(SerifParam param, Action onComplete = null)
	{
		if (param != null)
		{
			Appear(param.serif, param.expression, onComplete);
		}
		else
		{
			// A null line still invokes onComplete. In other paths onComplete is invoked once the
			// line has played.
			if (onComplete != null)
				onComplete();
		}
	}

	public void Appear(string serif, Obtero.Const.CharacterExpression expression, Action onComplete = null)
	{
        AppearInternal(serif, expression, onComplete);
	}

	public void Appear(string serif, Action onComplete = null)
	{
		AppearInternal(serif, Obtero.Const.CharacterExpression.Normal, onComplete);
	}

	/// <summary>
	/// Stores the line and callback in fields because the slide-in finishes later and PlaySerif
	/// reads them then. If a slide is pending, it clears the flag, slides the character in and
	/// plays the line with no extra delay; otherwise the line plays after
	/// TIME_SLIDEIN_ROUTINE_WAIT.
	/// </summary>
	private void AppearInternal(string serif, Obtero.Const.CharacterExpression expression, Action onComplete = null)
	{
		_character.expression = expression;
		_character.gameObject.SetActive(true);
		_balloonObj.SetActive(true);
		_serif = serif;
		_onComplete = onComplete;

		if (_useAppearSlide)
		{
			_useAppearSlide = false;

			character.SlideIn(TIME_SLIDEIN_ROUTINE_WAIT,
				new CharacterTalker.SlideInComplete(delegate()
					{
						PlaySerif();
					}),
				TIME_SLIDEIN_ROUTINE_WAIT);
		}
		else
		{
			PlaySerif(TIME_SLIDEIN_ROUTINE_WAIT);
		}
	}

	private void PlaySerif(float delay = 0f)
	{
		// Take the callback out of the field before playing, so an Appear that runs while this
		// line plays sets its own callback without replacing this one.
		Action onComplete = _onComplete;
		_onComplete = null;
		character.PlayMessage(_serif, new CharacterTalker.MessageComplete(delegate()
		{
			if (onComplete != null)
				onComplete();
		}), delay);
	}

	/// <summary>
	/// Acts only on devices with a safe area. For a 640×360 sprite, the height becomes 494 and the
	/// width ceil(640 / 360 × 494) = 879. The caller then applies backgroundScale on top.
	/// </summary>
	private void ExpanseBackground()
	{
		if (CameraManager.hasSafeArea)
		{
			int originalW = _backgroundSprite.width;
			int originalH = _backgroundSprite.height;

			_backgroundSprite.height = EXPANSION_HEIGHT;
			_backgroundSprite.width = Mathf.CeilToInt((float)originalW / (float)originalH * _backgroundSprite.height);
		}
	}

	/// <summary>
	/// Forgets the stored Param without touching the display, so the next Setup with a Param slides
	/// the character in.
	/// </summary>
	public void FormatParam()
	{
		_param = null;
	}

	#endregion

	#region override functions

	/// <summary>
	/// Increments the load counter so a pending option load is dropped. It then destroys the option
	/// object, releases the character, and clears the background atlas and the Param before the
	/// base reset.
	/// </summary>
	public override void Format()
	{
		_optionLoadId++;
		if (_optionObject != null)
		{
			Destroy(_optionObject);
			_optionObject = null;
		}

		_character.Release();

		_backgroundSprite.atlas = null;

		_param = null;

		base.Format();
	}

	#endregion
}
