/*
 * Fills one row of the team search result list from either a TeamLargeData or a TeamCandidateInfo.
 * Full team data shows pitcher and fielder counts with the block name at its base position;
 * candidate info hides the count group and moves the block name right into the freed space. The
 * block label then takes the block's short name from master data.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;

public class SearchTeamResultListItem : ListItemBase
{
    [SerializeField] private UILabel _teamNameLabel;
    [SerializeField] private UILabel _blockNameLabel;
    [SerializeField] private UILabel _pitcherNum;
    [SerializeField] private UILabel _fielderNum;
    [SerializeField] private GameObject _numRoot;
    [SerializeField] private GameObject _blockNameRoot;

    /// <summary>
    /// Block name offset used when the count group is hidden.
    /// </summary>
    private static readonly Vector3 _noNumBlockRootPos = new Vector3(170f, 0f, 0f);
    private static readonly Vector3 _hasNumBlockRootPos = new Vector3(0f, 0f, 0f);

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        int blockId = 0;

        // Any other value type leaves blockId at 0, so the labels keep their earlier text.
        if (listItemParam.val is TeamLargeData)
        {
            _numRoot.gameObject.SetActive(true);
            _blockNameRoot.transform.localPosition = _hasNumBlockRootPos;  

            var data = listItemParam.val as TeamLargeData;
            _teamNameLabel.text = data.name;
            _pitcherNum.text = data.pitcherNum.ToString();
            _fielderNum.text = data.fielderNum.ToString();

            blockId = data.blockId;
        }
        else if (listItemParam.val is TeamCandidateInfo)
        {
            _numRoot.gameObject.SetActive(false);
            _blockNameRoot.transform.localPosition = _noNumBlockRootPos;  

            var data = listItemParam.val as TeamCandidateInfo;
            _teamNameLabel.text = data.name;
            // The hidden count labels still get a dash.
            _pitcherNum.text = "-";
            _fielderNum.text = "-";

            blockId = data.blockId;
        }

        // A block id of 0 or below leaves the block label untouched; an id not found in master
        // data empties it.
        if (blockId > 0)
        {
            BlockMinimumData blockMinData = MasterDataManager.GetBlockData(blockId);

            if (blockMinData != null)
            {
                string blockShortName = blockMinData.GetShortName();
                _blockNameLabel.text = blockShortName;
            }
            else
            {
                _blockNameLabel.text = string.Empty;
            }
        }
    }
}
