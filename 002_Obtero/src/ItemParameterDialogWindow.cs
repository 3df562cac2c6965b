/*
 * Shows a modal dialog for one item with a title, a message, the item icon and up to two labelled
 * parameter rows. It has a close button and an optional decide button. InitWithParam takes a
 * WindowParam, and StartScene builds the view from it in SetUp, which swaps each button's
 * onClicked for a local handler and keeps the caller's callback. A tap stores the matching
 * callback and closes, and OnClose then runs that callback, followed by onCloseWindow, before
 * clearing all stored state.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;

public class ItemParameterDialogWindow : WindowSceneRoot {
	[SerializeField]
	private Dialog _dialog;
	[SerializeField]
	private ItemIcon _itemIcon;
	[SerializeField]
	private GameObject[] _parameterGameObjects;
	[SerializeField]
	private UILabel[] _parameterTitles;
	[SerializeField]
	private UILabel[] _parameterValues;
	[SerializeField]
	private SpriteResizer[] _parameterIcons;

	/// <summary>
	/// Number of rows; dictionaryParams entries beyond this count are not shown.
	/// </summary>
	private const int _parameterMaxNum = 2;
	/// <summary>
	/// Title offset used when the row shows an icon.
	/// </summary>
	private static readonly Vector3 _parameterTitlePositionWithIcon = new Vector3(35, 0, 0);
	private static readonly Vector3 _parameterTitlePositionWithoutIcon = new Vector3(0, 0, 0);

	public enum ParameterType {
		None,
		Gold,
		Coin,
		Physical,
	}

	/// <summary>
	/// One parameter row: two texts, ColorSelector colour names that default to txt_03, and an icon
	/// kind that defaults to None, meaning no icon.
	/// </summary>
	public class DictionaryParam {
		public string titleText { get; set; }
		public string titleColorName { get; set; }
		public string valueText { get; set; }
		public string valueColorName { get; set; }
		public ParameterType parameterType { get; set; }

		public DictionaryParam() {
			this.parameterType = ParameterType.None;
			this.titleColorName = "txt_03";
			this.valueColorName = "txt_03";
		}
	}

	public class WindowParam {
		public string windowTitle { get; set; }
		public string message { get; set; }
		public ItemData item { get; set; }
		public List<DictionaryParam> dictionaryParams { get; set; }
		public Button.ButtonParams decideButtonParams { get; set; }
		public Button.ButtonParams closeButtonParams { get; private set; }
		public System.Action onCloseWindow { get; set; }
		public SpriteNameUtil.ColorType colorType { get; private set; }

		/// <summary>
		/// The close button is always built here with the Cancel sound, and decideButtonParams
		/// stays null unless set.
		/// </summary>
		public WindowParam(SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default) {
			this.colorType = colorType;
			this.dictionaryParams = new List<DictionaryParam>();
			this.closeButtonParams = DialogBase.CreateSpriteButtonParams("btn_txt_close", colorType);
			this.closeButtonParams.playSound = (int)SeId.Cancel;
		}
	}
	private System.Action _onCloseAction;
	private System.Action _onTapDecide;
	private System.Action _onTapClose;
	private System.Action _onCloseWindow;
	private WindowParam _windowParam;

	public override void Awake() {
		base.Awake();
		// as the prefab filled: its parameter rows, each with a title, a value and an icon
		_parameterGameObjects = new GameObject[_parameterMaxNum]; _parameterTitles = new UILabel[_parameterMaxNum]; _parameterValues = new UILabel[_parameterMaxNum]; _parameterIcons = new SpriteResizer[_parameterMaxNum];
		for(int i = 0; i < _parameterMaxNum; i++) {
			_parameterGameObjects[i] = new GameObject("_parameter" + i); _parameterGameObjects[i].transform.parent = transform;
			_parameterTitles[i] = NGUITools.AddChild<UILabel>(_parameterGameObjects[i]); _parameterTitles[i].name = "_title";
			_parameterValues[i] = NGUITools.AddChild<UILabel>(_parameterGameObjects[i]); _parameterValues[i].name = "_value";
			_parameterIcons[i] = NGUITools.AddChild<SpriteResizer>(_parameterGameObjects[i]); _parameterIcons[i].name = "_icon";
		}
	}

	public override void InitAsync(System.Action onComplete) {
		base.InitAsync(onComplete);
	}

	/// <summary>
	/// A parameter of another type leaves _windowParam null, and StartScene then skips SetUp.
	/// </summary>
	public override void InitWithParam(object sceneParam) {
		base.InitWithParam(sceneParam);

		_windowParam = sceneParam as WindowParam;
	}

	public override void StartScene() {
		base.StartScene();

		if(_windowParam != null) {
			SetUp();
		}
	}

	private void SetUp() {
		List<Button.ButtonParams> buttonParams = new List<Button.ButtonParams>();

		// The caller's onClicked is kept and replaced in the params object itself, so a tap always
		// goes through OnTapClose or OnTapDecide.
		_onTapClose = _windowParam.closeButtonParams.onClicked;
		_windowParam.closeButtonParams.onClicked = OnTapClose;
		buttonParams.Add(_windowParam.closeButtonParams);

		if (_windowParam.decideButtonParams != null) {
			_onTapDecide = _windowParam.decideButtonParams.onClicked;
			_windowParam.decideButtonParams.onClicked = OnTapDecide;
			buttonParams.Add(_windowParam.decideButtonParams);
		}

		_dialog.SetUp(
			_windowParam.windowTitle,
			_windowParam.message,
			buttonParams,
			null,
			_windowParam.colorType
		);

		_itemIcon.SetItemData(_windowParam.item, 1);

		// Example: two entries fill both rows, and one entry hides the second row. Colours apply
		// only where the label has a ColorSelector.
		for(int i = 0; i < _parameterMaxNum; i++) {
			if(i < _windowParam.dictionaryParams.Count) {
				var param = _windowParam.dictionaryParams[i];

				_parameterGameObjects[i].SetActive(true);
				_parameterTitles[i].text = param.titleText;
				_parameterValues[i].text = param.valueText;
				ColorSelector parameterTitleSelector = _parameterTitles[i].GetComponent<ColorSelector>();
				if(parameterTitleSelector != null) {
					_parameterTitles[i].color = parameterTitleSelector.GetColor(param.titleColorName);
				}
				ColorSelector parameterValueSelector = _parameterValues[i].GetComponent<ColorSelector>();
				if(parameterValueSelector != null) {
					_parameterValues[i].color = parameterValueSelector.GetColor(param.valueColorName);
				}

				string paramterIconSpriteName = null;
				switch(param.parameterType) {
					case ParameterType.Coin:
						paramterIconSpriteName = "header_coin_l";
						break;
					case ParameterType.Gold:
						paramterIconSpriteName = "icon_gold";
						break;
					case ParameterType.Physical:
						paramterIconSpriteName = "icon_physical";
						break;
					default:
						break;
				}

				// Gold, Coin and Physical show an icon and shift the title right; None hides the
				// icon and puts the title at the origin.
				if(!string.IsNullOrEmpty(paramterIconSpriteName)) {
					_parameterIcons[i].gameObject.SetActive(true);
					_parameterIcons[i].spriteName = paramterIconSpriteName;
					_parameterTitles[i].transform.localPosition = _parameterTitlePositionWithIcon;
				} else {
					_parameterIcons[i].gameObject.SetActive(false);
					_parameterTitles[i].transform.localPosition = _parameterTitlePositionWithoutIcon;
				}
			} else {
				_parameterGameObjects[i].SetActive(false);
			}
		}

		_onCloseWindow = _windowParam.onCloseWindow;
	}

	private void OnTapClose() {
		_onCloseAction = _onTapClose;
		Close();
	}

	private void OnTapDecide() {
		_onCloseAction = _onTapDecide;
		Close();
	}

	/// <summary>
	/// Runs the tapped button's callback before onCloseWindow, then clears every stored callback
	/// and the param so that none runs again.
	/// </summary>
	protected override void OnClose() {
		base.OnClose();
		if (_onCloseAction != null) {
			_onCloseAction();
		}
		if (_onCloseWindow != null) {
			_onCloseWindow();
		}

		_windowParam = null;
		_onCloseAction = null;
		_onTapDecide = null;
		_onTapClose = null;
		_onCloseWindow = null;
	}

	/// <summary>
	/// A close request from outside acts like the close button and is always accepted.
	/// </summary>
	public override bool TryClose() {
		OnTapClose();
		return true;
	}
}
