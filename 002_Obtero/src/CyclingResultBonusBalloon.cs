/*
 * Shows a balloon listing the active cheer bonuses. Setup hides both viewers. Show runs CoShow,
 * which enables the team viewer and the love-card viewer according to the state's flags. CoShow
 * then sizes the background by how many are shown, re-lays out the grid, and shows each viewer in
 * turn, 0.1 s apart unless asked to show immediately. With no active bonus, the background is
 * hidden instead.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.State;
using Obtero.Models.Data;
using System.Collections.Generic;

public class CyclingResultBonusBalloon : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private UIWidget _cheerTimeBackground;

    [SerializeField]
    private CyclingResultCheerController _teamCheerTimeViewer;

    [SerializeField]
    private CyclingResultCheerController _userCheerTimeViewer;

    [SerializeField]
    private UIGrid _uiGrid;

    [SerializeField]
    private int[] _bgHeights = new int[]{ 60, 130 };

    public void Setup()
    {
        _teamCheerTimeViewer.gameObject.SetActive(false);
        _userCheerTimeViewer.gameObject.SetActive(false);
    }

    public void Show(bool showImmedidate)
    {
        StartCoroutine(CoShow(showImmedidate));
    }

    private IEnumerator CoShow(bool showImmediate)
    {
        var state = CyclingLogic.GetState();
        var showList = new List<CyclingResultCheerController>();

        if (state.IsEnableTeamCheerBonus())
        {
            // The team viewer is given ratio 0; only the love-card viewer gets a real ratio.
            _teamCheerTimeViewer.Setup(state.GetTeamCheerTime().expiredAt, 0);
            _teamCheerTimeViewer.gameObject.SetActive(true);
            showList.Add(_teamCheerTimeViewer);
        }

        if (state.IsEnableLoveCardBonus())
        {
            // The ratio is truncated to an int, so 2.5 passes 2.
            _userCheerTimeViewer.Setup(state.LoveCardBonusExpiredAt(), (int)state.GetLoveCardRatio());
            showList.Add(_userCheerTimeViewer);
            _userCheerTimeViewer.gameObject.SetActive(true);
        }

        if (showList.Count == 0)
        {
            _cheerTimeBackground.gameObject.SetActive(false);
            yield break;
        }

        // Indexed by count: one viewer uses 60, two use 130, so the array needs an entry for each
        // possible count.
        _cheerTimeBackground.height = _bgHeights[showList.Count - 1];
        // Repositioned after the viewers are activated, so the layout matches the set now shown.
        _uiGrid.Reposition();

        // The team viewer, when active, always comes first because it is added to the list first.
        for (int i = 0; i < showList.Count; i++)
        {
            var item = showList[i];
            item.Show(showImmediate);
            if (!showImmediate)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        yield return 0;
    }
}
