/*
 * Lets the player pick Lobi or LINE and remove that SNS transfer token. Init wires each button:
 * the two pick buttons set _selectedType and call Refresh, remove acts only once something is
 * picked, and close calls Close. Refresh shows each SNS button according to its feature flag,
 * enables it according to the user's token condition, and marks the picked one. The removal
 * request closes the window on both success and failure, and OnClose then calls the onClose
 * callback passed in through Param.
 */
using UnityEngine;
using Beltelio;
using Obtero;
using Obtero.Service;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Logic;

public class RemoveSnsTransferTokenWindow : WindowSceneRoot {

	public delegate void OnCloseDelegate();

	[SerializeField] Button _lobiButton;
	[SerializeField] GameObject _lobiCheckBox;
	[SerializeField] Button _lineButton;
	[SerializeField] GameObject _lineCheckBox;
	[SerializeField] Button _removeButton;
	[SerializeField] Button _closeButton;

	RemoveSnsType _selectedType;
	OnCloseDelegate _onClose;

	private enum RemoveSnsType {
		None,
		Lobi,
		Line
	}

	/// <summary>
	/// sceneParam must be a Param; its callback is kept for OnClose.
	/// </summary>
	public override void InitWithParam (object sceneParam)
	{
		base.InitWithParam (sceneParam);

		var param = (Param)sceneParam;
		_onClose = param.onClose;
	}

	public override void Init ()
	{
		base.Init ();

		_selectedType = RemoveSnsType.None;

		// Lobiの選択ボタンを押した
		_lobiButton.onClicked = () => {
			// Tapping the SNS that is already picked does nothing, so Refresh runs only when the
			// selection changes.
			if(_selectedType == RemoveSnsType.Lobi) {
				return;
			}
			_selectedType = RemoveSnsType.Lobi;
			Refresh();
		};

		// LINEの選択ボタンを押した
		_lineButton.onClicked = () => {
			if(_selectedType == RemoveSnsType.Line) {
				return;
			}
			_selectedType = RemoveSnsType.Line;
			Refresh();
		};

		// 解除ボタンを押した
		_removeButton.onClicked = () => {
			if(_selectedType == RemoveSnsType.None) {
				return;
			}
			RemoveSnsTransferToken();
		};

		// 閉じるボタンを押した
		_closeButton.onClicked = () => {
			Close();
		};

		Refresh();
	}

	protected override void OnClose() {
		base.OnClose ();

		if(_onClose != null) {
			_onClose();
		}
	}

	private void Refresh() {

		_lobiButton.gameObject.SetActive(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Lobi_Auth));
		_lineButton.gameObject.SetActive(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Line_Auth_V2));

		// A button whose condition check fails is disabled and gets the _disable sprite variant.
		_lobiButton.IsEnabled = MyUserData.Instance.CheckSnsTokenPublishCondition(SnsType.Lobi);
		_lobiButton.UpdateButtonSprite(_lobiButton.IsEnabled ? "btn_disconnect_Lobi" : "btn_disconnect_Lobi_disable");

		_lineButton.IsEnabled = MyUserData.Instance.CheckSnsTokenPublishCondition(SnsType.LineV2);
		_lineButton.UpdateButtonSprite(_lineButton.IsEnabled ? "btn_disconnect_LINE" : "btn_disconnect_LINE_disable");

		_lobiCheckBox.SetActive(_selectedType == RemoveSnsType.Lobi);
		_lineCheckBox.SetActive(_selectedType == RemoveSnsType.Line);
		// Remove stays disabled until an SNS is picked, matching the guard in its click handler.
		_removeButton.IsEnabled = _selectedType != RemoveSnsType.None;
	}

	private void RemoveSnsTransferToken() {

		// The None case returns, so the Lobi default is only a starting value; Line maps to
		// SnsType.LineV2.
		SnsType sns = SnsType.Lobi;
		switch(_selectedType) {
		case RemoveSnsType.None:
			return;
		case RemoveSnsType.Lobi:
			sns = SnsType.Lobi;
			break;
		case RemoveSnsType.Line:
			sns = SnsType.LineV2;
			break;
		}

		// SNS引き継ぎキーを解除
		RegisterService.New().RemoveSnsToken(
			sns,
			onSuccess:() => {

				// 解除しました
				DialogWindow.Open(
					Localization.instance.Get("sns_transfer_remove_title"),
					Localization.instance.Get("sns_transfer_remove_body")
				);
				// The window closes after the success dialog opens, just as it closes after an
				// error is handled.
				Close();
			},
			onFailure:(metadata) => {
				Singleton<SystemMessageManager>.Instance.HandleError(metadata);
				Close();
			}
		);
	}

	public class Param {

		public readonly OnCloseDelegate onClose;

		public Param(OnCloseDelegate onClose) {

			this.onClose = onClose;
		}
	}
}
