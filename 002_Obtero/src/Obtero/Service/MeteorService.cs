/*
 * Handles the regular meteor stage's backend calls and owns SetCollectData. SetCollectData is the
 * shared step that folds any meteor reply, boss ones included, into MeteorState and MyUserData.
 * Enter marks MeteorState as the active minigame state and fills meteorInfo directly, including
 * the ranking before play, the bricks, the balls and the boss token. Every later call sends the
 * current MeteorResultData and event id. On success it hands the reply to SetCollectData before
 * calling onSuccess, so callers read the updated state.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class MeteorService : MeteorServiceGenerated
    {
        /// <summary>
        /// What every meteor reply carries: balls, fever, points, rankings and the stage's bricks go
        /// to the meteor state, the player and items to MyUserData.
        /// </summary>
        public static void SetCollectData(MeteorCollectBaseData data)
        {
            // Fields that a reply may omit are replaced only when non-null. An absent value
            // therefore keeps the last known one instead of clearing it.
            MeteorInfo meteorInfo = MeteorLogic.GetState().meteorInfo;
            if (data.userEventFeverPoint != null)
            {
                meteorInfo.userEventFeverPoint = data.userEventFeverPoint;
            }
            if (data.userMeteorBall != null)
            {
                meteorInfo.userMeteorBall = data.userMeteorBall;
            }
            // Event points are handed to UpdateUserEventPoints with no null check here, even when
            // the reply has none.
            meteorInfo.UpdateUserEventPoints(data.userEventPoints);
            if (data.eventUserRanking != null)
            {
                // Replies fill rankingAfter and teamRankingAfter, leaving rankingBefore as Enter
                // set it.
                meteorInfo.rankingAfter = data.eventUserRanking;
            }
            if (data.eventTeamRanking != null)
            {
                meteorInfo.teamRankingAfter = data.eventTeamRanking;
            }
            // These four values are copied unconditionally. A reply that leaves one at its default
            // overwrites the stored value with that default.
            meteorInfo.collectSleepTime = data.sleepTime;
            meteorInfo.rankingTeamId = data.teamId;
            meteorInfo.rankingTermNumber = data.termNumber;
            meteorInfo.shotStatus.friendNum = data.friendNum;

            // Only replies of the MeteorCollectData subtype carry bricks, and only
            // MeteorBossCollectData ones carry a boss. For any other type the casts give null and
            // those steps are skipped.
            MeteorCollectData collectData = data as MeteorCollectData;
            if (collectData != null && collectData.meteorBricks != null)
            {
                meteorInfo.UpdateUserBricks(collectData.meteorBricks);
            }
            MeteorBossCollectData bossCollectData = data as MeteorBossCollectData;
            if (bossCollectData != null)
            {
                // Unlike most fields, the boss is assigned without a null check, so a boss reply
                // without userMeteorBoss clears it.
                meteorInfo.boss.userBoss = bossCollectData.userMeteorBoss;
            }

            MyUserData userData = MyUserData.Instance;
            // The player before this collect and the one it brought, as the other stages keep them for the side panel's rank.
            MeteorState state = MeteorLogic.GetState();
            // beforePlayer always moves on, even when the reply has no player. In that case both
            // fields end up holding the same player.
            state.beforePlayer = state.player;
            if (data.player != null)
            {
                state.player = data.player;
                // The new player is stored in both the meteor state and MyUserData.
                userData.UpdatePlayer(data.player);
            }
            // Items and game items are merged into MyUserData only when the reply carries them.
            if (data.userItems != null)
            {
                userData.UpdateUserItemData(data.userItems);
            }
            if (data.userGameItems != null)
            {
                userData.UpdateUserGameItemData(data.userGameItems);
            }
        }


        /// <summary>
        /// A re-entry asks the server to lay the stage out again.
        /// </summary>
        public override void Enter(int eventId, long playerId, bool reentryRequired, bool withSync, OnSuccessEnter onSuccess, OnFailure onFailure)
        {
            // Either reentryRequired or withSync sets formatFlag. format_flag is sent as 0 only
            // when both are false.
            Enter(eventId, playerId, reentryRequired || withSync, onSuccess, onFailure);
        }
        public override void Enter(int eventId, long playerId, bool formatFlag, MeteorServiceGenerated.OnSuccessEnter onSuccess, OnFailure onFailure)
        {
            // The minigame state type is set before the request is sent, so it stays MeteorState
            // even if Enter fails.
            MiniGameHelper.SetMinigameStateType(typeof(MeteorState));
            MeteorEnterRequest request = new MeteorEnterRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("player_id", playerId);
            // The bool is sent as 1 or 0.
            request.parameters.Add("format_flag", formatFlag ? 1 : 0);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorEnterResponse response = metadata.backendResult.responseObject.GetContent<MeteorEnterResponse>();
                    // Enter writes meteorInfo directly instead of using SetCollectData. Balls,
                    // bricks, boss and token are replaced outright, and it sets rankingBefore
                    // rather than rankingAfter.
                    MeteorInfo meteorInfo = MeteorLogic.GetState().meteorInfo;
                    meteorInfo.meteorInitialConsts = response.meteorInitialConsts;
                    meteorInfo.backgroundId = response.stageBackgroundId;
                    meteorInfo.userEventPoints = response.userEventPoints;
                    // The fever point is the one value here that keeps its old content when the
                    // reply leaves it out.
                    if (response.userEventFeverPoint != null)
                    {
                        meteorInfo.userEventFeverPoint = response.userEventFeverPoint;
                    }
                    meteorInfo.userMeteorBall = response.userMeteorBall;
                    meteorInfo.UpdateUserBricks(response.meteorBricks);
                    meteorInfo.rankingBefore = response.eventUserRanking;
                    meteorInfo.boss.userBoss = response.userMeteorBoss;
                    meteorInfo.boss.token = response.meteorToken;
                    meteorInfo.rankingTeamId = response.teamId;
                    meteorInfo.shotStatus.friendNum = response.friendNum;
                    // The team fever lives on the state itself, not on meteorInfo.
                    MeteorLogic.GetState().teamEventFever = response.teamEventFeverPoint;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void UpdateInfo(MeteorResultData meteorResult, int eventId, MeteorServiceGenerated.OnSuccessUpdateInfo onSuccess, OnFailure onFailure)
        {
            // The generated form passes true and always shows the loading display.
            UpdateInfo(meteorResult, eventId, true, onSuccess, onFailure);
        }

        /// <summary>
        /// Without the loading display when showLoading is false.
        /// </summary>
        public void UpdateInfo(MeteorResultData meteorResult, int eventId, bool showLoading, MeteorServiceGenerated.OnSuccessUpdateInfo onSuccess, OnFailure onFailure)
        {
            MeteorUpdateInfoRequest request = new MeteorUpdateInfoRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("event_id", eventId);
            // The option array is empty when showLoading is true and holds DontCallOnRequest
            // otherwise; that option is how loading is suppressed.
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorUpdateInfoResponse response = metadata.backendResult.responseObject.GetContent<MeteorUpdateInfoResponse>();
                    SetCollectData(response);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }, showLoading ? new BackendOption[0] : new BackendOption[] { BackendOption.DontCallOnRequest });
        }

        public override void Collect(MeteorResultData meteorResult, int eventId, MeteorServiceGenerated.OnSuccessCollect onSuccess, OnFailure onFailure)
        {
            // The generated form passes true, so it always shows the loading display.
            Collect(meteorResult, eventId, true, onSuccess, onFailure);
        }

        /// <summary>
        /// Without the loading display when showLoading is false.
        /// </summary>
        public override void Collect(MeteorResultData meteorResult, int eventId, bool showLoading, MeteorServiceGenerated.OnSuccessCollect onSuccess, OnFailure onFailure)
        {
            MeteorCollectRequest request = new MeteorCollectRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorCollectResponse response = metadata.backendResult.responseObject.GetContent<MeteorCollectResponse>();
                    SetCollectData(response);
                    // destroyedMks and reinitRequired come from the reply, unlike the boss
                    // Collect, which builds its list from the bricks it sent.
                    onSuccess(response.destroyedMks, response.reinitRequired);
                }
                else
                {
                    onFailure(metadata);
                }
            }, showLoading ? new BackendOption[0] : new BackendOption[] { BackendOption.DontCallOnRequest });
        }

        public override void RefillBall(MeteorResultData meteorResult, int eventId, int meteorRefillBallId, MeteorServiceGenerated.OnSuccessRefillBall onSuccess, OnFailure onFailure)
        {
            MeteorRefillBallRequest request = new MeteorRefillBallRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("meteor_refill_ball_id", meteorRefillBallId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorRefillBallResponse response = metadata.backendResult.responseObject.GetContent<MeteorRefillBallResponse>();
                    // The count must be read before SetCollectData replaces userMeteorBall, or the
                    // gain would always be zero. With 2 balls before and a reply total of 7,
                    // onSuccess gets 5. With no ball in the reply it gets 0.
                    MeteorInfo meteorInfo = StateManager.Instance.GetState<MeteorState>().meteorInfo;
                    int beforeCount = (meteorInfo.userMeteorBall != null) ? meteorInfo.userMeteorBall.totalCount : 0;
                    int afterCount = (response.userMeteorBall != null) ? response.userMeteorBall.totalCount : beforeCount;
                    SetCollectData(response);
                    onSuccess(afterCount - beforeCount);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ConsumeItem(MeteorResultData meteorResult, int eventId, int itemId, MeteorServiceGenerated.OnSuccessConsumeItem onSuccess, OnFailure onFailure)
        {
            MeteorConsumeItemRequest request = new MeteorConsumeItemRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("item_id", itemId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorConsumeItemResponse response = metadata.backendResult.responseObject.GetContent<MeteorConsumeItemResponse>();
                    // The state is updated before the card result reaches the caller.
                    SetCollectData(response);
                    onSuccess(response.cardResult);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void RefillChanceBall(MeteorResultData meteorResult, int eventId, MeteorServiceGenerated.OnSuccessRefillChanceBall onSuccess, OnFailure onFailure)
        {
            MeteorRefillChanceBallRequest request = new MeteorRefillChanceBallRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorRefillChanceBallResponse response = metadata.backendResult.responseObject.GetContent<MeteorRefillChanceBallResponse>();
                    // Only state changes here; the callback gets no arguments.
                    SetCollectData(response);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void DropItemList(int? page, MeteorResultData meteorResult, int eventId, MeteorServiceGenerated.OnSuccessDropItemList onSuccess, OnFailure onFailure)
        {
            UserMeteorDropItemListRequest request = new UserMeteorDropItemListRequest();
            // When page is null no "page" key is sent at all.
            if (page != null)
            {
                request.parameters.Add("page", page.Value);
            }
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    UserMeteorDropItemListResponse response = metadata.backendResult.responseObject.GetContent<UserMeteorDropItemListResponse>();
                    // the list is a collect too: its reply carries what every meteor reply does
                    SetCollectData(response);
                    // The entries and pager come straight from the reply and are not stored.
                    onSuccess(response.userMeteorDropItems, response.pager);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
