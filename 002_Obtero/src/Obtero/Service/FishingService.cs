/*
 * Runs the client side of a fishing event against the backend. Each public call builds a request
 * with named parameters, runs it through ApplicationLogic, and on success parses the typed
 * response. It then writes the result into one shared FishingState and into MyUserData before
 * calling onSuccess; on failure it passes the metadata to onFailure. A round normally goes Enter,
 * PrepareStart, Start, then Challenge, while UpdateInfo polls between them. Enter, Challenge and
 * UpdateInfo all feed UpdateFishingUpdateInfoData, which tracks the highest fish id seen; Start,
 * Challenge and UpdateInfo send that id back as last_user_fishing_id.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    /// <summary>
    /// 釣りに関する通信ビジネスロジック
    /// </summary>
    public class FishingService : FishingServiceGenerated
    {
        /// <summary>
        /// checkUpdateInfo を行う間隔を取得するためのキー
        /// </summary>
        public const string updateInfoIntervalKey = "X-OBTERO-FISHING-UPDATE-INFO-INTERVAL-SECONDS";

        /// <summary>
        /// 失敗時のリトライ回数
        /// </summary>
        public const int RetryCount = 3;

        /// <summary>
        /// 釣りのステートを取得する
        /// ステートがなければ作成して登録する
        /// </summary>
        /// <returns>ステートインスタンス</returns>
        public virtual FishingState GetState()
        {
            // StateManager holds at most one FishingState here. It is created lazily, so callers
            // never receive null, and every later call returns the same instance, which all
            // handlers in this class read and write.
            FishingState state = StateManager.Instance.GetState<FishingState>();
            if (state == null)
            {
                state = new FishingState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        /// <summary>
        /// アイテムを消費する API
        /// </summary>
        /// <param name="eventId">イベントID</param>
        /// <param name="itemId">アイテムID</param>
        /// <param name="teamEventCheerExpiredAt">応援期限</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        public override void ConsumeItem(int eventId, int itemId, string teamEventCheerExpiredAt, OnSuccessConsumeItem onSuccess, OnFailure onFailure)
        {
            // The request carries the event, the item and the cheer expiry string. On success the
            // user's item cache is refreshed before onSuccess runs, so the handler already sees
            // the new item data; the handler receives only content.cardResult.
            FishingConsumeItemRequest request = new FishingConsumeItemRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("item_id", itemId);
            request.parameters.Add("team_event_cheer_expired_at", teamEventCheerExpiredAt);

            // リクエスト
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    FishingConsumeItemResponse content = metadata.backendResult.responseObject.GetContent<FishingConsumeItemResponse>();
                    this.OnConsumeItemSuccess(content);
                    if (onSuccess != null) onSuccess(content.cardResult);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// アイテム消費が成功した時の処理
        ///  - 更新されたアイテムの登録
        /// </summary>
        /// <param name="content">通信結果のコンテンツ</param>
        protected void OnConsumeItemSuccess(FishingConsumeItemResponse content)
        {
            // Merges the returned item into MyUserData's item list, adding it if new or replacing
            // the existing entry.
            MyUserData.Instance.AddOrUpdateUserItem(content.userItem);
        }

        /// <summary>
        /// 釣りイベント遊びに行くボタンを押したときの処理
        /// </summary>
        /// <param name="eventId">イベントID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        public override void Enter(int eventId, OnSuccessEnter onSuccess, OnFailure onFailure)
        {
            // Marks FishingState as the active minigame state type before the request is sent, so
            // it is set even when the request fails.
            MiniGameHelper.SetMinigameStateType(typeof(FishingState));
            FishingEnterRequest request = new FishingEnterRequest();
            request.parameters.Add("event_id", eventId);

            // リクエスト
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    FishingEnterResponse content = metadata.backendResult.responseObject.GetContent<FishingEnterResponse>();
                    this.OnEnterSuccess(content);
                    if (onSuccess != null) onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// 釣りイベント遊びに行くがボタン成功時の処理
        /// </summary>
        /// <param name="content">通信結果のコンテンツ</param>
        protected void OnEnterSuccess(FishingEnterResponse content)
        {
            FishingState state = this.GetState();

            // The response's needPhysical is stored as needPhysicalNormal. Every successful Enter
            // also resets the raid type to Player.
            state.needPhysicalNormal = content.needPhysical;
            state.miniGame.eventRaidType = Const.EventRaidType.Player;

            // Applies the user's event points from the response to the fishing info.
            state.fishingInfo.UpdateUserEventPoints(content.userEventPoints);

            state.userFishingRaid = content.userFishingRaid;

            // The Enter response is accepted as update-info data, so entering also refreshes the
            // other players, cheers, fever points and the visible fish list in the same way a poll
            // does.
            this.UpdateFishingUpdateInfoData(content);
        }

        /// <summary>
        /// 釣りを始める直前にエサを決めるときの処理
        /// </summary>
        /// <param name="eventId">イベントID</param>
        /// <param name="playerId">プレイヤーID</param>
        /// <param name="abilityType">能力値</param>
        /// <param name="selectedUserGameItemId">釣りに使うアイテム</param>
        /// <param name="isUseAmulet">お守りを使うか</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        public override void PrepareStart(int eventId, long playerId, Const.AbilityType abilityType, long? selectedUserGameItemId, bool isUseAmulet, OnSuccessPrepareStart onSuccess, OnFailure onFailure)
        {
            // Starts the attempt counter at 1 through the default parameter of the internal
            // method.
            this.PrepareStartInternal(eventId, playerId, abilityType, selectedUserGameItemId, isUseAmulet, onSuccess, onFailure);
        }

        /// <summary>
        /// Sends the prepare request and retries it recursively while the server's amulet flag
        /// disagrees with the local state. A failed request is passed straight to onFailure and is
        /// not retried.
        /// </summary>
        private void PrepareStartInternal(int eventId, long playerId, Const.AbilityType abilityType, long? selectedUserGameItemId, bool isUseAmulet, OnSuccessPrepareStart onSuccess, OnFailure onFailure, int tryCount = 1)
        {
            FishingPrepareStartRequest request = new FishingPrepareStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("player_id", playerId);
            request.parameters.Add("ability_type", (int)abilityType);
            if (selectedUserGameItemId.HasValue)
            {
                // The key is left out entirely when no item is selected, rather than being sent as
                // null.
                request.parameters.Add("selected_user_game_item_id", selectedUserGameItemId);
            }
            request.parameters.Add("is_use_amulet", isUseAmulet);

            // リクエスト
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // OnPrepareStartSuccess returns false when the amulet flags differ, and in
                    // that case it has written nothing into the state.
                    FishingPrepareStartResponse content = metadata.backendResult.responseObject.GetContent<FishingPrepareStartResponse>();
                    //繰り返しによるamuletの値の整合性チェック
                    if (this.OnPrepareStartSuccess(content))
                    {
                        if (onSuccess != null)
                        {
                            onSuccess();
                        }
                    }
                    else if (tryCount < RetryCount)
                    {
                        // The same parameters are sent again with the counter raised by one. With
                        // RetryCount 3, mismatches on attempts 1 and 2 each trigger a resend. A
                        // mismatch on attempt 3 ends with a locally built PracticeCantSyncAmulet
                        // error, so at most three requests are made.
                        PrepareStartInternal(eventId, playerId, abilityType, selectedUserGameItemId, isUseAmulet, onSuccess, onFailure, ++tryCount);
                    }
                    else onFailure(Obtero.Models.Data.Metadata.CreateError(ErrorData.ErrorId.PracticeCantSyncAmulet));
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// 釣りの準備が成功したときの処理
        /// </summary>
        /// <param name="content">通信結果のコンテンツ</param>
        /// <returns>お守りの使用状態が同期できていれば true</returns>
        protected bool OnPrepareStartSuccess(FishingPrepareStartResponse content)
        {
            // The server's isUseAmulet is compared with state.IsAmuletEnabled, not with the value
            // that was sent. The check runs before any assignment, so a mismatched response leaves
            // the state untouched.
            FishingState state = this.GetState();

            // バックエンドとステートのお守り使用状態が同期できていないときはリトライさせる
            if (content.isUseAmulet != state.IsAmuletEnabled)
            {
                //整合性がとれていない場合はfalseを返して呼び出し側でリトライをさせるようにする
                return false;
            }

            state.userFishing = content.userFishing;
            state.teamEventCheers = content.teamEventCheers;
            // The cheers are written to both the fishing state and MyUserData so that other
            // screens read the same list.
            MyUserData.Instance.teamEventCheers = content.teamEventCheers;
            // Find keeps the first cheer whose type is TeamEventCheer, or null when the list has
            // none.
            state.cacheTeamEventCheer = content.teamEventCheers.Find(delegate(TeamEventCheerDetailData cheer)
            {
                return cheer.type == TeamEventCheerLargeData.Type.TeamEventCheer;
            });

            // The ranking captured before play pairs with rankingAfter, which OnChallengeSuccess
            // sets, so the two can be compared after the catch.
            state.fishingInfo.rankingBefore = content.eventUserRanking;
            state.fishingInfo.teamRanking = content.eventTeamRanking;

            // 釣行は 1 のみの設定
            state.fishingInfo.actionAmount = 1;

            // 準備の時点でチャレンジ魚のIDを決める
            state.challengeFishId = null;
            // A challenge fish is picked only when the user has a challenge and none is assigned
            // yet; otherwise it stays null from the reset just above. Next(0, n) is
            // upper-exclusive, so with 4 S-rank fish the index is 0 to 3. If no S-rank fish exist
            // for the event, no fish is chosen.
            if (state.userFishing.hasChallenge && state.userFishing.challengeUserFishing == null)
            {
                List<FishLargeData> fishes = MasterDataManager.GetFishes(state.eventId.Value, FishLargeData.Rank.S);
                if (fishes != null && fishes.Count > 0)
                {
                    System.Random rand = new System.Random();
                    int index = rand.Next(0, fishes.Count);
                    state.challengeFishId = fishes[index].id;
                }
            }

            // Preparing clears isStarted, and only OnStartSuccess sets it back to true. The expiry
            // comes from the prepared userFishing.
            state.isStarted = false;
            state.expiredAt = content.userFishing.expiredAt;
            return true;
        }

        /// <summary>
        /// 針をキャストするときの処理
        /// </summary>
        /// <param name="userFishingId">ID</param>
        /// <param name="eventId">イベントID</param>
        /// <param name="isUseAmulet">お守りを使うか</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        public override void Start(long userFishingId, int eventId, bool isUseAmulet, OnSuccessStart onSuccess, OnFailure onFailure)
        {
            // The state is read here only for the last fish id to send.
            FishingState state = this.GetState();

            FishingStartRequest request = new FishingStartRequest();
            request.parameters.Add("user_fishing_id", userFishingId);
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("is_use_amulet", isUseAmulet);
            // lastUserFishingId is the highest fish id UpdateFishingUpdateInfoData has seen, and
            // it is sent only once one exists.
            if (state.lastUserFishingId.HasValue)
            {
                request.parameters.Add("last_user_fishing_id", state.lastUserFishingId.Value);
            }

            // リクエスト
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    FishingStartResponse content = metadata.backendResult.responseObject.GetContent<FishingStartResponse>();
                    // The start mission log ("0") is sent before the state is updated. With "0"
                    // the content argument is not used.
                    SendPracticeEvent("0", eventId);
                    this.OnStartSuccess(content);
                    if (onSuccess != null) onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// 針をキャスト成功したときの処理
        /// </summary>
        /// <param name="content">通信結果のコンテンツ</param>
        protected void OnStartSuccess(FishingStartResponse content)
        {
            // Stamina is replaced with the server's current value and update time, since casting
            // spends it.
            MyUserData.Instance.UpdatePhysical(content.currentPhysical, content.physicalUpdatedAt);
            FishingState state = this.GetState();
            state.isStarted = true;

            // Start already returns the fishing result. Storing it lets Challenge finish without a
            // second request.
            state.preReceivedResult = content.fishingResult;
        }

        /// <summary>
        /// 釣りを決める最中の処理
        /// </summary>
        /// <param name="userFishingId">結果を取得する釣りID</param>
        /// <param name="isTapDecideButton">タップ完了ボタンを押したか</param>
        /// <param name="eventId">イベントID</param>
        /// <param name="isUseAmulet">お守りを使うか</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        public override void Challenge(long userFishingId, bool isTapDecideButton, int eventId, bool isUseAmulet, FishingServiceGenerated.OnSuccessChallenge onSuccess, OnFailure onFailure)
        {
            // When Start has already delivered a result, Challenge applies it synchronously, calls
            // onSuccess and returns without a request. In that path SendPracticeEvent is not
            // called.
            FishingState state = this.GetState();

            //事前に結果を受け取っている場合はそれを使う
            if (state.preReceivedResult != null)
            {
                this.OnChallengeSuccess(state.preReceivedResult);
                if (onSuccess != null) onSuccess();
                return;
            }

            FishingChallengeRequest request = new FishingChallengeRequest();
            request.parameters.Add("user_fishing_id", userFishingId);
            // This flag is sent as 1 or 0, while the other booleans in these requests are added as
            // bool values.
            request.parameters.Add("is_tap_decide_button", isTapDecideButton ? 1 : 0);
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("is_use_amulet", isUseAmulet);
            if (state.lastUserFishingId.HasValue)
            {
                request.parameters.Add("last_user_fishing_id", state.lastUserFishingId.Value);
            }

            // リクエスト
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    FishingChallengeResponse content = metadata.backendResult.responseObject.GetContent<FishingChallengeResponse>();
                    // The state update runs before the practice event because OnChallengeSuccess
                    // moves the previous player into state.beforePlayer, which SendPracticeEvent
                    // compares against the new player.
                    this.OnChallengeSuccess(content.fishingResult);
                    SendPracticeEvent("1", eventId, content.fishingResult);
                    if (onSuccess != null) onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// 釣りを決めたときの処理
        /// </summary>
        /// <param name="content">通信結果のコンテンツ</param>
        protected void OnChallengeSuccess(FishingResultInfoData content)
        {
            // Players, cheers, fever points and the fish list are refreshed from the result first,
            // the same way a poll refreshes them.
            this.UpdateFishingUpdateInfoData(content);

            FishingState state = this.GetState();

            // Snapshots the point total before the new points are applied, so the value from
            // before this catch stays available next to the updated total.
            state.fishingInfo.initUserPoint = state.fishingInfo.totalUserPoint;
            state.fishingInfo.UpdateUserEventPoints(content.userEventPoints);

            state.userFishingRaid = content.userFishingRaid;

            // The previous player is kept so that rank and ability changes can be measured,
            // including by SendPracticeEvent.
            state.beforePlayer = state.player;
            state.player = content.player;
            MyUserData.Instance.UpdatePlayer(content.player);

            // Completed collection tasks are listed before and after the new items are merged. The
            // first task id found only in the later list becomes completedCollectionTask. If
            // several tasks complete at once, only one is recorded, and nothing is assigned when
            // none is new.
            List<int> allCompleteTasks = CollectionLogic.Instance.GetAllCompleteTasks();
            state.updatedUserItems = content.userItems;
            MyUserData.Instance.AddOrUpdateUserItem(content.userItems, false);

            List<int> allCompleteTasksAfter = CollectionLogic.Instance.GetAllCompleteTasks();
            foreach (int masterTaskId in allCompleteTasksAfter)
            {
                if (!allCompleteTasks.Contains(masterTaskId))
                {
                    state.completedCollectionTask = MasterDataManager.GetCollectionTask(masterTaskId);
                    break;
                }
            }

            // Stores the game item experience from the result on the state.
            state.gameItemExperience = content.gameItemExperience;

            // The game item and the tutorial phase are applied only when the response contains
            // them, so an absent value does not overwrite existing user data.
            if (content.updatedUserGameItem != null)
            {
                MyUserData.Instance.AddOrUpdateUserGameItem(content.updatedUserGameItem);
            }

            if (content.userTutorialPhase != null)
            {
                MyUserData.Instance.userTutorialPhase = content.userTutorialPhase;
            }

            // Stores the additional ability point from the result on the state.
            state.additionalAbilityPoint = content.additionalAbilityPoint;

            // 新しいランキングをセットする
            state.fishingInfo.rankingAfter = content.eventUserRanking;
            // Together with rankingBefore from PrepareStart, this gives the before and after
            // ranking for the round.
            state.fishingInfo.teamRankingAfter = content.eventTeamRanking;

            // レイドが出現する確率
            state.encountRaidOdds = content.encountRaidOdds;

            // フィーバーポイント
            state.receivedFeverPoint = state.resultUserFishing.feverPoint;
        }

        /// <summary>
        /// 情報を更新するときの処理
        /// </summary>
        /// <param name="eventId">イベントID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        public override void UpdateInfo(int eventId, OnSuccessUpdateInfo onSuccess, OnFailure onFailure)
        {
            // Polls for shared fishing updates with BackendOption.DontCallOnRequest, like
            // FishingLists. It also adjusts how often the caller should poll again.
            FishingState state = this.GetState();

            FishingUpdateInfoRequest request = new FishingUpdateInfoRequest();
            request.parameters.Add("event_id", eventId);
            if (state.lastUserFishingId.HasValue)
            {
                request.parameters.Add("last_user_fishing_id", state.lastUserFishingId.Value);
            }

            // リクエスト
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    FishingUpdateInfoResponse content = metadata.backendResult.responseObject.GetContent<FishingUpdateInfoResponse>();
                    
                    // 取得レスポンスヘッダから checkUpdateInfo を行う間隔が取得できたら
                    // ステート上のポーリング間隔時間のオーバーライドを行う
                    string timeIntervalString = metadata.backendResult.GetResponseHeader(updateInfoIntervalKey);
                    // With the header present, a positive value replaces the interval: "15" gives
                    // 15 seconds, while "0" or a negative value leaves the previous interval in
                    // place. Without the header the interval is reset to 10 seconds.
                    if (timeIntervalString != null)
                    {
                        // もし 0 だった場合はポーリングが効かなくなってしまい取りに行かなくなるので
                        // その場合は上書きを行わない
                        int timeInterval = int.Parse(timeIntervalString);
                        if (timeInterval > 0)
                        {
                            state.pollingTimeInterval = timeInterval;
                        }
                    }
                    else
                    {
                        state.pollingTimeInterval = 10f;
                    }

                    // The interval is set before the shared update and before onSuccess, so the
                    // handler already sees the new value.
                    this.UpdateFishingUpdateInfoData(content);
                    if (onSuccess != null) onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }, BackendOption.DontCallOnRequest);
        }

        /// <summary>
        /// 情報更新共通動作
        /// </summary>
        /// <param name="updateInfo">更新用情報</param>
        public void UpdateFishingUpdateInfoData(FishingUpdateInfoDataEntity updateInfo)
        {
            // null の可能性はないがもしnullだったとしても呼び出し元でnullチェックするよりかは安定すると判断した
            if (updateInfo.players != null)
            {
                // The visible players are the returned players minus the current user, matched by
                // userId.
                FishingState state = this.GetState();
                state.fishingPlayers = updateInfo.players.FindAll(delegate(FishingPlayerData player) { return player.userId != MyUserData.Instance.id; });
            }

            // Cheers, team fever points and team event points are overwritten on every update. The
            // cheers are mirrored into MyUserData.
            FishingState fishingState = this.GetState();
            fishingState.teamEventCheers = updateInfo.teamEventCheers;
            MyUserData.Instance.teamEventCheers = updateInfo.teamEventCheers;
            fishingState.teamEventFeverPoint = updateInfo.teamEventFeverPoint;

            fishingState.fishingInfo.teamEventPoints = updateInfo.teamEventPoints;

            // 最後に取得した UserFishingId を保存する
            foreach (UserFishingLargeData userFishing in updateInfo.userFishings)
            {
                // Keeps the maximum id seen across calls. With 10 stored and incoming ids 8, 12
                // and 11: 8 is skipped, 12 is stored, and 11 is skipped because 12 is now stored,
                // so the result is 12.
                if (fishingState.lastUserFishingId.HasValue)
                {
                    // userFishing.id が保存している ID より大きかった場合のみ上書きを行う
                    if (fishingState.lastUserFishingId.Value >= userFishing.id)
                    {
                        continue;
                    }
                }
                fishingState.lastUserFishingId = userFishing.id;
            }

            // While a raid is active the fish list is emptied and no fish are added.
            if (fishingState.userFishingRaid != null)
            {
                //レイド時は出現する魚を無くす
                fishingState.userFishings.Clear();
            }
            else
            {
                // Sorts the response's own list in place by updatedAt ascending, so new fish are
                // appended oldest first.
                updateInfo.userFishings.Sort((a, b) => a.updatedAt.CompareTo(b.updatedAt));

                //標準の魚
                foreach (UserFishingLargeData userFishing in updateInfo.userFishings)
                {
                    // A fish is added only if another user left it, it has not expired for play,
                    // and no entry with the same id is already listed. An already listed fish
                    // keeps its existing entry even when newer data arrives.
                    if (userFishing.userId != MyUserData.Instance.id
                        && !userFishing.IsExpiredForPlaying()
                        && fishingState.userFishings.Find(us => us.id == userFishing.id) == null)
                    {
                        // 他人が残した魚のうち有効期限切れでないものだけがリストに登録される
                        fishingState.userFishings.Add(userFishing);
                    }
                }

                // (すでにどこかで釣った or 通り過ぎた or 有効期限切れ) なものをドバッと削除
                for (int i = 0; i < fishingState.userFishings.Count; i++)
                {
                    // Played, skipped or expired fish are removed in place, and i-- re-checks the
                    // element that shifted into the freed slot. With [A (played), B], A is removed
                    // at i=0, i goes back to -1, then steps to 0 and checks B.
                    UserFishingLargeData userFishing = fishingState.userFishings[i];
                    if (userFishing.playingStatus == UserFishingLargeData.PlayingStatus.Played
                        || userFishing.playingStatus == UserFishingLargeData.PlayingStatus.Skipped
                        || userFishing.IsExpiredForPlaying()
                    )
                    {
                        fishingState.userFishings.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// 日別イベントポイント一覧を取得する
        /// </summary>
        /// <param name="teamId">取得対象のteam_id</param>
        /// <param name="eventId">イベントID</param>
        /// <param name="phase">データを絞るとき以外はnull</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        public override void FishingLists(int? teamId, int eventId, int? phase, OnSuccessFishingLists onSuccess, OnFailure onFailure)
        {
            // team_id and phase are sent only when they have values, which leaves the server to
            // choose the scope of the list.
            FishingListRequest request = new FishingListRequest();
            if (teamId.HasValue)
            {
                request.parameters.Add("team_id", teamId);
            }
            request.parameters.Add("event_id", eventId);
            if (phase.HasValue)
            {
                request.parameters.Add("phase", phase);
            }

            // リクエスト
            ApplicationLogic.Instance.Execute(request, (metadata) => 
            {
                if (metadata.isSuccess)
                {
                    FishingListResponse content = metadata.backendResult.responseObject.GetContent<FishingListResponse>();
                    // Only userEventDailyPoints is handed to onSuccess, and nothing is stored in
                    // the state.
                    if (onSuccess != null) onSuccess(content.userEventDailyPoints);
                }
                else
                {
                    onFailure(metadata);
                }
            }, BackendOption.DontCallOnRequest);
        }

        /// <summary>
        /// isEnd "0" logs the start of a practice and "1" logs its end; any other value sends
        /// nothing. content is used only with "1".
        /// </summary>
        private void SendPracticeEvent(string isEnd, int practiceId, FishingResultInfoData content = null)
        {
            FishingState state = this.GetState();

            GalleTec.Utilities.DebugLog("practiceId = " + practiceId);
            if (isEnd == "0")
            {
                // Both branches log the same MISSION parameters, "1", isEnd and the practice id,
                // so the two events differ only in isEnd.
                string[] missionParams = new string[] { "1", isEnd, practiceId.ToString() };
                GalleTec.API.EventLog("MISSION", missionParams);
            }
            else if (isEnd == "1")
            {
                string[] missionParams = new string[] { "1", isEnd, practiceId.ToString() };
                GalleTec.API.EventLog("MISSION", missionParams);
                // Level logs need both the previous player and the new player. The first Challenge
                // after state creation, with no beforePlayer yet, sends only the MISSION log.
                if (state.beforePlayer != null && content.player != null)
                {
                    GalleTec.Utilities.DebugLog("Send EventLog 1");
                    int newRank = content.player.rank;
                    int oldRank = state.beforePlayer.rank;
                    GalleTec.Utilities.DebugLog("newRank = " + newRank + ", oldRank = " + oldRank);

                    // A rank change logs GET_LEVEL with "0" and the new rank.
                    if (newRank != oldRank)
                    {
                        GalleTec.Utilities.DebugLog("Send EventLog 2");
                        string[] param = new string[] { "0", newRank.ToString() };
                        GalleTec.API.EventLog("GET_LEVEL", param);
                    }

                    int oldTotalAbility = state.beforePlayer.GetTotalAbility();
                    int newTotalAbility = content.player.GetTotalAbility();

                    GalleTec.Utilities.DebugLog("newTotalAbility = " + newTotalAbility + ", oldTotalAbility = " + oldTotalAbility);

                    if (oldTotalAbility != newTotalAbility)
                    {
                        // The ability gain is logged as GET_LEVEL with "1". For example, old total
                        // 120 and new total 125 send "5", while a drop to 118 sends "-2".
                        int difference = newTotalAbility - oldTotalAbility;

                        string[] param = new string[] { "1", difference.ToString() };
                        GalleTec.API.EventLog("GET_LEVEL", param);

                        GalleTec.Utilities.DebugLog("Send EventLog 4");
                    }
                }
            }
        }
    }
}
