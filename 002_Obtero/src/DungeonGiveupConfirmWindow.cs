/*
 * Confirmation window for giving up a dungeon run. Open persists the window shield and packs the
 * give-up and cancel callbacks into a SceneParam. OnClose later runs at most one of them, chosen
 * by the last button pressed. A close through TryClose counts as cancel. Init completes even when
 * the atlas fails to load, after the error has been reported.
 */
using System;
using Obtero.Models.Data;
using UnityEngine;

public class DungeonGiveupConfirmWindow : WindowSceneRoot
{
	public class SceneParam
	{
		public Action onGiveup;
		public Action onCancel;
		public bool inPractice;
	}

	public static void Open (Action onGiveup, Action onCancel, bool inPractice)
	{
		ShieldManager.Instance.PersistWindowShield ();

		var param = new SceneParam ();
		param.onGiveup = onGiveup;
		param.onCancel = onCancel;
		param.inPractice = inPractice;

		SceneManager.Instance.AddScene<DungeonGiveupConfirmWindow> (null, param, false);
	}

	private SceneParam _sceneParam;

	private enum ButtonIndex
	{
		Cancel,
		Giveup,
	}

	/// <summary>
	/// Defaults to Cancel, the first enum value, so a close without any button press takes the
	/// cancel path.
	/// </summary>
	private ButtonIndex _selectedButton;

	public override void Awake ()
	{
		base.Awake ();
		// as the prefab wired: the give-up (OK) and cancel buttons
		WireTaps ("OnOkButtonClick", "OnCancelButtonClick");
	}

	public override void InitWithParam (object sceneParam)
	{
		base.InitWithParam (sceneParam);

		_sceneParam = (SceneParam)sceneParam;
	}

	public override void InitAsync (Action onComplete)
	{
		LoadAssetBundleAtlas ((bool success) => {
			if (success) {
				base.InitAsync (onComplete);

			} else {
				SystemMessageManager.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
				base.InitAsync (onComplete);
			}
		});
	}

	private void OnOkButtonClick ()
	{
		_selectedButton = ButtonIndex.Giveup;
		Close ();
	}

	private void OnCancelButtonClick ()
	{
		_selectedButton = ButtonIndex.Cancel;
		Close ();
	}

	protected override void OnClose ()
	{
		// The callback runs before base.OnClose.
		switch (_selectedButton) {
		case ButtonIndex.Giveup:
			if (_sceneParam != null && _sceneParam.onGiveup != null) {
				_sceneParam.onGiveup ();
			}
			break;
		default:
			if (_sceneParam != null && _sceneParam.onCancel != null) {
				_sceneParam.onCancel ();
			}
			break;
		}

		base.OnClose ();
	}

	public override void Format ()
	{
		// Dropping the parameter means this opening's callbacks cannot fire after Format.
		_sceneParam = null;

		base.Format ();
	}

	public override bool TryClose ()
	{
		// A close requested from outside follows the cancel path and is always reported as
		// accepted.
		OnCancelButtonClick ();

		return true;
	}
}
