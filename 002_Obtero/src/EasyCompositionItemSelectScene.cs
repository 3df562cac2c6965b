/*
 * Runs the easy-composition screen, which slides one root between a filter panel and an item list.
 * A chosen item then goes through checks, a confirmation and a server convert-and-attach call. The
 * filter lives on the shared extension state: a null filter on entry shows the filter panel with a
 * default filter. Format clears the filter again when the user leaves from the panel, so only a
 * visit that ended on the list reopens on the list. Selecting an item opens a dialog whose decide
 * button leads, after coin and item checks, to ConvertAndAttach and then the animation scene.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;
using Object = UnityEngine.Object;

public class EasyCompositionItemSelectScene : SceneRoot
{
    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file gave the list its item prefab and wired the list button.
        _itemList.SetListItemPrefab(Resources.Load<EasyCompositionItemListItem>("EasyCompositionItemListItem"));
        UIButtonMessage m = _listButton.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapFilterButton";
        WireTaps("OnTapHelpButton"); // as the scene file wired: the help button
    }

    private delegate void CompleteDelegate();

	/// <summary>
	/// _tweenRoot sits at _filterPosition while the filter panel is the current view and at
	/// _listPosition while the list is.
	/// </summary>
	private static readonly Vector3 _filterPosition = new Vector3(0,0,0);
	private static readonly Vector3 _listPosition = new Vector3(-1000,0,0);

	[SerializeField] private EasyCompositionItemList _itemList;
	[SerializeField] private Transform _tweenRoot;
	[SerializeField] private EasyCompositionFilterPanel _filterPanel;
	[SerializeField] private Button _listButton;
	[SerializeField] private NumberImage _userCoinNumber;

	/// <summary>
	/// True while the list is the current view. It decides what Back does and whether Format keeps
	/// the filter.
	/// </summary>
	private bool _isDisplayList;

	private Tweener _tweener;

	public override BgmId bgmId
	{
		get { return BgmId.Common; }
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}
	
	public override string GetHeader()
	{
		return Localization.instance.Get("header_training_room_easy_composition");
	}

	/// <summary>
	/// The item-selection handler is subscribed here and removed in Format, so each init and format
	/// pair up.
	/// </summary>
	public override void InitAsync(System.Action onComplete)
	{
		var userState = ExtensionServiceGenerated.New().GetState();

		if(userState.easyCompostionFilter == null)
		{
			_isDisplayList = false;
			// This is the default filter for a first visit, and the root is placed at once without
			// a tween.
			userState.easyCompostionFilter = new EasyCompositionFilter(ElementalAttribute.Red, SkillPlayerType.None, EasyCompositionFilter.SkillMatchingType.FullMatch, string.Empty);
			_tweenRoot.transform.localPosition = _filterPosition;
		}
		else
		{
			_isDisplayList = true;
			_itemList.RefreshList(userState.easyCompostionFilter);
			_tweenRoot.transform.localPosition = _listPosition;
		}
		
		_filterPanel.Setup(userState.easyCompostionFilter);

		_itemList.onSelectGameItem += OnSelectGameItem;

		base.InitAsync(onComplete);
	}

	public override void Init()
	{
		base.Init();

		UpdateCoinView();
	}

	private void UpdateCoinView()
	{
		// Nothing is shown when no coin number is assigned.
		if(_userCoinNumber != null)
			_userCoinNumber.SetNumber(MyUserData.Instance.coin);
	}
		

	public override void StartScene()
	{
		base.StartScene();

		StartCoroutine(CoOpenExplanationBoard());
	}

	public IEnumerator CoOpenExplanationBoard()
	{
		// The clear shield blocks taps during the 0.2 s wait before the help board opens.
		ShieldManager.Instance.DisplayClearShield();
		yield return new WaitForSeconds(0.2f);
		ExplanationBoardHelpWindow.OpenFirstTime(TutorialManager.Explanation.EasyComposition, HelpSectionLargeData.AnchorName.AboutEasyComposition);
		ShieldManager.Instance.HideClearShield();
	}

	public override void Format()
	{
		_itemList.onSelectGameItem -= OnSelectGameItem;

		// Leaving from the filter panel drops the filter, so the next InitAsync starts on the
		// panel with the default filter again.
		if(_isDisplayList == false)
		{
			ExtensionServiceGenerated.New().GetState().easyCompostionFilter = null;
		}

		base.Format();
	}

	private void OnSelectGameItem(TrainingRoomGameItemDataSet dataSet)
	{
		// Cancel only logs; decide runs the checks below on the same data set.
		var param = new EasyCompositionItemDialogWindow.Param(dataSet,
			() => { Debug.Log("Cancel Select"); },
			() => OnTapDecideButton(dataSet));

		SceneManager.Instance.AddScene<EasyCompositionItemDialogWindow>(null, param);
	}

	private void OnTapDecideButton(TrainingRoomGameItemDataSet dataSet)
	{
		// The coin check comes first. UpdateCoinView is passed so the shown coin count can refresh
		// after the shortage dialog.
		if(MyUserData.Instance.coin < dataSet.GetComposeCoin())
		{
			PurchaseLogic.Instance.OpenCoinShortageDialog(PurchaseLogic.PurchaseType.ExtensionConvert, dataSet.GetComposeCoin(), MyUserData.Instance.coin, UpdateCoinView);
			return;
		}

		var extensionService = ExtensionServiceGenerated.New();
		var userState = extensionService.GetState();

		// This is stored before the checks below, so it stays set even when a check stops the
		// flow.
		userState.selectedGameItem = dataSet.gameItem;

		if(dataSet.extensionGameItem != null)
		{
			Debug.Log("Has Extension Game Item");

			// Checks run in this order, and the first failure shows its error and stops:
			// experience below the maximum, equipped, in an equipment set, locked. Only an item
			// that passes all four reaches the confirmation window.
			if(dataSet.extensionGameItem != null && dataSet.extensionGameItem.experiencePoint < dataSet.extensionGameItem.gameItem.maxExperiencePoint)
			{
				SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("easy_composition_error_title")
					, Localization.instance.Get("easy_composition_error_message_experience"));
				return;
			}
			
			if(dataSet.extensionGameItem.isEquipped)
			{
				SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("easy_composition_error_title")
					, Localization.instance.Get("easy_composition_error_message_equipped"));
				return;
			}

			if(dataSet.extensionGameItem.isRegisteredEquipmentSet)
			{
				SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("easy_composition_error_title")
					, Localization.instance.Get("easy_composition_error_message_equipment_set"));
				return;
			}

			if(dataSet.extensionGameItem.isLocked)
			{
				SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("easy_composition_error_title")
					, Localization.instance.Get("easy_composition_error_message_locked"));
				return;
			}
			
			PopupConvertConfirmWindow(dataSet.extensionGameItem);
		}
		else if(dataSet.extensionData != null)
		{
			Debug.Log("Has Extension");
			userState.selectedExtension = dataSet.extensionData;
			
			ConvertAndAttach(null, userState.selectedExtension);
		}
	}

	private void PopupConvertConfirmWindow(UserGameItemLargeData extensionGameItem)
	{
		DialogWindow.Open(Localization.instance.Get("training_room_convert_confirm_title"),
			Localization.instance.Get("training_room_convert_confirm_message"),
			new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel),
			new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, 
			() =>
			{
				ConvertAndAttach(extensionGameItem, null);
			}, SeId.OK, true),
			null, true, Localization.instance.Get("training_room_convert_confirm_note"));
	}
		
	/// <summary>
	/// Callers pass one source and null for the other, so only one of convertItemId and extensionId
	/// is set. If both were given, the extension's skills would replace the item's.
	/// </summary>
	private void ConvertAndAttach(UserGameItemLargeData extensionGameItem, UserExtensionLargeData userExtension)
	{
		var extensionService = ExtensionServiceGenerated.New();
		var userState = extensionService.GetState();

		SkillData convertSkillData1 = null;
		SkillData convertSkillData2 = null;
		long? convertItemId = null;

		if(extensionGameItem != null)
		{
			convertSkillData1 = extensionGameItem.normalSkillData;
			convertSkillData2 = extensionGameItem.activeSkillData;
			
			convertItemId = extensionGameItem.id;
		}

		long? extensionId = null;

		if(userExtension != null)
		{
			convertSkillData1 = userExtension.normalSkillData;
			convertSkillData2 = userExtension.activeSkillData;
			
			extensionId = userExtension.id;
		}

		var selectedGameItem = userState.selectedGameItem;
		// The selected item's current skills and the incoming ones go to this check, and the
		// server call runs only from the callback passed to it.
		ExtensionServiceGenerated.New().CheckPopUpSkillLevelUpAttachConfirmWindow(
			selectedGameItem.normalSkillData,
			selectedGameItem.activeSkillData,
			convertSkillData1,
			convertSkillData2, () =>
			{
				extensionService.ConvertAndAttach(selectedGameItem.id, convertItemId, extensionId, item =>
				{
					// On success the screen fades under an alpha shield before changing to the
					// animation scene with the returned item.
					ShieldManager.Instance.DisplayAlphaShield(1f, 0.3f, () =>
					{
						var param = new SubmitExtensionAnimationScene.SceneParam();

						param.submitedGameItem = item;
						param.convertGameItem = extensionGameItem;
						param.userExtension = userExtension;
								
						// A level-up is flagged only when both old and new skill ids exist and
						// differ. Old 10 and new 11 gives true; a null on either side gives false.
						param.isNormalSkillLevelUp = selectedGameItem.normalSkillId.HasValue && item.normalSkillId.HasValue ? selectedGameItem.normalSkillId.Value != item.normalSkillId.Value : false;
						param.isActiveSkillLevelup = selectedGameItem.activeSkillId.HasValue && item.activeSkillId.HasValue ? selectedGameItem.activeSkillId.Value != item.activeSkillId.Value : false;

						param.isHideSubButton = true;

						SceneManager.Instance.ChangeScene<SubmitExtensionAnimationScene>(param, true);
					});
				}, Metadata =>
				{
					SystemMessageManager.Instance.HandleError(Metadata);
				});
			});
	}

	private void ShowGameItemDetail(UserGameItemLargeData gameItem, CompleteDelegate onSelect)
	{
		var player = MyUserData.Instance.mainPlayer;
		// Shows the item for the main player with a Select button that runs onSelect; closing
		// plays the cancel sound.
		var param = new EquipItemDialogWindow.GameItemWindowParams(player.fieldingPositionType, player.GetLeagueSyncAbility(), gameItem, player)
		{
			actionButtonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Select, () =>
			{
				onSelect();
			})
		};
		param.closeButtonParams.playSound = (int)SeId.Cancel;
		
		SceneManager.Instance.AddScene<EquipItemDialogWindow>(null, param);
	}

	/// <summary>
	/// The hardware back button takes the same path as the navigation back button.
	/// </summary>
	public override void OnAndroidBackButton()
	{
		OnGlobalNaviBack();
	}

	private void OnTapFilterButton()
	{
		// Taps are blocked during the 0.15 s slide, and the list button is turned off once the
		// list is in view.
		ShieldManager.Instance.DisplayClearShield();
		_isDisplayList = true;
		_itemList.RefreshList(ExtensionServiceGenerated.New().GetState().easyCompostionFilter);
		_tweener = HOTween.To(_tweenRoot, 0.15f, new TweenParms()
			.Prop("localPosition", _listPosition)
			.Ease(EaseType.EaseInOutSine)
			.OnComplete(() =>
			{
				ShieldManager.Instance.HideClearShield();
				_listButton.IsEnabled = false;
			}));
	}
	
	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Town;
	}

	public override void OnGlobalNaviBack()
	{
		// Presses are ignored while a slide runs, so a second tween cannot start and the scene
		// cannot be left mid-slide.
		if(_tweener != null && _tweener.isComplete == false)
			return;

		// From the list, back slides to the filter panel and re-enables the list button; from the
		// filter panel, it leaves the scene.
		if(_isDisplayList)
		{
			ShieldManager.Instance.DisplayClearShield();
			_isDisplayList = false;
			_tweener = HOTween.To(_tweenRoot, 0.15f, new TweenParms().Prop("localPosition", _filterPosition)
				.Ease(EaseType.EaseInOutSine)
				.OnComplete(() =>
				{
					ShieldManager.Instance.HideClearShield();
					_listButton.IsEnabled = true;
				}));
		}
		else
		{
			SceneManager.Instance.BackScene();
		}
	}

	private void OnTapHelpButton()
	{
		ExplanationBoardHelpWindow.Open(TutorialManager.Explanation.EasyComposition, HelpSectionLargeData.AnchorName.AboutEasyComposition);
	}
}
