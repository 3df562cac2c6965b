/*
 * Picks the progress badge sprite for a team in a Koshien tournament from the entry count, its
 * wins and whether a game is under way. The entry count chooses the bracket (128, 64 or 32) and
 * with it the win count a team starts from. A game in progress at that starting count shows the
 * in-game badge. A count at or above the starting count indexes the bracket's step table, and a
 * lower count shows the pre-tournament badge.
 */
using UnityEngine;

public class KoshienProgressView : MonoBehaviour
{
    [SerializeField]
    private UISprite _progressLabelSprite;
    private static readonly string[] _progressStep128 = new string[] {
        "img_tournament_1", "img_tournament_2", "img_tournament_3", "img_tournament_4", "img_semifinal_1", "img_semifinal_2", "img_final"
    };
    /// <summary>
    /// Smaller brackets start later in the same sequence, so their tables are padded with empty
    /// names below the starting win count.
    /// </summary>
    private static readonly string[] _progressStep64 = new string[] {
        string.Empty, "img_tournament_1", "img_tournament_2", "img_tournament_3", "img_semifinal_1", "img_semifinal_2", "img_final"
    };
    private static readonly string[] _progressStep32 = new string[] {
        string.Empty, string.Empty, "img_tournament_1", "img_tournament_2", "img_semifinal_1", "img_semifinal_2", "img_final"
    };
    private static readonly string _progressInGame = "img_game_progress";
    private static readonly string _tournamentBefore = "img_tournament_before";

    public void SetUp(int entryTeamCount, int winCount, bool inProgress, bool isFinal)
	{
		bool isWin = false;
		bool isProgress = false;
		if (entryTeamCount > Obtero.Const.koshienRound6EntryNum) {
			// 128
			isWin = (winCount >= 0);
			isProgress = (winCount == 0 && inProgress);
		} else if (entryTeamCount > Obtero.Const.koshienRound5EntryNum) {
			// 64
			isWin = (winCount >= 1);
			isProgress = (winCount == 1 && inProgress);
		} else {
			// 32
			isWin = (winCount >= 2);
			isProgress = (winCount == 2 && inProgress);
		}

        if (isProgress) {
            _progressLabelSprite.spriteName = _progressInGame;
            _progressLabelSprite.MakePixelPerfect();
        } else if (isWin) {
            if (entryTeamCount > Obtero.Const.koshienRound6EntryNum) {
                // Example: 64 entries with 3 wins and no game running gives index 3 and
                // img_tournament_3; with 32 entries the same count gives img_tournament_2.
                _progressLabelSprite.spriteName = _progressStep128[winCount];
            } else if (entryTeamCount > Obtero.Const.koshienRound5EntryNum) {
                _progressLabelSprite.spriteName = _progressStep64[winCount];
            } else {
                _progressLabelSprite.spriteName = _progressStep32[winCount];
            }
            _progressLabelSprite.MakePixelPerfect();
        } else {
            _progressLabelSprite.spriteName = _tournamentBefore;
            _progressLabelSprite.MakePixelPerfect();
        }
    }
}
