/*
 * Declares the duel event contract for subclasses, keyed by eventId. Game and GameList pass back
 * game data, the two timeline calls read NPC team history by sequence number, and Enter,
 * PrepareStart, Start and Complete carry a player through a duel. Start and Complete take a
 * duelToken string. DuelLevel passes back the NPC team level as an int.
 */
using At.Pkgs.Logging;
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class DuelServiceGenerated : AbstractService
	{
		public delegate void OnSuccessGame(DuelGameLargeData game);
		public abstract void Game(int eventId, int duelPhase, OnSuccessGame onSuccess, OnFailure onFailure);
		
		/// <summary>
		/// A single callback delivers the win, loss and draw counts together with the NPC team, the
		/// previous game, the list of games and the duel points.
		/// </summary>
		public delegate void OnSuccessGameList(DuelGameNpcTeamData npcTeam, int win, int loss, int draw, DuelGameLargeData previousDuelGame, List<DuelGameLargeData> duelGames, List<TeamEventDuelPointData> duelPoints);
		/// <summary>
		/// date is passed as a string, so its format is whatever the implementation expects.
		/// </summary>
		public abstract void GameList(int eventId, string date, OnSuccessGameList onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessDuelNpcTeamTimelineHistory();
		public abstract void DuelNpcTeamTimelineHistory(int eventId, long sinceSeqNumber, OnSuccessDuelNpcTeamTimelineHistory onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessDuelNpcTeamTimeline();
		/// <summary>
		/// The history call reads from sinceSeqNumber onward, while this call takes one seqNumber
		/// and a nullable forRefresh flag.
		/// </summary>
		public abstract void DuelNpcTeamTimeline(int eventId, long seqNumber, bool? forRefresh, OnSuccessDuelNpcTeamTimeline onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessEnter();
		public abstract void Enter(int eventId, long playerId, OnSuccessEnter onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessUpdateInfo();
		public abstract void UpdateInfo(int eventId, OnSuccessUpdateInfo onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessPrepareStart();
		/// <summary>
		/// rivalId is int while playerId is long, and selectedUserGameItemId is nullable.
		/// </summary>
		public abstract void PrepareStart(int eventId, long playerId, int rivalId, long? selectedUserGameItemId, bool isUseAmulet, OnSuccessPrepareStart onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessStart();
		public abstract void Start(int eventId, string duelToken, OnSuccessStart onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessComplete();
		/// <summary>
		/// Complete needs the abilityType, both damage figures and isApplyBonusDamage, along with
		/// the duelToken and isUseAmulet.
		/// </summary>
		public abstract void Complete(int eventId, long playerId, Const.AbilityType abilityType, long damageDealt, long rawDamageDealt, bool isApplyBonusDamage, string duelToken, bool isUseAmulet, OnSuccessComplete onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessConsumeItem(object cardResult);
		/// <summary>
		/// teamEventCheerExpiredAt is passed as a string, not a DateTime.
		/// </summary>
		public abstract void ConsumeItem(int eventId, int itemId, string teamEventCheerExpiredAt, OnSuccessConsumeItem onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessDuelLevel(int npcTeamLevel);
		public abstract void DuelLevel(int eventId, OnSuccessDuelLevel onSuccess, OnFailure onFailure);
		
		protected DuelServiceGenerated() {}

		public static DuelService New()
		{
			return new DuelService();
		}
	}
}
