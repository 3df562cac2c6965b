/*
 * Groups game types: Koshien and Practice count as the Koshien kind, and Interleague and
 * InterleagueShowcase count as the interleague kind.
 */
namespace Obtero.Models.Data
{
	public static class GameTypeExt
	{
		public static bool IsKoshienType( this GameData.GameType gameType )
		{
			return gameType == GameData.GameType.Koshien ||
				gameType == GameData.GameType.Practice;
		}
		
		public static bool IsInterleagueType( this GameData.GameType gameType )
		{
			return gameType == GameData.GameType.Interleague ||
				gameType == GameData.GameType.InterleagueShowcase;
		}
	}
}
