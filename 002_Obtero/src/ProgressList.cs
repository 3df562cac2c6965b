/*
 * Builds the scrolling play-by-play list for one phase of a game. For each half-inning reached it
 * adds a pitcher row, one row per scorebook entry, and a score row after each entry that drove in
 * runs. Rows are pooled per type: RefreshList resets the pool counters, CoRefreshList parks the
 * old rows and rebuilds, and AddProgressList reuses the next pooled row or clones one under the
 * table. The game detail is fetched on the first refresh and reused after that. After building,
 * the rows slide in left or right, depending on whether the new phase is later or earlier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using Obtero;
using static Obtero.Const;
using Beltelio.Util;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class ProgressList : BaseScript
{
	[SerializeField] UITable _table;
	[SerializeField] UIScrollView _scrollView;
	[SerializeField] GameObject _progressListItemHolder;
	[SerializeField] ProgressPitcherListItem _scorebookPitcherListItemPrefab;
	[SerializeField] ProgressScoreBookListItem _scorebookListItemPrefab;
	[SerializeField] ProgressPointListItem _scorebookPointListItemPrefab;
	[SerializeField] ListItemBase _scorebookUnderOffsetPrefab;

	GameState.GameDetailData _detail = null;
	/// <summary>
	/// Each row type has its own pool and counter; the counter is how many pooled rows the current
	/// build has used, so the row at that index is the next one to reuse.
	/// </summary>
	List<ProgressPitcherListItem> _pitcherListItemHolder = null;
	int _pitcherListItemCounter = 0;

	List<ProgressScoreBookListItem> _scoreBookListItemHolder = null;
	int _scoreBookListItemCounter = 0;

	List<ProgressPointListItem> _pointListItemHolder = null;
	int _pointListItemCounter = 0;
	
	ListItemBase _spacerListItem = null;

	private List<ListItemBase> _listItems = new List<ListItemBase>();
	private int _currentPhase = 1;
	private int _newPhase = 1;
	public event OnSelect onSelectPitcher;
	public event OnSelect onSelectBatter;

	public delegate void OnSelect(object obj);

	/// <summary>
	/// The counters must reset before the coroutine starts, so that a new build reuses pooled rows
	/// from index 0 instead of cloning more.
	/// </summary>
	public void RefreshList(int phase)
	{
		if (_detail == null)
		{
			_detail = GameServiceGenerated.New().GetSelectedGameDetail();
		}

		if (_pitcherListItemHolder == null)
		{
			_pitcherListItemHolder = new List<ProgressPitcherListItem>();
		}

		_pitcherListItemCounter = 0;

		if (_scoreBookListItemHolder == null)
		{
			_scoreBookListItemHolder = new List<ProgressScoreBookListItem>();
		}

		_scoreBookListItemCounter = 0;

		if (_pointListItemHolder == null)
		{
			_pointListItemHolder = new List<ProgressPointListItem>();
		}

		_pointListItemCounter = 0;

		StartCoroutine(CoRefreshList(phase));
	}

	private IEnumerator CoRefreshList(int phase)
	{
		_newPhase = phase;

		ClearList();
		yield return 0;

		int startInning = 0;
		int endInning = 0;

		// Phases map to innings: 1 to 1–3, 2 to 4–6, 3 to 7–8 and 4 to 9; any other value leaves
		// both bounds at 0.
		switch (phase)
		{
			case 1:
				startInning = 1;
				endInning = 3;
				break;
			case 2:
				startInning = 4;
				endInning = 6;
				break;
			case 3:
				startInning = 7;
				endInning = 8;
				break;
			case 4:
				startInning = endInning = 9;
				break;
		}

		for (var i = startInning; i <= endInning; i++) {

			// Innings not yet reached are skipped; e.g. phase 2 with currentInning 5 lists innings
			// 4 and 5 only, each as a BattingFirst half followed by a FieldFirst half.
			if (i > _detail.data.currentInning)
			{
				break;
			}

			this.AddProgressList (i, GameInningType.BattingFirst);
			this.AddProgressList (i, GameInningType.FieldFirst);
			
		}

		// The spacer is created once, reused, and always added last. Its name starts with 'z'
		// instead of a digit, so it sorts after the inning rows by name.
		if (_scorebookUnderOffsetPrefab != null) {

			if (_spacerListItem == null) {
				_spacerListItem = ObjectUtil.CloneGameObject<ListItemBase> (_scorebookUnderOffsetPrefab, _table.transform);
				_spacerListItem.name = "z-z-zzzz-ProgressListItem-UnderOffset";
			} else {
				_spacerListItem.transform.parent = _table.gameObject.transform;
				_spacerListItem.gameObject.SetActive (true);
			}

			_listItems.Add (_spacerListItem);
		}

		Reposition ();

		// This is set only after Reposition has run CoReposition up to its first step, which
		// compares _currentPhase with _newPhase, so that step still sees the phase being left.
		_currentPhase = phase;
	}

	/// <summary>
	/// Adds the rows for one half-inning. A null or empty scorebook list adds nothing but still
	/// repositions the table. The pitcher shown is the one on the first entry.
	/// </summary>
	public void AddProgressList(int inning, GameInningType inningType)
	{
		GameData gameData = _detail.data;
		List<ScorebookData> scorebookList = _detail.GetScorebookDataList(inningType, inning);

		if (scorebookList == null || scorebookList.Count <= 0)
		{
			Reposition();
			return;
		}

		GamePlayerData pitcher = _detail.GetGamePlayerData(scorebookList[0].pitcherPlayerId);
		int inningTotalScore = _detail.GetInningTotalScore(inningType, inning);

		// A negative total, e.g. -1, is treated as 0 before the running scores are built on it.
		if (inningTotalScore < 0)
		{
			inningTotalScore = 0;
		}

		int itemNum = 0;
		int ribby = 0;

		GameTeamData meTeamData = _detail.gameTeams[inningType.Index()];

		if (scorebookList != null)
		{
			ProgressPitcherListItem pitcherListItem;

			// Reuse the pooled row at the counter if there is one; otherwise clone a new one into
			// the table and pool it. Reused rows are moved back from the holder and reactivated.
			if (_pitcherListItemHolder.Count <= _pitcherListItemCounter)
			{
				pitcherListItem = ObjectUtil.CloneGameObject<ProgressPitcherListItem>(_scorebookPitcherListItemPrefab, _table.transform);
				_pitcherListItemHolder.Add(pitcherListItem);
			}
			else
			{
				pitcherListItem = _pitcherListItemHolder[_pitcherListItemCounter];
				pitcherListItem.transform.parent = _table.gameObject.transform;
				pitcherListItem.gameObject.SetActive(true);
			}

			_pitcherListItemCounter ++;

			WeatherAttribute weatherAttribute = scorebookList[0].pitcherWeatherAttribute;
			ProgressPitcherListItem.PitcherListItemParam pitcherListItemParam = new ProgressPitcherListItem.PitcherListItemParam(inning, inningType, pitcher, gameData,
			                                                                                                                      weatherAttribute, OnSelectPitcher);

			pitcherListItemParam.val = pitcherListItemParam;
			pitcherListItem.SetUp(pitcherListItemParam);
			pitcherListItem.name = string.Format("{0}-{1}-0000-ProgressListItem", inning, inningType.Index()) + "-Pithcer";
			_listItems.Add(pitcherListItem);


			foreach (ScorebookData scorebook in scorebookList)
			{
				ProgressScoreBookListItem scoreBookListItem;

				if (_scoreBookListItemHolder.Count <= _scoreBookListItemCounter)
				{
					scoreBookListItem = ObjectUtil.CloneGameObject<ProgressScoreBookListItem>(_scorebookListItemPrefab, _table.transform);
					_scoreBookListItemHolder.Add(scoreBookListItem);
				}
				else
				{
					scoreBookListItem = _scoreBookListItemHolder[_scoreBookListItemCounter];
					scoreBookListItem.transform.parent = _table.gameObject.transform;
					scoreBookListItem.gameObject.SetActive(true);
				}

				_scoreBookListItemCounter ++;

				GamePlayerData batter = _detail.GetGamePlayerData(scorebook.batterPlayerId);
				bool isIdentity = _detail.identityGameInningType == inningType;

				ProgressScoreBookListItem.ScorebookListItemParam scoreBookListItemParam = new ProgressScoreBookListItem.ScorebookListItemParam(scorebook, batter,
				                                                                                                                                meTeamData, inning, inningType, isIdentity,
				                                                                                                                                gameData, OnSelectBatter);

				scoreBookListItemParam.val = scoreBookListItemParam;
				scoreBookListItem.SetUp(scoreBookListItemParam);
				scoreBookListItem.name = string.Format ("{0}-{1}-{2:D4}-ProgressListItem", inning,
					inningType.Index (), ++ itemNum);
				_listItems.Add(scoreBookListItem);
	

				// Only entries with runs batted in get a score row; ribby accumulates over the
				// half, so each score row shows a running score.
				if (scorebook.ribby > 0)
				{
					ribby += scorebook.ribby;
					// The batting side's score is inningTotalScore plus the runs so far; e.g.
					// BattingFirst with a total of 2 and entries driving in 1 and then 2 gives 3
					// and then 5. The other side uses GetInningTotalScore, floored at 0.
					int wScore = inningType == GameInningType.BattingFirst
						? inningTotalScore + ribby
							: Mathf.Max (0, _detail.GetInningTotalScore (GameInningType.BattingFirst, inning + 1));

					int lScore = inningType == GameInningType.FieldFirst
						? inningTotalScore + ribby
							: Mathf.Max (0, _detail.GetInningTotalScore (GameInningType.FieldFirst, inning));

					ProgressPointListItem pointListItem;

					if (_pointListItemHolder.Count <= _pointListItemCounter)
					{
						pointListItem = ObjectUtil.CloneGameObject<ProgressPointListItem>(_scorebookPointListItemPrefab, _table.transform);
						_pointListItemHolder.Add(pointListItem);
					}
					else
					{
						pointListItem = _pointListItemHolder[_pointListItemCounter];
						pointListItem.transform.parent = _table.gameObject.transform;
						pointListItem.gameObject.SetActive(true);
					}

					_pointListItemCounter ++;

					pointListItem.SetUp(_detail.GetTeamName(GameInningType.BattingFirst),
					                    _detail.GetTeamName(GameInningType.FieldFirst), wScore, lScore, inningType);

					pointListItem.name = string.Format ("{0}-{1}-{2:D4}-ProgressListItem", inning,
						inningType.Index (), ++ itemNum) + "-Point";
					
					_listItems.Add(pointListItem);
				}
			}
		}

		Reposition();
	}

	/// <summary>
	/// Starts a reposition only while the list is active in the hierarchy and the table is
	/// disabled; otherwise the call does nothing.
	/// </summary>
	public void Reposition()
	{
		if (gameObject.activeInHierarchy == true && _table.enabled == false)
		{
			StartCoroutine(CoReposition());
		}
	}

	public IEnumerator CoReposition()
	{
		// Slides left when moving to the same phase or a later one, and right when moving back.
		SlideObject.Ready(_currentPhase <= _newPhase ? SlideObject.SlideDirection.Left : SlideObject.SlideDirection.Right);
		

		_table.Reposition();

		if (_scrollView != null)
		{
			_scrollView.ResetPosition();
		}
		
		if (_table.enabled == true)
		{
			yield return 0;
		}

		// Every listed row is reactivated. Rows that are still inactive in the hierarchy get no
		// slide; the others reset their base position and slide by their index and the row count.
		for (int i = 0; i < _listItems.Count; i++)
		{
			_listItems[i].gameObject.SetActive(true);
			
			if(_listItems[i].gameObject.activeInHierarchy == false)
			{
				continue;
			}

			_listItems[i].InitOriginalPosition();
			_listItems[i].SetSlide(i, _listItems.Count, null);
		}
	}

	public void ClearList()
	{
		foreach (ListItemBase listItem in _listItems)
		{
			listItem.gameObject.transform.parent = _progressListItemHolder.transform;
			listItem.gameObject.SetActive(false);
		}
		
		_listItems.Clear();
	}

	private void OnSelectPitcher(object obj)
	{
		if (onSelectPitcher != null)
		{
			onSelectPitcher(obj);
		}
	}

	private void OnSelectBatter(object obj)
	{
		if (onSelectBatter != null)
		{
			onSelectBatter(obj);
		}
	}
}
