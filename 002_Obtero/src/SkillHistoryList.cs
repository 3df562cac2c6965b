/*
 * Builds a game-result history of the skills each team used, with one table for the own team and
 * one for the opposing team. RefreshList first clears the previous rows and counters. It then
 * calls AddList once per skill record in the scorebook, which clones a header per player block and
 * a row per skill, and shows the matching category labels. Rows get zero-padded numeric names, so
 * ordering them by name groups them by skill category, then by player, then by action type. After
 * the tables reposition, CheckSkillNum uses the per-team counters to choose between the all-empty
 * label, a one-team-empty label, or the list border.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using static Obtero.Models.State.GameState;
using Obtero.Service;
using UnityEngine;

public class SkillHistoryList : BaseScript
{
	/// <summary>
	/// Receives the tapped skill id and the fielding position of the player whose block holds the
	/// icon.
	/// </summary>
	public delegate void OnTapSkillIcon(int skillId, FieldingPositionType positionType);

	/// <summary>
	/// Supplies the hundreds digit of a row name, so Active rows (1) sort before Normal rows (2)
	/// within a player block.
	/// </summary>
	private enum SkillActionType
	{
		Active = 1,
		Normal = 2
	}

	/// <summary>
	/// Supplies the hundred-thousands digit of a row name, so blocks sort Pitcher, Fielding,
	/// Batter, Bench.
	/// </summary>
	private enum SkillCode
	{
		Pitcher = 1,
		Fielding = 2,
		Batter = 3,
		Bench = 4
	}

	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private UIPanel _panel;

	[SerializeField]
	private GameResultSkillHistoryPlayerData _playerDataPrefab;

	[SerializeField]
	private SkillHistoryListItem _skillListItemPrefab;

	[SerializeField]
	private UITable _myTeamTable;

	[SerializeField]
	private UILabel _myTeamBatterSkillLabel;

	[SerializeField]
	private UILabel _myTeamPitcherSkillLabel;

	[SerializeField]
	private UILabel _myTeamFieldingSkillLabel;

	[SerializeField]
	private UILabel _myTeamBenchSkillTypeLabel;

	[SerializeField]
	private UITable _enemyTeamTable;

	[SerializeField]
	private UILabel _enemyTeamBatterSkillLabel;

	[SerializeField]
	private UILabel _enemyTeamPitcherSkillLabel;

	[SerializeField]
	private UILabel _enemyTeamFieldingSkillLabel;

	[SerializeField]
	private UILabel _enemyTeamBenchSkillTypeLabel;

	[SerializeField]
	private UILabel _allNoSkillLabel;

	[SerializeField]
	private UISprite _listBoarder;

	[SerializeField]
	private UILabel _oneTeamNoSkillLabel;

	/// <summary>
	/// Counts the AddList calls for each team since the last ListClear; the count numbers the
	/// player blocks and tells CheckSkillNum whether the team has any skills.
	/// </summary>
	private int _myTeamSkillNum;

	private int _enemyTeamSkillNum;

	/// <summary>
	/// Holds every cloned header and skill row, so ListClear can destroy them.
	/// </summary>
	private List<ListItemBase> _listItems = new List<ListItemBase>();

	/// <summary>
	/// ResetScrollViewPanel restores this position and the clip range below.
	/// </summary>
	private Vector3 _defaultScrollViewPosition = new Vector3(0f, -2f, 0f);

	private Vector4 _defaultClipRange = new Vector4(0f, -298f, 600f, 600f);

	public event OnTapSkillIcon onTapSkillIcon;

	public void ResetScrollViewPanel()
	{
		if (_scrollView != null)
		{
			_scrollView.transform.localPosition = _defaultScrollViewPosition;
		}
		if (_panel != null)
		{
			_panel.clipRange = _defaultClipRange;
		}
	}

	/// <summary>
	/// Works in this order: clear, fill both tables, reposition, then reset the scroll view and the
	/// empty-state labels.
	/// </summary>
	public void RefreshList(ScorebookData scorebook, GameInningType inningType)
	{
		ListClear();
		GameDetailData detail = GameServiceGenerated.New().GetSelectedGameDetail();
		foreach (GameSkillData skill in scorebook.skill)
		{
			GamePlayerData player = detail.GetGamePlayerData(skill.playerId);
			// A record counts as own-team when the player's team id matches the team that plays
			// the identity inning type.
			bool isOwnTeam = detail.GetTeamId(detail.identityGameInningType) == player.teamId;
			AddList(detail.data, player, skill.playerWeatherAttribute, isOwnTeam, skill.skillIds, skill.isWeatherBoosted, (!isOwnTeam) ? _enemyTeamTable.transform : _myTeamTable.transform);
		}
		_myTeamTable.repositionNow = true;
		_enemyTeamTable.repositionNow = true;
		// Coroutines cannot start on an inactive GameObject, so an inactive list runs the same
		// finishing steps at once instead of one frame later.
		if (base.gameObject.activeInHierarchy)
		{
			StartCoroutine(CoRefreshList(scorebook, inningType));
		}
		else
		{
			RefreshListInternal(scorebook, inningType);
		}
	}

	public void RefreshListInternal(ScorebookData scorebook, GameInningType inningType)
	{
		GameDetailData detail = GameServiceGenerated.New().GetSelectedGameDetail();
		if (_scrollView != null)
		{
			_scrollView.ResetPosition();
		}
		CheckSkillNum(detail, inningType);
	}

	public IEnumerator CoRefreshList(ScorebookData scorebook, GameInningType inningType)
	{
		// The detail is read before the one-frame wait, which gives the tables time to lay out
		// before the scroll view is reset.
		GameDetailData detail = GameServiceGenerated.New().GetSelectedGameDetail();
		yield return 0;
		if (_scrollView != null)
		{
			_scrollView.ResetPosition();
		}
		CheckSkillNum(detail, inningType);
	}

	private void SetNoSkillLabel(GameInningType teamInningType, GameInningType inningType)
	{
		// Shows the attack text when the empty team's inning type equals the given inning type,
		// and the defence text otherwise.
		_oneTeamNoSkillLabel.text = ((teamInningType == inningType) ? Localization.instance.Get("game_result_no_attack_skill_label") : Localization.instance.Get("game_result_no_deffence_skill_label"));
	}

	/// <summary>
	/// Every call opens a new player block, even when the same player has several records. For each
	/// skill id it clones a row, wires the tap event, files the row under a category index and
	/// shows that category's label. It adds one header the first time each index appears.
	/// </summary>
	private void AddList(GameData gameData, GamePlayerData gamePlayer, WeatherAttribute playerWeatherAttribute, bool isMyTeam, List<int> skillIds, List<int> skillBoostInfoList, Transform parent)
	{
		int playerOrder = 0;
		if (isMyTeam)
		{
			_myTeamSkillNum++;
			// Player orders start at 1 for each team, so the first record of each team gets 1000
			// in its index.
			playerOrder = _myTeamSkillNum;
		}
		else
		{
			_enemyTeamSkillNum++;
			playerOrder = _enemyTeamSkillNum;
		}
		int skillOrder = 0;
		// Once a bench skill is seen, this stays true, and every header created later in this call
		// is marked as having one.
		bool hasBenchSkill = false;
		int listItemIndex = 0;
		// Tracks the indexes that already have a header within this call only; a later call
		// creates its own headers.
		List<int> list = new List<int>();
		for (int i = 0; i < skillIds.Count; i++)
		{
			int id = skillIds[i];
			// A missing or shorter boost list counts as not boosted, for example index 2 of a
			// two-item list gives 0.
			int isBoosted = (skillBoostInfoList != null && skillBoostInfoList.Count > i) ? skillBoostInfoList[i] : 0;
			WeatherAttribute skillWeatherAttribute = GetSkillWeatherAttribute(id, isBoosted, playerWeatherAttribute, gameData.weatherAttribute);
			skillOrder++;
			SkillHistoryListItem skillHistoryListItem = ObjectUtil.CloneGameObject(_skillListItemPrefab, parent);
			skillHistoryListItem.SetUp(id, skillWeatherAttribute);
			// The closure captures gamePlayer, so a tap reports this player's position even after
			// the loop has moved on.
			skillHistoryListItem.skillIcon.OnClickIcon = delegate(int _id)
			{
				if (this.onTapSkillIcon != null)
				{
					this.onTapSkillIcon(_id, gamePlayer.positionType);
				}
			};
			// Any skill type not listed here keeps the index from the previous skill, or 0 for the
			// first skill.
			switch (skillHistoryListItem.skillIcon.skillPlayerType)
			{
			case SkillPlayerType.Batter:
				listItemIndex = GetListItemIndex(SkillCode.Batter, playerOrder);
				break;
			case SkillPlayerType.Pitcher:
				listItemIndex = GetListItemIndex(SkillCode.Pitcher, playerOrder);
				break;
			case SkillPlayerType.Fielding:
				listItemIndex = GetListItemIndex(SkillCode.Fielding, playerOrder);
				break;
			case SkillPlayerType.Bench:
				hasBenchSkill = true;
				listItemIndex = GetListItemIndex(SkillCode.Bench, playerOrder);
				break;
			}
			SetSkillNameLabel(isMyTeam, skillHistoryListItem.skillIcon.skillPlayerType);
			int actionCode = (skillHistoryListItem.skillIcon.skillActionType == Obtero.Const.SkillActionType.Active) ? (int)SkillActionType.Active : (int)SkillActionType.Normal;
			// For example, Batter (3) with player order 2 gives 302000; an Active first skill adds
			// 100 + 1, giving 302101_PlayerSkillList, which sorts just after its 302000_PlayerData
			// header.
			skillHistoryListItem.name = string.Format("{0:D6}_PlayerSkillList", listItemIndex + actionCode * 100 + skillOrder);
			_listItems.Add(skillHistoryListItem);
			if (!list.Contains(listItemIndex))
			{
				list.Add(listItemIndex);
				GameResultSkillHistoryPlayerData gameResultSkillHistoryPlayerData = ObjectUtil.CloneGameObject(_playerDataPrefab, parent);
				// The header shows the weather only when the player's attribute matches the
				// game's; otherwise it shows None.
				WeatherAttribute headerWeatherAttribute = (playerWeatherAttribute != gameData.weatherAttribute) ? WeatherAttribute.None : playerWeatherAttribute;
				gameResultSkillHistoryPlayerData.SetUp(gamePlayer, hasBenchSkill, headerWeatherAttribute);
				gameResultSkillHistoryPlayerData.name = string.Format("{0:D6}_PlayerData", listItemIndex);
				_listItems.Add(gameResultSkillHistoryPlayerData);
			}
		}
	}

	/// <summary>
	/// Unknown skills give None. Active skills take the game's weather only when boosted (isBoosted
	/// greater than 0). Other skills take it only when the player's attribute matches the game's.
	/// </summary>
	private WeatherAttribute GetSkillWeatherAttribute(int skillId, int isBoosted, WeatherAttribute playerAttribute, WeatherAttribute gameAttribute)
	{
		SkillData skillData = MasterDataManager.GetSkillData(skillId);
		if (skillData == null)
		{
			return WeatherAttribute.None;
		}
		if (skillData.actionType == Obtero.Const.SkillActionType.Active)
		{
			return (isBoosted <= 0) ? WeatherAttribute.None : gameAttribute;
		}
		return (playerAttribute != gameAttribute) ? WeatherAttribute.None : gameAttribute;
	}

	private int GetListItemIndex(SkillCode skillCode, int playerOrderNum)
	{
		// For example, Pitcher with player order 3 gives 100000 + 3000 = 103000.
		return (int)skillCode * 100000 + playerOrderNum * 1000;
	}

	private WeatherAttribute GetGameItemWeatherAttribute(int gameItemId)
	{
		// Gives None when the revive-weather feature is off or the item is not in master data;
		// otherwise it gives the item's own weather attribute.
		if (!ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
		{
			return WeatherAttribute.None;
		}
		GameItemData gameItem = MasterDataManager.GetGameItem(gameItemId);
		if (gameItem == null)
		{
			return WeatherAttribute.None;
		}
		return gameItem.weatherAttribute;
	}

	/// <summary>
	/// Only ever turns labels on; ListClear is what hides them again for the next build.
	/// </summary>
	private void SetSkillNameLabel(bool isMyTeam, SkillPlayerType skillPlayerType)
	{
		switch (skillPlayerType)
		{
		case SkillPlayerType.Batter:
			if (isMyTeam)
			{
				_myTeamBatterSkillLabel.gameObject.SetActive(true);
			}
			else
			{
				_enemyTeamBatterSkillLabel.gameObject.SetActive(true);
			}
			break;
		case SkillPlayerType.Pitcher:
			if (isMyTeam)
			{
				_myTeamPitcherSkillLabel.gameObject.SetActive(true);
			}
			else
			{
				_enemyTeamPitcherSkillLabel.gameObject.SetActive(true);
			}
			break;
		case SkillPlayerType.Fielding:
			if (isMyTeam)
			{
				_myTeamFieldingSkillLabel.gameObject.SetActive(true);
			}
			else
			{
				_enemyTeamFieldingSkillLabel.gameObject.SetActive(true);
			}
			break;
		case SkillPlayerType.Bench:
			if (isMyTeam)
			{
				_myTeamBenchSkillTypeLabel.gameObject.SetActive(true);
			}
			else
			{
				_enemyTeamBenchSkillTypeLabel.gameObject.SetActive(true);
			}
			break;
		}
	}

	/// <summary>
	/// Decides among three states: neither team has skills (only the all-empty label), both teams
	/// do (only the border), or just one team does.
	/// </summary>
	private void CheckSkillNum(GameDetailData detail, GameInningType inningType)
	{
		if (_myTeamSkillNum <= 0 && _enemyTeamSkillNum <= 0)
		{
			_allNoSkillLabel.gameObject.SetActive(true);
			_oneTeamNoSkillLabel.gameObject.SetActive(false);
			_listBoarder.gameObject.SetActive(false);
			return;
		}
		if (_myTeamSkillNum > 0 && _enemyTeamSkillNum > 0)
		{
			_allNoSkillLabel.gameObject.SetActive(false);
			_oneTeamNoSkillLabel.gameObject.SetActive(false);
			_listBoarder.gameObject.SetActive(true);
			return;
		}
		_allNoSkillLabel.gameObject.SetActive(false);
		_oneTeamNoSkillLabel.gameObject.SetActive(true);
		_listBoarder.gameObject.SetActive(true);
		if (_myTeamSkillNum <= 0)
		{
			// The one-team label moves to the left table when the own team is empty and to the
			// right table when the opposing team is empty.
			_oneTeamNoSkillLabel.gameObject.transform.localPosition = new Vector3(-258f, -178f, 0f);
			SetNoSkillLabel(detail.identityGameInningType, inningType);
		}
		else if (_enemyTeamSkillNum <= 0)
		{
			_oneTeamNoSkillLabel.gameObject.transform.localPosition = new Vector3(38f, -178f, 0f);
			// Passes the reversed inning type, which stands for the opposing team.
			SetNoSkillLabel(detail.identityGameInningType.Reverse(), inningType);
		}
	}

	public void ListClear()
	{
		// The counters must reset here, since AddList numbers player blocks from them.
		_myTeamSkillNum = 0;
		_enemyTeamSkillNum = 0;
		_myTeamBatterSkillLabel.gameObject.SetActive(false);
		_myTeamPitcherSkillLabel.gameObject.SetActive(false);
		_myTeamFieldingSkillLabel.gameObject.SetActive(false);
		_myTeamBenchSkillTypeLabel.gameObject.SetActive(false);
		_enemyTeamBatterSkillLabel.gameObject.SetActive(false);
		_enemyTeamPitcherSkillLabel.gameObject.SetActive(false);
		_enemyTeamFieldingSkillLabel.gameObject.SetActive(false);
		_enemyTeamBenchSkillTypeLabel.gameObject.SetActive(false);
		// Starts in the empty state, so a list that never gets filled still shows the all-empty
		// label.
		_allNoSkillLabel.gameObject.SetActive(true);
		_oneTeamNoSkillLabel.gameObject.SetActive(false);
		_listBoarder.gameObject.SetActive(false);
		foreach (ListItemBase listItem in _listItems)
		{
			UnityEngine.Object.DestroyImmediate(listItem.gameObject);
		}
		_listItems.Clear();
	}
}
