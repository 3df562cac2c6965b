/*
 * Fills three pull-downs from fixed option arrays and from the blocks of the player's league,
 * preselects the given values, and reads the chosen entries back as a Param. SetValues must run
 * before GetParam because it fills _blocks, which GetParam uses to turn the block index back into
 * an id; before that, every block index gives null. Each list restyles its label through
 * ScoutPulldownUtil by whether entry 0 is chosen, both when it is set up and on every later
 * selection.
 */
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// The three pull-downs of a scout appeal condition: play style, block (of the player's league) and
/// talk type; the first entry of each means no choice. Opening and closing a list is passed on to
/// the window around it (OnClickPullDown / OnClosePullDown).
/// </summary>
public class ScoutAppealPullDownView : MonoBehaviour
{
	/// <summary>
	/// The result of GetParam, where None or a null blockId means that nothing was chosen.
	/// </summary>
	public class Param
	{
		public UserAppealBoardLargeData.PlayStyle playStyle;
		public int? blockId;
		public UserAppealBoardLargeData.TalkType talkType;
	}

	/// <summary>
	/// The array order is the pull-down order: list index i is _playStyles[i] in both SetValues and
	/// GetParam, so reordering the array moves the preselection and the result together.
	/// </summary>
	private static readonly UserAppealBoardLargeData.PlayStyle[] _playStyles =
	{
		UserAppealBoardLargeData.PlayStyle.None,
		UserAppealBoardLargeData.PlayStyle.AimAtKoshien,
		UserAppealBoardLargeData.PlayStyle.Enjoy,
		UserAppealBoardLargeData.PlayStyle.YourOwnPace,
		UserAppealBoardLargeData.PlayStyle.InSilence,
	};

	private static readonly UserAppealBoardLargeData.TalkType[] _talkTypes =
	{
		UserAppealBoardLargeData.TalkType.None,
		UserAppealBoardLargeData.TalkType.Active,
		UserAppealBoardLargeData.TalkType.Normal,
		UserAppealBoardLargeData.TalkType.Inactive,
	};

	[SerializeField]
	private PullDownList _playStylePullDown;

	[SerializeField]
	private PullDownList _blockPullDown;

	[SerializeField]
	private PullDownList _talkTypePullDown;

	// Index 0 of the block pull-down is no block; the rest follow this list.
	private List<BlockMinimumData> _blocks = new List<BlockMinimumData>();

	public void SetValues(UserAppealBoardLargeData.PlayStyle playStyle, int? blockId, UserAppealBoardLargeData.TalkType talkType)
	{
		var playStyleItems = new List<string>();
		foreach (var style in _playStyles)
		{
			playStyleItems.Add(style.GetLabel());
		}
		// IndexOf gives -1 for a value that is not in the array, and Setup turns that into entry
		// 0.
		Setup(_playStylePullDown, playStyleItems, System.Array.IndexOf(_playStyles, playStyle));

		var league = MyUserData.Instance.league;
		// Without a league, _blocks is empty and the list holds only the no-block entry.
		_blocks = league != null ? MasterDataManager.GetBlockDataList(league.id) : new List<BlockMinimumData>();
		// The no-block entry borrows the label of the None play style.
		var blockItems = new List<string> { UserAppealBoardLargeData.PlayStyle.None.GetLabel() };
		int blockIndex = 0;
		for (int i = 0; i < _blocks.Count; ++i)
		{
			blockItems.Add(_blocks[i].name);
			if (blockId.HasValue && _blocks[i].id == blockId.Value)
			{
				// The index is shifted by one for the leading no-block entry, so the block at
				// _blocks[2] sits at list index 3. An id that is not found, or a null blockId,
				// leaves index 0.
				blockIndex = i + 1;
			}
		}
		Setup(_blockPullDown, blockItems, blockIndex);

		var talkTypeItems = new List<string>();
		foreach (var talkTypeOption in _talkTypes)
		{
			talkTypeItems.Add(talkTypeOption.GetLabel());
		}
		Setup(_talkTypePullDown, talkTypeItems, System.Array.IndexOf(_talkTypes, talkType));
	}

	public Param GetParam()
	{
		var param = new Param();
		int styleIndex = _playStylePullDown.selectedIndex;
		// An index outside the array, such as -1, falls back to None.
		param.playStyle = (styleIndex >= 0 && styleIndex < _playStyles.Length) ? _playStyles[styleIndex] : UserAppealBoardLargeData.PlayStyle.None;
		int blockIndex = _blockPullDown.selectedIndex;
		// This reverses the shift in SetValues: index 3 gives _blocks[2].id, while index 0 or any
		// index past the list gives null.
		param.blockId = (blockIndex > 0 && blockIndex <= _blocks.Count) ? _blocks[blockIndex - 1].id : (int?)null;
		int talkIndex = _talkTypePullDown.selectedIndex;
		param.talkType = (talkIndex >= 0 && talkIndex < _talkTypes.Length) ? _talkTypes[talkIndex] : UserAppealBoardLargeData.TalkType.None;
		return param;
	}

	private void Setup(PullDownList pullDown, List<string> items, int index)
	{
		// Clamps a not-found -1 to the first entry, so the label colour below also treats that
		// case as no choice.
		index = Mathf.Max(0, index);
		// The selection callback reapplies the label colour each time the choice changes, and the
		// close callback ignores its argument.
		pullDown.SetUp(items, index,
			(selected) => ScoutPulldownUtil.SetPulldownLabelColor(pullDown, selected == 0),
			() => SendToWindow("OnClickPullDown"),
			(closed) => SendToWindow("OnClosePullDown"));
		ScoutPulldownUtil.SetPulldownLabelColor(pullDown, index == 0);
	}

	private void SendToWindow(string message)
	{
		// Searches upward from this object, and with no window found the message is dropped.
		// DontRequireReceiver keeps a window that lacks the method from raising an error.
		var window = NGUITools.FindInParents<WindowSceneRoot>(gameObject);
		if (window != null)
		{
			window.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
