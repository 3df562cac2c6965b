/*
 * Runs the pop-up shown when a dungeon run needs a revive. It offers three choices: revive by
 * paying physical, retire after a confirmation, or switch to a recovery view and consume a
 * recovery item. Open hands a WindowParam to SceneManager, which passes it back through
 * InitWithParam. InitAsync then fills the message, the gauge and the item list from DungeonLogic
 * state and MyUserData. Two roots, _reviveRoot and _recoveryRoot, are swapped by popping the
 * window down, toggling the roots and re-showing it through CoPopUpWindow. A successful item
 * consumption opens a result dialog, and closing that dialog always lands back on the revive view.
 */
using System;
using Beltelio;
using Obtero;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class DungeonReviveWindow : WindowSceneRoot {

    /// <summary>
    /// Carries the caller's retire and revive callbacks. Either may be null, which is why both are
    /// null-checked before they are invoked.
    /// </summary>
    public class WindowParam
    {
        public WindowParam(OnTapReviveButtonDelegate reviveCancel, OnTapReviveButtonDelegate reviveDecide)
        {
            reviveCancelDelegate = reviveCancel;
            reviveDecideDelegate = reviveDecide;
        }

        public OnTapReviveButtonDelegate reviveCancelDelegate
        {
            get;
            private set;
        }
        public OnTapReviveButtonDelegate reviveDecideDelegate
        {
            get;
            private set;
        }
    }

    public delegate void OnTapReviveButtonDelegate();

	[SerializeField]
	private GameObject _reviveRoot;
	[SerializeField]
	private UILabel _reviveMessage;
	[SerializeField]
	private PhysicalBar _physicalGauge;
	[SerializeField]
	private GameObject _recoveryRoot;
	[SerializeField]
	private RecoveryPhysicalItem[] _recoveryItems;
	[SerializeField]
	private Button _itemUseButton;
	[SerializeField]
	private NumberImage _revivePhysical;

	private WindowParam _windowParam;
	/// <summary>
	/// Null until a recovery item is tapped. InitAsync resets it, and ExecutionRecovery does
	/// nothing while it is null.
	/// </summary>
	private int? _selectedItemId;

	/// <summary>
	/// Written by the retire confirmation dialog's No and Yes buttons, then read in that dialog's
	/// close callback to choose between retiring and re-showing this window.
	/// </summary>
	private bool _isRetire;

	public static void Open(WindowParam windowParam)
	{
		// The WindowParam becomes the scene parameter that InitWithParam receives.
		SceneManager.Instance.AddScene<DungeonReviveWindow>(null, windowParam, false);
	}


	public override void Awake()
	{
		base.Awake();
		// as the scene file wired: the revive and retire buttons
		WireTaps("OnTapReviveButton", "OnTapReviveCancelButton");
		// as the prefab wired: the add-stamina button, and the recovery view's use (decide) and cancel buttons; and filled: that view's recovery items
		WireTaps(new GameObject[] { _itemUseButton.gameObject }, new string[] { "OnTapDecideItemUseButton" });
		WireTaps("OnTapAddPhysicalButton", "OnTapCancelItemUseButton");
		// Creates one RecoveryPhysicalItem child under _recoveryRoot for each entry of
		// Const.recoveryItemIds and replaces the serialized array. Index i of _recoveryItems
		// therefore lines up with index i of Const.recoveryItemIds, which UpdateRecoveryItems and
		// OnSelectRecoveryItem both rely on.
		_recoveryItems = Array.ConvertAll(Const.recoveryItemIds, id => NGUITools.AddChild(_recoveryRoot, Resources.Load<GameObject>("RecoveryPhysicalItem")).GetComponent<RecoveryPhysicalItem>());
	}

	public override void Init()
	{
		base.Init();

		_reviveRoot.SetActive(true);
		_recoveryRoot.SetActive(false);
	}

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        // A parameter of another type throws InvalidCastException here. A null parameter stays
        // null, and the delegate checks cope with that.
        _windowParam = (WindowParam)sceneParam;
    }

	public override void InitAsync(Action onComplete)
	{
		_isRetire = false;
		
		DungeonState state = DungeonLogic.GetState();

		// revivalNeedPhysical fills the first placeholder of the localized message.
		_reviveMessage.text = string.Format(Localization.instance.Get("dungeon_revive_window_message"), state.revivalNeedPhysical);
		SetupPhysical();
		
		// The cost is shown as a negative number, so a need of 10 displays as -10.
		_revivePhysical.SetNumber(-state.revivalNeedPhysical);
		
		_selectedItemId = null;
		UpdateRecoveryItems();
		_itemUseButton.IsEnabled = false;
		
		base.InitAsync(onComplete);
	}
	
	/// <summary>
	/// Reads each item's held amount from MyUserData and clears its highlight. It also passes the
	/// item's index so that onSelect can report it back. Runs at init and again after a successful
	/// consume, so the counts reflect the used item.
	/// </summary>
	private void UpdateRecoveryItems()
	{
		for (int i = 0; i < _recoveryItems.Length; i++)
		{
			int itemId = Const.recoveryItemIds[i];
			int amount = MyUserData.Instance.GetItemHavingAmount(itemId);
			
			_recoveryItems[i].Setup(i, itemId, amount);
			_recoveryItems[i].Select(false);
			_recoveryItems[i].onSelect = OnSelectRecoveryItem;
		}
	}


	protected override void StartPopUp()
	{
		base.StartPopUp();
		StartCoroutine(CoStartPopUp());
	}
	
	private System.Collections.IEnumerator CoStartPopUp()
	{
		// Sets the gauge a second time once the frame in which the pop-up started has ended.
		yield return new WaitForEndOfFrame();
		SetupPhysical();
	}
	
	public override void Format()
	{
		base.Format();
	}
	
	private void SetupPhysical()
	{
		MyUserData myData = MyUserData.Instance;
		_physicalGauge.Set(myData.physical, myData.maxPhysical);
	}
	
	/// <summary>
	/// Maps the reported index to an item id and highlights only that item. The use button becomes
	/// active only from here.
	/// </summary>
	private void OnSelectRecoveryItem(int index)
	{
		int itemId = Const.recoveryItemIds[index];
		_selectedItemId = itemId;
		
		for (int i = 0; i < _recoveryItems.Length; i++)
		{
			_recoveryItems[i].Select(index == i);
		}
		
		if (_itemUseButton != null)
		{
			_itemUseButton.IsEnabled = true;
		}
	}


	private void ExecutionRecovery()
	{
		if (!_selectedItemId.HasValue)
		{
			return;
		}
		
		// Requests consumption of a single unit of the selected item. The result arrives through
		// the success or failure callback.
		LockerServiceGenerated.New().RecoveryItemConsume(
			_selectedItemId.Value,
			1,
			OnRecoverySuccess,
			OnRecoveryFailure
		);
	}

	private void OnRecoverySuccess(UserLargeData user, PlayerLargeData player, UserItemLargeData userItem)
	{
		// Hides this window before the result dialog opens. The window comes back through
		// OnRecoveryResultWindowClose.
		popObject.PopDown();
		
		UpdateRecoveryItems();
		
		// 結果ウィンドウにはユーザアイテムも渡す
		RecoveryItemEffectData recoveryData = userItem.item.GetRecoverItemEffect();
		
		var windowParam = new ItemParameterDialogWindow.WindowParam(SpriteNameUtil.ColorType.Default);
		windowParam.item = userItem.item;
		windowParam.windowTitle = Localization.instance.Get("item_use_complete_title");							// 「使用完了」
		windowParam.dictionaryParams.Add(new ItemParameterDialogWindow.DictionaryParam()							// 「所持数」
		                                 {
			titleText = Localization.instance.Get("having_amount"),
			valueText = userItem.havingAmount.ToString(),
			parameterType = ItemParameterDialogWindow.ParameterType.None,
		});
		
		// The physical row is added only for items that restore physical. It shows the current and
		// maximum values read after the consume succeeded, for example "35/50".
		if (recoveryData.physical > 0)
		{
			MyUserData u = MyUserData.Instance;
			
			var dictionaryParam = new ItemParameterDialogWindow.DictionaryParam();
			dictionaryParam.titleText = Localization.instance.Get("physical");      	// 「体力」
			dictionaryParam.valueText = string.Format("{0}/{1}", u.physical, u.maxPhysical);
			dictionaryParam.parameterType = ItemParameterDialogWindow.ParameterType.Physical;
			
			windowParam.message = Localization.instance.Get("item_use_recovery_physical_complete_message");
			windowParam.dictionaryParams.Add(dictionaryParam);
		}
		
		windowParam.onCloseWindow = OnRecoveryResultWindowClose;
		SceneManager.Instance.AddScene<ItemParameterDialogWindow>(null, windowParam, false);
	}
	
	private void OnRecoveryResultWindowClose()
	{
		// Always returns to the revive view, so the player can try the revive again with the new
		// physical.
		_reviveRoot.SetActive(true);
		_recoveryRoot.SetActive(false);
		StartCoroutine(CoPopUpWindow());
	}

	private void OnRecoveryFailure(Metadata meta)
	{
		// Pops down, shows the error, and re-shows the window on the view it was on once the error
		// is handled.
		popObject.PopDown(delegate
		                  {
			SystemMessageManager.Instance.HandleError(meta, delegate
			                                          {
				StartCoroutine(CoPopUpWindow());
			});
		});
	}

	/// <summary>
	/// true shows the revive view and false shows the recovery view. The roots are swapped only
	/// after the pop-down finishes, inside its callback.
	/// </summary>
	private void ChangeWindowUI(bool isChangeToRevive)
	{
		popObject.PopDown(delegate
		{
			_reviveRoot.SetActive(isChangeToRevive);
			_recoveryRoot.SetActive(!isChangeToRevive);
			StartCoroutine(CoPopUpWindow());
		});

	}

	/// <summary>
	/// The common re-show path. It pops up, waits a frame, refreshes the gauge, clears every item
	/// highlight and disables the use button.
	/// </summary>
	private System.Collections.IEnumerator CoPopUpWindow()
	{
		popObject.PopUp();
	
		yield return new WaitForEndOfFrame();
		SetupPhysical();
		
		for (int i = 0; i < _recoveryItems.Length; i++)
		{
			_recoveryItems[i].Select(false);
		}
		
		if (_itemUseButton != null)
		{
			_itemUseButton.IsEnabled = false;
		}
	}
	
	
	private void OnTapAddPhysicalButton()
	{
		ChangeWindowUI(false);
	}
	
	private void OnTapDecideItemUseButton()
	{
		if (!_selectedItemId.HasValue)
		{
			return;
		}

		ExecutionRecovery();
	}

	private void OnTapCancelItemUseButton()
	{
		ChangeWindowUI(true);
	}

	private void OnTapReviveButton()
	{
		DungeonState state = DungeonLogic.GetState();
		// Too little physical sends the player to the recovery view instead of reviving. For
		// example, with physical 5 and a need of 10, the recovery view opens and nothing is paid.
		if (MyUserData.Instance.physical < state.revivalNeedPhysical)
		{
			ChangeWindowUI (false);
			return;
		}

		// The window closes before the caller's revive callback runs.
		Close();
		if (_windowParam != null && _windowParam.reviveDecideDelegate != null) {
			_windowParam.reviveDecideDelegate ();		
		}

	}

	private void OnTapReviveCancelButton()
	{
		// The confirmation opens only after this window has popped down. Its close callback reads
		// _isRetire: Yes closes this window and calls the retire callback, while No pops this
		// window back up.
		popObject.PopDown(delegate {

			DialogWindow.Open
			(
				Localization.instance.Get ("dungeon_retire_confirm_title"),
				Localization.instance.Get ("dungeon_retire_confirm_message"),
				new Button.ButtonParams(Button.CommonButtonSpriteName.No, delegate {
					_isRetire = false;
				}, SeId.Cancel, false),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, delegate {
					_isRetire = true;
				}, SeId.Button, true),
				delegate
				{
					if (_isRetire)
					{
						Close ();
						if (_windowParam != null && _windowParam.reviveCancelDelegate != null) {
							_windowParam.reviveCancelDelegate ();
						}
					}
					else
					{
						StartCoroutine(CoPopUpWindow());
					}
				},
				false,
				Localization.instance.Get("dungeon_retire_confirm_note"),
				SpriteNameUtil.ColorType.Default
			);

		});
	}
}
