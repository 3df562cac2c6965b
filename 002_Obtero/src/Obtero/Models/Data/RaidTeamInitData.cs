/*
 * Start-up data for a team raid: a token, a combo ratio, the attacked players and the player's own
 * record.
 */
using System.Collections.Generic;

namespace Obtero.Models.Data
{
	public class RaidTeamInitData : ResumableInitData
	{
		public RaidTeamInitData ()
		{
		}

		public string raidToken {
			get;
			set;
		}

		public float comboRatio {
			get;
			set;
		}

		public List<TeamMultiRaidAttackedPlayerData> attackedPlayers {
			get;
			set;
		}

		public PlayerLargeData player {
			get;
			set;
		}
	}
}
