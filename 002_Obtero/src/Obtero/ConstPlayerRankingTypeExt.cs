/*
 * Gives display labels and a snake_case key for each player ranking type; unlisted values get an
 * empty label. SpacingLabel pads only the two-character labels with a full-width space, and
 * returns the three-character ones as GetLabel does.
 */
using BeltelioUtil = Beltelio.Util;

namespace Obtero
{
	public static class ConstPlayerRankingTypeExt
	{
		/// <summary>
		/// 表示用の表記
		/// </summary>
		public static string GetLabel( this Const.PlayerRankingType playerRankingType )
		{
			switch ( playerRankingType ) {
			case Const.PlayerRankingType.Win:				return "勝利";
			case Const.PlayerRankingType.EarnedRun:			return "防禦率";
			case Const.PlayerRankingType.Strikeout:			return "奪三振";
			case Const.PlayerRankingType.BattingAverage:	return "打擊率";
			case Const.PlayerRankingType.Homerun:			return "本壘打";
			case Const.PlayerRankingType.Ribby:				return "打點";
			case Const.PlayerRankingType.Steal:				return "盜壘";
			}
			return string.Empty;
		}
		
		/// <summary>
		/// 表示用の表記、二文字の間に空白を開ける
		/// </summary>
		public static string SpacingLabel( this Const.PlayerRankingType playerRankingType )
		{
			switch ( playerRankingType ) {
			case Const.PlayerRankingType.Win:				return "勝　利";
			case Const.PlayerRankingType.EarnedRun:			return "防禦率";
			case Const.PlayerRankingType.Strikeout:			return "奪三振";
			case Const.PlayerRankingType.BattingAverage:	return "打擊率";
			case Const.PlayerRankingType.Homerun:			return "本壘打";
			case Const.PlayerRankingType.Ribby:				return "打　點";
			case Const.PlayerRankingType.Steal:				return "盜　壘";
			}
			return string.Empty;
		}
		
		public static string ToSnakeString( this Const.PlayerRankingType playerRankingType )
		{
			// The key comes from the enum member name through CamelToSnake, so renaming a member
			// changes the key.
			return BeltelioUtil.StringUtil.CamelToSnake( playerRankingType.ToString( ) );
		}
	}
}
