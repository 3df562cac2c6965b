/*
 * Lists unlocked avatars, receives an avatar as a new player, and switches the active player. An
 * AvatarState held by StateManager collects the chosen avatar id, player name and position before
 * the parameterless Receive sends them. On success, Receive refreshes the player list, finds the
 * new player by avatar id, and clears that state.
 */
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Logic;
using Beltelio.Logic.Backend;

namespace Obtero.Service {
    public class AvatarService : AvatarServiceGenerated {
        /// <summary>
        /// Creates and registers the state on first use, so later calls return the same instance.
        /// </summary>
        public virtual AvatarState GetState() {
            AvatarState avatarState = StateManager.Instance.GetState<AvatarState>();
            if (avatarState == null) {
                avatarState = new AvatarState();
                StateManager.Instance.SetState(avatarState);
            }
            return avatarState;
        }

        public override void List(OnSuccessList onSuccess, OnFailure onFailure) {
            AvatarListRequest request = new AvatarListRequest();
            ApplicationLogic.Instance.Execute(request, metadata => {
                if (metadata.isSuccess) {
                    AvatarListResponse response = metadata.backendResult.responseObject.GetContent<AvatarListResponse>();
                    onSuccess(response.userUnlockedAvatars);
                } else {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// The name is stored in the state only after the server's name check succeeds. On failure,
        /// onFailure is passed through and the state is left as it was.
        /// </summary>
        public void SetPlayerName(string playerName, PlayerServiceGenerated.OnSuccessCheckName onSuccess, OnFailure onFailure) {
            PlayerServiceGenerated.New().CheckName(playerName, () => {
                GetState().playerName = playerName;
                if (onSuccess != null) {
                    onSuccess();
                }
            }, onFailure);
        }

        /// <summary>
        /// Reads every argument from the state, so the avatar, name and position must be set
        /// beforehand.
        /// </summary>
        public void Receive(OnSuccessReceive onSuccess, OnFailure onFailure) {
            AvatarState state = GetState();
            this.Receive(state.userUnlockedAvatarId, state.playerName, state.positionType, onSuccess, onFailure);
        }

        public override void Receive(long userUnlockedAvatarId, string playerName, Const.FieldingPositionType positionType, OnSuccessReceive onSuccess, OnFailure onFailure) {
            AvatarReceiveRequest request = new AvatarReceiveRequest();
            request.parameters.Add("user_unlocked_avatar_id", userUnlockedAvatarId);
            request.parameters.Add("player_name", playerName);
            // The position enum is sent as its integer value.
            request.parameters.Add("position_type", (int)positionType);
            ApplicationLogic.Instance.Execute(request, metadata => {
                if (metadata.isSuccess) {
                    AvatarReceiveResponse response = metadata.backendResult.responseObject.GetContent<AvatarReceiveResponse>();
                    MyUserData.Instance.UpdatePlayersData(response.players);
                    AvatarState avatarState = GetState();
                    PlayerLargeData playerData = null;
                    // Finds the received player by matching the state's avatarId against the
                    // refreshed players. This lookup has to run before Clear is called on the
                    // state. If nothing matches, onSuccess gets null.
                    foreach (PlayerLargeData p in MyUserData.Instance.players) {
                        if(avatarState.avatarId == p.avatarId) {
                            playerData = p;
                            break;
                        }
                    }
                    avatarState.Clear();
                    onSuccess(playerData);
                } else {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// On success, the returned player and user data are written into MyUserData before the
        /// callback runs.
        /// </summary>
        public override void Change(long playerId, OnSuccessChange onSuccess, OnFailure onFailure) {
            AvatarChangeRequest request = new AvatarChangeRequest();
            request.parameters.Add("player_id", playerId);
            ApplicationLogic.Instance.Execute(request, metadata => {
                if (metadata.isSuccess) {
                    AvatarChangeResponse response = metadata.backendResult.responseObject.GetContent<AvatarChangeResponse>();
                    MyUserData.Instance.UpdatePlayer(response.player);
                    MyUserData.Instance.Merge(response.user);
                    onSuccess();
                } else {
                    onFailure(metadata);
                }
            });
        }
    }
}
