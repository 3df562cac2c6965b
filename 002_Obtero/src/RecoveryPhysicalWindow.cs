/*
 * Runs a dialog for recovering physical. Open packs the caller's title, result callback, colour
 * theme and ad reward callback into a WindowParam, which InitWithParam unpacks after Init has set
 * up the banners and item slots. A tapped slot reports to OnItemSelect, which remembers the chosen
 * item and enables the use button; every button records a ButtonType and closes the window. The
 * caller hears the result only in Format, which invokes the stored OnSelect once with the button
 * and item id and then clears all per-opening state. The ad video banner postpones that hand-off
 * through _isFormatLater until its follow-up dialogs finish.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Logic;
using Obtero.Common;

public class RecoveryPhysicalWindow : WindowSceneRoot {
	
	/// <summary>
	/// The result passed to the caller's OnSelect. Close is also the default when the window is
	/// dismissed by back navigation or without a button press.
	/// </summary>
	public enum ButtonType
	{
		Close = 0,
		Shop = 1,
		OtherItem = 2,
		UseItem = 3,
	}
	
	public class WindowParam
	{
		public string title;
		public OnSelect onSelect;
		public SpriteNameUtil.ColorType colorType;
		public OnReceivedAdVideoReward onReceivedAdVideoReward;
	}

	public delegate void OnSelect(ButtonType selectedButton, object data);
	public delegate void OnReceivedAdVideoReward();
	
	public static void Open(string title, OnSelect onSelect = null, SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default, OnReceivedAdVideoReward onReceivedAdVideoReward = null)
	{
		var param = new WindowParam();
		param.title = title;
		param.onSelect = onSelect;
		param.colorType = colorType;
		param.onReceivedAdVideoReward = onReceivedAdVideoReward;
		
		SceneManager.Instance.AddScene<RecoveryPhysicalWindow>(sceneParam: param);
	}
	
	/// <summary>
	/// The tap handlers are linked by method name strings, so renaming OnOtherItemButtonClick,
	/// OnCARBannerClick or OnAdVideoBannerClick silently breaks their taps.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the other item button, the CAR banner and the ad video banner
		WireTaps(new GameObject[] { _useOtherItemButton.gameObject, _carBannerRoot, _adVideoBanner.gameObject }, new string[] { "OnOtherItemButtonClick", "OnCARBannerClick", "OnAdVideoBannerClick" });
	}

	public override void Init()
	{
		base.Init();

        //CARバナーを表示するかどうか
		bool isShownCARBanner = ExternalRewardManager.IsUserShownCAR();

        //AppDriverバナーを表示するかどうか
		bool isShownAppDriverBanner = ExternalRewardManager.IsUserShownAppDriver();

        //広告バナー表示切り替え
        if (MyUserData.Instance.GetAdCount > 0)
        {
            // _carBannerRoot shows only while the user has ad views left today and is eligible; at
            // zero remaining it stays hidden whatever the eligibility.
            _carBannerRoot.SetActive(ExternalRewardManager.IsUserShownCAR());
        }
        else
        {
            _carBannerRoot.SetActive(false);
        }

        //AppDriver機能無効
        _appDriverBannerRoot.SetActive(false);

        //広告バナー表示回数制限のマスク処理非表示
        _adMask1.SetActive(false);
        _adMask2.SetActive(false);

        //広告バナー表示回数更新
        _adCount1.SetNumber(MyUserData.Instance.GetAdCount);

        //アイテム選択ボタン表示切り分け処理
        _useOtherItemButton.gameObject.SetActive(!isShownCARBanner && !isShownAppDriverBanner);
        

        //広告バナーの再描画
        _rewardbanners.Reposition();
		
		// The slots are rewired on every Init because Format clears their onSelect.
		for(int i = 0; i < _items.Length; i++)
		{
			_items[i].onSelect = OnItemSelect;
		}

		// Cleared on each opening, so the Format at the end of this opening hands over the result
		// unless the ad video banner sets the flag again.
		_isFormatLater = false;

		//広告（動画）
		if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Ad_Video))
		{
			_adVideoBanner.gameObject.SetActive(true);
			var userAdVideoData = MyUserData.Instance.GetUserAdVideo(Obtero.Const.AdVideoRewardType.HealthRecovery);
			// Available only when per-user ad data exists and reports itself available. Otherwise
			// the banner gets the off sprite and is disabled, and OnAdVideoBannerClick also
			// returns early.
			_isAdVideoAvailable = (userAdVideoData != null && userAdVideoData.IsAvailable());
			string spriteName = _isAdVideoAvailable ? "banner_health_recovery_on" : "banner_health_recovery_off";
			_adVideoBanner.IsEnabled = _isAdVideoAvailable;
			_adVideoBanner.UpdateButtonSprite(spriteName);

			var rewardData = MasterDataManager.GetAdVideoRewardByType(Obtero.Const.AdVideoRewardType.HealthRecovery);
			// Missing master data yields 0, and the confirm and received messages then show that
			// 0.
			_adVideoRewardAmount = (rewardData != null) ? rewardData.amount : 0;
		}
		else
		{
			_adVideoBanner.gameObject.SetActive(false);
		}
	}
	
	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		
		// Any other parameter type throws here, so the window must be opened through Open.
		var param = (WindowParam)sceneParam;
		// The suffix is appended to sprite and colour names so that one prefab serves every colour
		// theme; for example, the body text colour is looked up as "dialog_txt" plus the suffix.
		string colorSuffix = SpriteNameUtil.GetColorSuffix(param.colorType);
		
		_onSelect = param.onSelect;
		_onReceivedAdVideoReward = param.onReceivedAdVideoReward;
		
		Color color = ColorSelector.GetColorByName("dialog_txt" + colorSuffix);
		
		foreach(var bodyLabel in _bodyLabels)
		{
			bodyLabel.color = color;
		}

		foreach(var numberImage in _bodyNumberImages)
		{
			numberImage.color = color;
		}
		
		_useOtherItemButton.UpdateButtonSprite("btn_sub_other_item" + colorSuffix);

		int havingItemAmountTotal = 0;
		for(int i = 0; i < _items.Length; i++)
		{
			// Slot i shows recoveryItemIds[i], so that array needs at least _items.Length entries.
			int itemId = Obtero.Const.recoveryItemIds[i];
			int havingAmount = MyUserData.Instance.GetItemHavingAmount(itemId);
			_items[i].Setup(i, itemId, havingAmount);
			_items[i].Select(false);
			havingItemAmountTotal += havingAmount;
		}

		// The use button is added only when at least one recovery item is owned, so the dialog has
		// either three buttons or two.
		bool hasRecoveryItem = havingItemAmountTotal > 0;
		_dialog.SetUp(param.title, GetButtonParamsList(colorSuffix, hasRecoveryItem), param.colorType);

        foreach (var button in _dialog.buttons)
        {
            var collider = button.gameObject.AddComponent<DynamicCollider>();
            collider.runOnlyOnce = true;
        }
        
        if(hasRecoveryItem)
		{
			// Index 2 is the use button because GetButtonParamsList adds back, shop and use in
			// that order. It stays disabled until OnItemSelect picks a slot.
			_useButton = _dialog.buttons[2];
			_useButton.IsEnabled = false;
		}
	}
	
	private List<Button.ButtonParams> GetButtonParamsList(string colorSuffix, bool hasRecoveryItem)
	{
		var list = new List<Button.ButtonParams>();
		// With three buttons, each uses the two-thirds-width sprite; with two, each uses "btn_l"
		// plus the colour suffix.
		var sizeSuffix = hasRecoveryItem ? "btn_l_two_thirds" : "btn_l";
		list.Add(new Button.ButtonParams("btn_txt_back" + colorSuffix,	OnCloseButtonClick, SeId.Cancel, false, null, sizeSuffix + colorSuffix));
		list.Add(new Button.ButtonParams("btn_txt_shop" + colorSuffix,  OnShopButtonClick, SeId.OK, false, null, sizeSuffix + colorSuffix));
		if(hasRecoveryItem) {
			list.Add(new Button.ButtonParams("btn_txt_use" + colorSuffix,   OnUseButtonClick, SeId.OK, true, null, sizeSuffix + colorSuffix));
		}		
		return list;
	}
	
	private void OnItemSelect(int index)
	{
		// The item id, not the slot index, is stored, because that is what Format passes to the
		// caller; null means no item was chosen.
		int itemId = Obtero.Const.recoveryItemIds[index];
		_selectedItemId = itemId;
		
		for(int i = 0; i < _items.Length; i++)
		{
			_items[i].Select(i == index);
		}
		
		// _useButton is null when nothing is owned. No slot can be selected then anyway, because
		// every slot is masked and refuses taps.
		if(_useButton != null) _useButton.IsEnabled = true;
	}
	
	private void OnOtherItemButtonClick()
	{
		_selectedButton = ButtonType.OtherItem;
		Close();
	}
	
	private void OnCloseButtonClick()
	{
		_selectedButton = ButtonType.Close;
		Close();
	}
	
	private void OnShopButtonClick()
	{
		_selectedButton = ButtonType.Shop;
		Close();
	}
	
	private void OnUseButtonClick()
	{
		_selectedButton = ButtonType.UseItem;
		Close();
	}

	/// <summary>
	/// Back navigation counts as pressing the back button: it reports Close and always allows the
	/// close.
	/// </summary>
	public override bool TryClose()
	{
		OnCloseButtonClick();
		return true;
	}

	/// <summary>
	/// The result is handed over here on teardown only when no ad video flow has postponed it.
	/// </summary>
	public override void Format()
	{
		base.Format();
		Format(_isFormatLater);
	}

	/// <summary>
	/// Invokes the caller's callback at most once per opening, since it is nulled right after the
	/// call. It then restores the defaults so the next opening starts with Close, no item and no
	/// use button, and it clears the slots' callbacks.
	/// </summary>
	private void Format(bool isFormatLater) {
		if(!isFormatLater)
		{
			if(_onSelect != null)
			{
				_onSelect(_selectedButton, _selectedItemId);
				_onSelect = null;
			}
			
			_selectedButton = ButtonType.Close;
			_selectedItemId = null;
			_useButton = null;
			for(int i = 0; i < _items.Length; i++)
			{
				_items[i].onSelect = null;
			}
			_onReceivedAdVideoReward = null;
		}
	}
	
	private void OnCARBannerClick()
	{
        // Eligibility is checked again at tap time; if the user is no longer eligible, the tap
        // does nothing.
        if(ExternalRewardManager.IsUserShownCAR())
        {
            Debug.Log("PracticeRecoveryPhysicalWindow.OpenWall");
            GalleTec.Utilities.DebugLog("PracticeRecoveryPhysicalWindow.OpenWall");

            GalleTec.ADAPI.ShowVideoAd("YOUR_REWARDED_AD_UNIT_ID",
                                        OnAdCallBack,
                                        GalleTec.ADAPI.CallbackType.RecoveryPhysicalWindow
                                        );
        }
	}

	private void OnAppDriverBannerClick()
	{
        if(ExternalRewardManager.IsUserShownAppDriver())
        {
            Debug.Log("Open AppDriver Wall");
            GalleTec.Utilities.DebugLog("Open AppDriver Wall");

            GalleTec.ADAPI.ShowVideoAd("YOUR_REWARDED_AD_UNIT_ID",
                                        OnAdCallBack,
                                        GalleTec.ADAPI.CallbackType.RecoveryPhysicalWindow
                                        );
        }
	}

    /// <summary>
    /// 広告表示終了時のコールバック
    /// </summary>
    private void OnAdCallBack(bool isSuccess, object userdata)
    {
        // On success the server grants the reward and passes today's remaining views to
        // OnSuccessSendReward, while a server failure opens a generic failure dialog. A close by
        // the user is told apart from other playback failures only by the error text "Ad Close",
        // and neither of those paths grants anything.
        if(isSuccess)
        {
            GalleTec.Utilities.DebugLog("Show AdVideo Success");
            //報酬付与
            Obtero.Service.AdServiceGenerated.New().SendReward(1, OnSuccessSendReward, (meta) =>
                {
                    DialogWindow.Open(
                        Localization.instance.Get("reward_fail_title"),
                        Localization.instance.Get("reward_fail_message"),
                        null
                    );
                });
        }
        else if(GalleTec.ADAPI.GetVideoAdRewardInfo().error == "Ad Close")
        {
            GalleTec.Utilities.DebugLog("Close Ad By MySelf");
        }
        else
        {
            GalleTec.Utilities.DebugLog("Show AdVideo failed");
        }
    }

    /// <summary>
    /// 報酬付与成功時のコールバック
    /// </summary>
    private void OnSuccessSendReward(string message, int todayRemainingTimes)
    {
        //広告表示残回数情報更新
        MyUserData.Instance.GetAdCount = todayRemainingTimes;

        // The message gets either a line formatted with the remaining count, for example "2" when
        // two views are left, or the closing line when none remain.
        string showMessage = string.Empty;

        if(todayRemainingTimes > 0)
        {
            showMessage = message + "\n" + string.Format(Localization.instance.Get("ad_reward_message"), todayRemainingTimes.ToString());
        }
        else
        {
            showMessage = message + "\n" + Localization.instance.Get("ad_window_close_message");
        }

        // The counter and mask on this window update only when OK is pressed, not when the reward
        // arrives.
        DialogWindow.Open(
            "獲得獎勵",
            showMessage,
            new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, ()=>
                {
                    //広告表示回数更新
                    _adCount1.SetNumber(todayRemainingTimes);

                    //広告表示回数制限のマスク処理
                    if(todayRemainingTimes == 0)
                    {
                        // Zero remaining shows the limit mask, which stays until the next Init
                        // hides it.
                        _adMask1.SetActive(true);
                    }

                    return;
                })
        );
    }

	private void OnAdVideoBannerClick()
	{
		// An unavailable banner ignores taps even though it is also disabled.
		if (!_isAdVideoAvailable)
		{
			return;
		}

		// The window closes first, but the result hand-off is postponed: Format skips it while
		// _isFormatLater is true. The confirm dialog's No, a finished video's OK, or a failed
		// video each later call Format(false) to deliver it.
		_isFormatLater = true;
		Close();

		// The note shows physical before and after the reward; for example, 30 with a reward of 50
		// gives 30 and 80.
		DialogWindow.Open(
			Localization.instance.Get("ad_video_play_confirm_title"),
			string.Format(Localization.instance.Get("ad_video_health_recovery_confirm_message"), _adVideoRewardAmount),
			new Button.ButtonParams(Button.CommonButtonSpriteName.No, () => Format(false), SeId.Cancel),
			new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, PlayAdVideo, SeId.OK, true),
			null,
			true,
			string.Format(Localization.instance.Get("ad_video_health_recovery_confirm_note"), MyUserData.Instance.physical, MyUserData.Instance.physical + _adVideoRewardAmount)
		);
	}

	private void PlayAdVideo()
	{
		// Plays the HealthRecovery video. Finishing leads to OnAdVideoFinished and failure leads
		// to OnAdVideoFailed, and both paths end in Format(false).
		Obtero.Service.AdVideoServiceGenerated.New()
			.Play(Obtero.Const.AdVideoRewardType.HealthRecovery, OnAdVideoFinished, OnAdVideoFailed);
	}

	private void OnAdVideoFinished()
	{
		var title = Localization.instance.Get("ad_video_received_reward_title");
		var message = string.Format(Localization.instance.Get("ad_video_health_recovery_received_message"), _adVideoRewardAmount);
		// On OK the caller's reward callback runs first. Format(false) then reports the button,
		// still Close here, and clears that callback along with the other state.
		var buttonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Ok,
			() =>
			{
				if (_onReceivedAdVideoReward != null)
				{
					_onReceivedAdVideoReward();
				}
				Format(false);
			}
		);
		// The note shows physical as read when the video finishes.
		var noteText = string.Format(Localization.instance.Get("ad_video_health_recovery_received_note"), MyUserData.Instance.physical);
		
		DialogWindow.Open(title, message, buttonParams, null, null, false, noteText);
	}
	
	/// <summary>
	/// A failed video grants nothing; this only delivers the postponed result.
	/// </summary>
	private void OnAdVideoFailed(bool isClientError)
	{
		Debug.LogFormat("播放失敗 isClientError: {0}", isClientError);
		Format(false);
	}

	[SerializeField] private DialogBase _dialog;
	[SerializeField] private UILabel[] _bodyLabels;
	[SerializeField] private NumberImage[] _bodyNumberImages;
	[SerializeField] private RecoveryPhysicalItem[] _items;
	[SerializeField] private Button _useOtherItemButton;
    [SerializeField] private GameObject _adMask1;
    [SerializeField] private GameObject _adMask2;
    [SerializeField] private NumberImage _adCount1;
    [SerializeField] private NumberImage _adCount2;
	[SerializeField] private GameObject _carBannerRoot;
	[SerializeField] private GameObject _appDriverBannerRoot;
	[SerializeField] private UITable _rewardbanners;
	[SerializeField] private Button _adVideoBanner;
	
	private OnSelect _onSelect;
	private OnReceivedAdVideoReward _onReceivedAdVideoReward;
	/// <summary>
	/// Defaults to Close, so a window torn down without a button press reports Close.
	/// </summary>
	private ButtonType _selectedButton = ButtonType.Close;
	/// <summary>
	/// The boxed item id taken from recoveryItemIds, or null when no slot was chosen.
	/// </summary>
	private object _selectedItemId;
	private Button _useButton;
	private int adCount;
	private bool _isAdVideoAvailable;
	/// <summary>
	/// True from an ad banner tap until its follow-up dialogs end. While it is set, Format leaves
	/// the callback and state untouched.
	/// </summary>
	private bool _isFormatLater;
	private int _adVideoRewardAmount;
}
