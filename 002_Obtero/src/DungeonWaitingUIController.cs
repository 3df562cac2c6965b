/*
 * Drives the dungeon waiting screen. Setup reads the shared DungeonState and calls each Update
 * method to fill the header (BP totals, item bonuses, party size, hero time) and the footer
 * (floor, game item, ability, break meter, cheer card, amulets, physical gauge). SetController
 * must come first, because the floor and hero-time updates use the battle controller's background.
 * The Update methods are public so that single parts can be refreshed later. The floor select
 * window refreshes the floor through its close callback, and Show and Hide start and stop a
 * once-a-second gauge refresh.
 */
using System;
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

public class DungeonWaitingUIController : MonoBehaviour, IDungeonUIController
{
	[Header ("Header")]
	[SerializeField]
	private UILabel _personalBP;

	[SerializeField]
	private UILabel _teamBP;

	[SerializeField]
	private ItemIcon _bpGameItemIcon;

	[SerializeField]
	private GameObject _noBpGameItemIcon;

	[SerializeField]
	private NumberImage _bpRatioNumber;

	[SerializeField]
	private ItemIcon _comboGameItemIcon;

	[SerializeField]
	private GameObject _noComboGameItemIcon;

	[SerializeField]
	private NumberImage _comboPercentageNumber;

	[SerializeField]
	private RemainingTimeViewer _heroTime;

	[SerializeField]
	private UISprite _heroTimeBackground;

	[SerializeField]
	private NumberImage _playWithNum;

	[SerializeField]
	private GameObject _partyMax;

	[SerializeField]
	private NumberImage _teammateNum;

	[Header ("Footer")]
	[SerializeField]
	private NumberImage _currentFloor;

	[SerializeField]
	private UISprite _floorSelectButtonBg;

	[SerializeField]
	private UISprite _floorSelectIcon;

	[SerializeField]
	private ItemIcon _selectedGameItem;

	[SerializeField]
	private GameObject _noSelectGameItem;

	[SerializeField]
	private GameObject _gameItemMax;

	[SerializeField]
	private UISprite _selectedAbility;

	[SerializeField]
	private GameObject _abilityMax;

	[SerializeField]
	private DungeonBPBreakMeter _breakMeter;

	[SerializeField]
	private NumberImage _bpCardAmount;

	[SerializeField]
	private GameObject _bpUpTimeRoot;

	[SerializeField]
	private RemainingTimeViewer _bpUpTime;

	[SerializeField]
	private UISprite _bpUpRatio;

	[SerializeField]
	private PhysicalBar _physicalGauge;

	[SerializeField]
	private NumberImage _chanceAmuletNum;

	[SerializeField]
	private OnAndOffSwitch _braveModeSwitch;

	private DungeonState _state;

	private DungeonBattleController _battleController;

	void Awake ()
	{
		// as the scene file wired: the floor select button and the explanation button
		UIButtonMessage floor = _floorSelectButtonBg.gameObject.AddComponent<UIButtonMessage> (); floor.target = gameObject; floor.functionName = "OnTapFloorSelector";
		// Both UIButtonMessage components send to this object by name, so the function names must
		// match the private handlers below.
		UIButtonMessage help = new GameObject ("OnTapExplanationButton").AddComponent<UIButtonMessage> (); help.transform.parent = transform; help.target = gameObject; help.functionName = "OnTapExplanationButton";
	}

	public void SetController (DungeonBattleController controller)
	{
		_battleController = controller;
	}

	public void Setup ()
	{
		_state = DungeonLogic.GetState ();

		// Removing before adding keeps a single subscription even when Setup runs more than once.
		_braveModeSwitch.onValueChange -= SetBraveMode;
		_braveModeSwitch.onValueChange += SetBraveMode;
		_braveModeSwitch.onTapDelegate = OnTapBraveModeButton;

		int amuletAmount = _state.GetChanceAmuletAmount ();
		// Brave mode starts on only if it was chosen and at least one chance amulet remains.
		_braveModeSwitch.InitState (_state.useBraveMode && amuletAmount > 0);

		UpdateBP ();
		UpdateEventGameItemInfo ();
		UpdateMemberInfo ();
		UpdateBPBreakMeter ();
		UpdateBPCardButton ();
		UpdateSelectedFloor ();
		UpdateChanceAmulet ();
		UpdatePhysicalGauge ();
		UpdateGameItem ();
		UpdateAbilityIcon ();
		UpdateHeroTime ();
	}

	public void UpdateBP ()
	{
		const EventPointType TYPE = EventPointType.BP;

		// Both totals count BP in the current term only.
		EventTermLargeData currentTermData = _state.dungeonInfo.GetTermData ();

		_personalBP.text = _state.dungeonInfo.GetTermTotalPoint (TYPE, currentTermData.termNumber).ToString ();
		_teamBP.text = _state.dungeonInfo.GetTeamTermTotalPoint (TYPE, currentTermData.termNumber).ToString ();
	}

	public void UpdateEventGameItemInfo ()
	{
		// A ratio of exactly 1 means no BP item bonus and shows dashes with the empty icon; any
		// other ratio is shown as a whole number with the item's icon.
		if (_state.gameItemBpRatio == 1f) {
			_bpRatioNumber.SetNumberFormat ("--");

			_bpGameItemIcon.gameObject.SetActive (false);
			_noBpGameItemIcon.SetActive (true);
		} else {
			_bpRatioNumber.SetNumber ((long)_state.gameItemBpRatio);
			_bpGameItemIcon.gameObject.SetActive (true);
			_bpGameItemIcon.SetGameItemData ((int)_state.bpUpGameItemId);
			_noBpGameItemIcon.SetActive (false);
		}
			
		// Zero percent means no combo item; any other value is shown with the "+{0}p" format, for
		// example +5p.
		if (_state.gameItemComboPercentage == 0f) {
			_comboPercentageNumber.SetNumberFormat ("--p");

			_comboGameItemIcon.gameObject.SetActive (false);
			_noComboGameItemIcon.SetActive (true);
		} else {
			_comboPercentageNumber.SetNumber (_state.gameItemComboPercentage, format : "+{0}p");
			_comboGameItemIcon.gameObject.SetActive (true);
			_comboGameItemIcon.SetGameItemData ((int)_state.comboGameItemId);
			_noComboGameItemIcon.SetActive (false);
		}
	}

	public void UpdateMemberInfo ()
	{
		_playWithNum.SetNumber (_state.partyPlayerCount);

		int playerCount = DungeonLogic.GetState ().partyPlayerCount;

		// Six or more players shows the party-full marker.
		if (playerCount >= 6) {
			_partyMax.SetActive (true);
		} else {
			_partyMax.SetActive (false);
		}

		_teammateNum.SetNumber (_state.teammateCount);
	}

	public void UpdateBPCardButton ()
	{
		_bpCardAmount.SetNumber (_state.GetTeamEventCheerAmount ());

		if (_state.HasEventCheer (false)) {
			_bpUpTimeRoot.SetActive (true);
			_bpUpTime.Setup (_state.teamEventCheer.expiredAt);
			// The timer icon's sprite name is built from the cheer bonus value.
			_bpUpRatio.spriteName = $"wait_timer_icon_{_state.eventCheerBonus}";
			_bpUpRatio.MakePixelPerfect ();
		} else {
			_bpUpTimeRoot.SetActive (false);
		}
	}

	public void UpdateSelectedFloor ()
	{
		_currentFloor.SetNumber (_state.selectedFloor);

		// A boss floor switches the icon and button background to the dragon and red variants and
		// crossfades to the boss BGM over 0.5; other floors use the normal set. The sky background
		// follows the floor in both cases.
		if (_state.HasBossInSelectedFloor ()) {
			_floorSelectIcon.spriteName = "btn_floor_change_dragon";
			_floorSelectIcon.MakePixelPerfect ();
			_floorSelectButtonBg.spriteName = "btn_floor_change_bgred";
			SoundManager.Instance.Crossfade (BgmId.DungeonBoss, 0.5f);
		} else {
			_floorSelectIcon.spriteName = "btn_floor_change_icn";
			_floorSelectIcon.MakePixelPerfect ();
			_floorSelectButtonBg.spriteName = "btn_floor_change_bg";
			SoundManager.Instance.Crossfade (BgmId.DungeonNormal, 0.5f);
		}

		_battleController.backgroundController.SetSkyBg (_state.selectedFloor);
	}

	public void UpdateGameItem ()
	{
		if (_state.selectedGameItem == null) {
			_selectedGameItem.gameObject.SetActive (false);
			_gameItemMax.SetActive (false);
			_noSelectGameItem.SetActive (true);
		} else {
			_selectedGameItem.gameObject.SetActive (true);
			_noSelectGameItem.SetActive (false);
			_selectedGameItem.SetGameItemData (_state.selectedGameItem);
			_gameItemMax.SetActive (_state.selectedGameItem.isMaxExperiencePoint);
		}
	}

	public void UpdateAbilityIcon ()
	{
		if (_state.abilityType != null && _selectedAbility != null) {
			_selectedAbility.spriteName = SpriteNameUtil.GetAbilityIcon (_state.abilityType.Value);
			_selectedAbility.MakePixelPerfect ();

			int currentValue = _state.player.GetAbilityValue (_state.abilityType.Value);
			// The cap is the player's upper ability plus its bonus, and the max marker shows once
			// the current value reaches it.
			int maxValue = _state.player.GetUpperAbility (_state.abilityType.Value) + PlayerUpperAbilityExt.GetUpperAbilityBonus (_state.player);
			bool isMax = currentValue >= maxValue;

			_abilityMax.SetActive (isMax);

		} else {
			FieldingPositionType positionType = _state.player.fieldingPositionType;
			// With no chosen ability, fielders show the fielding icon and every other position
			// shows the power icon, with no max marker.
			AbilityType abilityType = positionType == FieldingPositionType.Fielder ? AbilityType.Fielding : AbilityType.Power;
			_selectedAbility.spriteName = SpriteNameUtil.GetAbilityIcon (abilityType);
			_selectedAbility.MakePixelPerfect ();
			_abilityMax.SetActive (false);
		}
	}

	public void UpdateBPBreakMeter ()
	{
		int bossFever = (int)_state.teamEventFever.point;
		int maxFever = (int)_state.teamEventFever.maxPoint;

		// An expired fever that has reached its maximum is reset to 0 in the shared state as well
		// as on the meter.
		if (_state.teamEventFever.IsExpired () && bossFever >= maxFever) {
			_state.teamEventFever.point = 0;
			bossFever = 0;
		}

		_breakMeter.Setup (bossFever, maxFever);
	}

	public void UpdateChanceAmulet ()
	{
		_chanceAmuletNum.SetNumber (_state.GetChanceAmuletAmount ());
	}

	public void UpdatePhysicalGauge ()
	{
		var userData = MyUserData.Instance;
		_physicalGauge.Set (userData.physical, userData.maxPhysical);
	}

	public void UpdateHeroTime ()
	{
		_battleController.backgroundController.UpdateHeroTimeBg ();

		// The timer shows only while an active hero-time team cheer exists, and its expiry turns
		// the hero-time background off through the battle controller.
		var teamCheer = _state.GetEnableTeamEventCheer (TeamEventCheerLargeData.Type.DungeonHeroTime, false);
		if (teamCheer != null) {
			_heroTime.gameObject.SetActive (true);
			_heroTime.Setup (teamCheer.expiredAt);
			_heroTime.onExpire += delegate {
				_battleController.backgroundController.UpdateHeroTimeBg (false);
			};

			var assetInfo = AssetInfo.FromEventUniqueUIAtlas (_state.eventId.Value);
			// Falls back to the default dungeon atlas when the event's own atlas is not cached.
			if (!Beltelio.Assets.AssetBundleDatabase.IsCached (assetInfo.AssetBundleName, Beltelio.Assets.AssetBundleLoadOptions.Default)) {
				assetInfo = AssetInfo.GetDefaultDungeonUniqueUIAtlas ();
			}

			_heroTimeBackground
				.Show (assetInfo.AssetBundleName, assetInfo.AssetName, "stage_cheer_background")
				.OnCompleted (delegate (Beltelio.Operation op) {
				if (op.Success) {
					// The sprite is resized only after it loads successfully.
					_heroTimeBackground.MakePixelPerfect ();
				}
			});
		} else {
			_heroTime.gameObject.SetActive (false);
		}
	}

	public void Show (Action onShowComplete)
	{
		gameObject.SetActive (true);
		// Refreshes the gauge every second, starting after 0.1 seconds, until Hide cancels it.
		InvokeRepeating ("UpdatePhysicalGauge", 0.1f, 1f);

		if (onShowComplete != null) {
			onShowComplete ();
		}
	}

	public void Hide (Action onHideComplete)
	{
		CancelInvoke ("UpdatePhysicalGauge");
		gameObject.SetActive (false);

		if (onHideComplete != null) {
			onHideComplete ();
		}
	}

	private void SetBraveMode (bool isModeOn)
	{
		_state.useBraveMode = isModeOn;
	}

	private void OnTapFloorSelector ()
	{
		// The floor display refreshes after the selection window closes, reading the floor that
		// the window wrote to the state.
		DungeonFloorSelectWindow.Open (delegate {
			UpdateSelectedFloor ();
		});
	}

	private void OnTapBraveModeButton ()
	{
		var chanceAmuletAmount = _state.GetChanceAmuletAmount ();
		// With no amulets the switch is blocked from changing and the purchase confirmation opens;
		// otherwise the change is allowed.
		if (chanceAmuletAmount <= 0) {
			_braveModeSwitch.canChangeValue = false;
			DungeonLogic.OpenChanceAmuletBuyConfirmWindow ();
		} else {
			_braveModeSwitch.canChangeValue = true;
		}
	}

	private void OnTapExplanationButton()
	{
		DungeonHelpWindow.Open(true, false);
	}
}
