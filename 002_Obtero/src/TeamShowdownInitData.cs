using Obtero;
using Obtero.Models.Data;

/// <summary>
/// チーム対抗戦の初期データ
/// </summary>
public class TeamShowdownInitData : Obtero.Models.Data.ResumableInitData {

    /// <summary>
    /// ユーザー
    /// </summary>
    public ShowdownPlayerData	player { get; set; }

    /// <summary>
    /// 能力タイプ
    /// </summary>
    public Const.AbilityType?	abilityType { get; set; }

    /// <summary>
    /// チームイベント応援データの中身があるものを入れて置く用
    /// </summary>
    public TeamEventCheerDetailData cacheTeamEventCheer { get; set; }
	
}
