/*
 * Fills one team-candidate row from a TeamCandidateInfo: the team name directly, and the block and
 * prefecture names looked up in master data by their ids. The generic list entry point casts the
 * row's value to TeamCandidateInfo and forwards its select callback. The arrow shows only when a
 * callback is given.
 */
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// チーム候補のItem
/// </summary>
public class TeamCandidateListItem : ListItemBase
{
    [SerializeField]
    private UILabel _teamNameLabel;

    [SerializeField]
    private UILabel _blockNameLabel;

    [SerializeField]
    private UILabel _prefectureNameLabel;

    [SerializeField]
    private GameObject _arrowObject;

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        // Casting a null val gives a null info, which blanks all three labels instead of failing.
        SetUp((TeamCandidateInfo)listItemParam.val, listItemParam.onSelect);
    }

    public void SetUp(TeamCandidateInfo info, System.Action<object> onSelect = null)
    {
        if (info != null)
        {
            _teamNameLabel.text = info.name;
            _blockNameLabel.text = MasterDataManager.GetBlockData(info.blockId).name;
            _prefectureNameLabel.text = MasterDataManager.GetPrefecture(info.prefecture).name;
        }
        else
        {
            _teamNameLabel.text = string.Empty;
            _blockNameLabel.text = string.Empty;
            _prefectureNameLabel.text = string.Empty;
        }

        _arrowObject.SetActive(onSelect != null);
    }
}
