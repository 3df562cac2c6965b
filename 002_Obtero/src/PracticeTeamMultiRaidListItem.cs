/*
 * Fills one practice-list row for a team multi-raid from the TeamMultiRaidLargeData in its list
 * parameter, plus the PracticeState's combo ratio and attacked players. SetUp stores that data;
 * RefreshAssetBundleImages and the once-per-second UpdateExpired timer, which Init starts and
 * Format stops, then read it.
 */
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

/// <summary>
/// チーム！A殲滅戦の要素を持つリストアイテム
/// リスト格納時のListParam及びセットアップ対応
/// </summary>
public class PracticeTeamMultiRaidListItem : PracticeListEventAreaItem {

	// MARK: ======================== フィールド変数宣言 ========================
	#region フィールド変数

	/// <summary>
	/// レイドモンスターのアイコン画像
	/// </summary>
	[SerializeField]
	private UISprite _raidIcon;

	/// <summary>
	/// 名前
	/// </summary>
	[SerializeField]
	private UILabel _name;

    /// <summary>
    /// 敵の残りHP
    /// </summary>
	[SerializeField]
	private MiniGameHitPointMultiLayerGauge _hpSlider;

    /// <summary>
    /// 残り時間表示
    /// </summary>
	[SerializeField]
	private NumberImage _remainTime;

	/// <summary>
	/// コンボログに関するパーツ一式
	/// </summary>
	[SerializeField]
	private GameObject _comboRoot;

    /// <summary>
    /// コンボの倍率
    /// </summary>
	[SerializeField]
	private NumberImage _comboNumber;

    /// <summary>
    /// 挑んだプレイヤーの数の親オブジェクト
    /// </summary>
	[SerializeField]
	private GameObject _attackedPlayerRoot;

    /// <summary>
    /// 挑んだプレイヤー数
    /// </summary>
	[SerializeField]
	private NumberImage _attackedPlayerNumber;

	/// <summary>
	/// レベル
	/// </summary>
	[SerializeField]
	private NumberImage _levelNumber;

	/// <summary>
	/// チーム！A殲滅戦のデータ
	/// </summary>
    private TeamMultiRaidLargeData _teamMultiRaid;

	#endregion

	// MARK: ======================== セットアップ・フォーマット ========================
	#region セットアップ・フォーマット

	/// <summary>
	/// 基本のデータをセットアップ
	/// </summary>
	/// <param name="listItemParam">リストアイテムパラメータクラスまたは、派生クラス</param>
	public override void SetUp(ListItemParam listItemParam) {
		base.SetUp(listItemParam);
		// A parameter of another type logs an error and returns after base.SetUp, leaving any
		// fields from an earlier setup in place.
		if (!(listItemParam.val is TeamMultiRaidLargeData)) {
			UnityEngine.Debug.LogError("參數的型不正確");
			return;
		}

		PracticeState state = PracticeServiceGenerated.New().GetState();
		_teamMultiRaid = (TeamMultiRaidLargeData) listItemParam.val;

		string practiceListTeamMultiRaidName = Localization.instance.Get("practice_list_team_multi_raid_name");
		_name.text = string.Format(practiceListTeamMultiRaidName, _teamMultiRaid.multiRaid.name);
		_levelNumber.number = _teamMultiRaid.multiRaid.level;

		// The same event-wide maximum as the detail screen: the event's strongest raid supplies
		// the gauge's top life.
		int maxLife = MasterDataManager.GetStrongestMultiRaid(_teamMultiRaid.eventId).life;
        _hpSlider.Setup(_teamMultiRaid.remainLife, _teamMultiRaid.multiRaid.life, maxLife);

		RefreshAssetBundleImages();

		// コンボ数表示
		float combo = (state.teamMultiRaidComboRatio != null) ? (float) state.teamMultiRaidComboRatio : 1f;
		// The combo ratio defaults to 1 when the state has none, and the combo parts show only
		// above 1: 1.5 shows "1.5", while 1.0 hides them.
		if (combo > 1) {
			_comboRoot.SetActive(true);
			_comboNumber.SetNumberFormat(combo.ToString("0.0"));
		} else {
			_comboRoot.SetActive(false);
		}

		// 挑んだ人数表示
		var attackedPlayers = state.GetTeamMultiRaidAttackedPlayer(_teamMultiRaid.id);
		var numPlayers = (attackedPlayers != null) ? attackedPlayers.Count : 0;
		_attackedPlayerNumber.SetNumber(numPlayers);
		// The player count comes from the state by this raid's id, and the count root is hidden at
		// zero.
		_attackedPlayerRoot.SetActive(numPlayers > 0);

		SetEventId(_teamMultiRaid.eventId);

		// 残り時間更新
		UpdateExpired();
    }

	// アセットバンドル画像更新
	public override void RefreshAssetBundleImages() {
		AssetInfo assetInfo = AssetInfo.FromMultiRaidFace(_teamMultiRaid.multiRaid.GetAttrsData().characterId);
		string spriteName = SpriteNameUtil.GetTeamMultiRaidFace(_teamMultiRaid);
		_raidIcon.Show(assetInfo.AssetBundleName, assetInfo.AssetName, spriteName);
	}

	/// <summary>
	/// セットアップ時に実行する
	/// </summary>
	public override void Init() {
		base.Init();

		// 残り時間更新用関数の呼び出し
		InvokeRepeating("UpdateExpired", 0.1f, 1.0f);
	}

	/// <summary>
	/// 解除時に実行する
	/// </summary>
	public override void Format() {
		base.Format();

		// 残り時間更新用関数の停止
		CancelInvoke("UpdateExpired");
	}

	#endregion

	// MARK: ======================== プライベートメソッド ========================
	#region プライベートメソッド
	
	/// <summary>
	/// イベント時間表示を更新する
	/// </summary>
	private void UpdateExpired() {
		// Returns while no raid data is stored, so the timer does nothing until SetUp has run;
		// SetUp also calls this once directly, so the time shows before the timer fires.
		if (_teamMultiRaid == null) {
			return;
		}

		_remainTime.SetNumberFormat(_teamMultiRaid.GetRemainTimeText());
	}

	#endregion
}
