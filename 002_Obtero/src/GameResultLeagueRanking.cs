/*
 * Shows the team's league standing on the result screen: the league icon from the block, the rank
 * out of the total team count, the block name and the joinable line. Placeholder roots stand in
 * where numbers are missing. Awake makes the whole panel tappable, and a tap switches to the team
 * ranking scene.
 */
using Obtero.Models.Data;
using UnityEngine;

public class GameResultLeagueRanking : MonoBehaviour
{
    [SerializeField]
    private GameObject _noRankedRoot;

    [SerializeField]
    private GameObject _noTotalRoot;

    [SerializeField]
    private GameObject _joinableLineRoot;

    [SerializeField]
    private UISprite _leagueIcon;

    [SerializeField]
    private NumberImage _ranking;

    [SerializeField]
    private NumberImage _teamMaxNum;

    [SerializeField]
    private UILabel _blockName;

    [SerializeField]
    private NumberImage _koshienJoinableLine;

    void Awake()
    {
        // as the prefab wired: the ranking panel opens the league ranking
        UIButtonMessage m = gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapLeagueRankingButton";
    }

    public void SetUp(TeamRankingWithTotalCountData rankingData, BlockDetailData blockData, bool isInterleague = false)
    {
        if (blockData != null)
        {
            _leagueIcon.gameObject.SetActive(value: true);
            _leagueIcon.spriteName = SpriteNameUtil.GetLeagueIcon(blockData.leagueId);
            _leagueIcon.MakePixelPerfect();
            // The scale is set after MakePixelPerfect, so the 0.65 shrink applies to the resized
            // icon.
            _leagueIcon.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
        }
        else
        {
            _leagueIcon.gameObject.SetActive(value: false);
        }
        if (rankingData != null)
        {
            // A rank of zero or below counts as unranked and swaps the number for its placeholder
            // root. The team count below follows the same rule, and a null rankingData shows both
            // placeholders.
            if (rankingData.rank > 0)
            {
                _ranking.gameObject.SetActive(value: true);
                _noRankedRoot.SetActive(value: false);
                _ranking.SetNumber(rankingData.rank);
            }
            else
            {
                _ranking.gameObject.SetActive(value: false);
                _noRankedRoot.SetActive(value: true);
            }
            if (rankingData.totalTeamCount > 0)
            {
                _teamMaxNum.gameObject.SetActive(value: true);
                _noTotalRoot.SetActive(value: false);
                _teamMaxNum.SetNumber(rankingData.totalTeamCount);
            }
            else
            {
                _teamMaxNum.gameObject.SetActive(value: false);
                _noTotalRoot.SetActive(value: true);
            }
        }
        else
        {
            _ranking.gameObject.SetActive(value: false);
            _teamMaxNum.gameObject.SetActive(value: false);
            _noRankedRoot.SetActive(value: true);
            _noTotalRoot.SetActive(value: true);
        }
        // Interleague takes precedence over block data. The block name becomes the localized
        // interleague label, and the joinable line is hidden and set to 0 even when blockData
        // exists.
        if (isInterleague)
        {
            _blockName.text = Localization.instance.Get("interleague_game_name_interleague_label");
            _joinableLineRoot.gameObject.SetActive(value: false);
            _koshienJoinableLine.SetNumber(0L);
        }
        else if (blockData != null)
        {
            _blockName.text = blockData.name;
            // The line is shown only for a positive koshienJoinableLine. A value of 0 hides the
            // root while still writing 0 into the number.
            _joinableLineRoot.gameObject.SetActive(blockData.koshienJoinableLine > 0);
            _koshienJoinableLine.SetNumber(blockData.koshienJoinableLine);
        }
        else
        {
            _blockName.text = string.Empty;
            _joinableLineRoot.gameObject.SetActive(value: false);
            _koshienJoinableLine.SetNumber(0L);
        }
    }

    private void OnTapLeagueRankingButton()
    {
        // Reached through the UIButtonMessage added in Awake, which calls this method by name.
        Beltelio.Singleton<SceneManager>.Instance.ChangeScene<TeamRankingScene>(null, true);
    }
}
