/*
 * Shows an obtained gift item: its icon, the gift's explanation as the title, and a message
 * containing its product name. The gift and an optional close callback arrive as WindowParams
 * through either InitWithParam overload. StartScene fills the labels, and closing runs the
 * callback once.
 */
using UnityEngine;
using Obtero;

/// <summary>
/// 討伐支給品獲得演出ウィンドウ
/// </summary>
public class EventGiftItemWindow : WindowSceneRoot
{
	#region フィールド

	[SerializeField]
	ItemIcon _itemIcon;

	[SerializeField]
	UILabel _titleLabel;

	[SerializeField]
	UILabel _messageLabel;

	#endregion

	#region メンバ変数

	Obtero.Models.Data.UserGiftDetailData _userGift;
	System.Action _onClose;
	#endregion

	#region implement
	/// <summary>
	/// The tap handler is hooked by name string, which must match OnTapClose.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		// as the scene file wired
		WireTaps("OnTapClose");
	}

	public override void Init()
	{
		base.Init();

		_itemIcon.FormatData();
		_messageLabel.text = string.Empty;
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		// Any other parameter type leaves the gift and callback unchanged.
		if (sceneParam is WindowParams)
		{
			var param = (WindowParams)sceneParam;
			_userGift = param.userGift;
			_onClose = param.onClose;
		}
	}

	/// <summary>
	/// Chosen for arguments typed as WindowParams; a null argument throws when its fields are read.
	/// </summary>
	public void InitWithParam(WindowParams windowParams)
	{
		base.InitWithParam(windowParams);
		_userGift = windowParams.userGift;
		_onClose = windowParams.onClose;
	}

	public override void StartScene()
	{
		base.StartScene();

		// Without a gift, the labels keep what Init set and only a warning is logged.
		if (_userGift != null)
		{
			SetUp();
		}
		else
		{
			Debug.LogWarning("Window-Parameter(_windowParams) is Null.");
		}
	}
	#endregion

	#region method

	protected virtual void SetUp()
	{
		//_userGiftから見た目や取得可能数など、パラメータが取れるので設定する
		string title = _userGift.explanation;
		_titleLabel.text = title;

		_itemIcon.SetData(_userGift);

		var message_format = Localization.instance.Get("event_user_gift_message");
		_messageLabel.text = string.Format(message_format, _userGift.GetProductName());
	}
	#endregion

	#region button event

	private void OnTapClose()
	{
		Close();
	}
	#endregion

	#region implement
	/// <summary>
	/// Always closes and reports the close as handled.
	/// </summary>
	public override bool TryClose()
	{
		OnTapClose();
		return true;
	}

	#region Windowオーバーライド
	public override void Close()
	{
		// The callback runs after base.Close and is then cleared, so a second Close does not call
		// it again.
		base.Close();

		//特定イベントの為実装
		if (_onClose != null)
		{
			_onClose.Invoke();
			_onClose = null;
		}
	}
	#endregion
	#endregion

	#region WindowParams
	/// <summary>
	/// ウィンドウパラメータの設定
	/// </summary>
	public class WindowParams
	{
		public Obtero.Models.Data.UserGiftDetailData userGift;
		public System.Action onClose;

		public WindowParams(Obtero.Models.Data.UserGiftDetailData userGift, System.Action onClose = null)
		{
			this.userGift = userGift;
			this.onClose = onClose;
		}
	}
	#endregion
}
