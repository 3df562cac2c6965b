/*
 * Renders one row of an interleague showcase game list. The row shows the game number, each team's
 * short block name, rank and name, and the start time. It also shows a set of button roots, chosen
 * by the game's status, the current time and how many innings the local user has already watched.
 * SetUp writes all of this once from the param's GameData. After that, Update only watches the
 * clock and raises isRequireUpdate when a disabled game button's start time arrives; the redraw is
 * left to whoever calls SetUp again. Each tap handler passes a GameListItemButtonCode and the
 * row's GameData to the param's callback.
 */
using UnityEngine;
using Obtero.Models.Data;
using GameMinimumStatus = Obtero.Models.Data.GameMinimumData.GameStatus;
using Beltelio.Util;

public class ShowcaseGameListItem : ListItemBase {
	
	/// <summary>
	/// Receives the code of the tapped button together with the row's GameData.
	/// </summary>
	public delegate void OnGameListItemClick(GameListItemButtonCode code, GameData data);

	public enum GameListItemButtonCode
	{
		ShowMember,
		ShowGame,
		ShowResult,
		ShowResultDetail,
		ShowOtherTeam,
		ShowTeam,
	}

	public class Param : ListItemParam
	{
		public Param(GameData data, OnGameListItemClick onClickButton, object valReturnWhenClick)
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
	UISprite _gameNumber;
	[SerializeField]
	UILabel _gameNumberLabel;
	[SerializeField]
	ShirinkWidthLabel _leftTeamName;
	[SerializeField]
	ShirinkWidthLabel _leftBlockName;
	[SerializeField]
	ShirinkWidthLabel _leftBlockRank;
	[SerializeField]
	ShirinkWidthLabel _rightTeamName;
	[SerializeField]
	ShirinkWidthLabel _rightBlockName;
	[SerializeField]
	ShirinkWidthLabel _rightBlockRank;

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
	GameObject _showResultRoot;
	[SerializeField]
	GameObject _showMyGameRoot;
	[SerializeField]
	GameObject _showCheerGameRoot;
	[SerializeField]
	GameObject _showGameDisactiveRoot;
	[SerializeField]
	NumberImage _showGameTimer;

	[SerializeField]
	GameObject _showResultLargeButtonRoot;

	[SerializeField]
	Button _leftTopButton;

	[SerializeField]
	Button _rightTopButton;
	#endregion

	#region DEBUG
	[SerializeField]
	UILabel _debugLabel;

	#endregion

	public override void Awake()
	{
		base.Awake();
		// The prefab wired the buttons under the game, result and result detail roots to these handlers.
		WireTaps(new GameObject[] { _showMyGameRoot, _showCheerGameRoot, _showResultRoot, _showResultLargeButtonRoot },
			new string[] { "OnClickShowGameButton", "OnClickShowGameButton", "OnClickResultButton", "OnClickResultDetailButton" });
		// and the team names and the starting members' button
		WireTaps(new GameObject[] { _leftTeamName.gameObject, _rightTeamName.gameObject }, new string[] { "OnClickTeamNameL", "OnClickTeamNameR" });
		WireTaps("OnClickShowMemberButton");
	}

	/// <summary>
	/// A latch that Update sets once playAt has passed while the disabled game root is showing;
	/// only SetUp clears it.
	/// </summary>
	bool _isRequireUpdate;
	public bool isRequireUpdate
	{
		get
		{
			return _isRequireUpdate;
		}
	}

	Param _param = null;


	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);

		// The cast throws if another ListItemParam type is passed, and the flag is cleared so a
		// recycled row starts fresh.
		_param = (Param)listItemParam;
		_isRequireUpdate = false;

		GameData data = _param.data;

		// The top buttons are re-initialised and their color selectors cleared on every SetUp, and
		// the prefab may omit either button.
		if (_leftTopButton != null)
		{
			_leftTopButton.Init();
			_leftTopButton.GetColorSelectors().Clear();
		}
		if (_rightTopButton != null)
		{
			_rightTopButton.Init();
			_rightTopButton.GetColorSelectors().Clear();
		}

		if (_gameNumber != null)
		{
			// The sprite name is built from the game index, so index 3 gives
			// interleague_game_number_3.
			_gameNumber.spriteName = "interleague_game_number_" + data.gameIndex;
			_gameNumber.MakePixelPerfect();
		}
		if (_gameNumberLabel != null)
		{
			_gameNumberLabel.text = data.gameIndex.ToString();
		}

		// The left side always shows data.team and the right side shows data.otherTeam, and the
		// rank labels are optional.
		_leftBlockName.text = data.team.shortBlockName;
		_leftTeamName.text = data.team.shortName;
		if (_leftBlockRank != null)
		{
			_leftBlockRank.text = data.interleagueBlockRanking.rank.ToString();
		}
		_rightBlockName.text = data.otherTeam.shortBlockName;
		_rightTeamName.text = data.otherTeam.shortName;
		if (_rightBlockRank != null)
		{
			_rightBlockRank.text = data.otherInterleagueBlockRanking.rank.ToString();
		}

		// 試合時間
		if (_showGameTimer != null)
		{
			// A zero-padded 24-hour clock is built from playAt, so 9:05 is shown as 09:05.
			_showGameTimer.SetNumberFormat(string.Format("{0:D2}:{1:D2}", data.playAt.Hour, data.playAt.Minute));
		}


		// Every branch sets all six roots, so no visibility from a previous SetUp survives. The
		// result numbers and icons are written only in the result branch.
		switch (data.gameStatus)
		{
			case GameMinimumStatus.BeforeDecideStartingMember:
				_resultSpriteRoot.SetActive(false);
				_showResultRoot.SetActive(false);
				_showMyGameRoot.SetActive(false);
				_showCheerGameRoot.SetActive(false);
				_showGameDisactiveRoot.SetActive(true);
				_showResultLargeButtonRoot.SetActive(false);
				break;
			// Before playAt, the game button stays disabled with its timer. Once playAt has
			// passed, IsMyGame decides whether the own-game button or the cheer button is shown.
			case GameMinimumStatus.AfterDecideStartingMember:
				if (DateTimeUtil.Now < data.playAt)
				{
					//試合挑戦
					_resultSpriteRoot.SetActive(false);
					_showResultRoot.SetActive(false);
					_showMyGameRoot.SetActive(false);
					_showCheerGameRoot.SetActive(false);
					_showGameDisactiveRoot.SetActive(true);
					_showResultLargeButtonRoot.SetActive(false);

				}
				else
				{
					//試合表示挑戦
					_resultSpriteRoot.SetActive(false);
					_showResultRoot.SetActive(false);
					_showMyGameRoot.SetActive(data.IsMyGame());
					_showCheerGameRoot.SetActive(!data.IsMyGame());
					_showGameDisactiveRoot.SetActive(false);
					_showResultLargeButtonRoot.SetActive(false);
				}
				break;
			case GameMinimumStatus.WaitingInning:
			case GameMinimumStatus.PlayInning:

				_resultSpriteRoot.SetActive(false);
				_showResultRoot.SetActive(false);
				_showMyGameRoot.SetActive(data.IsMyGame());
				_showCheerGameRoot.SetActive(!data.IsMyGame());
				_showGameDisactiveRoot.SetActive(false);
				_showResultLargeButtonRoot.SetActive(false);
				break;
			case GameMinimumStatus.WaitingDeploy:
			case GameMinimumStatus.EndGame:
				// The innings already watched are compared with the current inning. For example,
				// with 4 watched and currentInning 6, the game button is offered again if the
				// inning is below 9 and the end time has not come; otherwise only the large result
				// detail button is shown. With 6 or more watched, the result view is shown.
				long showenInning = MyUserData.Instance.gameReadData.GetShowen(data.id);
				if (showenInning < data.currentInning)
				{
					//ハイライトが未観戦

					if (data.currentInning < 9 && DateTimeUtil.Now < data.GetEndAt())
					{
						//試合観戦
						_resultSpriteRoot.SetActive(false);
						_showResultRoot.SetActive(false);
						_showMyGameRoot.SetActive(data.IsMyGame());
						_showCheerGameRoot.SetActive(!data.IsMyGame());
						_showGameDisactiveRoot.SetActive(false);
						_showResultLargeButtonRoot.SetActive(false);

					}
					else
					{
						//結果詳細
						_resultSpriteRoot.SetActive(false);
						_showResultRoot.SetActive(false);
						_showMyGameRoot.SetActive(false);
						_showCheerGameRoot.SetActive(false);
						_showGameDisactiveRoot.SetActive(false);
						_showResultLargeButtonRoot.SetActive(true);

					}
				}
				else
				{
					//結果
					_resultSpriteRoot.SetActive(true);
					_showResultRoot.SetActive(true);
					_showMyGameRoot.SetActive(false);
					_showCheerGameRoot.SetActive(false);
					_showGameDisactiveRoot.SetActive(false);
					_showResultLargeButtonRoot.SetActive(false);

					// None hides both result sprites. Any other status shows them, and the icon
					// name uses the lowercased status, so Win gives history_game_icon_win.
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

                    // Scores are written only when there are at least two run totals; otherwise
                    // the number images keep their previous values.
                    if (data.runs.Count > 1)
                    {
                        if (data.isInterleagueShowcase)
                        {
                            // For showcase games, the larger total goes to the batting-first slot
                            // on Win or Draw and to the field-first slot on Lose. For example,
                            // runs [3, 5] shows 3 then 5 with Lose, and 5 then 3 with Win. Any
                            // other status leaves both numbers unchanged.
                            int win  = Mathf.Max(data.runs[0], data.runs[1]);
                            int lose = Mathf.Min(data.runs[0], data.runs[1]);
                            switch (data.gameResultStatus)
                            {
                                case GameData.GameResultStatus.Win:
                                case GameData.GameResultStatus.Draw:
                                    _resultBattingFirstNum.SetNumber(win);
                                    _resultFieldFirstNum.SetNumber(lose);
                                    break;
                                
                                case GameData.GameResultStatus.Lose:
                                    _resultBattingFirstNum.SetNumber(lose);
                                    _resultFieldFirstNum.SetNumber(win);
                                    break;
                                
                                default:
                                    break;
                                
                            }
                        }
                        else
                        {
                            // Outside the showcase case, runs[0] and runs[1] are shown in that
                            // order.
                            _resultBattingFirstNum.SetNumber(data.runs[0]);
                            _resultFieldFirstNum.SetNumber(data.runs[1]);
                        }
                    }
				}

				break;
		}

		// The clock check runs at once, so a row set up after playAt is flagged without waiting a
		// frame.
		Update();
	}



	void Update()
	{
		// As a Unity Update message, this runs each frame while the component is enabled, and it
		// only does work while the object is active. Only the disabled game root depends on time,
		// so this step only raises the flag and never redraws the row.
		if (_param != null && gameObject.activeInHierarchy && _showGameDisactiveRoot.activeSelf)
		{
			if (_param.data.playAt <= DateTimeUtil.Now)
			{
				_isRequireUpdate = true;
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
	/// The left name maps to ShowTeam and the right name to ShowOtherTeam, matching data.team and
	/// data.otherTeam.
	/// </summary>
	public void OnClickTeamNameL()
	{
		_param.callback(GameListItemButtonCode.ShowTeam, _param.data);
	}
	public void OnClickTeamNameR()
	{
		_param.callback(GameListItemButtonCode.ShowOtherTeam, _param.data);
	}

	#endregion

}
