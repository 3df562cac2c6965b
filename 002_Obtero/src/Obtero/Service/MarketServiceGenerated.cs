/*
 * Declares the market requests a concrete service implements: store purchases for App Store,
 * Google Play and au, an age agreement, and gold and coin balances. Each request method returns
 * void and reports through its success delegate or OnFailure. The delegate list also declares
 * Galletec, server-id and purchase-query callback shapes that no method in this class takes. New
 * returns a fresh MarketService.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class MarketServiceGenerated : AbstractService
	{
		public delegate void OnSuccessAgreement();
		public delegate void OnSuccessCheckoutIapGalletec(int code);
		/// <summary>
		/// Gold and coin balances share one shape: the amount held, then separate free and paid
		/// figures.
		/// </summary>
		public delegate void OnSuccessCoinInformation(int havingAmount, int free, int paid);
		public delegate void OnSuccessGoldInformation(int havingAmount, int free, int paid);
		public delegate void OnSuccessOrderIapGalletec(int code, string orderID);
		public delegate void OnSuccessOrderGalletec(string tradeID);
		/// <summary>
		/// App Store and Google Play purchases each report one MarketItemLargeData, while au
		/// reports a list; all three carry the gold after purchase and an overflowMessage.
		/// </summary>
		public delegate void OnSuccessPurchaseAppstore(int afterGold, string overflowMessage, MarketItemLargeData marketItem);
		public delegate void OnSuccessPurchaseAu(int afterGold, string overflowMessage, List<MarketItemLargeData> marketItems);
		public delegate void OnSuccessPurchaseGoogleplay(int afterGold, string overflowMessage, MarketItemLargeData marketItem);
		public delegate void OnSuccessPurchaseInfoGalletec(List<string> skuList);
		public delegate void OnSuccessPurchaseGalletec(int afterGold, string tradeID, int code, int isFirstPay);
		public delegate void OnSuccessPurchaseQueryIapGalletec(int code);
		public delegate void OnSuccessServerID(string serverID);



		/// <summary>
		/// Each store passes its own proof of purchase: App Store a single receipt string, Google
		/// Play signedData with a signature, au receiptData with a signature.
		/// </summary>
		public abstract void PurchaseAppstore(string receipt, OnSuccessPurchaseAppstore onSuccess, OnFailure onFailure);



		public abstract void PurchaseGoogleplay(string signedData, string signature, OnSuccessPurchaseGoogleplay onSuccess, OnFailure onFailure);



		public abstract void PurchaseAu(string receiptData, string signature, OnSuccessPurchaseAu onSuccess, OnFailure onFailure);



		/// <summary>
		/// The caller's age answer is sent as a single bool.
		/// </summary>
		public abstract void Agreement(bool isAdult, OnSuccessAgreement onSuccess, OnFailure onFailure);



		/// <summary>
		/// isVerbose is sent with the request; the callback shape is the same whatever its value.
		/// </summary>
		public abstract void GoldInformation(bool isVerbose, OnSuccessGoldInformation onSuccess, OnFailure onFailure);



		public abstract void CoinInformation(bool isVerbose, OnSuccessCoinInformation onSuccess, OnFailure onFailure);


		public static MarketService New()
		{
			// Each call builds a new MarketService instance.
			return new MarketService();
		}
	}
}
