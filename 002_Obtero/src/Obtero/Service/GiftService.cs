/*
 * Wraps the gift backend calls. Each method builds a request object and fills in its parameters,
 * then runs it through ApplicationLogic.Instance.Execute. In the callback it either reads the
 * typed response and forwards chosen fields to onSuccess, or passes the whole metadata to
 * onFailure. List also writes the hasGift flag into MyUserData.Instance. Both receive methods
 * merge the returned user record and the item, skill book, cutie and avatar collections into that
 * same singleton before calling onSuccess, so code in the callback already sees the updated user
 * data.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Logic.Backend;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.State;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public class GiftService : GiftServiceGenerated
    {
        public GiftService () : base()
        {}


		//おくりもの数取得
        public override void Count(OnSuccessCount onSuccess, OnFailure onFailure)
        {
            // Count sends no parameters; the request type alone selects the call.
            var requestData = new GiftCountRequest();
            
            ApplicationLogic.Instance.Execute (
                requestData,
                (Metadata metadata) => {
                    if (metadata.isSuccess) {
                        var response = metadata.backendResult.responseObject.GetContent<GiftCountResponse>();
						// Unlike List, Count passes hasGift straight through without storing it in
						// MyUserData.
						onSuccess (response.hasGift, (response.giftAmount));
                    }
                    else {
                        onFailure (metadata);
                    }
                }
            );
        }


        public override void List(List <GiftCategory> exclusionCategories, SortOrder sortOrder, OnSuccessList onSuccess, OnFailure onFailure)
        {
            var requestData = new GiftListRequest();
			// Page and rows are fixed at 1 and 10, so callers cannot page beyond the first page
			// through this method.
			requestData.parameters.Add ("page"			, 1);
			requestData.parameters.Add ("rows"			, 10);

			// 除外カテゴリー
			if (exclusionCategories != null && 0 <exclusionCategories.Count ) 
			{
				// The exclusion list is sent only when it is non-null and non-empty, and each enum
				// value is sent as its int code, so two excluded categories become a list of two
				// ints.
				List <int> excludeCategories = new List <int> ();
				foreach (var excludeCategory in exclusionCategories) 
				{
					excludeCategories.Add ((int)excludeCategory);
				}
				requestData.parameters.Add ("exclusion_categories"	, excludeCategories);
			}

			// The sort order is always sent, as its int value.
			requestData.parameters.Add ("sort_order"	, (int)sortOrder);

            ApplicationLogic.Instance.Execute (
                requestData,
                (Metadata metadata) => {
                    if (metadata.isSuccess) {
                        var response = metadata.backendResult.responseObject.GetContent<GiftListResponse>();
						// The flag is cached before onSuccess runs, so code inside the callback
						// that reads MyUserData.hasGift gets the new value.
						MyUserData.Instance.hasGift = response.hasGift;
                        onSuccess (
                            response.userGifts,
							response.hasGift
                        );
                    }
                    else {
                        onFailure (metadata);
                    }
                }
            );
        }


        public override void Receive(long userGiftId, OnSuccessReceive onSuccess, OnFailure onFailure)
        {
            var requestData = new GiftReceiveRequest();
			requestData.parameters.Add ("user_gift_id", userGiftId);

			ApplicationLogic.Instance.Execute (
				requestData,
				(Metadata metadata) => {
					if (metadata.isSuccess) {
						var response = metadata.backendResult.responseObject.GetContent<GiftReceiveResponse>();
						// 新規ユーザーになった or 既に受け取っていて、もらっている筈のぜんぶOKとかが発生していた
						if (response.user != null) 
						{
							// The user record is replaced only when the response carries one;
							// otherwise the existing record is kept.
							MyUserData.Instance.UpdateUserData (response.user);
						}

						// Each collection from the response is merged into MyUserData in turn, and
						// all of them are merged before onSuccess.
						MyUserData.Instance.AddOrUpdateUserItem (response.userItems, true);
						MyUserData.Instance.AddOrUpdateUserGameItems (response.userGameItems);
						MyUserData.Instance.AddOrUpdateUserCutieGrowthItem (response.userCutieGrowthItems);
						MyUserData.Instance.AddOrUpdateUserCutieCureItem (response.userCutieCureItems);
						MyUserData.Instance.AddOrUpdateUserCutieUtilityItem (response.userCutieUtilityItems);

						//スキル本追加
						MyUserData.Instance.AddOrUpdateUserSkillBook(response.userSkillBooks);
						
						//キューティー新規追加
						MyUserData.Instance.AddOrUpdateUserUnlockCuties(response.userUnlockedCuties);
						
						//アバター
						MyUserData.Instance.AddOrUpdateUnlockedAvatars(response.userUnlockedAvatars);
						
						// Both the received gifts and the ones that could not be received go to
						// onSuccess, so a partly failed receive still takes the success path.
						onSuccess (response.receivedGifts, response.couldntReceiveUserGifts);
					}
					else {
						onFailure (metadata);
					}
				}
			);
        }


        /// <summary>
        /// Mirrors Receive but sends a list of ids, and its merge sequence is identical, so a
        /// change to one should be made to the other as well.
        /// </summary>
        public override void ReceiveMulti(List<long> userGiftIds, OnSuccessReceiveMulti onSuccess, OnFailure onFailure)
        {
            var requestData = new GiftReceiveMultiRequest();
			// The id list is added as given, with no null or empty check.
			requestData.parameters.Add ("user_gift_ids", userGiftIds);

			ApplicationLogic.Instance.Execute (
				requestData,
				(Metadata metadata) => {
					if (metadata.isSuccess) {
						var response = metadata.backendResult.responseObject.GetContent<GiftReceiveMultiResponse>();
						// 新規ユーザーになった or 既に受け取っていて、もらっている筈のぜんぶOKとかが発生していた
						if (response.user != null) 
						{
							MyUserData.Instance.UpdateUserData (response.user);
						}

						MyUserData.Instance.AddOrUpdateUserItem (response.userItems, true);
						MyUserData.Instance.AddOrUpdateUserGameItems (response.userGameItems);
						MyUserData.Instance.AddOrUpdateUserCutieGrowthItem (response.userCutieGrowthItems);
						MyUserData.Instance.AddOrUpdateUserCutieCureItem (response.userCutieCureItems);
						MyUserData.Instance.AddOrUpdateUserCutieUtilityItem (response.userCutieUtilityItems);

						//スキル本追加
						MyUserData.Instance.AddOrUpdateUserSkillBook(response.userSkillBooks);
						
						//キューティー新規追加
						MyUserData.Instance.AddOrUpdateUserUnlockCuties(response.userUnlockedCuties);
						
						//アバター
						MyUserData.Instance.AddOrUpdateUnlockedAvatars(response.userUnlockedAvatars);
						
						onSuccess (response.receivedGifts, response.couldntReceiveUserGifts);
					}
					else {
						onFailure (metadata);
					}
				}
			);
        }
    }
}
