using System.Collections.Generic;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class EventUserTeamPhaseRankingRewardScene : EventDailyRankingRewardSceneBase
{
    [SerializeField]
    private NumberImage _currentRankNo;
    [SerializeField]
    private GameObject _InRankerRoot;
    [SerializeField]
    private GameObject _OutRankerRoot;
    [SerializeField]
    private NumberImage _currentPoint;

    /// <summary>
    /// Refreshes the player's own rank and points from the event service state, then rebuilds the
    /// reward list.
    /// </summary>
    protected override void GetOwnData(bool afterSet = true)
    {
        base.GetOwnData(afterSet);

        // The previous rows and the no-item hint are cleared before the base rebuilds the rewards.
        ClearList();
        _listContainer.NoItemRootSetActive(false);

        float point = 0f;
        var ownRank = _svc.GetState().userTeamPhaseRanking;
        if (null != ownRank)
        {
            point = ownRank.point;

            var rank = ownRank.memberRank;
            _currentRankNo.SetNumber(rank);
            // A memberRank of 0 or below counts as outside the ranking. The number is still
            // written but stays hidden under the out-of-ranker root.
            _InRankerRoot.gameObject.SetActive(rank > 0);
            _OutRankerRoot.gameObject.SetActive(rank <= 0);
        }
        else
        {
            // With no stored entry, the display falls back to rank 0 and the out-of-ranker root.
            _currentRankNo.SetNumber(0);
            _InRankerRoot.gameObject.SetActive(false);
            _OutRankerRoot.gameObject.SetActive(true);
        }

        // "F0" rounds the point to a whole number, e.g. 12.6 is shown as "13".
        _currentPoint.SetNumberFormat(point.ToString("F0"));
        CallCompleteInitAsync();
        if (afterSet)
        {
            SetReward();
        }
    }

    private void OnTapBackRanking()
    {
        SceneManager.Instance.BackScene();
    }

    /// <summary>
    /// Tells the base class that these rewards target a player inside a team.
    /// </summary>
    protected override EventTargetType GetTargetType()
    {
        return EventTargetType.PlayerInTeam;
    }

    /// <summary>
    /// The footer holds one button, which returns to the previous scene through OnTapBackRanking.
    /// </summary>
    protected override SceneRoot.FooterParam GetFooterParam()
    {
        List<object> list = new List<object>();
        list.Add(new Button.ButtonParams("label_ranking_personal", OnTapBackRanking, SeId.Button, false, _buttonAtlas));
        return new SceneRoot.FooterParam(CommonScene.FooterType.High, false, list.ToArray());
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_event_ranking_reward_in_team");
    }
}
