/*
 * Fills one team select row with a team's name, its block name from master data and a localized
 * member label.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;

public class TeamSelectListItem : ListItemBase
{
    [SerializeField] private UILabel _teamName;
    [SerializeField] private UILabel _blockName;
    [SerializeField] private UILabel _memberNum;

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        // The row value must be a TeamLargeData.
        SetUp(listItemParam.val as TeamLargeData);
    }

    private void SetUp(TeamLargeData teamData) 
    {
        _teamName.text = teamData.name;
        _blockName.text = MasterDataManager.GetBlockData(teamData.blockId).name;
        // The pitcher count fills the first placeholder of the format, the fielder count the
        // second.
        _memberNum.text = string.Format(Localization.instance.Get("league_change_search_result_member_label"), teamData.pitcherNum, teamData.fielderNum);
    }
}
