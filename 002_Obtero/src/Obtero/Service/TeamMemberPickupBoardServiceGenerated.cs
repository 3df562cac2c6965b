namespace Obtero.Service
{
	/// <summary>
	/// Abstract contract for the team member pickup board; New always builds a
	/// TeamMemberPickupBoardService. The board list itself is fetched through
	/// TeamService.PickupBoardListInfo.
	/// </summary>
	public abstract class TeamMemberPickupBoardServiceGenerated : AbstractService
	{
		/// <summary>
		/// The is_private filter of the pickup board list.
		/// </summary>
		public enum IsPrivate
		{
			False = 0,
			True = 1,
		}

		protected TeamMemberPickupBoardServiceGenerated()
		{

		}

		public static TeamMemberPickupBoardService New()
		{
			return new TeamMemberPickupBoardService();
		}
	}
}
