/*
 * Drives a tappable button. Init, or the first SetUp, records the label text, label and button
 * sprites, atlases, sound id and child colour selectors as the original parameters. SetUp then
 * applies a ButtonParams over them and falls back to those originals when it gives no atlas or
 * button sprite name. SetView turns the enable flag into the collider state, selector colours and
 * label sprite; Init, SetUp, IsEnabled and SetIsEnabledWithOption all end by calling it. OnClick
 * plays the sound and runs onClicked, then may hold the collider off until the effect and delay
 * end; Format cancels that wait and can reset the button.
 */
using Beltelio.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Scene;
using Beltelio;
using System;

// The button prefabs carried a BoxCollider that receives the taps and that IsEnabled switches.
[RequireComponent(typeof(BoxCollider))]
public class Button : BaseScript
{
	/// <summary>
	/// SetUp puts ButtonParams.spriteName into the label sprite and appends "_priority" when
	/// isPriority is set.
	/// </summary>
	public class CommonButtonSpriteName
	{
		public static readonly string Back = "btn_txt_back";
		public static readonly string Cancel = "btn_txt_cancel";
		public static readonly string Change = "btn_txt_change";
		public static readonly string Close = "btn_txt_close";
		public static readonly string CloseBlue = "btn_txt_close_blue";
		public static readonly string No = "btn_txt_no";
		public static readonly string NoBlue = "btn_txt_no_blue";
		public static readonly string Ok = "btn_txt_ok";
		public static readonly string Yes = "btn_txt_yes";
		public static readonly string YesBlue = "btn_txt_yes_blue";
		public static readonly string Continue = "btn_txt_continue";
		public static readonly string Select = "btn_txt_select";
		public static readonly string OkPink = "btn_txt_ok_pink";
		public static readonly string YesPink = "btn_txt_yes_pink";
		public static readonly string NoPink = "btn_txt_no_pink";
		public static readonly string ClosePink = "btn_txt_close_pink";
		public static readonly string NotCancel = "btn_txt_notcancel";
		public static readonly string Garapon = "btn_txt_garapon";
		public static readonly string GaraponBlue = "btn_txt_garapon_blue";
	}

	public class CommonButtonSpriteNameSub
	{
		public static readonly string Accept = "btn_sub_txt_accept";
		public static readonly string Back = "btn_sub_txt_back";
		public static readonly string Decide = "btn_sub_txt_decide";
		public static readonly string Detail = "btn_sub_txt_detail";
		public static readonly string Refuse = "btn_sub_txt_refuse";
		public static readonly string ToChange = "btn_sub_txt_to_change";
		public static readonly string Withdraw = "btn_sub_txt_withdraw";
		public static readonly string Update = "btn_txt_update";
		public static readonly string Resume = "btn_txt_practice_resume_yes";
		public static readonly string DontResume = "btn_txt_practice_resume_no";
		public static readonly string RewardConfirm = "btn_txt_reward_confirm";
	}

	/// <summary>
	/// Tells SetUp what to apply: null or empty labelText hides the label, and null atlases or an
	/// empty buttonSpriteName fall back to the recorded originals.
	/// </summary>
	public class ButtonParams
	{
		public string labelText;
		public string spriteName;
		public string colorName;
		public Dictionary<ColorSelector, string> colorNames;
		public Action onClicked;
		public int playSound;
		public bool isPriority;
		public UIAtlas labelAtlas;
		public string buttonSpriteName;
		public UIAtlas buttonAtlas;
		public bool? colorEnable;
		
		/// <summary>
		/// The SeId is stored as an int so the field can also hold the raw inspector sound id, as
		/// Initialize does.
		/// </summary>
		public ButtonParams(
			string spriteName = null, 
			System.Action onClicked = null, 
			SeId playSound = SeId.Button, 
			bool isPriority = false, 
			UIAtlas labelAtlas = null, 
			string buttonSpriteName = null, 
			UIAtlas buttonAtlas = null, 
			bool? colorEnable = null)
		{
			this.labelText = null;
			this.spriteName = spriteName;
			this.colorName = null;
			this.onClicked = onClicked;
			this.playSound = (int)playSound;
			this.isPriority = isPriority;
			this.labelAtlas = labelAtlas;
			this.buttonSpriteName = buttonSpriteName;
			this.buttonAtlas = buttonAtlas;
			this.colorEnable = colorEnable;
		}
	}

	/// <summary>
	/// The base gets a null spriteName, so when labelText is not null SetUp hides the label sprite
	/// and shows only the text.
	/// </summary>
	public class ButtonParamsForLabelText : ButtonParams
	{
		public ButtonParamsForLabelText(
			string labelText = null,
			string colorName = null, 
			System.Action onClicked = null, 
			SeId playSound = SeId.Button,
			bool isPriority = false)
			: base(null, onClicked, playSound, isPriority)
		{
			this.labelText = labelText;
			this.colorName = colorName;
		}
	}

	/// <summary>
	/// For example, "btn_txt_ok" becomes "btn_txt_ok_priority".
	/// </summary>
	public const string PRIORITY_FORMAT_LABEL_SPRITE_NAME = "{0}_priority";
	public const string PRIORITY_FORMAT_BUTTON_SPRITE_NAME = "{0}_priority";

    [SerializeField] protected string enableColor = "btn_default";
    [SerializeField] protected string disableColor = "btn_disable";
	[SerializeField] protected UILabel label;
	[SerializeField] private UISprite labelSprite;
	[SerializeField] protected List<ColorSelector> colorSelectors;
	/// <summary>
	/// SetUp overwrites this with ButtonParams.playSound.
	/// </summary>
	[SerializeField] private int _playSoundId = 5;
	/// <summary>
	/// SetView swaps the label sprite by enable state only when both of these names are set.
	/// </summary>
	[SerializeField] private string enableLabelSpriteName;
	[SerializeField] private string disableLabelSpriteName;
	[SerializeField] private UISprite buttonSprite;
	/// <summary>
	/// Seconds the collider stays off after a click, counted after any button effect finishes.
	/// </summary>
	[SerializeField] private float _afterClickDisableTime;
	[SerializeField] private bool _resetOnFormat = true;

	public Action onClicked;

	/// <summary>
	/// Recorded once in Initialize; while it is null, SetView falls back to the inspector colours.
	/// </summary>
	private ButtonParams originalParams;
	/// <summary>
	/// Colour name per selector that SetView applies while the button counts as colour-enabled.
	/// </summary>
	private Dictionary<ColorSelector, string> currentColorNames;
	private string originalButtonSpriteName;

	private ButtonEffect effect;
	/// <summary>
	/// While false, SetView leaves the collider as it is; only SetIsEnabledWithOption changes this.
	/// </summary>
	private bool _changeColliderToIsEnable = true;
	/// <summary>
	/// Set by a click and cleared at the end of CoWaitForEffectComplete or by Format.
	/// </summary>
	private bool _isClick;
	private bool isEnable = true;
	private bool _initializedFlag;

	public float afterClickDisableTime
	{
		set
		{
			_afterClickDisableTime = value;
		}
	}

	public bool resetOnFormat
	{
		get
		{
			return _resetOnFormat;
		}
		set
		{
			_resetOnFormat = value;
		}
	}

	public List<ColorSelector> GetColorSelectors()
	{
		return colorSelectors;
	}

	public void OnClick()
	{
		if (!IsEnabled)
		{
			return;
		}
		// A repeated click is blocked only when a ButtonEffect exists; without one, each tap plays
		// the sound and runs the handlers again.
		if (effect != null)
		{
			if (_isClick)
			{
				return;
			}
		}
		_isClick = true;
		SoundManager.Instance.PlaySE(_playSoundId);

		if (onClicked != null)
		{
			onClicked();
		}
		// StartCoroutine cannot run on an inactive object, so the wait is started only if the
		// handler left the button active.
		if (gameObject.activeInHierarchy && (effect != null || _afterClickDisableTime > 0f))
		{
			StartCoroutine(CoWaitForEffectComplete());
		}
	}

	private IEnumerator CoWaitForEffectComplete()
	{
		if (this.GetComponent<Collider>() != null)
		{
			this.GetComponent<Collider>().enabled = false;
		}
		else
		{
			yield break;
		}

		if (effect != null)
		{
			// One frame passes first, then isPlayingEffect is polled once per frame until it is
			// false.
			yield return 0;
			while (effect.isPlayingEffect) yield return 0;
		}

		if (_afterClickDisableTime > 0f)
		{
			yield return new WaitForSeconds(_afterClickDisableTime);
		}

		_isClick = false;
		if (this.GetComponent<Collider>() != null)
		{
			// The collider goes back to isEnable rather than true, so a button that was disabled
			// during the wait stays off.
			this.GetComponent<Collider>().enabled = this.isEnable;
		}
	}

	public override void Init()
	{
		base.Init();
		Initialize();
		SetView();
	}

	private void Initialize()
	{
		if (_initializedFlag)
		{
			return;
		}

        // Looks up the optional effect that makes OnClick block repeated clicks.
        effect = gameObject.GetComponent<ButtonEffect>();
        // Replaces any list set in the inspector with the selectors found under this object,
        // inactive ones included.
        colorSelectors = new List<ColorSelector>();
        Dictionary<ColorSelector, string> colorNames = new Dictionary<ColorSelector, string>();
        ColorSelector[] components = GetComponentsInChildren<ColorSelector>(true);
		foreach (ColorSelector colorSelector in components)
		{
			colorSelectors.Add(colorSelector);
			string enableColor = colorSelector.ColorName;
			// A non-empty enableColor field overrides every selector's own colour; with
			// "btn_default", every selector maps to "btn_default".
			if (!string.IsNullOrEmpty(this.enableColor))
			{
				enableColor = this.enableColor;
			}
			colorNames.Add(colorSelector, enableColor);
		}

		originalParams = new ButtonParams(
			spriteName: labelSprite != null ? labelSprite.spriteName : null,
			labelAtlas: labelSprite != null ? labelSprite.atlas : null,
			buttonSpriteName: buttonSprite != null ? buttonSprite.spriteName : null,
			buttonAtlas: buttonSprite != null ? buttonSprite.atlas : null
		);
		originalParams.labelText = label != null ? label.text : null;
		originalParams.colorNames = colorNames;
		currentColorNames = colorNames;
		if (!string.IsNullOrEmpty(this.enableColor))
		{
			originalParams.colorName = this.enableColor;
		}

		// The constructor's default SeId is replaced by the inspector sound id, so a later
		// SetUp(originalParams) keeps that sound.
		originalParams.playSound = _playSoundId;

		originalButtonSpriteName = buttonSprite != null ? buttonSprite.spriteName : null;
		_initializedFlag = true;
	}

	public override void Format()
	{
		base.Format();
		// The pending-click state is read before it is cleared, because the collider restore below
		// depends on it.
		bool wasClicked = _isClick;
		_isClick = false;
		// Stopping the coroutines can leave the collider disabled, so it is restored from isEnable
		// when a click was still pending.
		StopAllCoroutines();
		if (wasClicked && GetComponent<Collider>() != null)
		{
			GetComponent<Collider>().enabled = this.isEnable;
		}
		// When reset is on, setting IsEnabled to true also runs SetView.
		if (_resetOnFormat)
		{
			this.IsEnabled = true;
			this.onClicked = null;
		}
	}

	/// <summary>
	/// A later SetUp with a spriteName sets the label atlas again, from the parameters or from the
	/// originals.
	/// </summary>
	public void ClearLabelSprite()
	{
		this.labelSprite.atlas = null;
	}

	/// <summary>
	/// ラベル・カラー・ボタンボタンをセットする。
	/// </summary>
	public virtual void SetUp(ButtonParams buttonParams)
	{
		// Lets SetUp run before Init, as Initialize sets the original parameters it falls back on.
		if (!_initializedFlag)
		{
			Initialize();
		}

		if (label != null)
		{
			if (!string.IsNullOrEmpty(buttonParams.labelText))
			{
				label.gameObject.SetActive(true);
				label.text = buttonParams.labelText;
			}
			else
			{
				label.gameObject.SetActive(false);
			}
		}

		// Three cases: a spriteName shows it; no spriteName with non-null labelText hides the
		// sprite; both null leave the sprite as it was.
		if (labelSprite != null)
		{
			if (!string.IsNullOrEmpty(buttonParams.spriteName))
			{
				labelSprite.gameObject.SetActive(true);
				// 1. ボタンが持つアトラスと違うアトラスをセットしたければここでセット
				// 2. ボタンごとにアトラスを指定し忘れた場合は、オリジナルパラメータを使う
				labelSprite.atlas = buttonParams.labelAtlas != null ? buttonParams.labelAtlas : originalParams.labelAtlas;
				// プライオリティ付けを指定した場合は PRIORITY_FORMAT_LABEL_SPRITE_NAME でスプライト名を
				// フォーマットする。
				labelSprite.spriteName = buttonParams.isPriority ? string.Format(Button.PRIORITY_FORMAT_LABEL_SPRITE_NAME, buttonParams.spriteName) : buttonParams.spriteName;
				labelSprite.MakePixelPerfect();
			}
			else if (buttonParams.labelText != null) // texがnullでなければラベルなしということ
			{
				labelSprite.gameObject.SetActive(false);
			}
		}

		// ラベル画像はラベルの数だけ用意している場合もあるのでオリジナルの画像名は保存する
		if (buttonSprite != null)
		{
			// 1. ボタンが持つアトラスと違うアトラスをセットしたければここでセット
			// 2. ボタンごとにアトラスを指定し忘れた場合は、オリジナルパラメータを使う
			buttonSprite.atlas = buttonParams.buttonAtlas != null ? buttonParams.buttonAtlas : originalParams.buttonAtlas;

            // With isPriority and no buttonSpriteName, an original "btn_a" becomes
            // "btn_a_priority".
            if (string.IsNullOrEmpty(buttonParams.buttonSpriteName))
			{
				buttonSprite.spriteName = buttonParams.isPriority ? string.Format(Button.PRIORITY_FORMAT_BUTTON_SPRITE_NAME, originalButtonSpriteName) : originalButtonSpriteName;
				buttonSprite.MakePixelPerfect();
			}
			else
			{
				// プライオリティ付けを指定した場合は PRIORITY_FORMAT_BUTTON_SPRITE_NAME でスプライト名を
				// フォーマットする。
				buttonSprite.spriteName = buttonParams.isPriority ? string.Format(Button.PRIORITY_FORMAT_BUTTON_SPRITE_NAME, buttonParams.buttonSpriteName) : buttonParams.buttonSpriteName;
				buttonSprite.MakePixelPerfect();
			}
		}

		if (colorSelectors != null)
		{
			if (buttonParams.colorNames != null)
			{
				// The selector list and the colours SetView looks up are both taken from the
				// given dictionary.
				colorSelectors.Clear();
				foreach(ColorSelector key in buttonParams.colorNames.Keys)
				{
					colorSelectors.Add(key);
				}
				// The caller's dictionary is kept by reference, so later changes to it show up at
				// the next SetView.
				currentColorNames = buttonParams.colorNames;
			}
			else if (!string.IsNullOrEmpty(buttonParams.colorName))
			{
				currentColorNames = new Dictionary<ColorSelector, string>();
				foreach (ColorSelector colorSelector in colorSelectors)
				{
					colorSelector.ColorName = buttonParams.colorName;
					currentColorNames[colorSelector] = buttonParams.colorName;
				}
			}
		}

		if (buttonParams.onClicked != null)
		{
			// Removing the handler before adding it means passing the same delegate in several
			// SetUp calls still runs it once per click.
			onClicked -= buttonParams.onClicked;
			onClicked += buttonParams.onClicked;
		}
		_playSoundId = buttonParams.playSound;
		SetView();
	}
	public bool IsEnabled
	{
		// SetView runs even when the value is unchanged, so assigning IsEnabled also reapplies
		// colours and collider.
		set 
		{
			if (this.isEnable != value)
			{
				this.isEnable = value;
			}
			this.SetView();
		}
		get 
		{
			return this.isEnable; 
		}
	}

	/// <summary>
	/// Passing changeCollider false keeps this and every later SetView from touching the collider
	/// until it is set back to true.
	/// </summary>
	public void SetIsEnabledWithOption(bool inIsEnable, bool changeCollider)
	{
		this.isEnable = inIsEnable;
		this._changeColliderToIsEnable = changeCollider;
		this.SetView();
	}

	/// <summary>
	/// ボタンを押す押さない関係なしで、カラー指定でセットしたい場合に利用する
	/// ボタンサウンドもisEnable依存　必要に応じてフォーマットも
	/// </summary>
	public virtual bool IsColorEnable
	{
		set 
		{
		}
		get
		{
			return this.isEnable;
		}
	}

	/// <summary>
	/// Colours are chosen from the current per-selector colours first, then the single colour name,
	/// and lastly the inspector fields; an empty result falls back to the default colour.
	/// </summary>
	protected virtual void SetView()
	{
		// The collider follows isEnable, so a disabled button also stops receiving taps.
		if (_changeColliderToIsEnable && GetComponent<Collider>() != null)
		{
			GetComponent<Collider>().enabled = this.isEnable;
		}

		foreach (ColorSelector colorSelector in this.colorSelectors)
		{
			if (colorSelector == null)
			{
				continue;
			}
			// originalParams is still null before Initialize has run; then the inspector colours
			// are used.
			if (originalParams != null)
			{
				if (currentColorNames != null)
				{
					// When not colour-enabled, every selector gets disableColor whatever its own
					// entry says.
					colorSelector.ColorName = this.IsColorEnable ? currentColorNames[colorSelector] : this.disableColor;
				}
				else if (!string.IsNullOrEmpty(originalParams.colorName))
				{
					colorSelector.ColorName = this.IsColorEnable ? originalParams.colorName : this.disableColor;
				}
			}
			else
			{
				colorSelector.ColorName = this.IsColorEnable ? enableColor : disableColor;
			}

			// A selector left without a name gets the library's default colour name before the
			// colour is applied.
			if (string.IsNullOrEmpty(colorSelector.ColorName))
			{
				colorSelector.ColorName = Beltelio.UI.ColorSelectorBase.defaultColorName;
			}
			colorSelector.ApplyColor();
		}

		// Unlike the colours, this uses isEnable directly and not IsColorEnable.
		if (!string.IsNullOrEmpty(enableLabelSpriteName) && !string.IsNullOrEmpty(disableLabelSpriteName))
		{
			labelSprite.spriteName = isEnable ? enableLabelSpriteName : disableLabelSpriteName;
			labelSprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Null or empty names are ignored, as are buttons without the sprite.
	/// </summary>
	public void UpdateLabelSprite(string spriteName)
	{
		if (labelSprite != null && !string.IsNullOrEmpty(spriteName))
		{
			labelSprite.spriteName = spriteName;
			labelSprite.MakePixelPerfect();
		}
	}

	public void UpdateButtonSprite(string spriteName)
	{
		if (buttonSprite != null && !string.IsNullOrEmpty(spriteName))
		{
			buttonSprite.spriteName = spriteName;
			buttonSprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Unlike the sprite updaters, any text, null included, is passed to the label.
	/// </summary>
	public void UpdateLabel(string labelText)
	{ 
		if (label != null)
		{
			label.text = labelText;
		}
	}
}
