/*
 * Shows a yell contest between two teams: their names, their yell counts, a large or small voice
 * graphic for each side, and a disc tilted toward the leading side. SetTeamData sets the names and
 * resets both counts to 0. UpdateYellBattle recomputes everything from the two counts each time it
 * is called.
 */
using System;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

#region

#endregion

public class YellBattlePanel : MonoBehaviour
{
    [SerializeField] private _yellBattleVoice _myTeamVoice;
    [SerializeField] private _yellBattleVoice _enemyVoice;
    [SerializeField] private UILabel _myTeamName;
    [SerializeField] private UILabel _enemyTeamName;

    [SerializeField] private NumberImage _myTeamYellCount;
    [SerializeField] private NumberImage _enemyTeamYellCount;

    [SerializeField] private Transform _yellDisc;

    public void SetTeamData(string myTeamName, string enemyTeamName)
    {
        _myTeamName.text = myTeamName;
        _enemyTeamName.text = enemyTeamName;

        _myTeamYellCount.SetNumber(0);
        _enemyTeamYellCount.SetNumber(0);
    }

    public void UpdateYellBattle(int myTeamYellCount, int enemyTeamYellCount)
    {
        // Ratio is my team's share of all yells; with no yells at all it stays at 0.5, which
        // avoids dividing by zero.
        var ratio = 0.5f;
        if (myTeamYellCount + enemyTeamYellCount > 0)
            ratio = myTeamYellCount / (float) (myTeamYellCount + enemyTeamYellCount);

        // Above 0.66 my team's voice is large and the enemy's small; below 0.33 the reverse; in
        // between both are large. For example, 7 to 3 gives 0.7, so my team is large.
        if (ratio > 0.66f)
        {
            _myTeamVoice.sizeL.SetActive(true);
            _myTeamVoice.sizeS.SetActive(false);
            _enemyVoice.sizeL.SetActive(false);
            _enemyVoice.sizeS.SetActive(true);
        }
        else if (ratio < 0.33f)
        {
            _myTeamVoice.sizeL.SetActive(false);
            _myTeamVoice.sizeS.SetActive(true);
            _enemyVoice.sizeL.SetActive(true);
            _enemyVoice.sizeS.SetActive(false);
        }
        else
        {
            _myTeamVoice.sizeL.SetActive(true);
            _myTeamVoice.sizeS.SetActive(false);
            _enemyVoice.sizeL.SetActive(true);
            _enemyVoice.sizeS.SetActive(false);
        }

        // SetYellCount only writes a number when it differs from the one already shown.
        SetYellCount(myTeamYellCount, _myTeamYellCount);
        SetYellCount(enemyTeamYellCount, _enemyTeamYellCount);
        _myTeamYellCount.SetNumber(myTeamYellCount);
        _myTeamYellCount.SetNumber(myTeamYellCount);

        // Maps the share to a tilt: 0.5 gives 0°, 0.7 gives -36°, all mine gives -90° and all
        // enemy gives +90°.
        var angle = (ratio - 0.5f) * -180f;
        _yellDisc.transform.localEulerAngles = new Vector3(0.0f, 0.0f, angle);
    }

    private void SetYellCount(int count, NumberImage number)
    {
        if (count != number.number)
        {
            number.SetNumber(count);
        }
    }

    [Serializable]
    private class _yellBattleVoice
    {
        public GameObject sizeL;
        public GameObject sizeS;
    }
}
