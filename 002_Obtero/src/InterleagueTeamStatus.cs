/*
 * Shows one team's block name, short name and cheer count against its upper bound, for the side
 * chosen by the inning type. The same numbers are passed to the slider, which animates the gauge.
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

public class InterleagueTeamStatus : MonoBehaviour
{
    [SerializeField] private ShirinkWidthLabel _blockName;
    [SerializeField] private UILabel _teamShortName;
    [SerializeField] private NumberImage _currentNumberBorder;
    [SerializeField] private NumberImage _currentNumber;
    [SerializeField] private NumberImage _upperNumberBorder;
    [SerializeField] private NumberImage _upperNumber;
    [SerializeField] private InterleagueSlider _slider;

    public void Setup(GameState.GameDetailData detailData, GameInningType type)
    {
        // Removes that literal text from the block name wherever it appears.
        _blockName.text = detailData.GetTeamBlockName(type).Replace("賽區",
                                                                    string.Empty);
        _teamShortName.text = detailData.GetTeamShortName(type);

        GameCheerInfoData cheerInfo = detailData.GetTeamCheerInfo(type);
        var currentCheerCount = 0;
        var upperCheerCount = 0;
        // With no cheer info, the team shows 0 of 0.
        if (cheerInfo != null)
        {
            currentCheerCount = cheerInfo.currentCheerCount;
            upperCheerCount = cheerInfo.upperCheerCount;

            // The current count is capped at the upper bound, so 120 of 100 is shown as 100 of
            // 100.
            if (currentCheerCount > upperCheerCount)
                currentCheerCount = upperCheerCount;
        }

        _currentNumberBorder.SetNumber(currentCheerCount);
        _currentNumber.SetNumber(currentCheerCount);
        _upperNumberBorder.SetNumber(upperCheerCount);
        _upperNumber.SetNumber(upperCheerCount);
        // The slider is optional; without it only the numbers are updated.
        if (_slider != null) _slider.SetValue(currentCheerCount, upperCheerCount);
    }

    public Coroutine PlaySliderFillAnimation()
    {
        return _slider.PlaySliderFillAnimation();
    }
}
