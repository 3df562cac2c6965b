/*
 * Shows a player's trophy icons and a title count. Init hides every icon and shows 0. SetData
 * hides them again and then fills icons in list order from the given trophies.
 */
using System.Collections.Generic;
using Beltelio.Scene;
using Obtero.Models.Data;
using UnityEngine;

public class PersonalScoreTitles : BaseScript {

    [SerializeField] private UILabel _titleCounts = null;
    [SerializeField] private TrophyIcon[] _trophyIcons = new TrophyIcon[0];

    public override void Init() {
        base.Init();

        ClearTrophies();
        _titleCounts.text = "0";
    }

    public void SetData(List<TeamTrophyLargeData> teamTrophies, int titleCounts) {
        ClearTrophies();

        // With a null list, the icons stay hidden and the count label keeps its previous text.
        if (teamTrophies != null) {
            int count = 0;
            foreach (var trophyData in teamTrophies) {
                // Trophies beyond the icon array are dropped. For example, 5 icons and 7 trophies
                // show the first 5.
                if (count >= _trophyIcons.Length) {
                    break;
                }

                _trophyIcons[count].gameObject.SetActive(true);
                _trophyIcons[count].teamTrophyData = trophyData;

                count++;
            }

			_titleCounts.text = string.Format("{0}", titleCounts);
        }
    }

    private void ClearTrophies() {
        foreach (var trophy in _trophyIcons) {
            trophy.gameObject.SetActive(false);
        }
    }

}
