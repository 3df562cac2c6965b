/*
 * Three in-app purchase backend calls: the shop list, the current user's purchase status, and the
 * claim of a grant for one shop entry and day. Each builds its request and runs it through
 * ApplicationLogic.Instance.Execute. It then hands a single response field to onSuccess, or the
 * metadata to onFailure. None of them caches results.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Logic.Backend;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public class IAPService : IAPServiceGenerated
    {
        public IAPService() : base()
        {}


		public override void GetShopList (OnSuccessGetShop onSuccess, OnFailure onFailure)
		{
			var requestData = new IAPDataRequest();
			
			ApplicationLogic.Instance.Execute (
				requestData,
				(Metadata metadata) => {
					if (metadata.isSuccess) {
						var response = metadata.backendResult.responseObject.GetContent <IAPDataResponse>();
						onSuccess (
							response.iapShop
						);
					}
					else {
						onFailure (metadata);
					}
				}
			);
		}


		public override void GetStatusList (OnSuccessGetStatus onSuccess, OnFailure onFailure)
		{
			var requestData = new IAPStatusRequest();
			// The uid is read from MyUserData.Instance.id at call time, so the user's data must
			// already be loaded.
			requestData.parameters.Add ("uid", MyUserData.Instance.id);
			
			ApplicationLogic.Instance.Execute (
				requestData,
				(Metadata metadata) => {
					if (metadata.isSuccess) {
						var response = metadata.backendResult.responseObject.GetContent <IAPStatusResponse>();
						onSuccess (
							response.iapStatus
						);
					}
					else {
						onFailure (metadata);
					}
				}
			);
		}


		public override void receiveIAP (string shopId, string grandDay,OnSuccessReceived onSuccess, OnFailure onFailure)
		{
			var requestData = new IAPReceiveRequest ();
			// The same uid source as GetStatusList is used, plus the shop entry and day being
			// claimed.
			requestData.parameters.Add ("uid", MyUserData.Instance.id);
			requestData.parameters.Add ("shop_iap_id", shopId);
			// The grandDay argument is sent under the key grant_day.
			requestData.parameters.Add ("grant_day", grandDay);
			
			ApplicationLogic.Instance.Execute (
				requestData,
				(Metadata metadata) => {
					if (metadata.isSuccess) {
						var response = metadata.backendResult.responseObject.GetContent <IAPReceiveResponse>();
						onSuccess (
							response.receiveStatus
						);
					}
					else {
						onFailure (metadata);
					}
				}
			);
		}
    }
}
