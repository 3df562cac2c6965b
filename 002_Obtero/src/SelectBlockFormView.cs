using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// The league and block pull-downs of a ranking condition; the blocks listed follow the league
/// chosen, and the first block entry means the whole league. Opening and closing a list is passed
/// on to the window around it (OnClickPullDown / OnClosePullDown).
/// </summary>
public class SelectBlockFormView : MonoBehaviour
{
	public class Param
	{
		public int? leagueId;
		public int? blockId;
	}

	[SerializeField]
	private PullDownList _leaguePullDown;

	[SerializeField]
	private PullDownList _blockPullDown;

	private List<LeagueMinimumData> _leagues = new List<LeagueMinimumData>();
	// Index 0 of the block pull-down is the whole league; the rest follow this list.
	private List<BlockMinimumData> _blocks = new List<BlockMinimumData>();

	public void SetValues(int leagueId, int blockId)
	{
		_leagues = new List<LeagueMinimumData>(MasterDataManager.leagues);
		var leagueItems = new List<string>();
		int leagueIndex = 0;
		for (int i = 0; i < _leagues.Count; ++i)
		{
			leagueItems.Add(_leagues[i].name);
			if (_leagues[i].id == leagueId)
			{
				leagueIndex = i;
			}
		}
		_leaguePullDown.SetUp(leagueItems, leagueIndex,
			(selected) => SetBlocks(selected, 0),
			() => SendToWindow("OnClickPullDown"),
			(closed) => SendToWindow("OnClosePullDown"));
		SetBlocks(leagueIndex, blockId);
	}

	public Param GetParam()
	{
		var param = new Param();
		int leagueIndex = _leaguePullDown.selectedIndex;
		param.leagueId = (leagueIndex >= 0 && leagueIndex < _leagues.Count) ? _leagues[leagueIndex].id : (int?)null;
		int blockIndex = _blockPullDown.selectedIndex;
		param.blockId = (blockIndex > 0 && blockIndex <= _blocks.Count) ? _blocks[blockIndex - 1].id : (int?)null;
		return param;
	}

	private void SetBlocks(int leagueIndex, int blockId)
	{
		_blocks = (leagueIndex >= 0 && leagueIndex < _leagues.Count)
			? MasterDataManager.GetBlockDataList(_leagues[leagueIndex].id)
			: new List<BlockMinimumData>();
		var blockItems = new List<string> { UserAppealBoardLargeData.PlayStyle.None.GetLabel() };
		int blockIndex = 0;
		for (int i = 0; i < _blocks.Count; ++i)
		{
			blockItems.Add(_blocks[i].name);
			if (_blocks[i].id == blockId)
			{
				blockIndex = i + 1;
			}
		}
		_blockPullDown.SetUp(blockItems, blockIndex, null,
			() => SendToWindow("OnClickPullDown"),
			(closed) => SendToWindow("OnClosePullDown"));
	}

	private void SendToWindow(string message)
	{
		var window = NGUITools.FindInParents<WindowSceneRoot>(gameObject);
		if (window != null)
		{
			window.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
