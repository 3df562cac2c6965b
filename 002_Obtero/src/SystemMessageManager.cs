/*
 * Shows the game's single modal system dialog and turns server error metadata into one.
 * HandleError may file an error report and then cancels scene loading. In the cancel callback it
 * picks a title, body, button and follow-up action from the error's id and action type, and ends
 * in the dialog, a direct action or the caller's callback. OpenDialog stacks a request while a
 * dialog is up; otherwise it builds up to two buttons, raises the super shield and pops the
 * dialog. CloseDialog pops it down, runs the callbacks, clears the open state and opens the next
 * stacked request.
 */
using Obtero.Models.Data;
using Obtero.Service;

using System;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;
using GalleTec;

/// <summary>
/// システムメッセージ管理クラス
/// </summary>
public partial class SystemMessageManager : Singleton<SystemMessageManager>
{
	public Dialog dialog;
	public PopObject popObject;

	/// <summary>
	/// True from the moment OpenDialog shows a dialog until the PopDown callback in CloseDialog
	/// finishes. It stays true through the closing animation, so requests made meanwhile are
	/// stacked.
	/// </summary>
	private bool _isDialogOpened;
	public bool isDialogOpened
	{
		get { return _isDialogOpened; }
	}
	private DialogParam _currentDialogParam;
	/// <summary>
	/// Set after ConfirmApplicationQuit opens its dialog and cleared at the start of any
	/// CloseDialog. While it is set, Update treats Escape like the Quit button.
	/// </summary>
	private bool quitDialogOpened;

	protected override void Awake()
	{
		base.Awake();
		// The prefab's dialog carried the PopObject that pops it up and hides it when it closes.
		if (dialog.GetComponent<PopObject>() == null) popObject = dialog.gameObject.AddComponent<PopObject>();
		// as the prefab did: the dialog stood hidden until PopUp shows it
		dialog.gameObject.SetActive(false);
	}

	/// <summary>
	/// Polled each frame; Escape has effect here only while the quit-confirm flag is set.
	/// </summary>
	void Update()
	{
		if (quitDialogOpened && Input.GetKeyDown(KeyCode.Escape))
		{
			QuitApplication();
		}
	}

	public void HandleError(Metadata metadata)
	{
		HandleError(metadata, null);
	}

	public void HandleError(Metadata metadata, Action onComplete)
	{
		// The report does not gate anything: the dialog flow below starts right away, without
		// waiting for the report's result.
		if (metadata.errorReportRequired)
		{
			long? userId = null;
			if (MyUserData.Instance.mainPlayer != null)
			{
				userId = MyUserData.Instance.mainPlayer.userId;
			}
			// Example: error id 12 with TopScene as main scene and nothing loading gives
			// "error_id:12,currentMainScene:TopScene,currentLoadingScene:". Any missing piece
			// becomes an empty field.
			string descriptionText = 
				string.Format("error_id:{0},currentMainScene:{1},currentLoadingScene:{2}"
					, (metadata.error != null) ? metadata.error.id.ToString() : string.Empty
					, (Singleton<SceneManager>.Instance.currentMainScene != null) ? Singleton<SceneManager>.Instance.currentMainScene.Name : string.Empty
					, (Singleton<SceneManager>.Instance.currentLoadingScene != null) ? Singleton<SceneManager>.Instance.currentLoadingScene.Name : string.Empty);
			ErrorServiceGenerated.New().Report("error_dialog", null, descriptionText, null, null, userId, () => {
				//通信成功時は特に何もしない
			}, (errorReportMetadata) => {
				//通信失敗時は用がないため、なにもしない
			});
		}

		// The rest runs inside the CancelLoading callback, so no dialog is shown and no action is
		// taken until that call reports back.
		Singleton<SceneManager>.Instance.CancelLoading(() => {
			if (metadata.error != null)
			{
				// リトライダイアログのコールバック指定が渡ってきていたら
				if (metadata.error.actionType == ErrorData.ActionType.DialogConfirm)
				{
					// For DialogConfirm no dialog is shown here. onComplete is the only follow-up,
					// so a caller that passes null gets nothing.
					if (onComplete != null)
						onComplete();
					return;
				}

				// Maintenance while already on TopScene also skips the dialog and only runs
				// onComplete. On any other scene, maintenance gets its own title and body below.
				if (metadata.error.errorId == ErrorData.ErrorId.UnderMaintenance
					&& Singleton<SceneManager>.Instance.currentMainScene == typeof(TopScene))
				{
					if (onComplete != null)
						onComplete();
					return;
				}

				string title;
				switch (metadata.error.errorId)
				{
					case ErrorData.ErrorId.UnderMaintenance:
						title = Localization.instance.Get("maintenance_dialog_title");
						break;
					case ErrorData.ErrorId.InvalidClientData:
						title = Localization.instance.Get("information_title");
						break;
					default:
						title = Localization.instance.Get("error_title");
						break;
				}

				// Maintenance replaces the server message with a fixed localized text and, unlike
				// the other cases, plays no error sound.
				string body  = (metadata.error.errorId == ErrorData.ErrorId.UnderMaintenance)	? Localization.instance.Get("maintenance_dialog_message_playing")
																								: metadata.message;

				if (metadata.error.errorId != ErrorData.ErrorId.UnderMaintenance)
				{
					Singleton<SoundManager>.Instance.PlaySE(SeId.Error);
				}

				// Only the Quit action type changes the button; every other case shows a single Ok
				// button.
				var buttonType = DialogButtonType.Ok;
				if (metadata.error.actionType == ErrorData.ActionType.Quit)
				{
					buttonType = DialogButtonType.Quit;
				}
				// Runs when the button is pressed, after the closing animation. DialogAlert just
				// calls onComplete. Quit quits and then calls it. Any other type, ReturnTop
				// included, goes to TopScene, with onComplete deferred until the scene change
				// ends.
				Action action = () => {
					switch (metadata.error.actionType)
					{
						case ErrorData.ActionType.DialogAlert:
							if (onComplete != null)
								onComplete();
							break;
						case ErrorData.ActionType.Quit:
							//・Metadataでアプリケーションのアクションタイプが指定された場合
							QuitApplication();
							if (onComplete != null)
								onComplete();
							break;
						default:
							//・Metadataのアクションタイプが指定されなかった場合
							GoToTopScene(onComplete);
							break;
					}
				};

				// When the application is shielded and the action is ReturnTop, the dialog is
				// skipped and the return to TopScene starts at once.
				if (Singleton<ApplicationManager>.Instance.appliationisShielded 
					&& metadata.error.actionType == ErrorData.ActionType.ReturnTop)
				{
					action();
					return;
				}

				OpenDialog(title
								, body
								, buttonType//・ボタン種別
								, action
								, SeId.Button);
			}
			else
			{
				// Metadata without an error object gets a generic error dialog whose Ok button
				// always leads back to TopScene.
				Singleton<SoundManager>.Instance.PlaySE(SeId.Error);
				OpenDialog(Localization.instance.Get("error_title")
								, Localization.instance.Get("unexpected_error_message")
								, DialogButtonType.Ok //・ボタン種別
								, () =>
								{
									GoToTopScene(onComplete);
								});
			}
		});
	}

    /// <summary>
    /// 【共通処理】トップシーンへ遷移する処理.
    /// </summary>
    /// <param name="onComplete"></param>
    public void GoToTopScene(Action onComplete = null)
    {
        // The tutorial overlay, the state store and the cached game list are reset before the
        // scene change is requested.
        Singleton<TutorialManager>.Instance.spotlight.Hide();
        Singleton<TutorialManager>.Instance.RevertLayer();

        StateManager.Instance.Clear();
        MyUserData.Instance.gameListResponse = null;

		if (onComplete != null)
		{
			// The handler removes itself after its first run, so onComplete fires once, on the
			// first scene change that finishes. It is declared before it is assigned so the lambda
			// can refer to itself.
			SceneManager.OnFinishChangeScene onFinishChangeScene = null;
			onFinishChangeScene = () =>
			{
				onComplete();
				Singleton<SceneManager>.Instance.RemoveOnFinishChangeScene(onFinishChangeScene);
			};
			Singleton<SceneManager>.Instance.AddOnFinishChangeScene(onFinishChangeScene);
		}
        Singleton<SceneManager>.Instance.ChangeScene<TopScene>(null, true);
    }

    private string GetSpriteNameButtonText(DialogButtonType type, SpriteNameUtil.ColorType colorType)
	{
		//メッセージだけのダイアログも出来る
		string result;

		// Close and any value without its own case, None included, fall to the close sprite. The
		// color suffix is then appended, so each button kind has one sprite per color type.
		switch (type)
		{
			case DialogButtonType.Close:
			default:
				result = "btn_txt_close";
				break;
			case DialogButtonType.Ok:
				result = "btn_txt_ok";
				break;
			case DialogButtonType.Retry:
				result = "btn_txt_retry";
				break;
			case DialogButtonType.Yes:
				result = "btn_txt_yes";
				break;
			case DialogButtonType.No:
				result = "btn_txt_no";
				break;
			case DialogButtonType.Quit:
				result = "btn_txt_quit";
				break;
		}
		result = result + SpriteNameUtil.GetColorSuffix(colorType);
		return result;
	}

	public void OpenDialog(string title, string body
		, DialogButtonType button1 = DialogButtonType.Ok
		, Action onClickedButton1 = null
		, SeId seButton1 = SeId.Button
		, DialogButtonType button2 = DialogButtonType.None
		, Action onClickedButton2 = null
		, SeId seButton2 = SeId.Button
		, Action onCloseComplete = null
		, string manageId = null)
	{
		OpenDialog(new DialogParam() {
			title = title,
			body = body,
			button1 = button1,
			onClickedButton1 = onClickedButton1,
			seButton1 = seButton1,
			button2 = button2,
			onClickedButton2 = onClickedButton2,
			seButton2 = seButton2,
			onCloseComplete = onCloseComplete,
			manageId = manageId
		});
	}

	private void OpenDialog(DialogParam param)
	{
		// The button color comes from the main scene current at the time of the call. A stacked
		// request reads it again when it is popped, so it follows whatever scene is current then.
		Type sceneType = Singleton<SceneManager>.Instance.currentMainScene;
		SceneRoot currentScene = (SceneRoot)Singleton<SceneManager>.Instance.GetScene(sceneType);
		SpriteNameUtil.ColorType colorType = (currentScene != null) ? currentScene.GetSystemMessageDialogColor() : SpriteNameUtil.ColorType.Default;
		string backSpriteName = "btn_l" + SpriteNameUtil.GetColorSuffix(colorType);
		// A dialog that is open, or still closing, makes this request wait on the stack; it is
		// shown later from CloseDialog's callback.
		if (_isDialogOpened)
		{
			_dialogParamStack.Push(param);
			return;
		}

		_currentDialogParam = param;
		_isDialogOpened = true;
		_manageId = param.manageId;
		List<Button.ButtonParams> buttonParams = new List<Button.ButtonParams>();
		// Buttons keep their order, button1 first. Each click routes its own callback through
		// CloseDialog, so that callback runs only after the closing animation.
		if (param.button1 != DialogButtonType.None)
		{
			buttonParams.Add(new Button.ButtonParams(GetSpriteNameButtonText(param.button1, colorType), () =>
			{
				CloseDialog(param.onClickedButton1);
			}, param.seButton1, buttonSpriteName: backSpriteName));
		}
		if (param.button2 != DialogButtonType.None)
		{
			buttonParams.Add(new Button.ButtonParams(GetSpriteNameButtonText(param.button2, colorType), () =>
			{
				CloseDialog(param.onClickedButton2);
			}, param.seButton2, buttonSpriteName: backSpriteName));
		}
		// The shield is raised here and lowered only in CloseDialog's callback, which keeps one
		// raise and one lower per shown dialog.
		Singleton<ShieldManager>.Instance.DisplaySuperShield();
		popObject.PopUp();
		dialog.SetUp(param.title, param.body, buttonParams, colorType: colorType);
	}

	private void CloseDialog(Action onComplete = null)
	{
		quitDialogOpened = false;
		foreach (Button button in dialog.buttons)
		{
			//消える時はスプライトをおさえられないように
			button.GetComponent<Collider>().enabled = false;
		}
		// Order inside the callback: the button's action, then the request's onCloseComplete, then
		// the shield and open state are cleared, and only then is the next stacked request opened.
		// A button action that opens a dialog therefore finds one still open, is pushed, and is
		// popped straight away as the next dialog shown.
		popObject.PopDown(() =>
		{
			if (onComplete != null)
			{
				onComplete();
			}
			if (_currentDialogParam != null && _currentDialogParam.onCloseComplete != null)
			{
				_currentDialogParam.onCloseComplete();
			}
			Singleton<ShieldManager>.Instance.HideSuperShield();
			_manageId = string.Empty;
			_isDialogOpened = false;
			_currentDialogParam = null;

			//スタックに指定された場合は、ここでダイアログを開く
			if (_dialogParamStack.Count > 0)
			{
				OpenDialog(_dialogParamStack.Pop());
			}
		});
	}

	/// <summary>
	/// 外部からシステムメッセージダイアログが指定した管理IDで
	/// 開いているか、またはダイアログが開く前に呼ばれて
	/// ダイアログが開いてキューに入っているかどうかを確認するために使用するメソッド
	/// </summary>
	/// <param name="manageId"></param>
	/// <returns></returns>
	public bool CheckOpenAndStackDialog(string manageId)
	{
		// Matches the open dialog first, then every stacked request. Null or empty IDs never
		// match, so untagged dialogs cannot be found this way.
		if (!string.IsNullOrEmpty(_manageId) && _manageId == manageId)
		{
			return true;
		}

		foreach (DialogParam dialogParam in _dialogParamStack)
		{
			if (!string.IsNullOrEmpty(dialogParam.manageId) && dialogParam.manageId == manageId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Closeボタンの要素を持つダイアログを終了させる。
	///
	/// 1. 開いている
	/// 2. 演出してもOK
	/// 3. 閉じる要素を持っている
	///
	/// Closeダイアログ
	/// </summary>
	public bool TryCloseDialog()
	{
		// 開いている
		if (isDialogOpened &&
			// 演出してもOK
			!popObject.isTweening &&
			// 開閉パラメータを持っている
			_currentDialogParam != null)
		{
			// Close要素を持つか持たないか
			if (_currentDialogParam.button1 == DialogButtonType.Close)
			{
				// Checks run in a fixed priority: a Close button wins over a No button, and for
				// the same kind button1 wins over button2. A dialog with neither, such as a plain
				// Ok, stays open and false is returned, as it is during the pop animation.
				CloseDialog(_currentDialogParam.onClickedButton1);
				return true;
			}
			if (_currentDialogParam.button2 == DialogButtonType.Close)
			{
				CloseDialog(_currentDialogParam.onClickedButton2);
				return true;
			}
			if (_currentDialogParam.button1 == DialogButtonType.No)
			{
				CloseDialog(_currentDialogParam.onClickedButton1);
				return true;
			}
			if (_currentDialogParam.button2 == DialogButtonType.No)
			{
				CloseDialog(_currentDialogParam.onClickedButton2);
				return true;
			}
		}
		return false;
	}

	public void ConfirmApplicationQuit()
	{
		// No is button1 with no callback, so it only closes the dialog. Quit is button2 and quits.
		OpenDialog(Localization.instance.Get("application_quit_confirm_title")
						, Localization.instance.Get("application_quit_confirm_message")
						, DialogButtonType.No
						, null
						, SeId.Button
						, DialogButtonType.Quit
						, QuitApplication
						, SeId.Button);
		// The flag is raised after OpenDialog returns, whether the dialog was shown or only
		// stacked.
		quitDialogOpened = true;
	}

	private void QuitApplication()
	{
		API.EventLog("GAME_QUIT", null);
		Debug.Log("Quit");
		Application.Quit();
	}
}
