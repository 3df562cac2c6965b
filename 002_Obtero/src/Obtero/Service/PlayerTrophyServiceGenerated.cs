/*
 * Declares a paged trophy-list operation for one player. The success callback receives only the
 * PagerData.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class PlayerTrophyServiceGenerated : AbstractService
	{
		public delegate void OnSuccessList(
			PagerData pager
		);


		/// <summary>
		/// page is nullable, while playerId is always required.
		/// </summary>
		public abstract void List(
			int? page,
			long playerId,
			PlayerTrophyServiceGenerated.OnSuccessList onSuccess,
			OnFailure onFailure
		);


		protected PlayerTrophyServiceGenerated()
		{

		}

		public static PlayerTrophyService New()
		{
			return new PlayerTrophyService();
		}
	}
}
