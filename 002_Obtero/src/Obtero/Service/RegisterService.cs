/*
 * Wraps the registration-related backend calls. Each method fills a request's parameters, hands it
 * to ApplicationLogic.Instance.Execute and, in the completion delegate, either unpacks the typed
 * response on success or forwards the Metadata to onFailure. Signup, PreSignup, Transfer,
 * SnsTransfer, CheckDevice and the per-world removal in RemovePushToken run inside
 * RootServiceGenerated.New().ChallengeTasks. There they send the challenge string together with
 * the value GenerateResponse derives from it, and settle the outcome in a second delegate. Signup,
 * Transfer and SnsTransfer save the returned token in MyUserData and, except when a signup invite
 * fails, pass through RemovePushToken before reporting. Data gathered during registration lives in
 * a RegisterState held by StateManager, which several flows clear when they end.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Models.Data.Request;
using Obtero.Models.State;
using Beltelio.Util;
using Beltelio.Logic.Backend;
using Beltelio;
using Obtero.Logic;
using Obtero.Common;
using GalleTec;

namespace Obtero.Service
{
    /// <summary>
    /// Registration service built on RegisterServiceGenerated; every override reports through the
    /// supplied success and failure delegates instead of returning a value, so callers must
    /// continue their work inside those delegates.
    /// </summary>
    public class RegisterService : RegisterServiceGenerated
    {
        public RegisterService()
        {
        }
        /// <summary>
        /// Asks the backend for recommended teams for one position type; position_type is the only
        /// parameter sent.
        /// </summary>
        public override void TeamRecommend(int positionType, OnSuccessTeamRecommend onSuccess, AbstractService.OnFailure onFailure)
        {
            var testRequest = new TeamRecommendRequest();
            
            testRequest.parameters.Add("position_type", positionType);
            
            ApplicationLogic.Instance.Execute(testRequest, delegate (Metadata metadata) 
            {
                if (metadata.isSuccess)
                {
                    // GetContent<T> yields the typed response; only its teams list reaches the
                    // caller.
                    var responseData = metadata.backendResult.responseObject.GetContent<TeamRecommendResponse>();
                    onSuccess(responseData.teams);
                }
                else
                {
                    // On failure the Metadata is passed on unchanged, so the caller sees the
                    // backend's error data as is.
                    onFailure(metadata);
                }
            });
        }


        /// <summary>
        /// Searches joinable teams by a prefecture value, using the same request and response
        /// pattern as TeamRecommend and handing responseData.teams to onSuccess.
        /// </summary>
        public override void TeamSearchForJoin(int prefecture, OnSuccessTeamSearchForJoin onSuccess, AbstractService.OnFailure onFailure)
        {
            var request = new TeamSearchForJoinRequest();

            request.parameters.Add("prefecture", prefecture);

            ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata)
            {
                if (metadata.isSuccess)
                {
                    var responseData = metadata.backendResult.responseObject.GetContent<TeamSearchForJoinResponse>();
                    onSuccess(responseData.teams);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }


        /// <summary>
        /// Creates the account. The request is built inside the challenge task so that it carries
        /// the current challenge and its generated response, the UUID from GetUuid and the value of
        /// GetDeviceId, next to the profile and invite fields.
        /// </summary>
        public override void Signup(string userName, string playerName, int positionType, int avatarId, string targetUserCode, int receivedFieldingGauge,
                                    OnSuccessSignup onSuccess, AbstractService.OnFailure onFailure)
        {
            // The first delegate sends the request and ends by invoking callback with a Metadata;
            // the second delegate receives a Metadata and decides what the caller is told.
            RootServiceGenerated.New().ChallengeTasks(delegate (string lastResult, RootService.ChallengeTaskCallback callback)
            {
                var request = new SignupRequest();

                // GetUuid creates and persists the UUID on its first use, so this may write to
                // StickyPlayerPrefs.
                request.parameters.Add("uuid", GetUuid());

                request.parameters.Add("user_name", userName);

                request.parameters.Add("player_name", playerName);

                request.parameters.Add("position_type", positionType);

                request.parameters.Add("avatar_id", avatarId);

                // Challenge and response both derive from the same lastResult, so the pair sent
                // belongs to one challenge round.
                request.parameters.Add("response", RootServiceGenerated.New().GenerateResponse(lastResult));

                request.parameters.Add("challenge", lastResult);

                request.parameters.Add("target_user_code", targetUserCode);

                request.parameters.Add("received_fielding_gauge", receivedFieldingGauge);

                request.parameters.Add("device_id", GetDeviceId());
                
                ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata) 
                {
                    if (metadata.isSuccess)
                    {
                        var responseData = metadata.backendResult.responseObject.GetContent<SignupResponse>();
                        // The token is stored before any dialog or push-token cleanup, so it is
                        // already saved on both success branches below.
                        MyUserData.Instance.SaveToken(responseData.token);

                        // A failed invite does not fail the signup: a notice dialog is opened and
                        // callback runs from the delegate handed to OpenDialog, so completion
                        // waits on the dialog.
                        if (responseData.invitedStatusCode == SignupResponse.InvitedStatusCode.Fail)
                        {
                            SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("register_invite_fail_title"),
                                                                     string.Format(Localization.instance.Get("register_invite_fail_message")),
                                                                     SystemMessageManager.DialogButtonType.Ok, null, SeId.Button,
                                                                     SystemMessageManager.DialogButtonType.None, null, SeId.Button,
                                                                     () => callback(metadata), null);
                        }
                        else
                        {
                            // Otherwise push tokens registered with other worlds are removed
                            // first; if that removal fails, onFailure is called directly with the
                            // removal's metadata rather than through callback.
                            RemovePushToken(PushNotification.deviceToken,
                            delegate ()
                            {
                                callback(metadata);
                            }, onFailure);
                        }
                    }
                    else
                    {
                        // A backend failure goes through callback so that the second delegate
                        // handles it.
                        callback(metadata);
                    }
                });
            }, delegate (Metadata metadata)
            {
                if (metadata.isSuccess)
                {
                    // Registration state is dropped once signup has succeeded.
                    StateManager.Instance.Clear();
                    onSuccess();
                }
                else
                {
                    // State is kept only when an error is present and asks for a DialogAlert; a
                    // null error or any other action type clears it. Example: error null gives
                    // isClear true, so the state is cleared before onFailure.
                    bool isClear = metadata.error == null || metadata.error.actionType != ErrorData.ActionType.DialogAlert;
                    if (isClear)
                    {
                        StateManager.Instance.Clear();
                    }
                    onFailure(metadata);
                }
            });
        }


        /// <summary>
        /// Joins the chosen first team and copies the returned team into MyUserData before
        /// reporting success.
        /// </summary>
        public override void JoinFirstTeam(int teamId, OnSuccessJoinFirstTeam onSuccess, AbstractService.OnFailure onFailure)
        {
            var request = new JoinFirstTeamRequest();

            request.parameters.Add("team_id", teamId);

            ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata)
            {
                if (metadata.isSuccess)
                {
                    var responseData = metadata.backendResult.responseObject.GetContent<JoinFirstTeamResponse>();
                    MyUserData.Instance.UpdateUserTeamData(responseData.team);

                    // A null phase leaves the stored tutorial phase as it was.
                    if (responseData.userTutorialPhase != null)
                    {
                        MyUserData.Instance.userTutorialPhase = responseData.userTutorialPhase;
                    }

                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }


        /// <summary>
        /// Same flow as JoinFirstTeam but with the farm request and response types.
        /// </summary>
        public override void JoinFirstTeamAsFarm(int teamId, OnSuccessJoinFirstTeamAsFarm onSuccess, AbstractService.OnFailure onFailure)
        {
            var request = new JoinFirstTeamAsFarmRequest();

            request.parameters.Add("team_id", teamId);

            ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata)
            {
                if (metadata.isSuccess)
                {
                    var responseData = metadata.backendResult.responseObject.GetContent<JoinFirstTeamAsFarmResponse>();
                    MyUserData.Instance.UpdateUserTeamData(responseData.team);

                    if (responseData.userTutorialPhase != null)
                    {
                        MyUserData.Instance.userTutorialPhase = responseData.userTutorialPhase;
                    }

                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }


        /// <summary>
        /// Asks the backend whether this UUID and OS type already belong to an account, and reports
        /// the answer as a bool.
        /// </summary>
        public override void PreSignup(Const.OSType osType, OnSuccessPreSignup onSuccess, AbstractService.OnFailure onFailure)
        {
            // Captured by both delegates: it is written by the request callback and read by the
            // final delegate, so it stays false whenever the request fails.
            bool _isRegistered = false;

            RootServiceGenerated.New().ChallengeTasks(delegate (string lastResult, RootService.ChallengeTaskCallback callback)
            {
                var request = new PreSignupRequest();

                request.parameters.Add("challenge", lastResult);

                request.parameters.Add("response", RootServiceGenerated.New().GenerateResponse(lastResult));

                request.parameters.Add("uuid", GetUuid());
                
                request.parameters.Add("os_type", (int)osType);
                
                ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata) 
                {
                    if (metadata.isSuccess)
                    {
                        var responseData = metadata.backendResult.responseObject.GetContent<PreSignupResponse>();

                        _isRegistered = responseData.isRegistered;

                        // A token is saved only for an existing account; Signup saves one for a
                        // new user.
                        if (_isRegistered)
                        {
                            MyUserData.Instance.SaveToken(responseData.token);
                        }

                        callback(metadata);
                    }
                    else
                    {
                        callback(metadata);
                    }
                });
            }, delegate (Metadata metadata)
            {
                if (metadata.isSuccess)
                {
                    onSuccess(_isRegistered);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }


        /// <summary>
        /// Moves an account to this device using a user code and password; on success the local
        /// session is replaced by the returned token.
        /// </summary>
        public override void Transfer(string userCode, string password, OnSuccessTransfer onSuccess, AbstractService.OnFailure onFailure)
        {
            RootServiceGenerated.New().ChallengeTasks(delegate (string lastResult, RootService.ChallengeTaskCallback callback)
            {
                var request = new TransferRequest();

                request.parameters.Add("uuid", GetUuid());

                request.parameters.Add("user_code", userCode);

                request.parameters.Add("password", password);

                request.parameters.Add("response", RootServiceGenerated.New().GenerateResponse(lastResult));

                request.parameters.Add("challenge", lastResult);
                
                ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata) 
                {
                    if (metadata.isSuccess)
                    {
                        var responseData = metadata.backendResult.responseObject.GetContent<TransferResponse>();
                        // DeleteToken wipes local state, user data and document-directory files,
                        // keeping only the world id. The new token is saved only after this, so
                        // the wipe cannot remove it.
                        DeleteToken();
                        MyUserData.Instance.SaveToken(responseData.token);
                    }

                    // Runs on both success and failure. The transfer's Metadata reaches callback
                    // only after push-token removal succeeds, and a removal failure goes straight
                    // to onFailure.
                    RemovePushToken(PushNotification.deviceToken,
                    delegate ()
                    {
                        callback(metadata);
                    }, onFailure);

                }, BackendOption.CanCancelRetrying);
            }, delegate (Metadata metadata)
            {
                // Register state is cleared whatever the outcome, before either delegate runs.
                StateManager.Instance.Clear();
                if (metadata.isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }


        /// <summary>
        /// SNS-based counterpart of Transfer: it performs the same token replacement and push-token
        /// cleanup, but identifies the account by SNS type and token.
        /// </summary>
        public override void SnsTransfer(Const.SnsType type, string token, string oldToken, OnSuccessSnsTransfer onSuccess, AbstractService.OnFailure onFailure)
        {
            RootServiceGenerated.New().ChallengeTasks(delegate (string lastResult, RootService.ChallengeTaskCallback callback)
            {
                var request = new SnsTransferRequest();

                request.parameters.Add("challenge", lastResult);

                request.parameters.Add("response", RootServiceGenerated.New().GenerateResponse(lastResult));

                request.parameters.Add("uuid", GetUuid());

                request.parameters.Add("type", type);

                request.parameters.Add("token", token);

                // old_token is left out entirely when it is null or empty, rather than sent blank.
                if (!string.IsNullOrEmpty(oldToken))
                {
                    request.parameters.Add("old_token", oldToken);
                }

                ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata) 
                {
                    if (metadata.isSuccess)
                    {
                        var responseData = metadata.backendResult.responseObject.GetContent<SnsTransferResponse>();
                        DeleteToken();
                        MyUserData.Instance.SaveToken(responseData.token);
                    }
                    RemovePushToken(PushNotification.deviceToken,
                    delegate ()
                    {
                        callback(metadata);
                    }, onFailure);

                }, BackendOption.CanCancelRetrying);
            }, delegate (Metadata metadata)
            {
                StateManager.Instance.Clear();
                if (metadata.isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }


        /// <summary>
        /// Links an SNS token to the current account; nothing local changes on success. old_token
        /// follows the same omission rule as in SnsTransfer.
        /// </summary>
        public override void SaveSnsToken(Const.SnsType type, string token, string oldToken, OnSuccessSaveSnsToken onSuccess, AbstractService.OnFailure onFailure)
        {
            var request = new SaveSnsTokenRequest();

            request.parameters.Add("type", type);

            request.parameters.Add("token", token);

            if (!string.IsNullOrEmpty(oldToken))
            {
                request.parameters.Add("old_token", oldToken);
            }
            
            ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata) 
            {
                if (metadata.isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void RemoveSnsToken(Const.SnsType type, OnSuccessRemoveSnsToken onSuccess, AbstractService.OnFailure onFailure)
        {
            var request = new RemoveSnsTokenRequest();

            request.parameters.Add("type", type);

            ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata) 
            {
                if (metadata.isSuccess)
                {
                    // Line is tracked by the single hasSnsToken flag; every other SNS type has its
                    // per-type publish condition set to false.
                    if (type == Const.SnsType.Line)
                    {
                        MyUserData.Instance.hasSnsToken = false;
                    }
                    else
                    {
                        MyUserData.Instance.ChangeSNSTokenPublishCondition(type, false);
                    }
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Sends a PublishPasswordRequest and stores the returned password in RegisterState, where
        /// the caller reads it through GetState.
        /// </summary>
        public override void Detail(OnSuccessDetail onSuccess, AbstractService.OnFailure onFailure)
        {
            var testRequest = new PublishPasswordRequest();
            
            ApplicationLogic.Instance.Execute(testRequest, delegate (Metadata metadata) 
            {
                if (metadata.isSuccess)
                {
                    var responseData = metadata.backendResult.responseObject.GetContent<PublishPasswordResponse>();
                    GetState().password = responseData.password;

                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Forwards to SaveGcmToken; wrapping the delegates lets an APNs-typed success delegate be
        /// used where a GCM one is expected.
        /// </summary>
        public void SaveToken(string token, OnSuccessSaveApnsToken onSuccess, AbstractService.OnFailure onFailure)
        {
            SaveGcmToken(token,
                delegate ()
                {
                    onSuccess();
                },
                delegate (Metadata meta)
                {
                    onFailure(meta);
                });
        }

        /// <summary>
        /// Registers an APNs push token; no local data is changed.
        /// </summary>
        public override void SaveApnsToken(string token, OnSuccessSaveApnsToken onSuccess, AbstractService.OnFailure onFailure)
        {
            var request = new SaveApnsTokenRequest();

            request.parameters.Add("token", token);

            ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata) 
            {
                if (metadata.isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }


        /// <summary>
        /// Registers a GCM push token in the same way.
        /// </summary>
        public override void SaveGcmToken(string token, OnSuccessSaveGcmToken onSuccess, AbstractService.OnFailure onFailure)
        {
            var request = new SaveGcmTokenRequest();

            request.parameters.Add("token", token);

            ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata) 
            {
                if (metadata.isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }


        /// <summary>
        /// Overload that takes the OS type from Config.osType.
        /// </summary>
        public void RemovePushToken(string token, OnSuccessRemovePushToken onSuccess, AbstractService.OnFailure onFailure)
        {
            RemovePushToken(Config.osType, token, onSuccess, onFailure);
        }


        /// <summary>
        /// Unregisters the push token from every world except the current one. With zero or one
        /// world nothing is sent and onSuccess runs at once. Example: with three worlds where the
        /// current one is second in the list, two steps are queued, for the first and third worlds.
        /// </summary>
        public override void RemovePushToken(Const.OSType osType, string token, OnSuccessRemovePushToken onSuccess, AbstractService.OnFailure onFailure)
        {
            // 1アプリにつき複数ワールドでのトークン削除（ワールド切り替え後のメール通知停止のため）
            if (MasterDataManager.worlds.Count > 1)
            {
				var task = new Obtero.Common.Task<object>();

                for (var i = 0; i < MasterDataManager.worlds.Count; i++)
                {
                    var world = MasterDataManager.worlds[i];
                    if (MyUserData.Instance.currentWorld.worldCode.Equals(world.worldCode))
                    {
                        // 現在のホストのため何もしない
                        continue;
                    }

                    task.Add(delegate (Obtero.Common.Task<object>.Callbacks callbacks, object lastResult)
                    {
                        // MasterDataManager.ChangeHost is called before anything is sent for this
                        // world; OnFinish switches back to the current world afterwards.
                        MasterDataManager.ChangeHost(world);

                        RootServiceGenerated.New().ChallengeTasks(delegate (string result, RootService.ChallengeTaskCallback callback)
                        {
                            var request = new RemovePushTokenRequest();
                            
                            request.parameters.Add("challenge", result);

                            request.parameters.Add("response", RootServiceGenerated.New().GenerateResponse(result));

                            request.parameters.Add("token", token);

                            request.parameters.Add("os_type", (int)osType);

                            ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata)
                            {
                                callback(metadata);
                            });
                        }, delegate (Metadata metadata)
                        {
                            // This world's Metadata is handed to the task as the step's result.
                            callbacks.onFinish(metadata);
                        });
                    });
                }

                // Runs after the queued steps. The host is restored before reporting so that later
                // calls go to the current world again, and success or failure is judged from
                // task.LastMetadata.
                task.OnFinish(delegate ()
                {
                    MasterDataManager.ChangeHost(MyUserData.Instance.currentWorld);

                    if (task.LastMetadata.isSuccess)
                    {
                        onSuccess();
                    }
                    else
                    {
                        onFailure(task.LastMetadata);
                    }
                });

                task.finishCondition = FinishCondition.NONE;
                task.Start();
            }
            else
            {
                // With a single world there is nothing to remove elsewhere, so success is reported
                // without a request.
                onSuccess();
            }
        }


        /// <summary>
        /// Asks whether this device may register. isRegisterable and message are captured locals
        /// filled only on success; on failure they stay false and null, but only onFailure is
        /// called then.
        /// </summary>
        public override void CheckDevice(OnSuccessCheckDevice onSuccess, AbstractService.OnFailure onFailure)
        {
            bool isRegisterable = false;
            string message = null;

            RootServiceGenerated.New().ChallengeTasks((string challenge, RootService.ChallengeTaskCallback callback) =>
            {
                var request = new CheckDeviceRequest();

                request.parameters.Add("challenge", challenge);

                request.parameters.Add("device_id", GetDeviceId());

                request.parameters.Add("response", RootServiceGenerated.New().GenerateResponse(challenge));

                ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata)
                {
                    if (metadata.isSuccess)
                    {
                        var responseData = metadata.backendResult.responseObject.GetContent<CheckDeviceResponse>();
                        isRegisterable = responseData.isRegisterable;
                        message = responseData.message;
                    }

                    callback(metadata);
                });
            }, (Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess(isRegisterable, message);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Stores the selected team in the shared RegisterState, creating that state if needed.
        /// </summary>
        public void SetTeam(TeamLargeData team)
        {
            GetState().team = team;
        }

        /// <summary>
        /// Stores the selected prefecture in the shared RegisterState, creating that state if
        /// needed.
        /// </summary>
        public void SetPrefecture(PrefectureData prefecture)
        {
            GetState().prefecture = prefecture;
        }

        /// <summary>
        /// Returns the RegisterState held by StateManager, creating and registering one when
        /// GetState yields null, so after a StateManager clear the next call can hand out a fresh,
        /// empty state.
        /// </summary>
        public RegisterState GetState()
        {
            RegisterState state = StateManager.Instance.GetState<RegisterState>();
            
            if (state == null)
            {
                state = new RegisterState();
                StateManager.Instance.SetState(state);
            }
            
            return state;
        }

        /// <summary>
        /// Any non-empty stored token counts as registered; null or empty does not.
        /// </summary>
        public bool IsRegistered()
        {
            string token = MyUserData.Instance.token;
            return !string.IsNullOrEmpty(token);
        }
        
        /// <summary>
        /// Clears the local session: StateManager, the stored token, MyUserData and the
        /// document-directory files.
        /// </summary>
        public void DeleteToken()
        {
            // Read before MyUserData.Clear and written back at the end, so the world selection
            // survives the wipe.
            int currentWorldId = MyUserData.Instance.worldId;

            StateManager.Instance.Clear();
            MyUserData.Instance.DeleteToken();
            MyUserData.Clear();
            TextFileUtil.DeleteDocumentDirectoryFiles();

            MyUserData.Instance.worldId = currentWorldId;
        }

        /// <summary>
        /// Returns a UUID persisted in StickyPlayerPrefs. The first call takes it from
        /// GalleTec.API.GetUserInfo().uid and saves it; later calls return the stored string.
        /// </summary>
        public string GetUuid()
        {
            if (StickyPlayerPrefs.HasKey("kwt_uuid"))
            {
                return StickyPlayerPrefs.GetString("kwt_uuid", string.Empty);
            }

            string uuid = string.Empty;

            uuid = GalleTec.API.GetUserInfo().uid.ToString();

            StickyPlayerPrefs.SetString("kwt_uuid", uuid);
            StickyPlayerPrefs.Save();

            return uuid;
        }
        
        /// <summary>
        /// Returns an empty string; Signup and CheckDevice send this value as device_id.
        /// </summary>
        public string GetDeviceId()
        {
            return string.Empty;
        }
    }
}
