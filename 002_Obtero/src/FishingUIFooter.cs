/*
 * Fills and refreshes the fishing screen footer: stamina bar, ability icon, selected game item,
 * team cheer card count and timer, item bonus, chance amulet viewer and the amulet on/off switch.
 * Init subscribes to cheer expiry and starts a once-per-second stamina refresh. Format removes
 * both, so the two calls have to come in pairs. SetUp reads FishingState into each widget, and the
 * amulet switch writes its toggle back into FishingState.IsAmuletEnabled, which the boss damage
 * calculation reads.
 */
using UnityEngine;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class FishingUIFooter : FishingUIBase
{
	#region 背景Sprite Name
	private const string _bpCardBackgroundSpriteName = "btn_card_bp_bg";
	private const string _bpCardNoneBackgroundSpriteName = "btn_card_bp_none_bg";
	#endregion

	#region 変数
	[SerializeField] private EventCheerViewer _eventCheerViewer;
	[SerializeField] private PracticeChanceBallViewer _chanceBallViewer;
	[SerializeField] private PhysicalBar _physicalBar;
	[SerializeField] private UISprite _abilityIcon;
	[SerializeField] private NumberImage _bpCardAmount;
	[SerializeField] private UISprite _bpCardBackground;
	[SerializeField] private GameObject _itemBonusRoot;
	[SerializeField] private ItemIcon _itemBonusIcon;
	[SerializeField] private NumberImage _itemBonusNumber;
	[SerializeField] private ItemIcon _gameItemIcon;
	[SerializeField] private GameObject _noGameItemIcon;
	[SerializeField] private GameObject _gameItemMax;
	[SerializeField] private AmuletSwitcher _amuletSwitcher;
	/// <summary>
	/// SetBossMode switches this button between its boss and normal setups.
	/// </summary>
	public FishingStartButton fishingButton;
	#endregion

	#region プロパティ
	/// <summary>
	/// Used as the target position of the chance amulet animation when a boss fight begins.
	/// </summary>
	public Transform chanceBallViewerTransform { get { return _chanceBallViewer.transform; } }
	#endregion

	#region Public関数

	/// <summary>
	/// 表示する前のセットアップ処理
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		_eventCheerViewer.onExpire += OnExpireEventCheer;
		// Invoked by method name, so renaming UpdatePhysical breaks this call and the matching
		// CancelInvoke in Format without a compile error.
		InvokeRepeating ("UpdatePhysical", 1f, 1f);
	}

	/// <summary>
	/// 表示データをセットアップする
	/// </summary>
	/// <param name="isBossMode">Is boss mode.</param>
	/// <param name="isFeverMode">Is fever mode.</param>
	public override void SetUp (bool isBossMode, bool isFeverMode)
	{
		base.SetUp (isBossMode, isFeverMode);

		FishingState state = FishingLogic.GetState ();

		_physicalBar.Set (MyUserData.Instance.physical, MyUserData.Instance.maxPhysical);
		// With no ability type, the icon keeps whatever sprite it already had.
		if (state.abilityType != null) {
			SetAbilityIcon (state.abilityType.Value);
		}

		SetGameItemIcon ();
		SetupAmuletSwitcher ();
		UpdateBPCardAmount ();

		if (state.miniGame.itemData != null) {
			_itemBonusRoot.SetActive (true);
			_itemBonusIcon.SetGameItemData (state.miniGame.itemData);
			// The ratio is shown using its default float text, for example "1.5".
			_itemBonusNumber.SetNumberFormat (state.miniGame.itemRatio.ToString ());
		} else {
			_itemBonusRoot.SetActive (false);
		}
		ShowChanceAmulet (true);
		ShowEventCheer (true);
	}

	/// <summary>
	/// ボスモードを設定する
	/// </summary>
	/// <param name="isBossMode">レイドバトルボタンのための切り替え</param>
	public override void SetBossMode (bool isBossMode)
	{
		base.SetBossMode (isBossMode);

		FishingState state = FishingServiceGenerated.New ().GetState ();
		if (_isBossMode) {
			fishingButton.SetUpBoss ();
		} else {
			fishingButton.SetUpNormal ();
		}
		// The stamina cost is negated for display, so a cost of 10 is shown as -10.
		fishingButton.SetRequirePhysical (-state.needPhysical); //ローカルで計算して表示する
	}

	/// <summary>
	/// チームカード所持数を表示する
	/// </summary>
	public void UpdateBPCardAmount () {
		int bpCardAmount = FishingLogic.GetState ().GetTeamEventCheerAmount ();

		_bpCardAmount.number = bpCardAmount;
		// Picks the empty-style background when no cards are held, that is, when the count is 0 or
		// less.
		_bpCardBackground.spriteName = bpCardAmount > 0 ? _bpCardBackgroundSpriteName : _bpCardNoneBackgroundSpriteName;
	}

	/// <summary>
	/// 能力アイコンを表示する
	/// </summary>
	public void SetAbilityIcon (AbilityType abilityType)
	{
		_abilityIcon.spriteName = SpriteNameUtil.GetAbilityIcon (abilityType);
		_abilityIcon.MakePixelPerfect ();
	}

	/// <summary>
	/// ゲームアイテムゲージアイコンを表示する
	/// </summary>
	public void SetGameItemIcon ()
	{
		FishingState state = FishingLogic.GetState ();
		// With no selected item, a placeholder is shown and the max badge is hidden.
		if (state.selectedGameItem == null) {
			_gameItemIcon.gameObject.SetActive (false);
			_gameItemMax.SetActive (false);
			_noGameItemIcon.SetActive (true);
		} else {
			_gameItemIcon.gameObject.SetActive (true);
			_noGameItemIcon.SetActive (false);
			_gameItemIcon.SetGameItemData (state.selectedGameItem, 1);
			_gameItemMax.SetActive (state.selectedGameItem.isMaxExperiencePoint);
		}
	}
	#region チームイベントカード

	/// <summary>
	/// チームイベントカードの表示
	/// </summary>
	/// <param name="isImmediate">Is immediate.</param>
	public void ShowEventCheer (bool isImmediate = false)
	{
		FishingState state = FishingServiceGenerated.New ().GetState ();
		bool hasEventCheer = state.HasEventCheer ();
		// The old expiry is captured before Setup replaces it, so the code can tell whether the
		// cheer was extended.
		var prevExpiredAt = _eventCheerViewer.expiredAt;
		_eventCheerViewer.Setup (state.teamEventCheer);

		if (hasEventCheer) {
			// A hidden viewer is shown and the method returns. A viewer already on screen only
			// refreshes its remaining time when the expiry changed. Without a cheer nothing
			// happens here; hiding is left to onExpire.
			if (!_eventCheerViewer.isShow) {
				_eventCheerViewer.Show (false);
				return;
			} else if (prevExpiredAt != null && prevExpiredAt.Value != state.teamEventCheer.expiredAt) {
				_eventCheerViewer.ChangeRemainingTime ();
			}
		}
	}

	/// <summary>
	/// チームイベントカードの非表示
	/// </summary>
	/// <param name="isImmediate">Is immediate.</param>
	public void HideEventCheer (bool isImmediate = false)
	{
		// The object is deactivated only after the hide animation calls back.
		_eventCheerViewer.Hide (isImmediate, () => {
			_eventCheerViewer.gameObject.SetActive (false);
		});

		//CheerBallが出てたら表示をずらさなきゃいけない
		if (_chanceBallViewer.gameObject.activeSelf) {
			// The chance ball viewer shifts position to fill the space the card leaves.
			_chanceBallViewer.FixPosition (isImmediate, false);
		}
	}

	/// <summary>
	/// チームイベントカードの有効時間が切れた際に呼ばれる
	/// </summary>
	private void OnExpireEventCheer ()
	{
		HideEventCheer ();
	}
	#endregion

	#region チャンスあみゅ ゲーム 作戦
	/// <summary>
	/// チャンスアミュレット表示する
	/// </summary>
	/// <param name="isImmediate">Is immediate.</param>
	public void ShowChanceAmulet (bool isImmediate = false)
	{
		FishingState state = FishingServiceGenerated.New ().GetState ();
		int chanceAmuletAmount = state.GetChanceAmuletAmount ();
		Debug.LogWarning ("ShowChanceAmulet: " + chanceAmuletAmount);

		// The viewer is rebuilt from the current amulet count each time before it is shown.
		_chanceBallViewer.Setup (chanceAmuletAmount, true);
		_chanceBallViewer.Show (isImmediate, false, true);
	}

	/// <summary>
	/// チャンスアミュレットを非表示にする
	/// </summary>
	/// <param name="isImmediate">Is immediate.</param>
	public void HideChanceAmulet (bool isImmediate = false)
	{
		_chanceBallViewer.Hide (isImmediate);
	}
	#endregion

	#region アミュレットスイッチャー関連処理
	/// <summary>
	/// アミュレットスイッチャー設定
	/// </summary>
	private void SetupAmuletSwitcher ()
	{
		var state = FishingLogic.GetState ();
		_amuletSwitcher.gameObject.SetActive (true);

		// Toggleの設定
		_amuletSwitcher.Initialize (state.eventId.HasValue ? state.eventId.Value.ToString () : "fishing", isAmuletEnabled => {
			state.IsAmuletEnabled = isAmuletEnabled;
		});
	}

	/// <summary>
	/// アミュレットのスイッチが有効化どうか
	/// </summary>
	/// <returns>The amulet enabled.</returns>
	public bool IsAmuletEnabled ()
	{
		return _amuletSwitcher.isOn;
	}

	/// <summary>
	/// アミュレットのスイッチを切り替え
	/// </summary>
	public void SwitchAmulet ()
	{
		var state = FishingLogic.GetState ();
		// While fishing (any mode but None) this does nothing.
		if (state.fishingMode == FishingState.FishingMode.None) {
			// Switching is only possible when the fishing mode is None.
			_amuletSwitcher.Switch ();
		}
	}
	#endregion

	public void UpdatePhysical ()
	{
		MyUserData userData = MyUserData.Instance;
		// Called each second by InvokeRepeating from Init.
		_physicalBar.Set (userData.physical, userData.maxPhysical);
	}

	public override void Format ()
	{
		// Undoes Init's subscription and repeating call before the base cleanup.
		_eventCheerViewer.onExpire -= OnExpireEventCheer;
		CancelInvoke ("UpdatePhysical");
		base.Format ();
	}
	#endregion
}
