/*
 * Reward scene for a team event ranking that first loads the user's own team standing for the
 * selected term and then shows the rewards. GetOwnData asks the service for the team ranking,
 * fills every category point set, and toggles the in-ranker and out-of-ranker roots. It then
 * signals init completion and calls SetReward only when afterSet is true. The type parameter names
 * the ranking scene that the footer button returns to.
 */
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;


public class EventTeamRankingRewardSceneBase<RankingSceneType> : EventRankingRewardSceneBase where RankingSceneType : EventRankingSceneBase
{
    [SerializeField]
    private NumberImage _currentRankNo;

    [SerializeField]
    private GameObject _InRankerRoot;

    [SerializeField]
    private GameObject _OutRankerRoot;

    /// <summary>
    /// Each entry shows the own team's points for its own pointType.
    /// </summary>
    [SerializeField]
    private EventTeamRankingCategoryPointSet[] _categoryPointSetList;

    protected override void GetOwnData(bool afterSet = true)
    {
        base.GetOwnData(afterSet);

        _svc.TeamRanking(null, _eventId, _selectedTerm.termNumber, true,

            (ownRank, rankings, pager, needRefresh) =>
            {
                var isRanker = false;
                // -1 marks "no standing", so a missing ownRank ends in the out-of-ranker view.
                var rank = -1L;
                //ユーザーの順位とデータの取得
                if (ownRank != null)
                {
                    rank = ownRank.rank;
                    foreach (var categorySet in _categoryPointSetList)
                    {
                        categorySet.SetNumber(ownRank.GetPoint(categorySet.pointType, 0));
                    }
                }
                else
                {
                    // With no own data every category is set to 0 instead of keeping earlier
                    // values.
                    foreach (var categorySet in _categoryPointSetList)
                    {
                        categorySet.SetNumber(0);
                    }
                }

                // A rank of 0 or below counts as not ranked, and in that case the rank number is
                // left as it was.
                if (rank > 0)
                {
                    _currentRankNo.SetNumber(rank);
                    isRanker = true;
                }

                //表示の切り替え
                _InRankerRoot.SetActive(isRanker);
                _OutRankerRoot.SetActive(!isRanker);

                // Init completion is signalled only after the response has been applied, and
                // before the rewards are set up.
                CallCompleteInitAsync();
                if (afterSet)
                {
                    SetReward();
                }
            },

            OnFailureRanking);
    }

    private void OnTapBackRanking()
    {
        //カテゴリーボタンを連打した場合の対処
        //遷移前のカテゴリーランキングシーンと最後にタップされたカテゴリーランキングシーンが一致していないといけない
        if (Beltelio.Singleton<SceneManager>.Instance.previousMainScene == typeof(RankingSceneType))
        {
            Beltelio.Singleton<SceneManager>.Instance.BackScene();
        }
        else
        {
            ChangeEventRaidTypeScene<RankingSceneType>();
        }
    }

    protected override EventRaidType _defaultRaidType => EventRaidType.Team;


    protected override SceneRoot.FooterParam GetFooterParam()
    {
        var buttonParams = new System.Collections.Generic.List<object>();
        buttonParams.Add(new Button.ButtonParams("label_ranking_team", OnTapBackRanking, SeId.Button, false, _buttonAtlas));

        return new SceneRoot.FooterParam(CommonScene.FooterType.High, _tabController == null, buttonParams.ToArray());
    }
}
