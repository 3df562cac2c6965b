/*
 * Dialog that shows web login info. Open packs its arguments into DialogWindowParams and adds this
 * window as a scene. InitWithParam then sets up the Dialog from those params, using the base
 * class's _buttonParams for the buttons. OnCopyAcc and OnCopyPassword put the web login account or
 * password on the clipboard.
 */
using UnityEngine;
using Beltelio;

public class WebInfoWindow : DialogWindowBase
{

	public Dialog dialog {
		get {
			return _dialog;
		}
	}

	[SerializeField]
	private Dialog _dialog;
	private System.Action _onButton1Clicked;
	private System.Action _onButton2Clicked;

	public override void InitWithParam (object sceneParams)
	{
		base.InitWithParam (sceneParams);
		// The scene parameter must be a DialogWindowParams; any other type makes this cast throw.
		var param = (DialogWindowParams)sceneParams;
		_dialog.SetUp (param.title, param.body, this._buttonParams, param.note, param.colorType);

	}

	public static void Open (
		string title, 
		string body, 
		Button.ButtonParams buttonParams1 = null, 
		Button.ButtonParams buttonParams2 = null, 
		DialogWindowParamsBase.OnCloseComplete onCloseComplete = null,
		bool isDelayButtonEvent = false,
		string note = null,
		SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default
	)
	{
		var param = new DialogWindowParams ();
		param.title = title;
		param.body = body;
		param.buttonParams1 = buttonParams1;
		param.buttonParams2 = buttonParams2;
		param.onCloseComplete = onCloseComplete;
		param.isDelayButtonEvent = isDelayButtonEvent;
		param.note = note;
		param.colorType = colorType;
		Singleton<SceneManager>.Instance.AddScene<WebInfoWindow> (null, param, false);
	}

	public void OnCopyAcc(){
		Debug.Log ("OnCopyAcc");
		// The login info is fetched again on every tap, not cached.
		UniPasteBoard.setClipBoardString (GalleTec.API.GetWebLoginInfo().account);
	}

	public void OnCopyPassword(){
		Debug.Log ("OnCopyPassword");
		UniPasteBoard.setClipBoardString (GalleTec.API.GetWebLoginInfo().password);
	}
}
