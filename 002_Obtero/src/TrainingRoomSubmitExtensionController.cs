/*
 * Drives the training-room panel where the player picks a game item and an extension, sees the
 * coin cost and confirms attaching the extension to the item. SetUp chooses one of three layouts
 * from what it is given: nothing selected, item only, or item plus extension. Only the last layout
 * shows the decide button. SetUp also stores the item, the extension, the cost and the skill
 * level-up flags that the tap handlers and the success callback read later. A confirmed attach
 * calls the extension service and, on success, hands the flags to the attach animation scene.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Logic;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using System.Collections;

public class TrainingRoomSubmitExtensionController : BaseScript
{
	[SerializeField]
	private TrainingRoomExtensionAbility _extensionAbility;
	[SerializeField]
	private Button _decideButton;
	[SerializeField]
	private UISprite _decideButtonBackground;
	[SerializeField]
	private GameObject _selectItemRoot;
	[SerializeField]
	private ItemIcon _itemIcon;
	[SerializeField]
	private GameObject _selectExtension;
	[SerializeField]
	private UISprite _selectFrame;
	[SerializeField]
	private UISprite _extensionMark;
	[SerializeField]
	private ItemIcon _extensionIcon;
	[SerializeField]
	private Button _extensionSelectButton;
	[SerializeField]
	private BlinkController _itemBlink;
	[SerializeField]
	private BlinkController _extBlink;
	[SerializeField]
	private GameObject _attachCoinRoot;
	[SerializeField]
	private NumberImage _attachCoinNumber;
	[SerializeField]
	private NumberImage _userCoinNumber;
	[SerializeField]
	private UILabel _itemName;

	/// <summary>
	/// Computed by SetUpSelectedExtension and passed on to the animation scene. Init clears them.
	/// </summary>
	private bool _isNormalSkillLevelUp;
	private bool _isActiveSkillLevelUp;
	/// <summary>
	/// Cost shown in the panel and compared against the player's coins on decide. It stays 0 unless
	/// both an item and an extension are set, and it is forced to 0 in the tutorial.
	/// </summary>
	private int _attachCoin;

	/// <summary>
	/// Set only by SetUp. Attach reads both fields' skill data, so they must be filled before the
	/// decide button can be tapped.
	/// </summary>
	private UserGameItemLargeData _gameItem;
	private UserExtensionLargeData _extension;

	/// <summary>
	/// Each object is paired by position with the handler name in the second array. The empty item
	/// frame and the item icon both lead to OnTapItemSelectButton.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		// The scene file wired the item frame (empty or holding the item), the extension frame and the decide button.
		WireTaps (new GameObject[] { _selectItemRoot, _itemIcon.gameObject, _extensionSelectButton.gameObject, _decideButton.gameObject },
			new string[] { "OnTapItemSelectButton", "OnTapItemSelectButton", "OnTapExtensionSelectButton", "OnTapDecideButton" });
	}

	public override void Init()
	{
		base.Init();
		UpdateCoinView();
		_isNormalSkillLevelUp = false;
		_isActiveSkillLevelUp = false;
	}

	public override void Format()
	{
		base.Format();
	}

	/// <summary>
	/// Also passed as the callback of the coin shortage dialog, so the shown balance can refresh
	/// after that dialog.
	/// </summary>
	private void UpdateCoinView()
	{
		_userCoinNumber.SetNumber(MyUserData.Instance.coin);
	}

	/// <summary>
	/// Does nothing outside the ExtensionAttach tutorial phase. With no extension chosen yet, the
	/// talk ends by spotlighting the extension select button. Otherwise it spotlights the decide
	/// button after a short delay.
	/// </summary>
	public void StartDisplay()
	{
		if (MyUserData.Instance.IsInTutorialPhase (TutorialPhaseLargeData.PhaseClass.ExtensionAttach)) {
			ExtensionState state = ExtensionServiceGenerated.New ().GetState ();
			if (state.selectedExtension == null) {
				ExtensionTutorialState tutState = TutorialServiceGenerated.New ().GetExtensionTutorialState ();
				TutorialManager.Instance.ChangeCameraLayer ();
				TalkLargeScene.Open (tutState.storyInfo.extensionAttachSelect, delegate {
					TutorialManager.Instance.SpotlightThenChangeLayer (_extensionSelectButton.gameObject);
				});
			} else {
				TutorialManager.Instance.ChangeCameraLayer ();
				StartCoroutine(CoDelayShowAttachBeforeTutorial());
			}
		}
	}

	private IEnumerator CoDelayShowAttachBeforeTutorial()
	{
		// Waits 0.2 seconds before the talk opens.
		yield return new WaitForSeconds (0.2f);
		ExtensionTutorialState tutState = TutorialServiceGenerated.New ().GetExtensionTutorialState ();
		TalkLargeScene.Open (tutState.storyInfo.extensionAttachBefore, delegate {
			TutorialManager.Instance.SpotlightThenChangeLayer (_decideButton.gameObject);
		});
	}

	/// <summary>
	/// The branch is picked by which arguments are null. A null item gives the empty layout, an
	/// item alone gives the extension-select layout, and an item plus an extension gives the full
	/// layout with cost. The fields are cleared first so values from an earlier call do not
	/// survive.
	/// </summary>
	public void SetUp(UserGameItemLargeData gameItem, UserExtensionLargeData extension)
	{
		_gameItem = null;
		_extension = null;
		_attachCoin = 0;

		FieldingPositionType playerType = MyUserData.Instance.mainPlayer.fieldingPositionType;
		bool isFielder = playerType == FieldingPositionType.Fielder;

		// Everything is hidden first, so each branch only turns on what it needs.
		_selectItemRoot.SetActive (false);
		_itemIcon.gameObject.SetActive (false);
		_selectExtension.SetActive (false);
		_extensionIcon.gameObject.SetActive (false);
		_decideButton.gameObject.SetActive (false);
		_extensionAbility.gameObject.SetActive (false);
		_attachCoinRoot.SetActive (false);

		if (gameItem == null) {
			SetUpDefault ();
			_itemBlink.StartBlink ();
		} else if (gameItem != null && extension == null) {
			_itemIcon.gameObject.SetActive (true);
			_itemIcon.SetGameItemData (gameItem);
			_gameItem = gameItem;

			_selectExtension.SetActive (true);
			_extensionSelectButton.gameObject.SetActive (true);
			_extensionSelectButton.IsEnabled = true;
			SetUpDefaultExtension (gameItem);

			_extensionAbility.gameObject.SetActive (true);
			_extensionAbility.SetUpSubmitAbility (gameItem, null);
			_extBlink.StartBlink ();
		} else {
			_itemIcon.gameObject.SetActive (true);

			_selectExtension.SetActive (false);
			_extensionIcon.gameObject.SetActive (true);
			_extensionSelectButton.gameObject.SetActive (true);
			_extensionSelectButton.IsEnabled = true;

			_decideButton.gameObject.SetActive (true);

			SetUpSelectedExtension (gameItem, extension, isFielder);

			// The cost comes from the extension's own item data. For example, a cost of 300 is
			// shown as 300, but in the tutorial 0 is shown.
			_attachCoin = extension.gameItem.extensionAttachCoin;
			if (MyUserData.Instance.IsInTutorialPhase (TutorialPhaseLargeData.PhaseClass.ExtensionAttach)) {
				_attachCoin = 0;
			}
			_attachCoinRoot.SetActive (true);
			_attachCoinNumber.SetNumber (_attachCoin);
		}
	}

	/// <summary>
	/// No item is chosen yet, so the extension button is visible but disabled.
	/// </summary>
	private void SetUpDefault()
	{
        _selectItemRoot.SetActive (true);

		_extensionSelectButton.gameObject.SetActive (true);
		_extensionSelectButton.IsEnabled = false;
		_selectExtension.SetActive (true);

		_itemName.text = string.Empty;

		_extensionAbility.gameObject.SetActive (false);
		SetUpDefaultExtension (null);
    }

    /// <summary>
    /// With no item, the frame and mark get the neutral select-frame color at half alpha. With an
    /// item, the color name is built from the item's elemental attribute after camel-to-snake
    /// conversion.
    /// </summary>
    private void SetUpDefaultExtension(UserGameItemLargeData gameItem)
    {
		if (gameItem == null) {
			_extensionMark.color = _selectFrame.color = ColorSelector.GetColorByName ("img_extension_select_frame");
			_selectFrame.alpha = _extensionMark.alpha = 0.5f;
		} else {
			string colorName = string.Format ("img_extension_elemental_attribute_{0}",
				                  StringUtil.CamelToSnake (gameItem.gameItem.elementalAttribute.ToString ()));
			_extensionMark.color = _selectFrame.color = ColorSelector.GetColorByName (colorName);
		}
    }

	/// <summary>
	/// The only place both fields are set together and the level-up flags are computed.
	/// </summary>
	private void SetUpSelectedExtension(UserGameItemLargeData gameItem, UserExtensionLargeData extension, bool isFielder)
	{
		_itemIcon.SetGameItemData (gameItem);
		_gameItem = gameItem;
		_extensionIcon.SetExtensionData (extension);
		_extension = extension;

		_extensionAbility.gameObject.SetActive (true);
		_extensionAbility.SetUpSubmitAbility (gameItem, extension);

        _decideButton.gameObject.SetActive (true);

		_isNormalSkillLevelUp = SkillLevelUpCheck (gameItem.normalSkillData, extension.normalSkillData);
        _isActiveSkillLevelUp = SkillLevelUpCheck (gameItem.activeSkillData, extension.activeSkillData);
	}

    /// <summary>
    /// Returns true only when both skills exist, share a series, the item's level is not above the
    /// extension's, and master data has a next level for the item's skill. For example, item level
    /// 2 and extension level 3 give true, while item level 4 and extension level 3 give false.
    /// </summary>
    private bool SkillLevelUpCheck(SkillData itemSkillData, SkillData extensionSkillData)
    {
        if (itemSkillData == null || extensionSkillData == null) { return false; }
        if (itemSkillData.series != extensionSkillData.series) { return false; }
        if (!(itemSkillData.level <= extensionSkillData.level) || MasterDataManager.GetNextLevelSkillData (itemSkillData.id) == null) {
            return false;
        }

        return true;
    }

	private void OnTapItemSelectButton()
	{
		TrainingRoomItemSelectScene.SceneParam param = new TrainingRoomItemSelectScene.SceneParam ();
		param.isFromChange = false;
		SceneManager.Instance.ChangeScene<TrainingRoomItemSelectScene> (param);
	}

	/// <summary>
	/// In the tutorial, the layer and spotlight set by StartDisplay are undone before leaving the
	/// scene.
	/// </summary>
	private void OnTapExtensionSelectButton()
	{
		if (MyUserData.Instance.IsInTutorialPhase (TutorialPhaseLargeData.PhaseClass.ExtensionAttach)) {
			TutorialManager.Instance.RevertLayer ();
			TutorialManager.Instance.spotlight.Hide ();
		}
		SceneManager.Instance.ChangeScene<TrainingRoomExtensionSelectScene> ();
	}

    /// <summary>
    /// The tutorial path skips both the coin check and the confirmation dialog. It also sets the
    /// top scene's state and playedTutorial, which OnSuccessSubmitExtension reads. Outside the
    /// tutorial, if the player has 80 coins and the cost is 100, the shortage dialog opens instead
    /// of the confirm dialog.
    /// </summary>
    private void OnTapDecideButton()
    {
		ExtensionService service = ExtensionServiceGenerated.New ();
		ExtensionState state = service.GetState ();
		if (MyUserData.Instance.IsInTutorialPhase (TutorialPhaseLargeData.PhaseClass.ExtensionAttach)) {
			TutorialManager.Instance.RevertLayer ();
			TutorialManager.Instance.spotlight.Hide ();
			TrainingRoomTopScene.requireState = TrainingRoomTopScene.TrainingRoomState.Top;
			state.playedTutorial = true;
			Attach ();
		} else if (MyUserData.Instance.coin < _attachCoin) {
			PurchaseLogic.Instance.OpenCoinShortageDialog (PurchaseLogic.PurchaseType.ExtensionAttach,
				_attachCoin, MyUserData.Instance.coin, UpdateCoinView);
		} else {
			PopupAttachConfirmWindow ();
		}
    }

	private void PopupAttachConfirmWindow()
	{
		// Only the Yes button leads to Attach. No just closes the dialog.
		DialogWindow.Open (
			Localization.instance.Get ("training_room_attach_confirm_title"),
			Localization.instance.Get ("training_room_attach_confirm_message"),
			new Button.ButtonParams (Button.CommonButtonSpriteName.No, null, SeId.Cancel),
			new Button.ButtonParams (Button.CommonButtonSpriteName.Yes, delegate {
				Attach();
			}, SeId.OK, true),
			note: Localization.instance.Get("training_room_attach_confirm_note")
		);
	}

	private void Attach()
	{
		ExtensionService service = ExtensionServiceGenerated.New ();
		ExtensionState state = service.GetState ();
		// The attach request runs inside the callback given to the skill level-up check. The ids
		// sent come from the service state's selected item and extension, while the skill data
		// comes from the fields SetUp stored. A failure goes to HandleError with the returned
		// metadata.
		ExtensionServiceGenerated.New ().CheckPopUpSkillLevelUpAttachConfirmWindow(_gameItem.normalSkillData, _gameItem.activeSkillData, _extension.normalSkillData, _extension.activeSkillData, delegate {
			service.Attach (state.selectedGameItem.id, state.selectedExtension.id,
				OnSuccessSubmitExtension, delegate(Metadata metadata) {
					SystemMessageManager.Instance.HandleError (metadata);
				});
		});
	}

    private void OnSuccessSubmitExtension(UserGameItemLargeData submitedGameItem, UserExtensionLargeData submitedUserExtension)
    {
        // The scene change happens inside the shield callback. The animation scene receives the
        // returned item and extension, the level-up flags, and whether this attach was the
        // tutorial one.
        ShieldManager.Instance.DisplayAlphaShield (1f, 0.3f, delegate {
            SubmitExtensionAnimationScene.SceneParam param = new SubmitExtensionAnimationScene.SceneParam();
            param.submitedGameItem = submitedGameItem;
            param.userExtension = submitedUserExtension;
			param.isNormalSkillLevelUp = _isNormalSkillLevelUp;
            param.isActiveSkillLevelup = _isActiveSkillLevelUp;
			param.isInTutorial = ExtensionServiceGenerated.New ().GetState ().playedTutorial;

            SceneManager.Instance.ChangeScene<SubmitExtensionAnimationScene>(param);
        });
    }
}
