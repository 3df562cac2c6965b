/*
 * Shows the season schedule screen. InitAsync fetches the game list from the game service and, on
 * success, fills either the interleague or the normal ScheduleUI depending on whether the season
 * has interleague games, hiding the other; StartScene then sets up the character speech with a
 * background chosen from the in-session game and shows a line picked from the schedule status.
 * GetHeader picks the header text, and the tap handlers store what the next scene needs in the
 * shared game state or pass it as a scene argument before changing scenes.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Common;
using Obtero.Logic;

/// <summary>
/// ゲーム日程表
/// </summary>
public class LegacyGameScheduleScene : SceneRoot
{
	#region SerializeField

	/// <summary>
	/// 通常リーグのUI
	/// </summary>
	[SerializeField]
	private ScheduleUI _normalScheduleUI;

	/// <summary>
	/// 交流戦のUI
	/// </summary>
	[SerializeField]
	private ScheduleUI _interleagueScheduleUI;

	/// <summary>
	/// キャラクターセリフシーン
	/// </summary>
	[SerializeField]
	private CharacterSerifScene.Param _characterSerifParam;

	/// <summary>
	/// ヘッダータイトルパネル
	/// </summary>
	[SerializeField]
	private BarWithTitle.Param _barWithTitleParam;

	#endregion SerializeField

	/// <summary>
	/// キャラクターセリフ取得
	/// </summary>
	private CharacterSerifScene _characterSerif;

	/// <summary>
	/// キャラクターセリフ(事前に選んでおく)
	/// </summary>
	private string _characterSerifMessage;

	/// <summary>
	/// BGMのIDを指定.
	/// </summary>
	public override BgmId bgmId { get { return BgmId.Common; } }

	public override void Awake()
	{
		// The header, navigation and the character's speech bar come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
		base.Awake();
		// as the scene file wired
		WireTaps("OnTapHelp", "OnTapInterleagueInfo", "OnTapHistory", "OnTapRewardList");
	}

	/// <summary>
	///　ヘッダーの種類を返す.
	/// </summary>
	/// <returns>ヘッダーの種類.</returns>
	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	/// <summary>
	///　ヘッダーの文言を返す.
	/// </summary>
	/// <returns>ヘッダーの文言.</returns>
	public override string GetHeader()
	{
		// Read before the season check but only used once that check passes.
		GameState gameState = GameServiceGenerated.New().GetState();

		// 交流戦シーズン中は「開催中の試合はありません」にする
		// (セッションが BattingFirst or BattingSecond で残されていると残骸が見えてしまうため)
		if (MasterDataManager.currentSeason.IsInterleague())
		{
			// During an interleague season the header is always empty, whatever game is in
			// session.
			return string.Empty;
		}

		// The in-session game decides the rest: koshien or interleague-type games give an empty
		// header, any other game its own title, and null the localized none text.
		GameData gameData = gameState.GetInSessionGameCheckTime();

		// 予選中なら予選対戦表
		if (gameData != null)
		{
			// 甲子園中の場合は甲子園対戦表という文字は表示しない
			if (gameData.koshienGame != null)
			{
				return string.Empty;
			}

			if (gameData.isInterleagueType)
			{
				return string.Empty;
			}

			return gameData.GetTitle();
		}

		// 予選対戦表のデータが取れないなら「予選はありません」で
		return Localization.instance.Get("game_title_none");
	}

	/// <summary>
	/// 開始前処理
	/// </summary>
	/// <param name="onComplete"></param>
	public override void InitAsync(System.Action onComplete)
	{
		// Both callbacks call base.InitAsync(onComplete), so the scene goes on loading even when
		// the list request fails; on failure the schedule UIs are left untouched and the error is
		// handed to SystemMessageManager after that call.
		GameServiceGenerated.New().List(
			() =>
			{
				// The block comes from the user's own data here, while OnTapRewardList looks it up
				// by the game state's block id.
				BlockMinimumData blockData = MyUserData.Instance.GetBlockData();

				// 表示される予定日は現在のシーズンから計算する
				SeasonLargeData season = MasterDataManager.currentSeason;

				// 交流戦があるシーズンなら別のUIで表示する
				if (season.HasInterleague())
				{
					// Only one of the two layouts is active at a time; its root is activated
					// before Setup fills it.
					_interleagueScheduleUI.root.SetActive(true);
					_interleagueScheduleUI.Setup(season, blockData);
					_normalScheduleUI.root.SetActive(false);
				}
				else
				{
					_normalScheduleUI.root.SetActive(true);
					_normalScheduleUI.Setup(season, blockData);
					_interleagueScheduleUI.root.SetActive(false);
				}

				base.InitAsync(onComplete);
			},
			meta =>
			{
				base.InitAsync(onComplete);
				SystemMessageManager.Instance.HandleError(meta);
			});
	}

	/// <summary>
	/// シーンの開始前に画面の初期化を行なう.
	/// </summary>
	public override void StartScene()
	{
		// The current character's id and name feed the speech scene, which is fetched from the
		// scene manager.
		CutieData cutieData = MyUserData.Instance.GetCurrentCutieData();
		_characterSerif = SceneManager.Instance.GetScene<CharacterSerifScene>();

		GameState gameState = GameServiceGenerated.New().GetState();
		GameData gameData = gameState.GetInSessionGameCheckTime();

		_characterSerifParam.characterId = cutieData.id;
		// Fills five background fields of _characterSerifParam through out parameters; this must
		// come before Setup, which receives the whole param.
		gameState.SetGameTopBackgroundAssetBundle(
				MasterDataManager.currentSeason,
				gameData,
				out _characterSerifParam.backgroundAssetBundleName,
				out _characterSerifParam.backgroundAtlasName,
				out _characterSerifParam.backgroundSpriteName,
				out _characterSerifParam.backgroundOptionAssetBundleName,
				out _characterSerifParam.backgroundOptionObjectName);

		_characterSerif.Setup(_characterSerifParam, cutieData.name, _barWithTitleParam);

		base.StartScene();

		// Appear runs after base.StartScene, using the schedule status and the same in-session
		// game that chose the background.
		_characterSerif.Appear(GameData.GetGameTopCutieSerif(gameState.scheduleStatus, gameData));
	}

	/// <summary>
	/// ヘルプボタン押下時の処理.
	/// </summary>
	private void OnTapHelp()
	{
		SceneManager.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutKoshientournament);
	}

	/// <summary>
	/// 交流戦ボタン押下時の処理.
	/// </summary>
	private void OnTapInterleagueInfo()
	{
		EventLargeData evt = MasterDataManager.GetCurrentInterleagueEvent();
		// With no current interleague event, an OK dialog reports the event page as out of date
		// instead of changing scene.
		if (evt != null)
		{
			// The event's id is passed as the scene argument.
			SceneManager.Instance.ChangeScene<EventAssetBundleViewScene>(evt.id);
		}
		else
		{
			SystemMessageManager.Instance.OpenDialog(
					Localization.instance.Get("interleague_event_page_out_of_date_title"),
					Localization.instance.Get("interleague_event_page_out_of_date_message"),
					SystemMessageManager.DialogButtonType.Ok);
		}
	}

	/// <summary>
	/// 歴代優勝チーム 押下時の処理.
	/// </summary>
	private void OnTapHistory()
	{
		GameState gameState = GameServiceGenerated.New().GetState();
		// Season and league ids go into the shared game state before the scene change, so they are
		// in place when KoshienHistoryScene starts.
		gameState.koshienHistoryData.seasonId = MasterDataManager.currentSeason.id;
		gameState.koshienHistoryData.leagueId = MyUserData.Instance.league.id;
		SceneManager.Instance.ChangeScene<KoshienHistoryScene>();
	}

	/// <summary>
	/// 報酬一覧ボタン押下時の処理.
	/// </summary>
	private void OnTapRewardList()
	{
		GameState gameState = GameServiceGenerated.New().GetState();
		// The ranking is scoped by three ids passed in TournamentInfo: the season, the block's
		// league and the block itself.
		BlockMinimumData blockData = MasterDataManager.GetBlockData(gameState.block.id);
		SeasonLargeData season = MasterDataManager.currentSeason;
		// リーグ単位のランキング
        var info = new GameSeasonTeamRankingAwardListScene.TournamentInfo(season.id, blockData.leagueId, blockData.id);
        SceneManager.Instance.ChangeScene<GameSeasonTeamRankingAwardListScene>(info);
	}

	/// <summary>
	/// 戻るボタンの種類.
	/// </summary>
	/// <returns>戻るボタンの種類.</returns>
	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	/// <summary>
	/// どのタブを配置するか.
	/// </summary>
	/// <returns>タブの種類.</returns>
	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Town;
	}

	/// <summary>
	/// 戻るボタン.
	/// </summary>
	public override void OnGlobalNaviBack()
	{
		SceneManager.Instance.BackScene();
	}

	/// <summary>
	/// フッターの設定を返す
	/// </summary>
	protected override FooterParam GetFooterParam()
	{
		return new FooterParam(CommonScene.FooterType.Empty);
	}

	/// <summary>
	/// Inspector-filled layout for one schedule variant; Setup null-checks the interleague,
	/// additional-team, unstable and in-interleague fields, so a layout may leave them empty.
	/// </summary>
	[System.Serializable]
	private class ScheduleUI
	{
		/// <summary>
		/// ルートオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _root;

		/// <summary>
		/// 今期棒高校野球テーブルの名
		/// </summary>
		[SerializeField]
		private UILabel _tournamentNameLabel;

		/// <summary>
		/// 予選の名
		/// </summary>
		[SerializeField]
		private UILabel _qualifyingNameLabel;

		/// <summary>
		/// 予選の日付
		/// </summary>
		[SerializeField]
		private UILabel _qualifyingDateLabel;

		/// <summary>
		/// 交流戦の名前
		/// </summary>
		[SerializeField]
		private UILabel _interleagueNameLabel;

		/// <summary>
		/// 交流戦の日付
		/// </summary>
		[SerializeField]
		private UILabel _interleagueDateLabel;

		/// <summary>
		/// 決戦の名
		/// </summary>
		[SerializeField]
		private UILabel _finalsNameLabel;

		/// <summary>
		/// 決戦の日付
		/// </summary>
		[SerializeField]
		private UILabel _finalsDateLabel;

		/// <summary>
		/// 上位数番号
		/// </summary>
		[SerializeField]
		private NumberImage _topRankTeamNum;

		/// <summary>
		/// 上位数番号ルート
		/// </summary>
		[SerializeField]
		private GameObject _topRankTeamNumRoot;

		/// <summary>
		/// 不安定チーム
		/// </summary>
		[SerializeField]
		private UISprite _unstableTeamNum;

		/// <summary>
		/// 追加球団番号
		/// </summary>
		[SerializeField]
		private NumberImage _additionalTeamNum;

		/// <summary>
		/// 追加球団番号ルート
		/// </summary>
		[SerializeField]
		private GameObject _additionalTeamNumRoot;

		/// <summary>
		/// 交流戦ラベルのルート
		/// </summary>
		[SerializeField]
		private GameObject _inNowInterleague;

		/// <summary>
		/// ルートオブジェクト
		/// </summary>
		public GameObject root
		{
			get { return _root; }
		}

		/// <summary>
		/// 表示処理
		/// </summary>
		public void Setup(SeasonLargeData season, BlockMinimumData blockData)
		{
			GameState gameState = GameServiceGenerated.New().GetState();

			// Season number and league name fill the tournament format; the qualifying range runs
			// from the real league start to the day before koshien starts.
			_tournamentNameLabel.text = string.Format(
					Localization.instance.Get("game_schedule_tournament_name_format"),
					season.GetSeasonNumber().ToString(),
					blockData.league.name);
			_qualifyingNameLabel.text = string.Format(Localization.instance.Get("game_schedule_qualifying_name_format"), blockData.name);
			_qualifyingDateLabel.text = GetDateFormatString(season.GetRealLeagueStartAt(), season.koshienStartedAt.AddDays(-1));

			// 交流戦関連の情報
			if (_interleagueNameLabel != null && _interleagueDateLabel != null && season.interleagueStartAt != null && season.interleagueEndAt != null)
			{
				_interleagueNameLabel.text = string.Format(Localization.instance.Get("game_schedule_interleague_name_format"), blockData.name);
				_interleagueDateLabel.text = GetDateFormatString((System.DateTime)season.interleagueStartAt, (System.DateTime)season.interleagueEndAt);
			}

			_finalsNameLabel.text = Localization.instance.Get("game_schedule_finals_name");
			// The finals show a single date, the koshien start.
			_finalsDateLabel.text = DateTimeUtil.ParseToString(season.koshienStartedAt);

			// 通常の球団振り分け
			int topRankTeamNum = (MyUserData.Instance.koshienSpot != null) ? MyUserData.Instance.koshienSpot.num : 0;
			_topRankTeamNum.SetNumber(topRankTeamNum);
			_topRankTeamNumRoot.SetActive(topRankTeamNum > 0);

			// 交流戦後は（不安定）の処理に置き換える
			if (MyUserData.Instance.koshienSpot != null && season.interleagueEndAt != null && (System.DateTime)season.interleagueEndAt < DateTimeUtil.Now
				&& _additionalTeamNumRoot != null && _additionalTeamNum != null)
			{
				// Reached only with a koshien spot, an interleague end time already past, and both
				// additional-team fields present; the additional count then replaces the unstable
				// marker.
				_additionalTeamNumRoot.SetActive(true);
				_additionalTeamNum.SetNumber(MyUserData.Instance.koshienSpot.additionalNum);

				if (_unstableTeamNum != null) _unstableTeamNum.gameObject.SetActive(false);
			}
			else
			{
				// Otherwise a layout with an additional-team root hides it and shows the unstable
				// marker, while a layout without one hides the unstable marker.
				if (_additionalTeamNumRoot != null)
				{
					_additionalTeamNumRoot.SetActive(false);

					if (_unstableTeamNum != null) _unstableTeamNum.gameObject.SetActive(true);
				}
				else if (_unstableTeamNum != null)
				{
					// ここがあるのは前に作ってあるレイアウトがあるから...
					_unstableTeamNum.gameObject.SetActive(false);
				}
			}

			// 交流戦ラベルのON/OFF
			if (_inNowInterleague != null)
			{
				// Follows whether the season is currently in interleague, independent of the date
				// checks above.
				_inNowInterleague.SetActive(season.IsInterleague());
			}
		}

		/// <summary>
		/// 日付表記のフォーマットを返す.
		/// </summary>
		/// <param name="start">期間開始.</param>
		/// <param name="end">期間終了.</param>
		/// <returns>日付表記のフォーマット.</returns>
		private string GetDateFormatString(System.DateTime start, System.DateTime end)
		{
			string startText = DateTimeUtil.ParseToString(start);

			// Two lines only when start is before end and the two format differently: a same-day
			// range or an end before start gives just the start text.
			if (start < end)
			{
				// 開始日と終了日が同じだった場合は一つだけ表示.
				string endText = DateTimeUtil.ParseToString(end);
				if (startText != endText)
				{
					return startText + "～\n" + endText;
				}
			}

			return startText;
		}
	}
}
