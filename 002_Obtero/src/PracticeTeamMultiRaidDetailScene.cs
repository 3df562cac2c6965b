/*
 * Shows the detail screen for one team multi-raid chosen from the practice list, and lets the
 * player launch it. Each method fetches RaidTeamState from RaidTeamServiceGenerated for its data;
 * the one exception is the raid-ticket flag, which SetData copies once. Init fills the monster
 * face, HP gauge, attacked players, combo ratio, next reward, cheer-card area, amulet count and
 * ticket requirement. StartScene hooks the back button and starts a one-second remain-time timer
 * that Format cancels, and OnFadeInComplete reveals the start button, cheer area, NPC speech and
 * player list. The start button checks physical, then tickets, calls the prepare API and starts
 * the minigame after any explanation board; the back button fades out, and OnFadeOutComplete then
 * adds the practice list scene.
 */
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// チーム！A殲滅戦の詳細画面クラス
/// </summary>
public class PracticeTeamMultiRaidDetailScene : CanFadeSceneRoot {
	/// <summary>
	/// 画面上に表示する最大のプレイヤー数
	/// </summary>
	private const int NUM_DISPLAY_PLAYER_MAX = 5;

    /// <summary>
    /// combo_line_upperのサイズ
    /// </summary>
    private const int COMBO_LINE_WIDHT = 52;

	// MARK: ======================== フィールド変数宣言 ========================   
	#region フィールド変数

	#region UIGameObject

	/// <summary>
	/// マルチレイドモンスターのアイコン画像
	/// </summary>
	[SerializeField]
    private UISprite _icon;

    /// <summary>
    /// マルチレイドモンスターの名前ラベル
    /// </summary>
	[SerializeField]
	private UILabel _nameLabel;

    /// <summary>
    /// マルチレイドモンスターの必要体力ラベル
    /// </summary>
	[SerializeField]
	private UILabel _physicalLabel;

    /// <summary>
    /// マルチレイドモンスターのHPゲージ
    /// </summary>
	[SerializeField]
	private MiniGameHitPointMultiLayerGauge _lifeGauge;

    /// <summary>
    /// 残り時間数値画像
    /// </summary>
	[SerializeField]
	private NumberImage _remainTime;

	/// <summary>
	/// コンボ数値画像
	/// </summary>
	[SerializeField]
	private NumberImage _comboNumber;

    /// <summary>
    /// 挑んだプレイヤーのアバター表示を一つにまとめたRoot
    /// </summary>
	[SerializeField]
	private GameObject _attackedPlayersRoot;

    /// <summary>
    /// 挑んだプレイヤー数ラベル
    /// </summary>
	[SerializeField]
	private UILabel _attackedPlayerNumberLabel;

    /// <summary>
    /// 挑んだプレイヤーのアバター表示リスト
    /// </summary>
	[SerializeField]
	private ListContainer _attackedPlayerListContainer;

    /// <summary>
    /// コンボを繋いでいる線
    /// </summary>
	[SerializeField]
	private UISprite _comboLine;

    /// <summary>
    /// 誰も挑んでいないときに表示するメッセージRoot
    /// </summary>
	[SerializeField]
	private GameObject _withoutAttackedPlayersRoot;

    /// <summary>
    /// お守り数値画像
    /// </summary>
	[Header("Amulet"), SerializeField]
	private NumberImage _amuletAmount;

    /// <summary>
    /// お守りのスイッチ
    /// </summary>
	[SerializeField]
	private AmuletSwitcher _amuletSwitcher;

	/// <summary>
	/// 応援使用前BPカード数ラベル
	/// </summary>
    [Header("BP Card"), SerializeField]
	private UILabel _beforeCheerCardAmountLabel;

	/// <summary>
	/// 応援使用後BPカード数ラベル
	/// </summary>
	[SerializeField]
	private UILabel _afterCheerCardAmountLabel;

    /// <summary>
    /// 応援イベントアイテムを所持していないときに表示するRoot
    /// </summary>
	[SerializeField]
	private GameObject _noCheerCardRoot;

    /// <summary>
    /// 応援イベントアイテムの所持しているときに表示するRoot
    /// </summary>
	[SerializeField]
	private GameObject _hasCheerCardRoot;

    /// <summary>
    /// 応援イベントアイテムを使用しているときに表示するRoot
    /// </summary>
	[SerializeField]
	private GameObject _useCheerCardRoot;

	/// <summary>
	/// 報酬を貰えるために、残り貢献ポイント数で貰える報酬のアイテムアイコン
	/// </summary>
	[Space(15), SerializeField]
	private ItemIcon _nextIncentiveItemIcon;

    /// <summary>
    /// npcの吹き出し
    /// </summary>
	[SerializeField]
	private Fukidashi _npcSerif;

    /// <summary>
    /// 「出撃する」ボタンのRoot
    /// </summary>
	[SerializeField]
	private GameObject _startButton;

    /// <summary>
    /// 応援エリア
    /// </summary>
	[SerializeField]
	private EventCheerViewer _eventCheer;

    /// <summary>
    /// 必要なレイドチケットの情報表示オブジェクト
    /// </summary>
	[SerializeField]
	private PracticeRaidTicketRequire _raidTicketRequire;

    /// <summary>
    /// 出撃するボタンのレイドチケットを出現させるオブジェクト
    /// </summary>
	[SerializeField]
	private GameObject _startButtonRaidTicket;

    /// <summary>
    /// 出撃するボタンのレイドチケットで再挑戦を出現させるオブジェクト
    /// </summary>
	[SerializeField]
	private GameObject _startButtonRaidRetry;

    /// <summary>次の遷移先</summary>
    private NextScene _nextScene;

	/// <summary>
	/// 応援エリアのState
	/// </summary>
	private UseCheerCardState _useCheerCardStatus;
	/// <summary>
	/// Cheer-area state. SetData sets it to None or Have from the owned count, and only
	/// OnTapCheerCard moves it between Have and Use. PrepareStart adds the cheer item to the
	/// consumed items only when the state is Use.
	/// </summary>
	private enum UseCheerCardState
	{
		None,	// 応援イベントアイテムを持っていない
		Have,	// 応援イベントアイテムを持っているが、使用していない
		Use,	// 応援イベントアイテム使用中。
	}

    /// <summary>画面</summary>
    private PracticeSelectScene _practiceSelectScene;

    /// <summary>プレイヤーが挑んだフラグ。</summary>
    private bool _isShowAttackedPlayers;

    /// <summary>レイドチケットが足りているか</summary>
    private bool _isEnoughRaidTicket;

	/// <summary>出撃ボタンのタイプ</summary>
    private enum StartButton
    {
        /// <summary>
        /// Chooses which one of the three start-button objects SetActiveStartButton shows; None
        /// hides all three, which SetData uses while the fade-in runs.
        /// </summary>
        None,
        Normal,
        RaidTicket,
        RaidRetry,
    }

	/// <summary>
	/// プレイヤーの直近に挑んだデータの時間で、降順に並び替える。
	/// </summary>
	private static System.Comparison<TeamMultiRaidAttackedPlayerData> PlayersSortComp = (TeamMultiRaidAttackedPlayerData a, TeamMultiRaidAttackedPlayerData b) =>
		{
			// The arguments are swapped (b before a) so that a later lastAttackedAt sorts first:
			// of players at 10:00 and 12:00, the 12:00 one comes first, and ShowAttackedPlayers
			// then keeps the first five.
			return System.DateTime.Compare(b.lastAttackedAt, a.lastAttackedAt);
		};

	#endregion

	#endregion

	// MARK: ======================== 基本メソッド ========================
	#region 基本メソッド

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// as the scene file wired
		UIButtonMessage start = _startButton.AddComponent<UIButtonMessage>(); start.target = gameObject; start.functionName = "OnStartButtonClick";
		// The scene file's life gauge had no face of its own: the scene shows the raid's face in _icon.
		DestroyImmediate(_lifeGauge.transform.Find("_iconSprite").gameObject);
		base.Awake();
		// as the scene file wired: the next reward's icon and the cheer card button
		WireTaps(new GameObject[] { _nextIncentiveItemIcon.gameObject }, new string[] { "OnTapNextReward" });
		WireTaps("OnTapCheerCard");
	}

	protected override CommonScene.NaviType GetNaviType() {
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab() {
		return CommonScene.NaviTab.Practice;
	}

	public override CommonScene.HeaderType GetHeaderType() {
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader()
	{
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();

		// The header is the localized template with the raid's name put in through string.Format,
		// so the template must carry a {0} placeholder.
		return string.Format(Localization.instance.Get("header_practice_team_multi_raid_detail"), state.teamMultiRaid.multiRaid.name);
	}

	public override void Init() {
		_npcSerif.gameObject.SetActive(false);

        // Reset so that a fade-out not started by OnBackButtonClick adds no practice list scene in
        // OnFadeOutComplete.
        _nextScene = NextScene.None;

		SetData();

		// Initを最後に呼ぶ
		base.Init();
	}

	/// <summary>
	/// データを用いて表示を更新する
	/// </summary>
	private void SetData() {
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
		TeamMultiRaidLargeData teamMultiRaid = state.teamMultiRaid;
		MultiRaidLargeData multiRaid = teamMultiRaid.multiRaid;
		float comboRatio = state.comboRatio;
		// 超攻略イベントを開くときは、必ずイベントを選んでいるので、
		// nullチェック省略できる発想で処理する。
		int eventId = (int)state.eventId;

		// Copied once here. OnStartButtonClick tests this copy rather than the state, so the
		// ticket check reflects the state at Init time.
		_isEnoughRaidTicket = state.isEnoughRaidTicket;

		//　アイコン画像
		AssetInfo monsterFaceAssetInfo = AssetInfo.FromMultiRaidFace(multiRaid.GetAttrsData().characterId);
		string spriteName = SpriteNameUtil.GetTeamMultiRaidFace(teamMultiRaid);
		// The bundle and asset come from the raid's character id, while the sprite name inside
		// them comes from SpriteNameUtil for this team raid.
		_icon.Show(monsterFaceAssetInfo.AssetBundleName, monsterFaceAssetInfo.AssetName, spriteName);

		// 名前
		_nameLabel.text = multiRaid.name;

		// 必要体力
		_physicalLabel.text = string.Format(Localization.instance.Get("necessary_physical"), multiRaid.necessaryPhysical);

		// Life of the event's strongest raid, given to the gauge as a maximum next to this raid's
		// own life and remaining life; the list item passes the same value to its gauge.
		int maxLife = MasterDataManager.GetStrongestMultiRaid(eventId).life;

		// 残りHP
		_lifeGauge.Setup(teamMultiRaid.remainLife, teamMultiRaid.multiRaid.life, maxLife, NUM_DISPLAY_PLAYER_MAX);

		// 挑んだプレイヤー
		ShowAttackedPlayers();

		// コンボ補正数値
		_comboNumber.SetNumberFormat(comboRatio.ToString("N1"));

		// 次に手に入る報酬
		ShowNextIncentive();

		// 応援エリアの状態を決める。
		int cheerCardAmount = GetCheerCardAmount();
		// Only a positive count counts as owning the item; zero, or a missing user item
		// (GetCheerCardAmount returns 0), gives None. Use is never chosen here, so each Init
		// starts with the cheer off.
		if (0 < cheerCardAmount)
		{
			_useCheerCardStatus = UseCheerCardState.Have;
		}
		else 
		{
			_useCheerCardStatus = UseCheerCardState.None;
		}
		ShowUseCheerCardStatus();

		// お守り数値
		_amuletAmount.number = state.GetChanceAmuletAmount();

		// レイドチケット
		if (state.needRaidTicket)
		{
			// The ticket's item data and owned amount are read only when the state says a ticket
			// is needed; otherwise the requirement display is told NotUse.
			EventItemLargeData eventItem = state.GetEventItem(EventItemLargeData.Type.RaidTicket);
			int eventItemAmount = state.GetEventItemAmount(EventItemLargeData.Type.RaidTicket);
			_raidTicketRequire.Setup(eventItem.itemData, eventItemAmount, state.raidTicketRequireAmount);
		}
		else
		{
			_raidTicketRequire.NotUse();
		}

		// With a fade-in, the cheer area and every start button stay hidden here, and
		// OnFadeInComplete shows them; without one, only the cheer area is set up here.
		if (_isUseFadeIn)
		{
			_eventCheer.gameObject.SetActive(false);
			SetActiveStartButton(StartButton.None);

			_fadeObject.Prewarm();	// フレーム落ち防止
		}
		else
		{
			ShowEventCheer();
		}
	}

	/// <summary>
	/// 挑んだプレイヤーを表示する
	/// </summary>
	private void ShowAttackedPlayers() {
		// Reads the state's attacked-player list; a null list is treated like an empty one.
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
		List<TeamMultiRaidAttackedPlayerData> players = state.attackedPlayers;
		int numPlayers = players == null ? 0 : players.Count;

		_attackedPlayerNumberLabel.text = numPlayers.ToString();

		// The avatar list starts hidden in both branches; OnFadeInComplete shows it when
		// _isShowAttackedPlayers is true.
		_attackedPlayerListContainer.gameObject.SetActive(false);

		if (players == null || players.Count == 0) {
			_attackedPlayersRoot.SetActive(false);
			_withoutAttackedPlayersRoot.SetActive(true);
			_isShowAttackedPlayers = false;
		} else {
			_attackedPlayersRoot.SetActive(true);
			_withoutAttackedPlayersRoot.SetActive(false);

			var listItemParams = new List<ListItemParam>();

			// 挑んだ日時が新しい順に並び替え
			players.Sort(PlayersSortComp);

			// The sort above reorders the state's own list in place. Only the first
			// NUM_DISPLAY_PLAYER_MAX (5) newest players get an avatar item, while the number label
			// shows the full count.
			for (int i = 0; i < players.Count && i < NUM_DISPLAY_PLAYER_MAX; ++i) {
				TeamMultiRaidAttackedPlayerData playersData = players[i];
				var param = new PracticeTeamMultiRaidAttackedPlayerAvatarListItem.Param(playersData, null);
				listItemParams.Add(param);
			}

			_attackedPlayerListContainer.Set<PracticeTeamMultiRaidAttackedPlayerAvatarListItem>(listItemParams);
			_isShowAttackedPlayers = true;
		}

		if (0 < numPlayers)
		{
			// The line length follows the shown avatars, capped at five: 3 players give 52 ×
			// (3×2−1) = 260, 8 players give 52 × 9 = 468, and a single player gives 52.
			int lineCount = Mathf.Min(numPlayers, NUM_DISPLAY_PLAYER_MAX);
			_comboLine.gameObject.SetActive(true);
			_comboLine.width = COMBO_LINE_WIDHT * (lineCount * 2 - 1);	// -1することで、末端処理に汎用的に対応する。
		}
		else
		{
			_comboLine.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Called by InvokeRepeating from StartScene every second until Format cancels it; a missing or
	/// expired raid shows 00:00 instead of the raid's remaining-time text.
	/// </summary>
	private void UpdateRemainTime() {
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
    	if (state.teamMultiRaid == null || state.teamMultiRaid.IsExpired()) {
    		_remainTime.SetNumberFormat("00:00");
    	} else {
    		_remainTime.SetNumberFormat(state.teamMultiRaid.GetRemainTimeText());
    	}
    }

	/// <summary>
	///  応援イベントアイテムDataを取得
	/// </summary>
	/// <returns></returns>
	private EventItemLargeData GetEventCheerItem()
	{
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
		// The event is looked up by the raid's own eventId, not by the state's eventId used
		// elsewhere in this class; the cheer item is that event's.
		EventLargeData eventData = MasterDataManager.GetEvent(state.teamMultiRaid.eventId);
		return eventData.GetEventCheerItem();
	}

	/// <summary>
	/// 応援イベントアイテムの所持している数を取得
	/// </summary>
	/// <returns></returns>
	private int GetCheerCardAmount()
	{
		UserItemLargeData userEventCheerItem = MyUserData.Instance.GetUserItemByItemId(GetEventCheerItem().itemId);
		// A user item that is not found counts as 0 owned.
		int cheerCardAmount = (userEventCheerItem == null) ? 0 : userEventCheerItem.havingAmount;
		return cheerCardAmount;
	}

	/// <summary>
	///  応援ボタン状態を変更し、表示する
	/// </summary>
	/// <param name="useCheerCardStatus"></param>
	private void ChangeUseCheerCardStatus(UseCheerCardState useCheerCardStatus)
	{
		_useCheerCardStatus = useCheerCardStatus;
		ShowUseCheerCardStatus();
	}

	/// <summary>
	///  応援ボタン状態で処理を切り分け、表示
	/// </summary>
	private void ShowUseCheerCardStatus()
	{
		// Exactly one of the three roots is active for the current state.
		_noCheerCardRoot.SetActive(_useCheerCardStatus == UseCheerCardState.None);
		_hasCheerCardRoot.SetActive(_useCheerCardStatus == UseCheerCardState.Have);
		_useCheerCardRoot.SetActive(_useCheerCardStatus == UseCheerCardState.Use);

		// Read from user data on each call, so the labels follow any change in the owned amount.
		int befoireCheerCardAmount = GetCheerCardAmount();
		_beforeCheerCardAmountLabel.text = befoireCheerCardAmount.ToString();
		// The after-use label shows the count minus one, held at the count itself when that is
		// zero or less: 3 gives 2, and 0 gives 0.
		_afterCheerCardAmountLabel.text = befoireCheerCardAmount <= 0 ? befoireCheerCardAmount.ToString() : (befoireCheerCardAmount - 1).ToString();
	}

	/// <summary>
	/// 応援エリアのボタンを押したときの処理
	/// </summary>
	private void OnTapCheerCard()
	{
		// The item's master data is fetched for the name used in the dialogs.
		ItemData itemData = Obtero.Common.MasterDataManager.GetItem(GetEventCheerItem().itemId);

		// 応援ボタンの状態で処理を切り分け
		switch (_useCheerCardStatus) {
			case UseCheerCardState.None:
				// With none owned, a dialog offers the shop: Yes changes to ShopTopScene, and No
				// has no action.
				DialogWindow.Open(Localization.instance.Get("shortage_item_title"),
								  string.Format(Localization.instance.Get("shortage_item_message"), itemData.name),
								  new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Button),
								  new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => {
					Beltelio.Singleton<SceneManager>.Instance.ChangeScene<ShopTopScene>();
				}, SeId.Button));
				break;
			case UseCheerCardState.Have:
				// 開催中のイベントの報酬を受け取っていない場合
				if (MyUserData.Instance.HasTeamEventCheer()) {
					// When HasTeamEventCheer is true, the player must confirm in this dialog
					// before the state moves to Use; No leaves it at Have.
					DialogWindow.Open(string.Format(Localization.instance.Get("already_has_event_cheer_title"), itemData.name), 
									  string.Format(Localization.instance.Get("already_has_event_cheer_message"), itemData.name),
									  new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Button),
									  new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => { 
						ChangeUseCheerCardStatus(UseCheerCardState.Use);
					}, SeId.Button));
				} else {
					// Otherwise the state goes straight to Use without a dialog.
					ChangeUseCheerCardStatus(UseCheerCardState.Use);
				}
				break;
			case UseCheerCardState.Use:
				// Tapping again while in Use returns to Have. None of these taps consumes an item;
				// only PrepareStart sends the item id.
				ChangeUseCheerCardStatus(UseCheerCardState.Have);
				break;
			default:
				break;
		}
	}

	/// <summary>
	///  次にもらえる報酬のアイテムをリロード
	/// </summary>
	/// <returns></returns>
	private EventPointIncentiveSectionProductLargeData GetNextIncentive()
	{
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();

		// Casting the nullable eventId throws InvalidOperationException if the state holds no
		// value.
		int eventId = (int)state.eventId;

		// Only KillCount points of this event are summed; entries for other events or point types
		// are left out.
		List<UserEventPointLargeData> userEventPoints = state.teamMultiRaidInfo.userEventPoints.FindAll((UserEventPointLargeData m) => {
			return m.eventId == eventId && m.type == EventPointType.KillCount;
		});

		long totalPoint = 0;
		foreach (UserEventPointLargeData userEventPoint in userEventPoints) {
			totalPoint += userEventPoint.point;
		}

		EventPointIncentiveSectionProductLargeData nextIncentive = null;

		// The section is looked up for one point above the total, the first point not yet reached:
		// entries of 4 and 6 give 10, so the section holding 11 supplies the reward.
		EventPointIncentiveSectionLargeData eventPointIncentiveSection = MasterDataManager.GetEventPointIncentiveSection(eventId, EventPointType.KillCount, totalPoint + 1);
		if (eventPointIncentiveSection != null) {
			List<EventPointIncentiveSectionProductLargeData> eventPointIncentiveSectionProducts = eventPointIncentiveSection.GetProducts();
			if (eventPointIncentiveSectionProducts != null && eventPointIncentiveSectionProducts.Count != 0) {
				// Only the section's first product is returned; a missing section or an empty
				// product list returns null.
				nextIncentive = eventPointIncentiveSectionProducts[0];
			}
		}
		return nextIncentive;
	}

	/// <summary>
	///  次にもらえる報酬のアイテムを表示
	/// </summary>
	private void ShowNextIncentive()
	{
		EventPointIncentiveSectionProductLargeData nextIncentive = GetNextIncentive();
		// A null result hides the icon; otherwise the product is set on the icon and shown.
		if (nextIncentive == null) {
			_nextIncentiveItemIcon.gameObject.SetActive(false);
		} else {
			_nextIncentiveItemIcon.gameObject.SetActive(true);
			_nextIncentiveItemIcon.SetData(nextIncentive);
		}
	}

	/// <summary>
	/// 次にもらえる報酬のアイテム部分をタップしたとき、説明のポップアップを開く
	/// </summary>
	private void OnTapNextReward()
	{
		// Recomputed on tap instead of reusing what ShowNextIncentive displayed, and handed to the
		// window even when it is null.
		EventPointIncentiveSectionProductLargeData nextIncentive = GetNextIncentive();
		OpenProductDetailWindow(nextIncentive);
	}

	#endregion

	// MARK: ======================== 画面開始処理メソッド ========================
	#region 画面開始処理メソッド

	public override void StartScene() {
		// 詳細画面に来たときにしか使わないので、ここで代入する
		_practiceSelectScene = Beltelio.Singleton<SceneManager>.Instance.GetScene<PracticeSelectScene>();

		// 練習リストへの戻るボタンのイベントをセット
		_practiceSelectScene.SetBackButtonEvent(OnBackButtonClick);

		// 指定のキューティークルがNPCに変化しアニメーション
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
		// The raid's character id picks both the face asset in SetData and the NPC shown here in
		// place of the cutie avatar.
		MultiRaidLargeData multiRaid = state.teamMultiRaid.multiRaid;

		var npcData = MasterDataManager.GetNpc(multiRaid.GetAttrsData().characterId);
		var npc = new NpcAvatarAnimationData(npcData);
		_practiceSelectScene.ChangeCutieAvatar(npc, null);

		// 残り時間表示を1秒毎に更新
		InvokeRepeating("UpdateRemainTime", 0.1f, 1.0f);

		// Initを最後に呼ぶ
		base.StartScene();
	}

	/// <summary>
	/// Finishes the fade-in by showing what SetData left hidden: the cheer area, the Normal start
	/// button, the NPC speech and, when there are attacked players, their avatar list.
	/// </summary>
	protected override void OnFadeInComplete() {
		//イベントテキスト取得処理

		bool hasStory = false;

		StartButton startButton = StartButton.Normal;
		string npcSerif = string.Empty;
		{
			hasStory = true;
			startButton = StartButton.Normal;
			npcSerif = Localization.instance.Get("practice_list_team_multi_raid_description");
		}

		if (hasStory) {
			ShowEventCheer();
		} else {
			_eventCheer.gameObject.SetActive(false);
		}

		SetActiveStartButton(startButton);

		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
        // The amulet switcher is keyed by the event id as text, or by "MultiRaid" when the state
        // has no event id; its toggles call ExecuteAmuletSwitch.
        _amuletSwitcher.Initialize(state.eventId.HasValue ? state.eventId.Value.ToString() : "MultiRaid", ExecuteAmuletSwitch);
		{
			// The bubble is cleared and activated before Play starts the NPC line.
			_npcSerif.text = string.Empty;
			_npcSerif.gameObject.SetActive(true);
			_npcSerif.Play(npcSerif, string.Empty, 0.02f);
		}

		if (_isShowAttackedPlayers) {
			_attackedPlayerListContainer.gameObject.SetActive(true);
		}

		base.OnFadeInComplete();
	}

	#endregion

	// MARK: ======================== ボタンタップメソッド ========================
	#region ボタンタップメソッド

	/// <summary>
	/// 応援エリアを表示します
	/// </summary>
	private void ShowEventCheer() {
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
		// HasEventCheer(false) decides; when it is false, the cheer area is hidden rather than set
		// up.
		if (state.HasEventCheer(false)) {
			_eventCheer.Setup(state.teamEventCheer);
		} else {
			_eventCheer.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 出撃ボタンを押したときに実行します
	/// </summary>
	private void OnStartButtonClick() 
	{
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
		// Compares the user's physical at tap time with the raid's requirement.
		bool hasPhysical = MyUserData.Instance.physical >= state.teamMultiRaid.multiRaid.necessaryPhysical;

		// Physical is checked before tickets, so a player short of both goes to recovery first;
		// PrepareStart runs only with enough of both.
		if (hasPhysical)
		{  
			if (_isEnoughRaidTicket)
			{
				PrepareStart();
			}
			else
			{
				NotEnoughRaidTicket();
			}
		}
		else 
		{
			NotEnoughtPhysical();
		}
	}

	/// <summary>
	/// チーム戦用の出撃する前のAPI通信を行い、チーム戦用のミニゲームを開始する
	/// </summary>
	private void PrepareStart()
	{
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();

		// 応援使用用の設定
		if (_useCheerCardStatus == UseCheerCardState.Use) {
			// A new list holding only the cheer item's id is set on the state just before the
			// prepare API call.
			state.consumeItemIds = new List<int>();
			state.consumeItemIds.Add(GetEventCheerItem().itemId);

		}

		// レイドチーム出撃前API通信
		RaidTeamMinigameLogic.PrepareStart(OnSuccessPrepareStart, OnFailPrepareStart);
	}

	private void OnSuccessPrepareStart() {
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
		// The explanation board, if any, comes first; the transition to the minigame starts in its
		// completion callback.
		PlayMultiRaidExplanation(
			(int)state.eventId,
			new ExplanationBoardScene.CompleteDelegate(() => {
				CommonScene scene = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<CommonScene>();
				scene.StartTransition(RaidTeamMinigameLogic.StartMinigame);
			})
		);
	}

	private void OnFailPrepareStart(Metadata metadata) {
		// Only errors marked ApplicationDecide get this dialog, with the server message and
		// OnBackButtonClick as its final callback; a null error or any other action type goes to
		// HandleError.
		if (metadata.error != null && metadata.error.actionType == ErrorData.ActionType.ApplicationDecide) {
			// 何も特別な処理を行わなくよい時
			Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(Localization.instance.Get("error_title"),
													 metadata.message,
													 SystemMessageManager.DialogButtonType.Ok, null, SeId.Button,
													 SystemMessageManager.DialogButtonType.None, null, SeId.Button,
													 OnBackButtonClick);
		} else {
			// その他のエラーの時
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		}
	}

	/// <summary>
	/// 体力がたりないため、体力回復処理に推移する
	/// </summary>
	private void NotEnoughtPhysical() {
		// Recovery is handed to the practice select scene held since StartScene.
		_practiceSelectScene.RecoveryPhysical();
	}

	/// <summary>
	/// レイドチケットが足りない時の処理
	/// </summary>
	private void NotEnoughRaidTicket()
	{
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
		// Plays the state's not-enough-ticket story through TalkScene, with OnBackButtonClick
		// passed as its callback.
		TalkScene.Open(state.notEnoughRaidTicketStory, OnBackButtonClick);
	}

	/// <summary>
	/// 出撃画面を復帰させたとき、出撃ボタンの状態を変更する。
	/// </summary>
	/// <param name="buttonType"></param>
	private void SetActiveStartButton(StartButton buttonType)
	{
		// Exactly one object is active for Normal, RaidTicket or RaidRetry; None deactivates all
		// three.
		_startButton.SetActive(buttonType == StartButton.Normal);
		_startButtonRaidTicket.SetActive(buttonType == StartButton.RaidTicket);
		_startButtonRaidRetry.SetActive(buttonType == StartButton.RaidRetry);
	}

	/// <summary>
	/// 必要に応じて操作説明画面をだす
	/// </summary>
	private void PlayMultiRaidExplanation(int eventId, ExplanationBoardScene.CompleteDelegate onComplete = null)
	{
        TutorialManager.Explanation explanation = TutorialManager.Explanation.None;

		// 説明ページを出す
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
		// Only SnowBallFight maps to an explanation. Any other minigame type keeps None and is
		// treated as already read, so onComplete runs at once.
		MinigameType minigameType = state.teamMultiRaid.multiRaid.minigameType;
		switch (minigameType) {
			case MinigameType.SnowBallFight:
				explanation = TutorialManager.Explanation.MinigameSnow;
				break;
		}

		bool hasReadExplanation = true;
		if (explanation != TutorialManager.Explanation.None)
		{
			// Read status is kept per event id and explanation.
			hasReadExplanation = Beltelio.Singleton<TutorialManager>.Instance.HasReadExplanation(eventId, explanation);
		}
		if (!hasReadExplanation)
		{
			var param = new ExplanationBoardScene.SceneParam(explanation, onComplete);
			ExplanationBoardScene.Open(param);

			// Marked read right after opening, before the board closes, so the next start skips
			// it; onComplete goes to the board instead of running here.
			Beltelio.Singleton<TutorialManager>.Instance.ReadExplanation(eventId, explanation);
		}
		else if (onComplete != null) 
		{
			// With nothing to show and a null onComplete, nothing happens.
			onComplete();
		}
	}

	/// <summary>
	/// 詳細画面を閉じるためのボタンを押したときに実行します
	/// </summary>
	public void OnBackButtonClick()
	{
		// クリア
		PracticeState pracState = PracticeServiceGenerated.New().GetState();
		// The pair-training selection is cleared both in the practice state and on the select
		// scene before leaving.
		pracState.pairTrainingPlayerIndex = null;
		_practiceSelectScene.CancelPairTrainingPlayer();

		// 遷移先
		_nextScene = NextScene.PracticeList;

		// 戻るボタンを押せないように消す
        _practiceSelectScene.SetBackButtonEvent(null);

		// fadeOutを開始
		_isUseFadeOut = true;

		// 画面内のキューティクル表情を元に戻す。
		_practiceSelectScene.ChangeCutieAvatar();

		// 画面自身を隠す。
		Remove();
	}

	#endregion

	/// <summary>画面を隠したとき</summary>
	private enum NextScene {
		None,
        PracticeList, // 練習のリストへ遷移
	}

	/// <summary>
	/// 操作指定、フェードインアウト後の処理を行う
	/// </summary>
	protected override void OnFadeOutComplete() {
        // Only PracticeList leads anywhere: the list scene is added with its list reset and the
        // Special area type, and then the base fade-out handling runs.
        if (_nextScene != NextScene.None) {
			switch (_nextScene) {
				case NextScene.PracticeList:
					var hitEventSceneParam = new PracticeListScene.SceneParam();
					hitEventSceneParam.isResetList = true;
                    hitEventSceneParam.areaType = AreaLargeData.AreaType.Special;
        			Beltelio.Singleton<SceneManager>.Instance.AddScene<PracticeListScene>(null, hitEventSceneParam);
					break;
				default:
					break;
			}
		}

		base.OnFadeOutComplete();
	}

    /// <summary>
	/// 表記をするときに実行する
	/// 主にインスタンスを初期化するときに実行します
	/// </summary>
	public override void Format() {
		// Drops the reference taken in StartScene; the remain-time timer started there is also
		// cancelled here, so it stops with the screen.
		_practiceSelectScene = null;

		// 残り時間表示を更新するInvokeの中断
		CancelInvoke("UpdateRemainTime");

		base.Format();
	}

	private void ExecuteAmuletSwitch(bool isOn) {

		// レイドイベント
		RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
		// The flag is stored even when it is turned on with no amulets; in that case a dialog
		// opens, and closing it calls _amuletSwitcher.Switch.
		state.IsAmuletEnabled = isOn;

		if (isOn && state.GetChanceAmuletAmount() <= 0) {
			string title = Localization.instance.Get("amulet_not_enough_single_raid_title");
			string message = Localization.instance.Get("amulet_not_enough_single_raid_message");
            DialogWindowParamsBase.OnCloseComplete onClosed = new DialogWindowParamsBase.OnCloseComplete(_amuletSwitcher.Switch);
			DialogWindow.Open(title, message, null, null, onClosed);
        }
	}
}
