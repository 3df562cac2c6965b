/*
 * Daily reward scene for the team size ranking. It shows the own team's rank and size from the
 * ranking state the service already holds, with no request of its own. GetOwnData fills the rank
 * and point widgets, signals init completion, and then sets rewards when afterSet is true. The
 * footer button leads back to the team size daily ranking scene.
 */
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;
using SceneType = EventTeamSizeDailyRankingScene;

public class EventTeamSizeDailyRankingRewardScene : EventDailyRankingRewardSceneBase
{
    [SerializeField]
    private NumberImage _currentRankNo;

    [SerializeField]
    private GameObject _InRankerRoot;

    [SerializeField]
    private GameObject _OutRankerRoot;

    [SerializeField]
    private NumberImage _currentPoint;

    protected override void GetOwnData(bool afterSet = true)
    {
        base.GetOwnData(afterSet);

        // Read from the service's cached state; when it is null the out-of-ranker view is shown
        // with a point of 0.
        var ownRankingData = _svc.GetState().teamOwnDailyRanking;

        var isRanker = false;
        var rank = -1L;
        var point = 0f;

        if (ownRankingData != null)
        {
            rank = ownRankingData.rank;
            point = ownRankingData.point;
        }

        // Only a positive rank counts; e.g. rank 0 keeps the rank number unchanged and shows the
        // out-of-ranker root.
        if (rank > 0)
        {
            _currentRankNo.SetNumber(rank);
            isRanker = true;
        }

        _InRankerRoot.SetActive(isRanker);
        _OutRankerRoot.SetActive(!isRanker);

        // Uses the same localized size format as the ranking scene, so the point is rendered the
        // same way in both.
        var pointFormat = Localization.instance.Get("fishing_size_with_unit");
        _currentPoint.SetNumber(point, pointFormat);

        CallCompleteInitAsync();
        if (afterSet)
        {
            SetReward();
        }
    }


    private void OnTapBackRanking()
    {
        ChangeEventScene<SceneType>(false);
    }

    protected override EventTargetType GetTargetType()
    {
        return EventTargetType.Team;
    }

    protected override SceneRoot.FooterParam GetFooterParam()
    {
        var buttonParams = new System.Collections.Generic.List<object>();
        buttonParams.Add(new Button.ButtonParams("label_ranking_team", OnTapBackRanking, SeId.Button, false, _buttonAtlas));

        return new SceneRoot.FooterParam(CommonScene.FooterType.High, false, buttonParams.ToArray());
    }


    /// <summary>
    /// ヘッダーの文言
    /// </summary>
    public override string GetHeader()
    {
        return Localization.instance.Get("header_daily_reward_team");
    }
}
