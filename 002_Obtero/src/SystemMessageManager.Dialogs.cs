/*
 * Holds the dialog bookkeeping that the manager's partial parts share. It defines fixed IDs that
 * callers can tag a dialog with, the record for one dialog request, and the button kinds. It also
 * keeps the requests that arrive while a dialog is showing, and the ID of the dialog now open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Obtero.Models.Data;
using Obtero.Service;

using Beltelio;

using GalleTec;

public partial class SystemMessageManager : Singleton<SystemMessageManager> {

	/// <summary>
	///  システムメッセージ管理IDの定義
	/// </summary>
	public class ManageId
	{
		/// <summary>
		/// タイムライン通信エラーメッセージID
		/// </summary>
		public const string timelineSubmitError = "timelineSubmitErrorDialog";

		/// <summary>
		/// メール送信キャンセル確認メッセージ
		/// </summary>
		public const string sendMailCancelConfirm = "sendMailCancelConfirmDialog";
	}

	/// <summary>
	/// Holds everything one OpenDialog request needs, so the request can be shown later if it has
	/// to wait on the stack. A button of type None is left out of the dialog.
	/// </summary>
	private class DialogParam {
		public string manageId;
		public string title;
		public string body;
		public DialogButtonType button1;
		public Action onClickedButton1;
		public SeId seButton1;
		public DialogButtonType button2;
		public Action onClickedButton2;
		public SeId seButton2;
		public Action onCloseComplete;
	}

	public enum DialogButtonType
	{
		None = 0,
		Close = 1,
		Ok = 2,
		Retry = 3,
		Yes = 4,
		No = 5,
		Quit = 6,
	}

	/// <summary>
	/// Last in, first out: when several requests are waiting, the newest one opens first after the
	/// current dialog closes.
	/// </summary>
	private Stack<DialogParam> _dialogParamStack = new Stack<DialogParam>();
	/// <summary>
	///  現在開いている管理IDを管理する変数. ダイアログが閉じている時は空文字が入る.
	/// </summary>
	private string _manageId = string.Empty;
}
