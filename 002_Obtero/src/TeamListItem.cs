/*
 * Team list row: SetUp casts val to TeamLargeData and fills in the team name, the prefecture, and
 * the pitcher and fielder counts.
 */
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// チームのリスト
/// </summary>
public class TeamListItem : ListItemBase
{
    [SerializeField] private UILabel _teamName;
    [SerializeField] private UILabel _prefectureName;
    [SerializeField] private UILabel _pitcherNumber;
    [SerializeField] private UILabel _fielderNumber;

    /// <summary>
    /// リストにデータをセットする
    /// </summary>
    /// <param name="listItemParam"></param>
    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        var teamData = (TeamLargeData)listItemParam.val;
        // A null val leaves the labels as they were.
        if (teamData != null) {
            _teamName.text = teamData.name;
            _prefectureName.text = teamData.prefectureData.name;
            // The localized user_number text serves as the format string for both counts.
            string userNumber = Localization.instance.Get("user_number");
            _pitcherNumber.text = string.Format(userNumber, teamData.pitcherNum);
            _fielderNumber.text = string.Format(userNumber, teamData.fielderNum);
        }
    }
}
