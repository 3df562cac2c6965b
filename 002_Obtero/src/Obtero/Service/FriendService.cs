/*
 * Sends friend-related calls to the backend and reports each outcome through the caller's
 * callbacks. Every method follows the same path: it creates a request object, fills its parameters
 * dictionary with snake_case keys, and passes it to ApplicationLogic.Instance.Execute with a
 * callback that branches on metadata.isSuccess. The list methods decode the response content into
 * a typed response object and pass its parts to onSuccess. RequestsCountInfo instead stores the
 * counts in MyUserData.Instance and then calls onSuccess with no arguments. Nullable arguments are
 * sent only when they hold a value, and results reach the caller only through the callbacks
 * because every method returns void.
 */
using static Obtero.Const;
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
    /// Each public method overrides a FriendServiceGenerated member, so callers use that base
    /// type's signatures and callback delegate types (OnSuccessX, OnFailure).
    /// </summary>
    public class FriendService : FriendServiceGenerated
    {
        /// <summary>
        /// 友達リクエストを送る
        /// </summary>
        /// <param name="targetId">相手のユーザーID</param>
        /// <param name="onSuccess">成功時のコールバック</param>
        /// <param name="onFailure">失敗時のコールバック</param>
        public override void Request(long targetId, OnSuccessRequest onSuccess, OnFailure onFailure)
        {
            var request = new FriendRequestRequest();
            // target_id is the only parameter this request carries; the same single-key shape is
            // used by Reject, Cancel, Accept and Remove.
            request.parameters.Add("target_id", targetId);
            // Execute receives the request together with the callback; all outcome handling
            // happens inside the lambda, so code placed after this call cannot depend on the
            // result.
            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                // isSuccess chooses the branch, so each run of the callback invokes exactly one of
                // onSuccess or onFailure.
                if (metadata.isSuccess)
                {
                    onSuccess.Invoke();
                }
                else
                {
                    // The whole metadata object is forwarded on failure, so the caller can inspect
                    // the failed result itself.
                    onFailure.Invoke(metadata);
                }
            });
        }

        /// <summary>
        /// 友達受信リクエストリストを取得する
        /// </summary>
        /// <param name="page">ページ番号</param>
        /// <param name="sortOrder">ソート方向</param>
        /// <param name="onSuccess">成功時のコールバック</param>
        /// <param name="onFailure">失敗時のコールバック</param>
        public override void ReceivedRequestList(int? page, Const.SortOrder sortOrder, SortColumn sortColumn, OnSuccessReceivedRequestList onSuccess, OnFailure onFailure)
        {
            var request = new FriendReceivedRequestListRequest();
            // When page is null the "page" key is left out of the request rather than sent with an
            // empty value.
            if (page.HasValue)
            {
                request.parameters.Add("page", page.Value);
            }
            // Both enums are sent as their underlying ints. For example, SortColumn.Name goes out
            // as "sort_column": 2, using the explicit values of the nested enum below.
            request.parameters.Add("sort_order", (int)sortOrder);
            request.parameters.Add("sort_column", (int)sortColumn);
            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    // The payload is decoded only on success; the failure branch never touches
                    // backendResult.
                    var response = metadata.backendResult.responseObject.GetContent<FriendReceivedRequestListResponse>();
                    // The response is split into friendNumInfo, userFriendRequests and pager, in
                    // the order OnSuccessReceivedRequestList expects.
                    onSuccess.Invoke(response.friendNumInfo, response.userFriendRequests, response.pager);
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });
        }

        /// <summary>
        /// 友達リクエストリストを取得する
        /// </summary>
        /// <param name="page">ページ番号</param>
        /// <param name="sortOrder">ソート方向</param>
        /// <param name="onSuccess">成功時のコールバック</param>
        /// <param name="onFailure">失敗時のコールバック</param>
        public override void SendRequestList(int? page, Const.SortOrder sortOrder
            , SortColumn sortColumn, OnSuccessSendRequestList onSuccess, OnFailure onFailure)
        {
            // Builds the same parameters as ReceivedRequestList (optional page, sort_order,
            // sort_column), but uses the sent-request request and response types.
            var request = new FriendSendRequestListRequest();
            if (page.HasValue)
            {
                request.parameters.Add("page", page.Value);
            }
            request.parameters.Add("sort_order", (int)sortOrder);
            request.parameters.Add("sort_column", (int)sortColumn);
            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<FriendSendRequestListResponse>();
                    // The sent-list response exposes the same three fields as the received-list
                    // response, so both success delegates receive identical argument shapes.
                    onSuccess.Invoke(response.friendNumInfo, response.userFriendRequests, response.pager);
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });
        }

        /// <summary>
        /// 友達リクエストを削除する
        /// </summary>
        /// <param name="targetId">相手のユーザーID</param>
        /// <param name="onSuccess">成功時のコールバック</param>
        /// <param name="onFailure">失敗時のコールバック</param>
        public override void Reject(long targetId, OnSuccessReject onSuccess, OnFailure onFailure)
        {
            // Reject, Cancel and Accept differ only in the request type created; each sends
            // target_id and calls a parameterless onSuccess.
            var request = new FriendRejectRequest();
            request.parameters.Add("target_id", targetId);
            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess.Invoke();
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });
        }

        /// <summary>
        /// 友達リクエストをキャンセルする
        /// </summary>
        /// <param name="targetId">相手のユーザーID</param>
        /// <param name="onSuccess">成功時のコールバック</param>
        /// <param name="onFailure">失敗時のコールバック</param>
        public override void Cancel(long targetId, OnSuccessCancel onSuccess, OnFailure onFailure)
        {
            var request = new FriendCancelRequest();
            request.parameters.Add("target_id", targetId);
            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess.Invoke();
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });
        }

        /// <summary>
        /// 友達リクエストを承認する
        /// </summary>
        /// <param name="targetId">相手のユーザーID</param>
        /// <param name="onSuccess">成功時のコールバック</param>
        /// <param name="onFailure">失敗時のコールバック</param>
        public override void Accept(long targetId, OnSuccessAccept onSuccess, OnFailure onFailure)
        {
            // On success no local state is updated here; any refresh of friend or request lists is
            // left to the onSuccess callback.
            var request = new FriendAcceptRequest();
            request.parameters.Add("target_id", targetId);
            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess.Invoke();
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });
        }

        /// <summary>
        /// 友達リストを取得する
        /// </summary>
        /// <param name="page">ページ番号</param>
        /// <param name="positionFilter">ポジションによるフィルターかどうか</param>
        /// <param name="pairTrainingAndCollectionFilter">練習ペア設定・コレクション設定によるフィルターかどうか</param>
        /// <param name="favoriteFilter">お気に入りフィルターかどうか</param>
        /// <param name="leagueId">リーグで絞る場合に指定</param>
        /// <param name="blockId">リーグ内でブロックで絞る場合に指定</param>
        /// <param name="sortOrder">ソート方向</param>
        /// <param name="onSuccess">成功時のコールバック</param>
        /// <param name="onFailure">失敗時のコールバック</param>
        public override void List(int? page, int? positionFilter, int? pairTrainingAndCollectionFilter, int? favoriteFilter, int? leagueId, int? blockId, Const.SortOrder sortOrder, SortColumn sortColumn, OnSuccessList onSuccess, OnFailure onFailure)
        {
            // Every filter is optional and is checked separately. With all of them null, the
            // request carries only sort_order and sort_column.
            var request = new FriendListRequest();
            if (page.HasValue)
            {
                request.parameters.Add("page", page.Value);
            }
            if (positionFilter.HasValue)
            {
                // The filters are ints, not bools, and are sent unchanged. For example,
                // positionFilter = 3 becomes "position_filter": 3.
                request.parameters.Add("position_filter", positionFilter.Value);
            }
            if (pairTrainingAndCollectionFilter.HasValue)
            {
                request.parameters.Add("pair_training_and_collection_filter", pairTrainingAndCollectionFilter.Value);
            }
            if (favoriteFilter.HasValue)
            {
                request.parameters.Add("favorite_filter", favoriteFilter.Value);
            }
            if (leagueId.HasValue)
            {
                // leagueId and blockId are checked independently, so block_id is still sent when
                // leagueId is null.
                request.parameters.Add("league_id", leagueId.Value);
            }
            if (blockId.HasValue)
            {
                request.parameters.Add("block_id", blockId.Value);
            }
            request.parameters.Add("sort_order", (int)sortOrder);
            request.parameters.Add("sort_column", (int)sortColumn);
            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<FriendListResponse>();
                    // This response provides userFriends rather than userFriendRequests;
                    // friendNumInfo and pager come in the same positions as in the request-list
                    // methods.
                    onSuccess.Invoke(response.friendNumInfo, response.userFriends, response.pager);
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });
        }

        /// <summary>
        /// 友達を削除する
        /// </summary>
        /// <param name="targetId">相手のユーザーID</param>
        /// <param name="onSuccess">成功時のコールバック</param>
        /// <param name="onFailure">失敗時のコールバック</param>
        public override void Remove(long targetId, OnSuccessRemove onSuccess, OnFailure onFailure)
        {
            // Removing a friend uses the same single target_id parameter as the request
            // operations.
            var request = new FriendRemoveRequest();
            request.parameters.Add("target_id", targetId);
            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess.Invoke();
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });
        }

        /// <summary>
        /// フレンドの申請数を取得する
        /// </summary>
        /// <param name="onSuccess">成功時のコールバック</param>
        /// <param name="onFailure">失敗時のコールバック</param>
        public override void RequestsCountInfo(OnSuccessRequestsCountInfo onSuccess, OnFailure onFailure)
        {
            // The fully qualified names are used here, unlike elsewhere in this file, to pick the
            // Obtero model types.
            var request = new Obtero.Models.Data.Request.FriendRequestsCountInfoRequest();
            // No parameters are added; this request is sent with an empty parameters dictionary.
            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<Obtero.Models.Data.Response.FriendRequestsCountInfoResponse>();
                    // The counts are written to MyUserData.Instance before onSuccess runs, so code
                    // in the callback reads the fresh sent and received counts from there. Calling
                    // onSuccess first would let it read the old values.
                    MyUserData.Instance.UpdateFriendRequestsCount(response.sentRequestsCount, response.receivedRequestsCount);
                    onSuccess.Invoke();
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });
        }

        /// <summary>
        /// お気に入り可否を切り替える
        /// </summary>
        /// <param name="targetId">相手のユーザーID</param>
        /// <param name="status">お気に入りにする場合は true、お気に入りから解除する場合は false</param>
        /// <param name="onSuccess">成功時のコールバック</param>
        /// <param name="onFailure">失敗時のコールバック</param>
        public override void ChangeFavoriteStatus(long targetId, bool status, OnSuccessChangeFavoriteStatus onSuccess, OnFailure onFailure)
        {
            var request = new FriendChangeFavoriteStatusRequest();
            request.parameters.Add("target_id", targetId);
            // The bool is sent as an int: true becomes "status": 1 and false becomes "status": 0.
            request.parameters.Add("status", status ? 1 : 0);
            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess.Invoke();
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });
        }

        /// <summary>
        /// 練習ペア設定を切り替える
        /// </summary>
        /// <param name="targetId">相手のユーザーID</param>
        /// <param name="status">ペアにする場合は true、ペアから解除する場合は false</param>
        /// <param name="onSuccess">成功時のコールバック</param>
        /// <param name="onFailure">失敗時のコールバック</param>
        public override void ChangePairTrainingAndCollectionStatus(long targetId, bool status, OnSuccessChangePairTrainingAndCollectionStatus onSuccess, OnFailure onFailure)
        {
            var request = new FriendChangePairTrainingAndCollectionStatusRequest();
            request.parameters.Add("target_id", targetId);
            // Uses the same bool-to-int mapping as ChangeFavoriteStatus, here for the
            // pair-training and collection setting.
            request.parameters.Add("status", status ? 1 : 0);
            ApplicationLogic.Instance.Execute(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess.Invoke();
                }
                else
                {
                    onFailure.Invoke(metadata);
                }
            });
        }

        /// <summary>
        /// Values are explicit and start at 1, so the int sent as sort_column stays fixed even if
        /// members are reordered. Changing a value changes what all three list methods send.
        /// </summary>
        public enum SortColumn
        {
            Login = 1,
            Name = 2,
            SchoolName = 3
        }
    }
}
