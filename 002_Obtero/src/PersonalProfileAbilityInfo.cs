/*
 * Renders the ability section of a profile. It shows rank, total ability, the remaining amount to
 * the next rank, a growth-lock badge, one PersonalProfileAbilityTableCell per practised ability,
 * and one of three tips panels. SetData picks the tips panel (rank cap reached, league-synced, or
 * default). It then builds either a detail view, which shows base, bonus and equipment-added
 * values without league caps, or a league-sync view, which shows synced values with equipment
 * bonuses capped by the synced league. Awake creates the cells from Resources prefabs, Init hooks
 * each cell's alert tap to this class, and Format unhooks them. The league, message and equipment
 * data kept from the last SetData drive the two alert dialogs.
 */
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class PersonalProfileAbilityInfo : Beltelio.Scene.BaseScript
{
	#region Serialized Fields

	[SerializeField]
	private NumberImage _rank;

	[SerializeField]
	private GameObject _maxRankObject;

	[SerializeField]
	private UISprite _remainTotalAbilityTitle;

	[SerializeField]
	private NumberImage _remainTotalAbility;

	[SerializeField]
	private NumberImage _totalAbility;

	[SerializeField]
	private NumberImage _totalAbilityForLeagueSync;

	[SerializeField]
	private GameObject _totalAbilityAlertIcon;

	/// <summary> リーグシンク対応能力値かどうかで切り替わるオブジェクト(特集ページのオブジェクトなど共通表示以外は無し) </summary>
	[SerializeField]
	private GameObject[] _activeSwitchWhenSyncedLeagueObjects;

	[SerializeField]
	private GameObject _detailButton;

	[SerializeField]
	private GameObject _detailRoot;

	[SerializeField]
	private UISprite _growthLockIcon;

	[SerializeField]
	private UISprite _growthLockName;

	[SerializeField]
	private PersonalProfileAbilityTableCell[] _abilityTableCells;

	[SerializeField]
	private DefaultTips _defaultTips;

	[SerializeField]
	private SyncedLeagueTips _syncedLeagueTips;

	[SerializeField]
	private PlayerMaxTips _playerMaxTips;

	/// <summary>
	/// The panel chosen by the last SetData; it stays null until then, so OnTapHelp does nothing
	/// before data is set.
	/// </summary>
	private TipsBase _currentTips;
	private EquippedUserGameItemData _currentEquippedUserGameItemData;
	/// <summary>
	/// These three are reset on every SetData. The league and its message are filled only in the
	/// league-sync view, so in the detail view both alert taps return early.
	/// </summary>
	private LeagueMinimumData _currentAlertLeague = null;
	private string _currentAlertLeagueMessage = string.Empty;

	#endregion Serialized Fields

	#region UI callbacks

	/// <summary>
	/// Cells call back here when their alert icon is tapped; Format removes the callbacks before
	/// base cleanup.
	/// </summary>
	/// <summary>The scene file held, under the root, a cell for each of the four abilities a position practises.</summary>
	static T[] SceneCells<T>(GameObject root) where T : Component
	{
		// Always builds four cells, each created under root from the Resources prefab named after
		// T (for example "AbilityTableCell"). The SetData loops index these cells by ability
		// position, so abilityTypesForPractice must hold at most four entries.
		var cells = new T[4];
		for(int i = 0; i < cells.Length; i++) {
			cells[i] = NGUITools.AddChild(root, Resources.Load<GameObject>(typeof(T).Name)).GetComponent<T>();
		}
		return cells;
	}

	public override void Awake()
	{
		base.Awake();
		// The created cells replace whatever the inspector assigned, and they must exist before
		// Init assigns their tap callbacks.
		_abilityTableCells = SceneCells<PersonalProfileAbilityTableCell>(gameObject);
		// Only these two panels build cells; PlayerMaxTips keeps the empty base FillCells.
		_defaultTips.FillCells();
		_syncedLeagueTips.FillCells();
		// as the prefab wired: the league sync total's alert icon, and the help button
		WireTaps(new GameObject[] { _totalAbilityAlertIcon }, new string[] { "OnTapSyncedLeagueAlert" });
		WireTaps("OnTapHelp");
	}

	public override void Init()
	{
		base.Init();

		foreach(var cell in _abilityTableCells) {
			// Each cell reports its tapped ability type back to OnTapEquippedAbilityAlertIcon.
			cell.onTapAlertIcon = OnTapEquippedAbilityAlertIcon;
		}
	}

	public override void Format()
	{
		foreach(var cell in _abilityTableCells) {
			cell.onTapAlertIcon = null;
		}

		base.Format();
	}

	#endregion

	public void SetData(ProfilePlayerDetailPlayerData playerData, bool isDetail)
	{
		// Entry i of abilityTypes fills cell i, here and in the tips panels, so list order sets
		// the display order.
		var abilityTypes = playerData.positionData.abilityTypesForPractice;
		var currentAbilityTotal = playerData.GetTotalAbility();

		var bonusTotal = 0;
		// isLeagueSync decides the panel only when the rank cap is not reached, so a capped
		// league-sync player still gets PlayerMaxTips; for example, max 300 and total 300 picks
		// PlayerMaxTips regardless of sync. isLeagueSync also drives the synced styling below.
		var isLeagueSync = playerData.IsLeagueSyncAbility();

		// 背番号の上限に達してる
		if(playerData.GetMaxTotalAbility() <= currentAbilityTotal) {
			_currentTips = _playerMaxTips;

		// シンク対象リーグで能力値の上限に達してる
		} else if(isLeagueSync) {
			_currentTips = _syncedLeagueTips;

		// 育成可
		} else {
			_currentTips = _defaultTips;
		}

		_currentTips.SetUp(playerData);
		// Exactly one panel is left active, the one in _currentTips, which OnTapHelp later uses
		// for the help anchor.
		_defaultTips.SetActive(_currentTips == _defaultTips);
		_syncedLeagueTips.SetActive(_currentTips == _syncedLeagueTips);
		_playerMaxTips.SetActive(_currentTips == _playerMaxTips);

		// Synced styling (red values, and the synced total shown instead of the plain one) applies
		// only to a league-sync player in the non-detail view; every other call turns it off.
		SwitchSyncedLeagueObjects(!isDetail && isLeagueSync);

		_detailButton.SetActive(!isDetail);
		_detailRoot.SetActive(isDetail);

		_rank.SetNumber(playerData.rank);
		ChangeGrowthLock(playerData.GetGrowthLockLeague());
		_totalAbility.SetNumber(currentAbilityTotal);

		_currentAlertLeague = null;
		_currentAlertLeagueMessage = string.Empty;
		// The equipped items are fetched once and reused by both views and by a later equipment
		// alert tap.
		_currentEquippedUserGameItemData = playerData.GetEquippedData(UserGameItemLargeData.mainEquipItemPriority);

		// 一つの装備品で複数の能力に影響を与えるので、先に計算しておく
		// inspector上での登録順（ＡＢＣ）＝狙いの装備品の能力への影響順（StatusA→StatusB→StatusC）になってないと計算が狂うので注意

		// 全体バージョン（現在タブ:リーグシンク限界値無し）
		if(isDetail) {
			// 連盟シンクなしで装備品足す
			var equippedAbilityData = new EquippedAbilityData(_currentEquippedUserGameItemData, null);

			for(int i = 0; i < abilityTypes.Count; i++) {
				var type = abilityTypes[i];

				var playerOriginAbility = playerData.GetAbilityValue(type);
				var equippedAbility = equippedAbilityData.GetSumData(type);

				int maxUpperAbility = playerData.avatar.GetMaxUpperAbility(type);
				// Only the part above the avatar's upper limit counts as bonus. For example,
				// origin 95 with upper limit 80 gives bonus 15; the cell then shows 80 on the left
				// and 95 plus the equipment value on the right, and 15 is added to bonusTotal.
				// Origin 70 with upper limit 80 gives Max(-10, 0) = 0, so the left value is 70.
				int currentBonus = Mathf.Max(playerOriginAbility - maxUpperAbility, 0);

				// 基本能力[コロンで分けた後の１要素目] [PersonalProfileAbilityTableCell.left]
				//      ＝ 基本能力 - ボーナス能力					[元の能力値]
				//
				// ボーナス能力[コロンで分けた後の２要素目] [PersonalProfileAbilityTableCell.right]
				//		＝ ボーナス能力 + 装備品ボーナス			[ボーナス装備品込]
				var cell = _abilityTableCells[i];
				cell.SetUp(type, playerOriginAbility - currentBonus, playerOriginAbility + equippedAbility.value, currentBonus);
				// bonusTotal grows only in this detail loop; it feeds the remaining-bonus figure
				// shown at max rank.
				bonusTotal += currentBonus;
			}
		}
		// リーグシンクタブ表示（特集ページ以外）
		else {
			var formattedLeagueSyncedTotal = playerData.GetLeagueSyncTotalAbility();

			// シンクした能力値表示
			_totalAbilityForLeagueSync.SetNumber(formattedLeagueSyncedTotal);
			// The alert icon appears only when syncing lowers the total, for example a synced 250
			// against an actual 280.
			_totalAbilityAlertIcon.SetActive(formattedLeagueSyncedTotal < currentAbilityTotal);

			// シンクした時の装備品能力補正計算
			_currentAlertLeague = playerData.GetSyncedLeagueData();
			// When no synced league is found, no message is built and _currentAlertLeague stays
			// null, so both alert taps then return without acting.
			if(_currentAlertLeague != null) {
				_currentAlertLeagueMessage = string.Format(Localization.instance.Get("profile_ability_league_sync_limit_message"), _currentAlertLeague.name, _currentAlertLeague.GetPlayerMaxTotalAbility(playerData));
			}
			var syncEquippedAbilityData = new EquippedAbilityData(_currentEquippedUserGameItemData, _currentAlertLeague);
			var formattedParameter = playerData.GetLeagueSyncAbility();

			for(int i = 0; i < abilityTypes.Count; i++) {
				var type = abilityTypes[i];
				var parameter = formattedParameter.GetAbilityValue(type);
				var syncedEquippedAbility = syncEquippedAbilityData.GetSumData(type);

				// 基本能力値 = シンクした基本能力値
				// equipSyncedAbility = シンクした能力値 +装備品ボーナス
				var cell = _abilityTableCells[i];
				// The cell adds only the capped equipment value and shows its alert icon when the
				// cap applied. The bonus is 0 because synced values are not split into base and
				// bonus.
				cell.SetUp(type, parameter, parameter +  syncedEquippedAbility.cappedValue, 0, syncedEquippedAbility.isCapped);
			}
		}

		string nextTitleKey = "txt_nextrank";
		bool showMax = false;
		// There are three outcomes. Below max rank, the figure is border minus total (border 320,
		// total 300 gives 20). At max rank, in the detail view and at the rank cap, the title
		// switches and the figure is abilityBonusPointLimit minus bonusTotal. Any other max-rank
		// case hides the figure and shows the max object.
		if(playerData.isMaxRank) {
			// 3枠目、つまり上限値 = ボーナスポイントとして足した分（2枠目）
			if(isDetail && playerData.GetMaxTotalAbility() <= currentAbilityTotal) {
				nextTitleKey = "txt_bonusremain";
				_remainTotalAbility.SetNumber(MasterDataManager.abilityBonusPointLimit - bonusTotal);
			} else {
				showMax = true;
			}
		} else { // 次の背番号に必要な総合値
			_remainTotalAbility.SetNumber(playerData.nextRank.border - currentAbilityTotal);
		}
		_remainTotalAbilityTitle.spriteName = nextTitleKey;
		_remainTotalAbilityTitle.MakePixelPerfect();

		_remainTotalAbility.gameObject.SetActive(!showMax);
		_maxRankObject.SetActive(showMax);
	}

	private void SwitchSyncedLeagueObjects(bool isSyncedLeagueView)
	{
		// This runs on every SetData, so moving from a synced player to a normal one restores the
		// plain total and sets every cell's value colour back to black.
		foreach(var syncedLeagueObject in _activeSwitchWhenSyncedLeagueObjects) {
			syncedLeagueObject.SetActive(isSyncedLeagueView);
		}

		_totalAbility.gameObject.SetActive(!isSyncedLeagueView);
		_totalAbilityForLeagueSync.gameObject.SetActive(isSyncedLeagueView);

		var valueColor = isSyncedLeagueView ? Color.red : Color.black;
		foreach(var cell in _abilityTableCells) {
			cell.SetValueColor(valueColor);
		}
	}

	/// <summary>
	/// 成長ロック切り替え
	/// </summary>
	/// <param name="growthLockLeague">nullの場合解除</param>
	public void ChangeGrowthLock(LeagueMinimumData growthLockLeague)
	{
		// Defaults are the unlocked sprites. A locked league appends its id to the label sprite
		// name, so id 3 gives "btn_txt_lock_3".
		string iconSpriteName = "btn_unlock";
		string nameSpriteName = "btn_txt_lock";
		if(growthLockLeague != null) {
			iconSpriteName = "btn_locked";
			nameSpriteName = string.Format("btn_txt_lock_{0}", growthLockLeague.id);
		}

		_growthLockIcon.spriteName = iconSpriteName;
		_growthLockIcon.MakePixelPerfect();

		_growthLockName.spriteName = nameSpriteName;
		_growthLockName.MakePixelPerfect();
	}

	private void OnTapEquippedAbilityAlertIcon(AbilityType abilityType)
	{
		//装備してるものがない
		if(_currentAlertLeague == null || _currentEquippedUserGameItemData == null) {
			return;
		}

		// Hands the tapped ability, the equipped items as a list, the synced league and the
		// current scene's dialog colour to EquippedAbilityCapProcess.
		var currentScene = SceneManager.Instance.GetCurrentMainScene() as SceneRoot;

		EquippedAbilityCapProcess.StartProcess(abilityType, _currentEquippedUserGameItemData.ToList(), _currentAlertLeague, currentScene.GetSystemMessageDialogColor());
	}

	/// <summary>
	/// リーグシンクタブの警告アイコンタップ時
	/// </summary>
	private void OnTapSyncedLeagueAlert()
	{
		// 今チェックしているタブに警告が無いなら何もしない
		if(string.IsNullOrEmpty(_currentAlertLeagueMessage)) {
			return;
		}

		var currentScene = SceneManager.Instance.GetCurrentMainScene() as SceneRoot;
		// The dialog offers Close and a read-help button; the help button leads to
		// GoToSyncedLeagueAlertHelp.
		var params1 = DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Close, currentScene.GetSystemMessageDialogColor());
		var params2 = DialogBase.CreateSpriteButtonParams("btn_txt_read_help", currentScene.GetSystemMessageDialogColor(), GoToSyncedLeagueAlertHelp);

		DialogWindow.Open(Localization.instance.Get("profile_ability_league_sync_limit_title"), _currentAlertLeagueMessage, params1, params2, colorType: currentScene.GetSystemMessageDialogColor());
	}

	/// <summary>
	/// 能力リミット説明ページヘ遷移
	/// </summary>
	private void GoToSyncedLeagueAlertHelp()
	{
		// ヘルプページへ
		SceneManager.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutAbilityoverlimit);
	}

	private void OnTapHelp()
	{
		if(_currentTips == null) {
			return;
		}

		// The help anchor comes from whichever tips panel SetData chose last.
		SceneManager.Instance.ChangeScene<HelpDetailScene>(_currentTips.GetHelpAnchorName());
	}

	#region internal class
	/// <summary>
	/// Each panel is a serializable plain class whose inspector-assigned root is shown or hidden by
	/// SetActive. Subclasses supply the help anchor and may override FillCells and SetUp.
	/// </summary>
	[System.Serializable]
	public abstract class TipsBase
	{
		[SerializeField]
		private GameObject _contentsRoot;

		public abstract HelpSectionLargeData.AnchorName GetHelpAnchorName();
		public virtual void SetUp(ProfilePlayerDetailPlayerData playerData) { }
		public void SetActive(bool value) { _contentsRoot.SetActive(value); }
		public virtual void FillCells() { }
		protected GameObject contentsRoot { get { return _contentsRoot; } }
	}

	[System.Serializable]
	public class DefaultTips : TipsBase
	{
		#region Serialized Fields

		[SerializeField]
		private UISprite[] _abilityTypeIcons;

		[SerializeField]
		private AbilityTableCell[] _abilityTableCells;

		#endregion Serialized Fields

		public override void FillCells()
		{
			_abilityTableCells = SceneCells<AbilityTableCell>(contentsRoot);
			// One icon sprite is added as a child of each cell, so icon i always pairs with cell i
			// in SetUp.
			_abilityTypeIcons = System.Array.ConvertAll(_abilityTableCells, cell => NGUITools.AddChild<UISprite>(cell.gameObject));
		}

		/// <summary>
		/// ハイライト時用の上限能力値情報表示
		/// </summary>
		/// <param name="playerData"></param>
		public override void SetUp(ProfilePlayerDetailPlayerData playerData)
		{
			var abilityTypes = playerData.positionData.abilityTypesForPractice;

			for(int i = 0; i < abilityTypes.Count; i++) {
				var abilityType = abilityTypes[i];
				var cell = _abilityTableCells[i];
				var abilityTypeIcon = _abilityTypeIcons[i];
				// Each cell shows the player's upper ability for that ability type.
				cell.SetUp(abilityType, playerData.upperAbility.GetUpperAbility(abilityType));

				var abilityIcon = SpriteNameUtil.GetStatusIcon(abilityType);
				abilityTypeIcon.spriteName = abilityIcon;
				abilityTypeIcon.MakePixelPerfect();
			}
		}

		public override HelpSectionLargeData.AnchorName GetHelpAnchorName()
		{
			return HelpSectionLargeData.AnchorName.AboutAbilitydetail;
		}
	}

	[System.Serializable]
	public class SyncedLeagueTips : TipsBase
	{
		[SerializeField]
		private UILabel _txtCurrentLeagueLimit;

		[SerializeField]
		private UILabel _txtNextLeague;

		[SerializeField]
		private AbilityTableCell[] _abilityTableCells;

		public override void FillCells()
		{
			_abilityTableCells = SceneCells<AbilityTableCell>(contentsRoot);
		}

		public override void SetUp(ProfilePlayerDetailPlayerData playerData)
		{
			// Requires both a synced league and a next league, since their fields are read
			// directly.
			var currentLeagueData = playerData.GetSyncedLeagueData();
			_txtCurrentLeagueLimit.text = string.Format(Localization.instance.Get("profile_ability_tips_league_sync_current_league_limit"), currentLeagueData.name, currentLeagueData.maxTotalAbility);

			var nextLeagueData = currentLeagueData.GetNextLeagueData();
			_txtNextLeague.text = string.Format(Localization.instance.Get("profile_ability_tips_league_sync_next_league"), nextLeagueData.name);

			var abilityTypes = playerData.positionData.abilityTypesForPractice;

			for(int i = 0; i < abilityTypes.Count; i++) {
				var abilityType = abilityTypes[i];
				var cell = _abilityTableCells[i];
				cell.SetUp(abilityType, playerData.upperAbility.GetUpperAbility(abilityType));
			}
		}

		public override HelpSectionLargeData.AnchorName GetHelpAnchorName()
		{
			return HelpSectionLargeData.AnchorName.AboutAbilitydetailsync;
		}
	}

	[System.Serializable]
	public class PlayerMaxTips : TipsBase
	{
		/// <summary>
		/// Has nothing to fill or set up; only the help anchor differs from the base.
		/// </summary>
		public override HelpSectionLargeData.AnchorName GetHelpAnchorName()
		{
			return HelpSectionLargeData.AnchorName.AboutAbilitydetailstop;
		}
	}
	#endregion
}
