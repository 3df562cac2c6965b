/*
 * Shows a confirmation dialog with the name of the world found for a code, and runs the caller's
 * callback only when the player taps OK. Open raises a clear shield and adds the dialog as a scene
 * that carries a Param; the shield is hidden in the callback handed to AddScene. InitWithParam
 * then keeps the callback and fills in the world name label. OK, NG and TryClose all close the
 * dialog, and Format clears the stored callback.
 */
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class RegisterCodeConfirmDialogWindow : WindowSceneRoot
{
	public class Param
	{
		public string worldCode;
		public RegisterCodeConfirmDialogWindow.OnCloseRegisterCodeDelegate onOk;

		public Param (string worldCode, RegisterCodeConfirmDialogWindow.OnCloseRegisterCodeDelegate onOk)
		{
			this.worldCode = worldCode;
			this.onOk = onOk;
		}
	}

	[SerializeField]
	private UILabel _worldName;

	private RegisterCodeConfirmDialogWindow.OnCloseRegisterCodeDelegate _onOk;

	public delegate void OnCloseRegisterCodeDelegate ();

	public override void Awake ()
	{
		base.Awake ();
		// as the prefab wired: the OK and NG buttons
		WireTaps ("OnTapOk", "OnTapNg");
	}

	public static void Open (string worldCode, RegisterCodeConfirmDialogWindow.OnCloseRegisterCodeDelegate onOk)
	{
		Singleton<ShieldManager>.Instance.DisplayClearShield (null);
		Singleton<SceneManager>.Instance.AddScene<RegisterCodeConfirmDialogWindow> (delegate {				
			Singleton<ShieldManager>.Instance.HideClearShield (null);
		}, new RegisterCodeConfirmDialogWindow.Param (worldCode, onOk));
	}

	public override void InitWithParam (object sceneParam)
	{
		base.InitWithParam (sceneParam);

		var param = sceneParam as RegisterCodeConfirmDialogWindow.Param;

		if (param != null) {
			this._onOk = param.onOk;
		}
		// Looks up the world by its code, then puts its name into the localized template.
		WorldData data = MasterDataManager.GetWorld (param.worldCode);
		_worldName.text = string.Format(Localization.instance.Get("register_world_world_name"),data.name);
	}

	public override void Format ()
	{
		// Drops the callback so it is no longer held once the window is formatted.
		this._onOk = null;
		base.Format ();
	}

	private void OnTapOk ()
	{
		// The callback runs before Close, while the dialog is still open.
		if (this._onOk != null) {
			this._onOk ();
		}

		Close ();
	}

	private void OnTapNg ()
	{
		Close ();
	}

	/// <summary>
	/// Closing is never refused, so this always returns true.
	/// </summary>
	public override bool TryClose ()
	{
		Close ();
		return true;
	}
}
