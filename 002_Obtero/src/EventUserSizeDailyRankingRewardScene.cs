/*
 * Daily reward scene for the personal size ranking, showing the user's own rank and size from the
 * service's cached state. GetOwnData clears the list, hides its empty-state root, and fills the
 * rank, roots and point. It then signals init completion and calls SetReward when afterSet is
 * true. The footer button returns to the personal size daily ranking scene.
 */
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;
using SceneType = EventUserSizeDailyRankingScene;

public class EventUserSizeDailyRankingRewardScene : EventDailyRankingRewardSceneBase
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

        // The list is emptied and the no-item root hidden so that the rewards start from an empty
        // list with no empty-state message.
        ClearList();
        _listContainer.NoItemRootSetActive(false);

        float point = 0;
        string format = Localization.instance.Get("fishing_size_with_unit");

        EventUserDailyRankingLargeData ownRankingData = _svc.GetState().userOwnDailyRanking;
        if (ownRankingData != null)
        {
            point = ownRankingData.point;

            // The rank number is written even when the user is not ranked; e.g. rank 0 is set, but
            // only the out-of-ranker root is active.
            _currentRankNo.SetNumber(ownRankingData.rank);
            _InRankerRoot.gameObject.SetActive(ownRankingData.rank > 0);
            _OutRankerRoot.gameObject.SetActive(ownRankingData.rank <= 0);
        }
        else
        {
            // With no cached data the rank shows 0 and the out-of-ranker view is used.
            _currentRankNo.SetNumber(0);
            _InRankerRoot.gameObject.SetActive(false);
            _OutRankerRoot.gameObject.SetActive(true);
        }

        // Uses the same localized size format as the ranking scene, so the point looks the same in
        // both.
        _currentPoint.SetNumber(point, format);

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
        return EventTargetType.Player;
    }

    protected override SceneRoot.FooterParam GetFooterParam()
    {
        var buttonParams = new System.Collections.Generic.List<object>();
        buttonParams.Add(new Button.ButtonParams("label_ranking_personal", OnTapBackRanking, SeId.Button, false, _buttonAtlas));

        return new SceneRoot.FooterParam(CommonScene.FooterType.High, false, buttonParams.ToArray());
    }


    /// <summary>
    /// ヘッダーの文言
    /// </summary>
    public override string GetHeader()
    {
        return Localization.instance.Get("header_daily_reward_player");
    }
}
