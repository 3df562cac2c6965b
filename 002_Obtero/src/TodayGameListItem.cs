/*
 * Renders one row of today's game list. The row shows a game-type header, the game number, the
 * opponent's name (with its block name for interleague types), the starting member announcement
 * time and the start time. It also shows button roots chosen by game status, the clock and the
 * innings already watched. SetUp draws everything once from the param's GameData. After that,
 * Update watches two times, announceStarterAt and playAt, and raises isRequireUpdate when a
 * disabled button's time arrives, without redrawing. Tap handlers pass a GameListItemButtonCode
 * and the GameData to the param's callback.
 */
using UnityEngine;
using Obtero.Models.Data;
using GameMinimumStatus = Obtero.Models.Data.GameMinimumData.GameStatus;
using Obtero.Logic;
using Beltelio.Util;

public class TodayGameListItem : ListItemBase {
	
	public delegate void OnGameListItemClick(GameListItemButtonCode code, GameData data);

	public enum GameListItemButtonCode
	{
		ShowMember,
		ShowGame,
		ShowResult,
		ShowResultDetail,
		ShowTeam,
	}

	public class GameListItemParam : ListItemParam
	{
		public GameListItemParam(GameData data, OnGameListItemClick onClickButton, object valReturnWhenClick)
				: base(valReturnWhenClick, null, null)
		{
			this.data = data;
			this.callback = onClickButton;
		}
		public OnGameListItemClick callback { get; set; }

		public GameData data { get; set; }
	}


	#region UI
	[SerializeField]
	NumberImage _gameNumber;

	[SerializeField]
	UITable _nameTable;

	[SerializeField]
	GameObject _blockNameRoot;
	[SerializeField]
	ShirinkWidthLabel _blockNameLabel;

	[SerializeField]
	UILabel _teamNameLabel;

	[SerializeField]
	GameObject _resultSpriteRoot;
	[SerializeField]
	UISprite _resultSprite;
	[SerializeField]
	UISprite _resultIconSprite;
	[SerializeField]
	NumberImage _resultBattingFirstNum;
	[SerializeField]
	NumberImage _resultFieldFirstNum;

	[SerializeField]
	GameObject _startingMemberRoot;
	[SerializeField]
	GameObject _startingMemberDisactiveRoot;
	[SerializeField]
	NumberImage _startingTimer;

	[SerializeField]
	GameObject _showResultRoot;
	[SerializeField]
	GameObject _showGameRoot;
	[SerializeField]
	GameObject _showGameDisactiveRoot;
	[SerializeField]
	NumberImage _showGameTimer;

	[SerializeField]
	GameObject _showResultLargeButtonRoot;

	[SerializeField]
	Button _rightTopButton;
	
	[SerializeField]
	ColorSelector _indexBG;

	[SerializeField]
	ColorSelector _titleBG;

	[SerializeField]
	GameObject _normalRoot;

	[SerializeField]
	GameObject _koshienRoot;

	[SerializeField]
	GameObject _practiceRoot;

	[SerializeField]
	UILabel _koshienNumLabel;
	[SerializeField]
	UILabel _koshienUnitLabel;
	[SerializeField]
	UILabel _koshienStringLabel;
	#endregion

	#region DEBUG
	[SerializeField]
	UILabel _debugLabel;

	#endregion

	public override void Awake()
	{
		base.Awake();
		// The prefab wired the buttons under the member, game, result and result detail roots and the team name to these handlers.
		WireTaps(new GameObject[] { _startingMemberRoot, _showGameRoot, _showResultRoot, _showResultLargeButtonRoot, _teamNameLabel.gameObject },
			new string[] { "OnClickShowMemberButton", "OnClickShowGameButton", "OnClickResultButton", "OnClickResultDetailButton", "OnClickTeamName" });
	}

	/// <summary>
	/// A latch that Update sets when the time of either disabled root has passed; only SetUp clears
	/// it.
	/// </summary>
	bool _isRequireUpdate;
	public bool isRequireUpdate
	{
		get
		{
			return _isRequireUpdate;
		}
	}

	GameListItemParam _param = null;


	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);

		// The cast throws if another ListItemParam type is passed, and the flag is cleared so a
		// recycled row starts fresh.
		_param = (GameListItemParam)listItemParam;
		_isRequireUpdate = false;

		GameData data = _param.data;

		// Normal and interleague types share the normal header, while Koshien and Practice have
		// their own. A type that matches none of these shows no header.
		_normalRoot.gameObject.SetActive(data.type == GameData.GameType.Normal || data.type.IsInterleagueType());
		_koshienRoot.gameObject.SetActive(data.type == GameData.GameType.Koshien);
		_practiceRoot.gameObject.SetActive(data.type == GameData.GameType.Practice);

		_rightTopButton.Init();
		_rightTopButton.GetColorSelectors().Clear();

		// The background color names come from the lowercased type, so Koshien gives
		// bg_game_top_index_koshien and bg_game_top_title_koshien.
		_indexBG.ColorName = "bg_game_top_index_" + data.type.ToString().ToLower();
		_titleBG.ColorName = "bg_game_top_title_" + data.type.ToString().ToLower();

		

		// The Koshien labels are checked in order: final, semifinal, then the round before the
		// semifinal. The first match shows a localized text, and otherwise the round number is
		// shown with its unit label. When koshienGame is null, these labels are left as they are.
		if (data.koshienGame != null)
		{
			KoshienGameLargeData koshienGame = data.koshienGame;
			if (koshienGame.IsFinalGame(data.seasonId, data.leagueId))
			{
				_koshienNumLabel.gameObject.SetActive(false);
				_koshienUnitLabel.gameObject.SetActive(false);
				_koshienStringLabel.gameObject.SetActive(true);
				_koshienStringLabel.text = Localization.instance.Get("koshien_final_label_text");
			}
			else if (koshienGame.IsSemiFinalGame(data.seasonId, data.leagueId))
			{
				_koshienNumLabel.gameObject.SetActive(false);
				_koshienUnitLabel.gameObject.SetActive(false);
				_koshienStringLabel.gameObject.SetActive(true);
				_koshienStringLabel.text = Localization.instance.Get("koshien_semifinal_label_text");
			}
			else if (koshienGame.IsSemiSemiFinalGame(data.seasonId, data.leagueId))
			{
				_koshienNumLabel.gameObject.SetActive(false);
				_koshienUnitLabel.gameObject.SetActive(false);
				_koshienStringLabel.gameObject.SetActive(true);
				_koshienStringLabel.text = Localization.instance.Get("koshien_semisemifinal_label_text");
			}
			else
			{
				_koshienNumLabel.gameObject.SetActive(true);
				_koshienUnitLabel.gameObject.SetActive(true);
				_koshienStringLabel.gameObject.SetActive(false);
				_koshienNumLabel.text = koshienGame.round.ToString();
			}
		}

		_gameNumber.SetNumber(data.gameIndex);

		// Only the opponent is named on this row.
		_teamNameLabel.text = data.otherTeam.name;

		if (data.type.IsInterleagueType()) {
			_blockNameRoot.SetActive(true);
			_blockNameLabel.text = data.otherTeam.shortBlockName;
		}
		else {
			_blockNameRoot.SetActive(false);
		}
	
		// This asks the NGUI table to lay out its children again, because the block name root may
		// have just been shown or hidden.
		_nameTable.repositionNow = true;
		
		//メンバー決定予定日時
		_startingTimer.SetNumberFormat(string.Format("{0:D2}:{1:D2}", data.announceStarterAt.Hour, data.announceStarterAt.Minute));
		// 試合時間
		_showGameTimer.SetNumberFormat(string.Format("{0:D2}:{1:D2}", data.playAt.Hour, data.playAt.Minute));


		// Every branch sets all seven roots, so a recycled row keeps nothing from its previous
		// game. Before the members are decided, both buttons are shown disabled with their timers.
		switch (data.gameStatus)
		{
			case GameMinimumStatus.BeforeDecideStartingMember:
				_resultSpriteRoot.SetActive(false);
				_startingMemberRoot.SetActive(false);
				_startingMemberDisactiveRoot.SetActive(true);
				_showResultRoot.SetActive(false);
				_showGameRoot.SetActive(false);
				_showGameDisactiveRoot.SetActive(true);
				_showResultLargeButtonRoot.SetActive(false);
				break;
			case GameMinimumStatus.AfterDecideStartingMember:
				// After the announcement but before playAt, the member button is live and the game
				// button stays disabled. From playAt on, only the game button is shown.
				if (DateTimeUtil.Now < data.playAt)
				{
					//試合挑戦
					_resultSpriteRoot.SetActive(false);
					_startingMemberRoot.SetActive(true);
					_startingMemberDisactiveRoot.SetActive(false);
					_showResultRoot.SetActive(false);
					_showGameRoot.SetActive(false);
					_showGameDisactiveRoot.SetActive(true);
					_showResultLargeButtonRoot.SetActive(false);
				}
				else
				{
					//試合表示挑戦

					_resultSpriteRoot.SetActive(false);
					_startingMemberRoot.SetActive(false);
					_startingMemberDisactiveRoot.SetActive(false);
					_showResultRoot.SetActive(false);
					_showGameRoot.SetActive(true);
					_showGameDisactiveRoot.SetActive(false);
					_showResultLargeButtonRoot.SetActive(false);
				}
				break;
			case GameMinimumStatus.WaitingInning:
			case GameMinimumStatus.PlayInning:

				_resultSpriteRoot.SetActive(false);
				_startingMemberRoot.SetActive(false);
				_startingMemberDisactiveRoot.SetActive(false);
				_showResultRoot.SetActive(false);
				_showGameRoot.SetActive(true);
				_showGameDisactiveRoot.SetActive(false);
				_showResultLargeButtonRoot.SetActive(false);
				break;
			case GameMinimumStatus.WaitingDeploy:
			case GameMinimumStatus.EndGame:
				// For example, with 4 innings watched and currentInning 6, the game button is
				// offered while the inning is below 9 and now is before GetEndAt; otherwise the
				// large result detail button is shown. When the watched count is at or above
				// currentInning, the result view is shown.
				long showenInning = MyUserData.Instance.gameReadData.GetShowen(data.id);
				if (showenInning < data.currentInning)
				{
					//ハイライトが未観戦

					if (data.currentInning < 9 && DateTimeUtil.Now < data.GetEndAt())
					{
						//試合観戦
						_resultSpriteRoot.SetActive(false);
						_startingMemberRoot.SetActive(false);
						_startingMemberDisactiveRoot.SetActive(false);
						_showResultRoot.SetActive(false);
						_showGameRoot.SetActive(true);
						_showGameDisactiveRoot.SetActive(false);
						_showResultLargeButtonRoot.SetActive(false);

					}
					else
					{
						//結果詳細
						_resultSpriteRoot.SetActive(false);
						_startingMemberRoot.SetActive(false);
						_startingMemberDisactiveRoot.SetActive(false);
						_showResultRoot.SetActive(false);
						_showGameRoot.SetActive(false);
						_showGameDisactiveRoot.SetActive(false);
						_showResultLargeButtonRoot.SetActive(true);

					}
				}
				else
				{
					//結果
					_resultSpriteRoot.SetActive(true);
					_startingMemberRoot.SetActive(false);
					_startingMemberDisactiveRoot.SetActive(false);
					_showResultRoot.SetActive(true);
					_showGameRoot.SetActive(false);
					_showGameDisactiveRoot.SetActive(false);
					_showResultLargeButtonRoot.SetActive(false);

					// None hides the result sprites. Win, Draw and Lose each pick a color and an
					// icon named from the lowercased status, for example history_game_icon_draw.
					if (data.gameResultStatus != GameData.GameResultStatus.None)
					{
						_resultSprite.gameObject.SetActive(true);
						_resultIconSprite.gameObject.SetActive(true);

						switch (data.gameResultStatus)
						{
							case GameData.GameResultStatus.Win:
								_resultSprite.color = ColorSelector.GetColorByName("img_game_list_game_result_win");
								break;
							case GameData.GameResultStatus.Draw:
								_resultSprite.color = ColorSelector.GetColorByName("img_game_list_game_result_draw");
								break;
							case GameData.GameResultStatus.Lose:
								_resultSprite.color = ColorSelector.GetColorByName("img_game_list_game_result_lose");
								break;
						}

						_resultIconSprite.spriteName = "history_game_icon_" + data.gameResultStatus.ToString().ToLower();
						_resultIconSprite.MakePixelPerfect();
					}
					else
					{
						_resultSprite.gameObject.SetActive(false);
						_resultIconSprite.gameObject.SetActive(false);
					}

					// Runs are always shown as runs[0] then runs[1], with no reordering by result.
					// With fewer than two totals, the numbers stay as they were.
					if (data.runs.Count > 1)
					{
						_resultBattingFirstNum.SetNumber(data.runs[0]);
						_resultFieldFirstNum.SetNumber(data.runs[1]);
					}
				}

				break;
		}

		// The row is flagged at once if either time has already passed when it is set up.
		Update();
	}



	void Update()
	{
		// Each frame while the object is active, each disabled root whose time has come sets the
		// flag. The two checks are independent, and the row is not redrawn here.
		if (_param != null && gameObject.activeInHierarchy)
		{
			if (_startingMemberDisactiveRoot.activeSelf)
			{
				if (_param.data.announceStarterAt <= DateTimeUtil.Now)
				{
					_isRequireUpdate = true;
				}
			}
			if (_showGameDisactiveRoot.activeSelf)
			{
				if (_param.data.playAt <= DateTimeUtil.Now)
				{
					_isRequireUpdate = true;
				}
			}
		}
	}

	#region Event
	public void OnClickShowMemberButton()
	{
		// The handlers read _param directly and rely on SetUp having run.
		_param.callback(GameListItemButtonCode.ShowMember, _param.data);
	}
	public void OnClickShowGameButton()
	{
		_param.callback(GameListItemButtonCode.ShowGame, _param.data);
	}
	public void OnClickResultButton()
	{
		_param.callback(GameListItemButtonCode.ShowResult, _param.data);
	}
	public void OnClickResultDetailButton()
	{
		_param.callback(GameListItemButtonCode.ShowResultDetail, _param.data);
	}

	/// <summary>
	/// A tap on the team name always reports ShowTeam with the game's data.
	/// </summary>
	public void OnClickTeamName()
	{
		_param.callback(GameListItemButtonCode.ShowTeam, _param.data);
	}

	#endregion

}
