/*
 * Shows the screen for converting a chosen game item into an extension: the item frame, a preview
 * of the resulting extension and its abilities, the coin cost and the user's coins. SetUp fills
 * the view from the chosen item, or resets it to the empty state when given null. A tap on the
 * frame opens item selection, and a long press opens the item's detail dialog. The decide button
 * either converts directly (in the extension-convert tutorial), opens the coin-shortage dialog, or
 * asks for confirmation first. Convert sends the item held in the extension service state, not the
 * one passed to SetUp, and a success moves to the conversion animation scene.
 */
using UnityEngine;
using Obtero;
using Obtero.Service;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Logic;

public class TrainingRoomChangeExtensionController : Beltelio.Scene.BaseScript {

	[SerializeField]
	private UILabel _extensionName;
	[SerializeField]
	private Button _decideButton;
	[SerializeField]
	private UISprite _buttonBackground;
	[SerializeField]
	private ItemIcon _itemIcon;
	[SerializeField]
	private GameObject _noSelectItem;
	[SerializeField]
	private ItemIcon _extensionIcon;
	[SerializeField]
	private GameObject _emptyExtensionFrameObj;
	[SerializeField]
	private SpriteAnimationObject _spriteAnimation;
	[SerializeField]
	private ArrowMoveAnimation _arrowMove;

	// コインの変換数表示
	[SerializeField]
	private GameObject _convertCoinRoot;
	[SerializeField]
	private NumberImage _convertCoinNumber;
	[SerializeField]
	private NumberImage _userCoinNumber;
	[SerializeField]
	private TrainingRoomExtensionAbility _extensionAbility;

	/// <summary>
	/// Coin cost of the current conversion, set by SetUp and forced to 0 in the tutorial phase;
	/// OnTapDecideButton compares it with the user's coins.
	/// </summary>
	private int _convertCoin;

	// チュートリアルの状態
	private bool _isInTutorial;

	public override void Awake ()
	{
		// WireTaps pairs each object with the method name at the same index, so both frame states
		// (empty and filled) open item selection.
		base.Awake ();
		// The scene file wired the item frame (empty or holding the item) and the decide button.
		WireTaps (new GameObject[] { _noSelectItem, _itemIcon.gameObject, _decideButton.gameObject },
			new string[] { "OnTapItemSelectButton", "OnTapItemSelectButton", "OnTapDecideButton" });
		// and the item's long tap
		UIPressButtonMessage press = _itemIcon.gameObject.AddComponent<UIPressButtonMessage> (); press.target = gameObject; press.functionName = "OnLongTapItemSelectButton";
	}

	/// <summary>
	/// オブジェクトの初期化処理
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		UpdateCoinView ();
	}

	public override void Format ()
	{
		// The arrow animation is stopped before the base teardown so it does not keep running on a
		// formatted screen.
		_arrowMove.Stop ();
		base.Format ();
	}

	/// <summary>
	/// コイン数の更新処理
	/// </summary>
	void UpdateCoinView ()
	{
		// Only the user's coin count is refreshed here; the conversion cost is drawn by SetUp.
		_userCoinNumber.SetNumber (MyUserData.Instance.coin);
	}

	/// <summary>
	/// シーンの開始処理
	/// </summary>
	public void StartDisplay ()
	{
		// The talk scene and spotlight appear only during the extension-convert tutorial phase;
		// outside it, StartDisplay does nothing.
		if (MyUserData.Instance.IsInTutorialPhase (TutorialPhaseLargeData.PhaseClass.ExtensionConvert)) {

			var tutorialState = TutorialServiceGenerated.New ().GetExtensionTutorialState ();

			// When the talk closes, the camera layer changes and the decide button is spotlighted,
			// so the tutorial user can only press decide.
			TalkLargeScene.Open (tutorialState.storyInfo.extensionConvertBefore, () => {
				TutorialManager.Instance.ChangeCameraLayer ();
				TutorialManager.Instance.SpotlightThenChangeLayer (_decideButton.gameObject);

			}, null, TalkSceneBase.CloseType.Auto);
		}
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void SetUp (UserGameItemLargeData gameItem)
	{
		// The cost is cleared first so that the empty state from SetUpDefault never keeps a
		// previous item's price.
		_convertCoin = 0;

		if (gameItem == null) {
			SetUpDefault ();
			return;
		}

		_itemIcon.gameObject.SetActive (true);
		_noSelectItem.SetActive (false);
		_extensionIcon.gameObject.SetActive (true);
		_emptyExtensionFrameObj.gameObject.SetActive (false);

		// アイテムアイコンのセットアップ
		_itemIcon.SetGameItemData (gameItem);

		// エクステンション情報作成
		var extension = new UserExtensionLargeData ();
		// The preview extension is built from the item id alone and is never sent to the server;
		// it only feeds the icon and name below.
		extension.gameItemId = gameItem.gameItemId;

		// エクステンションアイコンのセットアップ
		_extensionIcon.SetExtensionData (extension);
		_extensionName.text = extension.elementalAttribute.ExtensionName ();

		// 能力値変換後のセットアップ
		_extensionAbility.gameObject.SetActive (true);
		_extensionAbility.SetUpChangeGameItemAbility (gameItem);

		_decideButton.gameObject.SetActive (true);
		_arrowMove.gameObject.SetActive (true);
		_arrowMove.Stop();

		// Example: an item whose extensionConvertCoin is 500 shows 500 as the cost, but during the
		// tutorial phase the next check drops it to 0.
		_convertCoin = gameItem.gameItem.extensionConvertCoin;

		if (MyUserData.Instance.IsInTutorialPhase (TutorialPhaseLargeData.PhaseClass.ExtensionConvert)) {
			_convertCoin = 0;
		}

		// 変換コインの数表示
		_convertCoinRoot.SetActive (true);
		_convertCoinNumber.SetNumber (_convertCoin);
	}

	/// <summary>
	/// 未選択状態のセットアップ処理
	/// </summary>
	void SetUpDefault ()
	{
		_extensionName.text = "---";
		_decideButton.gameObject.SetActive (false);
		
		_arrowMove.gameObject.SetActive (false);
		_arrowMove.Stop();
		
		_itemIcon.gameObject.SetActive (false);
		_noSelectItem.SetActive (true);
		
		_extensionIcon.gameObject.SetActive (false);
		// The empty extension frame stays hidden here too, so with no item chosen only the empty
		// item frame shows.
		_emptyExtensionFrameObj.SetActive (false);
		_extensionAbility.gameObject.SetActive (false);

		// 変換コインの数表示
		_convertCoinRoot.SetActive (false);
		_convertCoinNumber.SetNumber (0);
	}

	/// <summary>
	/// エクステンションのセット先となるアイテムを選択するボタンのタップ処理
	/// </summary>
	void OnTapItemSelectButton ()
	{
		var param = new TrainingRoomItemSelectScene.SceneParam ();
		// isFromChange tells the item-select scene it was opened from this conversion screen.
		param.isFromChange = true;

		SceneManager.Instance.ChangeScene<TrainingRoomItemSelectScene> (param);
	}

	/// <summary>
	/// エクステンションのセット先となるアイテムの長押し処理
	/// </summary>
	void OnLongTapItemSelectButton ()
	{
		var extensionService = ExtensionServiceGenerated.New ();
		ExtensionState state = extensionService.GetState ();

		// The long press does nothing until an item has been chosen in the extension service
		// state.
		if (state.selectedGameItem != null) {
			var player = MyUserData.Instance.mainPlayer;

			// ダイアログを表示させる
			SceneManager.Instance.AddScene<EquipItemDialogWindow> (
				sceneParam: new EquipItemDialogWindow.GameItemWindowParams (player.fieldingPositionType, player.GetLeagueSyncAbility (), state.selectedGameItem, player)
			);
		}
	}

	/// <summary>
	/// エクステンションを外すボタンのタップ処理
	/// </summary>
	void OnTapDecideButton ()
	{
		// The tutorial branch skips both the coin check and the confirmation dialog: it clears the
		// spotlight, makes the training room return to its top state, and converts at once.
		if (MyUserData.Instance.IsInTutorialPhase (TutorialPhaseLargeData.PhaseClass.ExtensionConvert)) {
			TutorialManager.Instance.RevertLayer ();
			TutorialManager.Instance.spotlight.Hide ();

			TrainingRoomTopScene.requireState = TrainingRoomTopScene.TrainingRoomState.Top;

			_isInTutorial = true;

			Convert ();
		}else if(MyUserData.Instance.coin < _convertCoin){
			// UpdateCoinView is passed as the callback so the displayed coin count can refresh
			// after the shortage dialog.
			PurchaseLogic.Instance.OpenCoinShortageDialog( PurchaseLogic.PurchaseType.ExtensionConvert, _convertCoin, MyUserData.Instance.coin, UpdateCoinView );
		}else{
			PopupConvertConfirmWindow();
		}
	}

	/// <summary>
	/// エクステンションを外す処理の説明ダイアログ
	/// </summary>
	void PopupConvertConfirmWindow ()
	{
		DialogWindow.Open(
			Localization.instance.Get("training_room_convert_confirm_title"),
			Localization.instance.Get("training_room_convert_confirm_message"),
			new Button.ButtonParams(
				Button.CommonButtonSpriteName.No,
				null,
				SeId.Cancel
			),
			new Button.ButtonParams(
				Button.CommonButtonSpriteName.Yes,
				()=>
				{
					// Only the Yes button converts; No has no callback and just closes the dialog.
					Convert();
				},
				SeId.OK,
				true
			),
			colorType: SpriteNameUtil.ColorType.Default,
			note: Localization.instance.Get("training_room_convert_confirm_note")

		);
	}

	/// <summary>
	/// エクステンション外す処理
	/// </summary>
	void Convert ()
	{
		var extensionService = ExtensionServiceGenerated.New ();
		ExtensionState state = extensionService.GetState ();

		// The id comes from the service state's selectedGameItem; errors go to the shared
		// system-message handler with the server metadata.
		extensionService.Convert (
			state.selectedGameItem.id,
			OnSuccessChangeExtension,
			(Metadata) => {
				SystemMessageManager.Instance.HandleError (Metadata);
			}
			);
	}

	/// <summary>
	/// エクステンション外す処理の成功時処理
	/// </summary>
	void OnSuccessChangeExtension (UserExtensionLargeData userExtension)
	{
		// The tutorial flag is written onto the returned extension so that the animation scene
		// receives it.
		if (_isInTutorial) {
			userExtension.isInTutorial = true;
		}

		// 交換演出画面へ遷移する
		ShieldManager.Instance.DisplayAlphaShield (1, 0.3f, delegate {
			SceneManager.Instance.ChangeScene<ChangeExtensionAnimationScene> (userExtension);
		});
	}
}
