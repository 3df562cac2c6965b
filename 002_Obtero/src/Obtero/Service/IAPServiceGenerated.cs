/*
 * Declares the IAP requests a concrete service implements: fetching shop entries, fetching status
 * entries, and a receive call keyed by a shop id and a day string. Each returns void and reports
 * through its success delegate or OnFailure. New returns a fresh IAPService.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class IAPServiceGenerated : AbstractService
	{
		public delegate void OnSuccessGetShop(List<IAPShopData> shopData);
		public delegate void OnSuccessGetStatus(List<IAPStatusData> statusData);
		/// <summary>
		/// The receive result is a bare int status code with no enum attached.
		/// </summary>
		public delegate void OnSuccessReceived(int receivedStatus);



		public abstract void GetShopList(OnSuccessGetShop onSuccess, OnFailure onFailure);



		public abstract void GetStatusList(OnSuccessGetStatus OnSuccess, OnFailure onFailure);



		/// <summary>
		/// Both shopId and grandDay are strings, so any format rules for them belong to the
		/// implementation.
		/// </summary>
		public abstract void receiveIAP(string shopId, string grandDay, OnSuccessReceived OnSuccess, OnFailure onFailure);


		public static IAPService New()
		{
			return new IAPService();
		}
	}
}
