/*
 * Builds one tournament bracket as rows of cloned items, with one grid per row. SetUp takes a line
 * type for each row, from the widest row to the single top slot. For each row it clones 2^(rows -
 * row) items into that row's grid from the prefab the type selects, then hands the caller's params
 * to the items in creation order.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Common;
using Beltelio.Util;

public class KoshienTournamentView : MonoBehaviour 
{	
	public enum LineType
	{
		L1Team = 0,
		L1Block,
		L2Game,
		L3Game,
		L4Game,
		L4PreStart,
		L4Block,
		L4After
	}

	[SerializeField]
	private int _line1Count;
	public int line1Count { get { return _line1Count; } }
	[SerializeField]
	private List < TournamentItem > _itemPrefabs;
	[SerializeField]
	private List < UIGrid > _roots;

	private List < GameObject > _items = new List < GameObject > ();

	void Awake ()
	{
		// The prefab held a grid for each of its lines and an item prefab for each line type (a block's top game shows its winner).
		_roots = new List < UIGrid > ();
		for (int i = 0; i < 5; i++) {
			_roots.Add (NGUITools.AddChild<UIGrid> (gameObject));
		}
		TournamentItem game = Resources.Load<GameTournamentItem> ("GameTournamentItem");
		// The list is indexed by LineType, so its order must follow the enum; only L1Team, L1Block
		// and L4Block get their own prefabs.
		_itemPrefabs = new List < TournamentItem > { Resources.Load<TeamTournamentItem> ("TeamTournamentItem"), Resources.Load<BlockTournamentItem> ("BlockTournamentItem"), game, game, game, game, Resources.Load<BlockWinnerTournamentItem> ("BlockWinnerTournamentItem"), game };
	}

	public void SetUp ( LineType[] lineTypes, List < TournamentItem.TournamentItemParam > param, int startTimeOffset )
	{
		for (int i = 0; i < lineTypes.Length; i++) {
			SetUp (lineTypes.Length, i + 1, lineTypes [i], startTimeOffset);
		}

		// Example: four line types make 8, 4, 2 and 1 items, so params 0 to 7 go to row one, 8 to
		// 11 to row two, 12 and 13 to row three and 14 to the top, and items past the list's end
		// get null.
		for (int i = 0; i < _items.Count; i++) {
			TournamentItem item = _items[i].GetComponent<TournamentItem>();
			if (item != null) {
				if(i < param.Count){
					item.SetUp (param[i]);
				}else{
					item.SetUp (null);
				}
			}
		}
	}
	private void SetUp ( int maxLines, int index, LineType type, int startTimeOffset )
	{
		if (index <= 0 || index > maxLines) {
			return;
		}

		UIGrid root = _roots [index - 1];
		TournamentItem prefab = _itemPrefabs [(int)type];

		int count = (int)Mathf.Pow (2, maxLines - index);
		for (int i = 0; i < count; i++) {
			TournamentItem item = ObjectUtil.CloneGameObject ( prefab, root.transform );
			item.startTimeOffset = startTimeOffset;
			item.name = string.Format ("L{0:00}_{1:00}", index, i);
			// Items accumulate in _items until Clear, which destroys them newest first.
			_items.Add (item.gameObject);
		}

		// Asks the grid to lay out the new children on its next update.
		root.repositionNow = true;
	}
	public void Clear()
	{
		for (int i = _items.Count - 1; i >= 0; i--) {
			Destroy (_items [i]);
			_items.RemoveAt (i);
		}
	}
}
