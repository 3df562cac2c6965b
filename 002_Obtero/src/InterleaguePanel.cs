/*
 * Holds the own-team and enemy cheer gauges. Setup gives both gauges the same detail, passing the
 * inning type to one and its Reverse to the other, so each shows its own side's data.
 */
#region

using System;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

#endregion

public class InterleaguePanel : MonoBehaviour
{
    [SerializeField] private InterleagueTeamStatus _myTeamStatus;
    [SerializeField] private InterleagueTeamStatus _enemyTeamStatus;

    public void Setup(GameState.GameDetailData detailData)
    {
        if (_myTeamStatus != null) _myTeamStatus.Setup(detailData, detailData.identityGameInningType);

        if (_enemyTeamStatus != null)
            _enemyTeamStatus.Setup(detailData, detailData.identityGameInningType.Reverse());
    }

    public void UpdatePositionView(DTFooterPosition footerPosition)
    {
        // In the Full and OverFull footer positions the own-team gauge is hidden; every other
        // position shows it.
        if (footerPosition == DTFooterPosition.Full || footerPosition == DTFooterPosition.OverFull)
            _myTeamStatus.gameObject.SetActive(false);
        else
            _myTeamStatus.gameObject.SetActive(true);
    }

    public Coroutine PlaySliderFillAnimation(bool isMyTeam = true)
    {
        // If isMyTeam is false, or the own-team gauge is missing, falls back to the enemy gauge.
        // Returns null when neither gauge exists, which a caller yielding on it treats as one
        // frame.
        if (isMyTeam && _myTeamStatus != null) return _myTeamStatus.PlaySliderFillAnimation();

        if (_enemyTeamStatus != null) return _enemyTeamStatus.PlaySliderFillAnimation();

        return null;
    }
}
