/*
 * Wraps the cabinet backend calls: listing cabinets and their items, moving items in and out,
 * unlocking by gold, and renaming. Results go into a CabinetState held by StateManager and into
 * MyUserData. isRefreshCabinetList is set after putting items in or pulling them out and cleared
 * after List, which marks when the cabinet list needs refetching.
 */
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Models.Data.Request;
using Obtero.Logic;
using static Obtero.Models.Data.ItemBase;
using Beltelio.Logic.Backend;

namespace Obtero.Service {
    public class CabinetService : CabinetServiceGenerated {
        /// <summary>
        /// Creates and registers the state on first use, so every method shares one instance.
        /// </summary>
        public CabinetState GetState() {
            CabinetState state = StateManager.Instance.GetState<CabinetState>();
            if (state == null) {
                state = new CabinetState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        public override void List(OnSuccessList onSuccess, OnFailure onFailure) {
            CabinetListRequest request = new CabinetListRequest();
            ApplicationLogic.Instance.Execute(request, meta => {
                if (meta.isSuccess) {
                    CabinetListResponse response = meta.backendResult.responseObject.GetContent<CabinetListResponse>();
                    CabinetState state = GetState();
                    state.userCabinetList = response.userCabinets;
                    state.lockedCabinet = response.lockedCabinet;
                    // Uses the user's current league id when the response has no cabinet league
                    // id.
                    state.cabinetLeagueId = response.cabinetLeagueId.HasValue ? response.cabinetLeagueId.Value : MyUserData.Instance.league.id;
                    // The list is replaced and then sorted, so the stored order does not depend on
                    // the server's order.
                    state.SortUserCabinetList();
                    // Cleared here because the list has just been refetched.
                    state.isRefreshCabinetList = false;
                    onSuccess();
                } else {
                    onFailure(meta);
                }
            });
        }

        public override void GameItemList(long userCabinetId, ItemType gameItemType, OnSuccessGameItemList onSuccess, OnFailure onFailure) {
            CabinetGameItemListRequest request = new CabinetGameItemListRequest();
            request.parameters.Add("user_cabinet_id", userCabinetId);
            request.parameters.Add("game_item_type", (int)gameItemType);
            ApplicationLogic.Instance.Execute(request, meta => {
                if (meta.isSuccess) {
                    CabinetGameItemListResponse response = meta.backendResult.responseObject.GetContent<CabinetGameItemListResponse>();
                    CabinetState state = GetState();
                    // The list for this item type is emptied first, so it holds only this
                    // response's items. A null item list from the server leaves it empty. Only the
                    // userGameItem of each entry is kept.
                    state.cabinetUserGameItems[gameItemType].Clear();
                    if (response.userCabinetGameItems != null) {
                        foreach (UserCabinetGameItemData data in response.userCabinetGameItems) {
                            state.cabinetUserGameItems[gameItemType].Add(data.userGameItem);
                        }
                    }
                    onSuccess();
                } else {
                    onFailure(meta);
                }
            });
        }

        /// <summary>
        /// Pulled-out items come back in the response and are added to or updated in the user's
        /// items.
        /// </summary>
        public override void PullOut(long userCabinetId, List<long> userGameItemIds, OnSuccessPullOut onSuccess, OnFailure onFailure) {
            CabinetPullOutRequest request = new CabinetPullOutRequest();
            request.parameters.Add("user_cabinet_id", userCabinetId);
            request.parameters.Add("user_game_item_ids", userGameItemIds);

            ApplicationLogic.Instance.Execute(request, meta => {
                if (meta.isSuccess) {
                    CabinetPullOutResponse response = meta.backendResult.responseObject.GetContent<CabinetPullOutResponse>();
                    CabinetState state = GetState();
                    // Marks the cabinet list as stale.
                    state.isRefreshCabinetList = true;
                    MyUserData.Instance.AddOrUpdateUserGameItems(response.userGameItems);
                    onSuccess();
                } else {
                    onFailure(meta);
                }
            });
        }

        /// <summary>
        /// The response body is not read. Each sent id is removed from the user's local items, and
        /// the cabinet list is marked stale.
        /// </summary>
        public override void PutIn(long userCabinetId, List<long> userGameItemIds, OnSuccessPutIn onSuccess, OnFailure onFailure) {
            CabinetPutInRequest request = new CabinetPutInRequest();
            request.parameters.Add("user_cabinet_id", userCabinetId);
            request.parameters.Add("user_game_item_ids", userGameItemIds);

            ApplicationLogic.Instance.Execute(request, meta => {
                if (meta.isSuccess) {
                    CabinetState state = GetState();
                    state.isRefreshCabinetList = true;
                    for (int i = 0; i < userGameItemIds.Count; i++) {
                        MyUserData.Instance.RemoveUserGameItem(userGameItemIds[i]);
                    }
                    onSuccess();
                } else {
                    onFailure(meta);
                }
            });
        }

        /// <summary>
        /// The new cabinet is added and the list re-sorted, and the locked cabinet info is
        /// replaced. Gold is set to the server's afterGold rather than reduced locally.
        /// </summary>
        public override void UnlockByGold(int cabinetId, int unit, OnSuccessUnlockByGold onSuccess, OnFailure onFailure) {
            CabinetUnlockByGoldRequest request = new CabinetUnlockByGoldRequest();
            request.parameters.Add("cabinet_id", cabinetId);
            request.parameters.Add("unit", unit);

            ApplicationLogic.Instance.Execute(request, meta => {
                if (meta.isSuccess) {
                    CabinetUnlockByGoldResponse response = meta.backendResult.responseObject.GetContent<CabinetUnlockByGoldResponse>();
                    CabinetState state = GetState();
                    state.userCabinetList.Add(response.userCabinet);
                    state.SortUserCabinetList();
                    state.lockedCabinet = response.lockedCabinet;
                    MyUserData.Instance.gold = response.afterGold;
                    onSuccess();
                } else {
                    onFailure(meta);
                }
            });
        }

        /// <summary>
        /// Only calls onSuccess; no local cabinet data is changed.
        /// </summary>
        public override void RenameUnit(long userCabinetId, string name, OnSuccessRenameUnit onSuccess, OnFailure onFailure) {
            CabinetRenameUnitRequest request = new CabinetRenameUnitRequest();
            request.parameters.Add("user_cabinet_id", userCabinetId);
            request.parameters.Add("name", name);

            ApplicationLogic.Instance.Execute(request, meta => {
                if (meta.isSuccess) {
                    onSuccess();
                } else {
                    onFailure(meta);
                }
            });
        }
    }
}
