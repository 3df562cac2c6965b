/*
 * Declares three news operations, each using the same success/failure callback pattern. List
 * filters by optional since-id and pickup flag, Pickup fetches the items for a given list of ids,
 * and Detail returns one item.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class NewsServiceGenerated : AbstractService
	{
		public delegate void OnSuccessList(
			List<NewsItemData> newsList
		);

		public delegate void OnSuccessPickup(
			List<NewsItemData> newsList
		);

		public delegate void OnSuccessDetail(
			NewsItemData news
		);

		/// <summary>
		/// Both filters are nullable, so a caller can leave either unset.
		/// </summary>
		public abstract void List(
			int? sinceId,
			bool? isPickup,
			NewsServiceGenerated.OnSuccessList onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Takes ids and returns full NewsItemData objects. The result list is not guaranteed to
		/// match the input order or count.
		/// </summary>
		public abstract void Pickup(
			List<int> newsIds,
			NewsServiceGenerated.OnSuccessPickup onSuccess,
			OnFailure onFailure
		);

		public abstract void Detail(
			int newsId,
			NewsServiceGenerated.OnSuccessDetail onSuccess,
			OnFailure onFailure
		);


		protected NewsServiceGenerated()
		{

		}

		public static NewsService New()
		{
			return new NewsService();
		}
	}
}
