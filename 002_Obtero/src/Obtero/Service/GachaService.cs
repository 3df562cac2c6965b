/*
 * Sends gacha calls to the backend and reports each outcome through the caller's callbacks. Each
 * method builds a request with its parameters, passes it to ApplicationLogic.Instance.Execute, and
 * branches on metadata.isSuccess. The success paths of List, Stage and Draw copy values from the
 * response into MyUserData.Instance before calling onSuccess: gold in all three, and in Draw also
 * gachaPoint, gachaVoucher and the returned items. List also decides which gacha type to report
 * when the caller passes GachaType.None.
 */
using System.Collections.Generic;
using Obtero.Logic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using UnityEngine.EventSystems;

namespace Obtero.Service
{
	/// <summary>
	/// Each public method overrides a GachaServiceGenerated member and uses that type's callback
	/// delegates.
	/// </summary>
	public class GachaService : GachaServiceGenerated
    {
        /// <summary>
        /// ガチャリストを取得する
        /// </summary>
        /// <param name="gachaType">ガチャのタイプ</param>
        /// <param name="gachaGroupId">ガチャグループID</param>
        /// <param name="onSuccess">成功時のコールバック</param>
        /// <param name="onFailure">失敗時のコールバック</param>
        public override void List(GachaGroupData.GachaType gachaType, int? gachaGroupId, OnSuccessList onSuccess, OnFailure onFailure)
        {
            // Gold is the fallback type. It is used both to build the request and to label the
            // result when None was requested.
            var defaultType = GachaGroupData.GachaType.Gold;
            var request = new GachaListRequest();
            // A specific gachaType is always sent as gacha_type, and gachaGroupId is then ignored.
            // With None, a positive group ID is sent on its own. For example, (None, 5) sends
            // "gacha_group_id": 5, while (None, 0) and (None, null) send gacha_type as (int)Gold.
            if (gachaType == GachaGroupData.GachaType.None)
            {
                if (gachaGroupId.HasValue && 0 < gachaGroupId.Value)
                {
                    request.parameters.Add("gacha_group_id", gachaGroupId.Value);
                }
                else
                {
                    request.parameters.Add("gacha_type", (int)defaultType);
                }
            }
            else
            {
                request.parameters.Add("gacha_type", (int)gachaType);
            }

            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<GachaListResponse>();
                    // Gold is refreshed on every successful list call, before the type is resolved
                    // and before onSuccess runs.
                    MyUserData.Instance.gold = response.gold;

                    var newGachaType = gachaType;
                    // Only a None request has its type derived: the first returned group's
                    // gachaType is used, or Gold when the list is empty. For example, (None, 5)
                    // reports whichever type group 5's first entry has.
                    if (gachaType == GachaGroupData.GachaType.None)
                    {
                        newGachaType = 0 < response.gachaGroups.Count ? response.gachaGroups[0].gachaType : defaultType;
                    }

                    // The caller receives the resolved type rather than the None it passed, so it
                    // can select the matching tab or view.
                    onSuccess.Invoke(newGachaType, response.gachaGroups, response.userGachaGroups);
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });
        }

        public override void Stage(int gachaGroupId, OnSuccessStage onSuccess, OnFailure onFailure)
        {
            // Stage, Detail, GroupOdds and GroupOddsDetail all send only gacha_group_id.
            var request = new GachaStageRequest();
            request.parameters.Add("gacha_group_id", gachaGroupId);

            ApplicationLogic.Instance.Execute(request, metadata =>
           {
               if (metadata.isSuccess)
               {
                   var response = metadata.backendResult.responseObject.GetContent<GachaStageResponse>();
                   // The gold balance is stored before onSuccess receives the gachas, user gachas,
                   // draw actions and the fielder and pitcher item lists.
                   MyUserData.Instance.gold = response.gold;
                   onSuccess.Invoke(response.gachas, response.userGachas, response.gachaDrawActions, response.fielderGachaGameItems, response.pitcherGachaGameItems);
               }
               else
               {
                   onFailure.Invoke(metadata);
               }
           });
        }

        public override void Detail(int gachaGroupId, OnSuccessDetail onSuccess, OnFailure onFailure)
        {
            var request = new GachaDetailRequest();
            request.parameters.Add("gacha_group_id", gachaGroupId);

            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    // Detail changes no MyUserData state; it only passes the explanation, image
                    // name and item lists to the caller.
                    var response = metadata.backendResult.responseObject.GetContent<GachaDetailResponse>();

                    onSuccess.Invoke(response.explanation, response.imageName, response.fielderGameItems, response.pitcherGameItems);
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });

        }
        public override void Draw(int gachaId, int positionType, int? gachaDrawActionId, OnSuccessDraw onSuccess, OnFailure onFailure)
        {
            var request = new GachaDrawRequest();
            request.parameters.Add("gacha_id", gachaId);
            request.parameters.Add("position_type", positionType);
            // gacha_draw_action_id is added only when a value is provided; otherwise the draw
            // sends just gacha_id and position_type.
            if (gachaDrawActionId != null)
            {
                request.parameters.Add("gacha_draw_action_id", gachaDrawActionId);
            }
            ApplicationLogic.Instance.Execute(request, metadata =>
                    {
                        if (metadata.isSuccess)
                        {
                            var response = metadata.backendResult.responseObject.GetContent<GachaDrawResponse>();

                            // All balances and items are written to MyUserData.Instance before
                            // onSuccess, so the callback already sees the post-draw state.
                            MyUserData.Instance.gold = response.gold;
                            MyUserData.Instance.gachaPoint = response.gachaPoint;
                            MyUserData.Instance.gachaVoucher = response.gachaVoucher;
                            // The single userItem and the userGameItems collection go through
                            // MyUserData's AddOrUpdate methods, unlike the scalar balances above,
                            // which are assigned directly.
                            MyUserData.Instance.AddOrUpdateUserItem(response.userItem);
                            MyUserData.Instance.AddOrUpdateUserGameItems(response.userGameItems);

                            // The caller receives the drawn items, the gifts, the odds, the
                            // updated group and gacha state, the draw action and
                            // havingLimitMessage, in this order.
                            onSuccess.Invoke(response.userGameItems, response.userGifts, response.ballOdds, response.userGachaGroup, response.userGacha, response.gachaDrawAction, response.havingLimitMessage);
                        }
                        else
                        {
                            onFailure.Invoke(metadata);
                        }
                    });
        }

        public override void GroupOdds(int gachaGroupId, OnSuccessGroupOdds onSuccess, OnFailure onFailure)
        {
            // GroupOdds and GroupOddsDetail send the same parameter and read a field with the same
            // name; they differ only in their request and response types.
            var request = new GachaGroupOddsRequest();
            request.parameters.Add("gacha_group_id", gachaGroupId);
            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<GachaGroupOddsResponse>();

                    onSuccess.Invoke(response.gachaGroupOddsList);
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });
        }

        public override void GroupOddsDetail(int gachaGroupId, OnSuccessGroupOddsDetail onSuccess, OnFailure onFailure)
        {
            var request = new GachaGroupOddsDetailRequest();
            request.parameters.Add("gacha_group_id", gachaGroupId);
            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<GachaGroupOddsDetailResponse>();

                    onSuccess.Invoke(response.gachaGroupOddsList);
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });
        }

    }
}
