/*
 * Fills one row of the per-season score history. Its param carries either a batting or a pitching
 * detail record. SetUp shows the matching group of the embedded PlayerScore view and fills it. It
 * then sets the game count, the win-loss text, the block name and a season-and-league line, taking
 * names from master data.
 */
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class PersonalScoreListItem : ListItemBase {

    #region フィールド
    [SerializeField] private PlayerScore _playerScores;
    [SerializeField] private NumberImage _game;
    [SerializeField] private UILabel _winAndLose;
    [SerializeField] private UILabel _block;
    [SerializeField] private UILabel _league;
    #endregion

    #region パブリックメソッド
    public override void SetUp(ListItemParam listItemParam) {
        base.SetUp(listItemParam);
        // The cast throws if the list gives any other param type.
        PersonalScoreListItemParam item = (PersonalScoreListItemParam)listItemParam;

        // The batting record is checked first. When neither record is set, no widget is changed.
        if (item.battingScore != null) {
            SeasonBattingScoreDetailData battingScore = item.battingScore;
            // The PlayerScore view holds both groups, so only the batting one is shown here.
            _playerScores.battingScoreGroup.SetActive(true);
            _playerScores.pitchingScoreGroup.SetActive(false);
            _playerScores.SetBattingScore(battingScore);

            _game.SetNumber(battingScore.gameTotal);
            // For example, winTotal 5 and loseTotal 3 give "5勝3敗".
            _winAndLose.text = string.Format("{0}勝{1}敗", battingScore.winTotal, battingScore.loseTotal);
            _block.text = string.Format("{0}  成績", MasterDataManager.GetBlockData(battingScore.block.id).name);
            int leagueId = MasterDataManager.GetBlockData(battingScore.block.id).leagueId;
            // Only isFarm equal to 1 adds the bracketed suffix after the league name; any other
            // value gives the plain line.
            if (battingScore.isFarm == 1) {
                // The season number comes from master data for the record's seasonId, and the
                // league comes from the block's leagueId.
                _league.text = string.Format("第{0}回  {1}(培訓員)", MasterDataManager.GetSeasonNumber(battingScore.seasonId), MasterDataManager.GetLeagueData(leagueId).name);
            } else {
                _league.text = string.Format("第{0}回  {1}", MasterDataManager.GetSeasonNumber(battingScore.seasonId), MasterDataManager.GetLeagueData(leagueId).name);
            }
        } else if (item.pitchingScore != null) {
            SeasonPitchingScoreDetailData pitchingScore = item.pitchingScore;
            _playerScores.battingScoreGroup.SetActive(false);
            _playerScores.pitchingScoreGroup.SetActive(true);
            _playerScores.SetPitchingScore(pitchingScore);

            _game.SetNumber(pitchingScore.gameTotal);
            _winAndLose.text = string.Format("{0}勝{1}敗", pitchingScore.winTotal, pitchingScore.loseTotal);
            _block.text = string.Format("{0}  成績", MasterDataManager.GetBlockData(pitchingScore.block.id).name);
            int leagueId = MasterDataManager.GetBlockData(pitchingScore.block.id).leagueId;
            if (pitchingScore.isFarm == 1) {
                _league.text = string.Format("第{0}回  {1}(培訓員)", MasterDataManager.GetSeasonNumber(pitchingScore.seasonId), MasterDataManager.GetLeagueData(leagueId).name);
            } else {
                _league.text = string.Format("第{0}回  {1}", MasterDataManager.GetSeasonNumber(pitchingScore.seasonId), MasterDataManager.GetLeagueData(leagueId).name);
            }
        }

    }
    #endregion

    #region Params
    /// <summary>
    /// Each constructor sets one record and nulls the other, so SetUp's null checks decide which
    /// kind the row shows.
    /// </summary>
    public class PersonalScoreListItemParam : ListItemParam {
        private SeasonPitchingScoreDetailData _pitchingScore;
        private SeasonBattingScoreDetailData _battingScore;

        /// <summary>
        /// val and onSelect go to the base list parameter unchanged.
        /// </summary>
        public PersonalScoreListItemParam(SeasonPitchingScoreDetailData pitchingScore, object val = null, System.Action<object> onSelect = null) : base(val, onSelect) {
            _pitchingScore = pitchingScore;
            _battingScore = null;
        }

        public PersonalScoreListItemParam(SeasonBattingScoreDetailData battingScore, object val = null, System.Action<object> onSelect = null) : base(val, onSelect) {
            _pitchingScore = null;
            _battingScore = battingScore;
        }

        public SeasonPitchingScoreDetailData pitchingScore {
            get { return _pitchingScore; }
        }

        public SeasonBattingScoreDetailData battingScore {
            get { return _battingScore; }
        }
    }
    #endregion
}
