// Stand-in for the store's billing (a service that can't be had here): every purchase is cancelled unpaid, unless a test's own call sets PayNext.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace AndroidDevice
{
	public static class Billing
	{
		/// <summary>
		/// Set only by a test: the next purchase is paid, then this falls back to false.
		/// </summary>
		public static bool PayNext;

		/// <summary>
		/// The answer to a purchase: {"code":1,"tradeid","orderid"} when paid, else {"code":0,"info":"cancelled"}.
		/// </summary>
		public static string Purchase(string productId, string orderId)
		{
			if (!PayNext)
			{
				UnityEngine.Debug.Log("[device] purchase of " + productId + " cancelled (unpaid)");
				return JsonConvert.SerializeObject(new Dictionary<string, object> { { "code", 0 }, { "info", "cancelled" } });
			}
			PayNext = false;
			string tradeId = "T" + Guid.NewGuid().ToString("N");
			if (string.IsNullOrEmpty(orderId))
			{
				orderId = "O" + Guid.NewGuid().ToString("N");
			}
			UnityEngine.Debug.Log("[device] purchase of " + productId + " paid, trade " + tradeId);
			return JsonConvert.SerializeObject(new Dictionary<string, object> { { "code", 1 }, { "tradeid", tradeId }, { "orderid", orderId } });
		}
	}
}
