/*
 * Fills the love board with the user's LP and rank, the love meter and, in one layout, cutie point
 * and rank. When the state's hasEventCutie is 1, it uses the one-cutie background, moves the meter
 * up, uses the shorter meter background and hides the cutie rank block. Otherwise it shows the
 * common background and the cutie fields. Both paths set every background and meter value, so
 * calling Setup again with a different state leaves no stale layout.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.State;

public class CyclingLoveBoard : MonoBehaviour
{
    [SerializeField] private GameObject _commonBackground;
    [SerializeField] private GameObject _oneCutieBackground;
    [SerializeField] private GameObject _cutieRankRoot;
    [SerializeField] private NumberImage _amountLp;
    [SerializeField] private NumberImage _rank;
    [SerializeField] private NumberImage _cutieAmountLpNum;
    [SerializeField] private GameObject _noCutieAmountLpNum;
    [SerializeField] private NumberImage _cutieAmountRankNum;
    [SerializeField] private CyclingLoveMeter _loveMeter;
    [SerializeField] private UIWidget _loveMeterBackground;

    private const int commonLoveMeterBgHeight = 47;
    private const int OneCutieLoveMeterBgHeight = 34;
    private readonly Vector3 CommonLoveMeterPosition = new Vector3(16f, -63.47f, 0);
    private readonly Vector3 OneCutieLoveMeterPosition = new Vector3(16f, -58.2f, 0);

    public void Setup(EventUserRankingLargeData userRanking, UserEventPointWithIncentiveLevelData loveMeterPoint, UserEventCutiePointLargeData cutiePoint, EventCutieUserRankingLargeData cutieRanking)
    {
        var state = CyclingLogic.GetState();
        // With no user ranking, both LP and rank show a dash.
        if (userRanking == null)
        {
            _amountLp.SetNumberFormat("-");
            _rank.SetNumberFormat("-");
        }
        else
        {
            _amountLp.SetNumber(userRanking.point);
            _rank.SetNumber(userRanking.rank);
        }

        _loveMeter.Setup(loveMeterPoint);

        // Only the exact value 1 takes this layout; the cutie arguments are ignored here, and any
        // other value falls through to the common layout.
        if (state.hasEventCutie == 1)
        {
            _oneCutieBackground.SetActive(true);
            _loveMeter.transform.localPosition = OneCutieLoveMeterPosition;
            _loveMeterBackground.height = OneCutieLoveMeterBgHeight;

            _commonBackground.SetActive(false);
            _cutieRankRoot.SetActive(false);
            return;
        }

        _cutieRankRoot.SetActive(true);

        // A zero point counts as no data: the number is hidden and the separate placeholder object
        // is shown instead.
        if (cutiePoint == null || cutiePoint.point == 0)
        {
            _cutieAmountLpNum.gameObject.SetActive(false);
            _noCutieAmountLpNum.SetActive(true);
        }
        else
        {
            _cutieAmountLpNum.gameObject.SetActive(true);
            _noCutieAmountLpNum.SetActive(false);
            _cutieAmountLpNum.SetNumber(cutiePoint.point);
        }

        // A rank of 0 is treated like a missing ranking and shows a dash.
        if (cutieRanking == null || cutieRanking.rank == 0)
        {
            _cutieAmountRankNum.SetNumberFormat("-");
        }
        else
        {
            _cutieAmountRankNum.SetNumber(cutieRanking.rank);
        }

        _oneCutieBackground.SetActive(false);
        _commonBackground.SetActive(true);
        _loveMeter.transform.localPosition = CommonLoveMeterPosition;
        _loveMeterBackground.height = commonLoveMeterBgHeight;
    }
}
