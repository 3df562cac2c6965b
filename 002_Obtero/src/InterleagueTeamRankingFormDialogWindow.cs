using UnityEngine;
using Obtero.Models.Data;

/// <summary>
/// 他チームランキングの選択ダイアログ.
/// </summary>
public class InterleagueTeamRankingFormDialogWindow : InterleagueRankingFormDialogWindow
{
}
