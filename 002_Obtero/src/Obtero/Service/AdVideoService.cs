/*
 * Runs a rewarded video from start to reward. Play or PlayForGame first looks up the user's reward
 * entry and asks the server to prepare playback, which stores a token. It then shows a video
 * through Nend, falling back to Maio, and when the video finishes it claims the reward with that
 * token and updates local user data. The rewardId and adVideoToken fields carry state between
 * these asynchronous steps, so one flow must finish before another starts on the same instance.
 */
using System;
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Models.Data.Request;
using Obtero.Logic;
using Beltelio.Logic.Backend;

namespace Obtero.Service {
    public class AdVideoService : AdVideoServiceGenerated {
        /// <summary>
        /// Written by the latest prepare call and read when the video finishes, to claim the
        /// reward.
        /// </summary>
        private string adVideoToken;
        /// <summary>
        /// Set by Play or PlayForGame and read again by the completion action in the Impl methods.
        /// </summary>
        private int rewardId;

        /// <summary>
        /// The token is stored before onSuccess runs, so the success callback can rely on it.
        /// </summary>
        public override void PreparePlay(int adVideoRewardId, OnSuccessPreparePlay onSuccess, OnFailure onFailure) {
            AdVideoPreparePlayRequest request = new AdVideoPreparePlayRequest();
            request.parameters.Add("ad_video_reward_id", adVideoRewardId);
            ApplicationLogic.Instance.Execute(request, metadata => {
                if (metadata.isSuccess) {
                    AdVideoPreparePlayResponse response = metadata.backendResult.responseObject.GetContent<AdVideoPreparePlayResponse>();
                    adVideoToken = response.adVideoToken;
                    onSuccess();
                } else {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Game variant of the prepare call, which also sends the season and game ids.
        /// </summary>
        public override void PreparePlayForGame(int adVideoRewardId, int seasonId, long gameId, OnSuccessPreparePlayForGame onSuccess, OnFailure onFailure) {
            AdVideoPreparePlayForGameRequest request = new AdVideoPreparePlayForGameRequest();
            request.parameters.Add("ad_video_reward_id", adVideoRewardId);
            request.parameters.Add("season_id", seasonId);
            request.parameters.Add("game_id", gameId);
            ApplicationLogic.Instance.Execute(request, metadata => {
                if (metadata.isSuccess) {
                    AdVideoPreparePlayForGameResponse response = metadata.backendResult.responseObject.GetContent<AdVideoPreparePlayForGameResponse>();
                    adVideoToken = response.adVideoToken;
                    onSuccess();
                } else {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Uses the token passed in, not the field. On success it updates user data from the
        /// response and records the returned user ad video entry.
        /// </summary>
        public override void ReceiveReward(int adVideoRewardId, string adVideoToken, OnSuccessReceiveReward onSuccess, OnFailure onFailure) {
            AdVideoReceiveRewardRequest request = new AdVideoReceiveRewardRequest();
            request.parameters.Add("ad_video_reward_id", adVideoRewardId);
            request.parameters.Add("ad_video_token", adVideoToken);
            ApplicationLogic.Instance.Execute(request, metadata => {
                if (metadata.isSuccess) {
                    AdVideoReceiveRewardResponse response = metadata.backendResult.responseObject.GetContent<AdVideoReceiveRewardResponse>();
                    UpdateMyUserData(response.afterReceivingRewardUser);
                    MyUserData.Instance.AddOrUpdateUserAdVideo(response.userAdVideo);
                    onSuccess();
                } else {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Unlike ReceiveReward, this does not update the user ad video entry; it only applies the
        /// returned user data.
        /// </summary>
        public override void ReceiveRewardForGame(int adVideoRewardId, int seasonId, long gameId, string adVideoToken, OnSuccessReceiveRewardForGame onSuccess, OnFailure onFailure) {
            AdVideoReceiveRewardForGameRequest request = new AdVideoReceiveRewardForGameRequest();
            request.parameters.Add("ad_video_reward_id", adVideoRewardId);
            request.parameters.Add("season_id", seasonId);
            request.parameters.Add("game_id", gameId);
            request.parameters.Add("ad_video_token", adVideoToken);
            ApplicationLogic.Instance.Execute(request, metadata => {
                if (metadata.isSuccess) {
                    AdVideoReceiveRewardForGameResponse response = metadata.backendResult.responseObject.GetContent<AdVideoReceiveRewardForGameResponse>();
                    UpdateMyUserData(response.afterReceivingRewardUser);
                    onSuccess();
                } else {
                    onFailure(metadata);
                }
            });

        }

        /// <summary>
        /// Each part is applied only when the response contains it. The cutie notification is
        /// rescheduled only when growth progress was returned.
        /// </summary>
        private void UpdateMyUserData(AfterReceivingRewardUserData afterReceivingRewardUser) {
            MyUserData myUserData = MyUserData.Instance;
            if (afterReceivingRewardUser.user != null) {
                myUserData.UpdateUserData(afterReceivingRewardUser.user);
            }
            if (afterReceivingRewardUser.userCutieGrowthItemProgress != null) {
                myUserData.UpdateUserCutieGrowthItemProgress(afterReceivingRewardUser.userCutieGrowthItemProgress);
                ApplicationManager.Instance.ScheduleCutieNotification();
            }
        }

        /// <summary>
        /// When the user has no entry for this reward type, the failure callback gets true and no
        /// request is sent. A failed prepare call shows the error first and then passes false.
        /// </summary>
        public void Play(Const.AdVideoRewardType type, Action onReceiveReward, Action<bool> onFailure) {
            UserAdVideoData userAdVideoData = MyUserData.Instance.GetUserAdVideo(type);
            if (userAdVideoData == null) {
                if (onFailure != null) {
                    onFailure(true);
                }

                return;
            }

            rewardId = userAdVideoData.adVideoRewardId;
            // PlayImpl starts only after the prepare call succeeds, so the token is already
            // stored.
            PreparePlay(rewardId, () => PlayImpl(onReceiveReward, onFailure), metadata => {
                SystemMessageManager.Instance.HandleError(metadata);
                if (onFailure != null) {
                    onFailure(false);
                }
            });
        }

        public void PlayForGame(Action onReceiveReward, Action<bool> onFailure) {
            // Always uses the BlueTicket reward type.
            UserAdVideoData userAdVideoData = MyUserData.Instance.GetUserAdVideo(Const.AdVideoRewardType.BlueTicket);
            if (userAdVideoData == null) {
                if (onFailure != null) {
                    onFailure(true);
                }

                return;
            }

            rewardId = userAdVideoData.adVideoRewardId;
            // The selected game is read once and captured, so the same season and game ids go to
            // both the prepare call and the reward claim.
            GameData gameData = GameServiceGenerated.New().GetSelectedGameDetail().data;
            PreparePlayForGame(rewardId, gameData.seasonId, gameData.id, () => PlayForGameImpl(gameData, onReceiveReward, onFailure), metadata =>
            {
                SystemMessageManager.Instance.HandleError(metadata);
                if (onFailure != null) {
                    onFailure(false);
                }
            });
        }

        private void PlayImpl(Action onReceiveReward, Action<bool> onFailure) {
            // The completion action is shared by both ad networks, so either one claims the reward
            // the same way. A failed claim shows the error and passes false.
            Action onFinished = () => {
                ReceiveReward(rewardId, adVideoToken, () => onReceiveReward(), metadata => {
                    SystemMessageManager.Instance.HandleError(metadata);
                    if (onFailure != null) {
                        onFailure(false);
                    }
                });
            };

            //NendとMaioは、nendが常に優先して表示される仕様
            NendManager.Instance.Show(onFinished, _ => {
                // Reached when Nend fails. Maio is then tried with the same completion action, and
                // only a Maio failure shows the error dialog and reaches the caller.
                Debug.Log("由於nend的播放失敗，切換至Maio");
                MaioManager.Instance.ShowAdVideo(onFinished,
                    isClientError => {
                        OnAdVideoFailed(isClientError);
                        if (onFailure != null) {
                            onFailure(isClientError);
                        }
                    }, "000000000000000000000000000000000");
            }, () => {
                // An interrupted Nend playback only logs: it claims no reward and does not call
                // the failure callback.
                Debug.Log("使nend的廣告播放中斷");
            });
        }

        /// <summary>
        /// Same network order as PlayImpl, but the reward is claimed with the captured game's
        /// season and id.
        /// </summary>
        private void PlayForGameImpl(GameData gameData, Action onReceiveReward, Action<bool> onFailure) {
            Action onFinished = () => {
                ReceiveRewardForGame(rewardId, gameData.seasonId, gameData.id, adVideoToken, () => onReceiveReward(), metadata => {
                    SystemMessageManager.Instance.HandleError(metadata);
                    if (onFailure != null) {
                        onFailure(false);
                    }
                });
            };

            //NendとMaioは、nendが常に優先して表示される仕様
            NendManager.Instance.Show(onFinished, _ => {
                Debug.Log("由於nend的播放失敗，切換至Maio");
                MaioManager.Instance.ShowAdVideo(onFinished,
                    isClientError => {
                        OnAdVideoFailed(isClientError);
                        if (onFailure != null) {
                            onFailure(isClientError);
                        }
                    }, "000000000000000000000000000000000");
            }, () => {
                Debug.Log("使nend的廣告播放中斷");
            });
        }

        /// <summary>
        /// Client errors and other failures show different localized messages in a dialog with one
        /// OK button that has no action.
        /// </summary>
        private void OnAdVideoFailed(bool isClientError) {
            string message = isClientError
                ? Localization.instance.Get("ad_video_error_message")
                : Localization.instance.Get("ad_video_cannnot_show_error_message");

            DialogWindow.Open(Localization.instance.Get("error_title"), message,
                new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, null));
        }
    }
}
