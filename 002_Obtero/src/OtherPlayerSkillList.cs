/*
 * Rebuilds a table of rows, one per skill that players used. Each call to RefreshList starts a
 * coroutine. The coroutine destroys the rows from the previous build, waits one frame, and then
 * clones one row for every skill id in every GameSkillData record. Each row pairs the player's
 * name, looked up in the selected game detail, with the skill's name from master data. Finally it
 * asks the table to lay itself out again.
 */
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using static Obtero.Models.State.GameState;
using Obtero.Service;
using UnityEngine;

public class OtherPlayerSkillList : BaseScript
{
	[SerializeField]
	private UITable _table;

	[SerializeField]
	private OtherPlayerSkillListItem _otherPlayerSkillListItemPrefab;

	private List<OtherPlayerSkillListItem> _listItems = new List<OtherPlayerSkillListItem>();

	public void RefreshList(List<GameSkillData> gameSkills)
	{
		base.StartCoroutine(CoRefreshList(gameSkills));
	}

	private IEnumerator CoRefreshList(List<GameSkillData> gameSkills)
	{
		foreach (OtherPlayerSkillListItem oldRow in _listItems)
		{
			// DestroyImmediate removes the old rows at once, so none of them survive into the
			// rebuilt table.
			Object.DestroyImmediate(oldRow.gameObject);
		}
		_listItems.Clear();
		yield return 0;
		GameDetailData detail = GameServiceGenerated.New().GetSelectedGameDetail();
		foreach (GameSkillData gameSkill in gameSkills)
		{
			// The name is looked up once per record and reused for each of that player's skill
			// ids; a record with no skill ids adds no rows.
			string playerName = detail.GetGamePlayerData(gameSkill.playerId).name;
			foreach (int skillId in gameSkill.skillIds)
			{
				OtherPlayerSkillListItem newRow = ObjectUtil.CloneGameObject(_otherPlayerSkillListItemPrefab, _table.transform);
				newRow.SetUp(playerName, MasterDataManager.GetSkillData(skillId).name);
				_listItems.Add(newRow);
			}
		}
		// Set only after every row exists, so the table lays out the complete list.
		_table.repositionNow = true;
	}
}
