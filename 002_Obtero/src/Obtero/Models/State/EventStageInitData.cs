using Obtero.Models.Data;

namespace Obtero.Models.State
{
	/// <summary>
	/// The data an event stage starts from (the player and the ability trained), kept for
	/// resuming.
	/// </summary>
	public class EventStageInitData : ResumableInitData
	{
		public PlayerLargeData player { get; set; }

		public Const.AbilityType? abilityType { get; set; }
	}
}
