/*
 * Shows a confirmation window with a title, a message, a checkbox and optional Yes and No buttons.
 * InitWithParam copies the texts and callbacks in. Each tap records which button was pressed and
 * closes the window. OnClose then calls the Yes callback with the checkbox state, or the No
 * callback. TryClose is handled as a No tap.
 */
using UnityEngine;

public class CheckBoxWindow : WindowSceneRoot
{

	#region delegate

	public class WindowParam
	{
		public WindowParam(string windowTitle,
			string windowMessage,string checkBoxMessage,
			OnTapYesDelegate onTapYes, OnTapNoDelegate onTapNo,
			Button.ButtonParams buttonYesParam, Button.ButtonParams buttonNoParam)
		{
			this.windowTitle = windowTitle;
			this.windowMessage = windowMessage;
			this.checkBoxMessage = checkBoxMessage;
			this.onTapYes = onTapYes;
			this.onTapNo = onTapNo;
			this.buttonYesParam = buttonYesParam;
			this.buttonNoParam = buttonNoParam;
		}

		public string windowTitle { get; set; }

		public string windowMessage { get; set; }

		public string checkBoxMessage { get; set; }

		public OnTapYesDelegate onTapYes { get; set; }

		public OnTapNoDelegate onTapNo { get; set; }

		public Button.ButtonParams buttonYesParam { get; set; }

		public Button.ButtonParams buttonNoParam { get; set; }
	}

	public delegate void OnTapYesDelegate(bool isChecked);

	public delegate void OnTapNoDelegate();

	#endregion


	#region menbers

	[SerializeField]
	private UILabel _windowTitle;

	[SerializeField]
	private UILabel _windowMessage;

	[SerializeField]
	private UIToggle _checkBox;

	[SerializeField]
	private UILabel _checkBoxMessage;

	[SerializeField]
	private UITable _buttonsTable;

	[SerializeField]
	private Button _buttonNo;

	[SerializeField]
	private Button _buttonYes;

	private OnTapYesDelegate _onTapYes;
	private OnTapNoDelegate _onTapNo;

	/// <summary>
	/// Stays false unless Yes was tapped, so any other close reports No.
	/// </summary>
	private bool _isTapYes = false;

	#endregion

	#region override functions

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the Yes and No buttons
		WireTaps(new GameObject[] { _buttonYes.gameObject, _buttonNo.gameObject }, new string[] { "OnTapYesButton", "OnTapNoButton" });
	}

	public override void Init()
	{
		// The checkbox starts unchecked each time the window is initialised.
		_checkBox.value = false;
		base.Init();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		// A param of another type throws on the cast; a null param leaves the previous texts and
		// callbacks in place.
		WindowParam param = (WindowParam)sceneParam;
		if (param == null)
			return;

		_windowTitle.text = param.windowTitle;
		_windowMessage.text = param.windowMessage;
		_checkBoxMessage.text = param.checkBoxMessage;

		_onTapYes = param.onTapYes;
		_onTapNo = param.onTapNo;

		// A button is shown only when its params are given. The table is repositioned afterwards
		// so it lays out just the active buttons.
		if (param.buttonYesParam != null)
		{
			_buttonYes.gameObject.SetActive(true);
			_buttonYes.SetUp(param.buttonYesParam);
		}
		else
		{
			_buttonYes.gameObject.SetActive(false);
		}

		if (param.buttonNoParam != null)
		{
			_buttonNo.gameObject.SetActive(true);
			_buttonNo.SetUp(param.buttonNoParam);
		}
		else
		{
			_buttonNo.gameObject.SetActive(false);
		}

		this._buttonsTable.Reposition();
	}

	public override void InitAsync(System.Action onComplete)
	{
		base.InitAsync(onComplete);
	}

	#endregion

	#region private functions

	private void OnTapYesButton()
	{
		_isTapYes = true;
		Close();
	}

	private void OnTapNoButton()
	{
		_isTapYes = false;
		Close();
	}

	/// <summary>
	/// The callbacks run after the base close, reading the checkbox state at that moment.
	/// </summary>
	protected override void OnClose()
	{
		base.OnClose();

		if (_isTapYes)
		{
			if (_onTapYes != null)
			{
				_onTapYes(_checkBox.value);
			}
		}
		else
		{
			if (_onTapNo != null)
			{
				_onTapNo();
			}
		}
	}

	public override bool TryClose()
	{
		OnTapNoButton();
		return true;
	}

	#endregion
}
