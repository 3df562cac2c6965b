/*
 * Sends player-related requests to the server and keeps the local user data in step. Each method
 * builds a request with its parameters, runs it through ApplicationLogic.Instance.Execute and, on
 * success, reads the matching response type. The stamina, name, removal, growth-lock and
 * bonus-reset calls then write the result into the shared MyUserData singleton before calling
 * onSuccess, while ChangeSyllable and List only hand response data to the caller. ChangeName and
 * CheckName reject an empty string at once with error metadata instead of sending a request.
 */
using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public class PlayerService : PlayerServiceGenerated
    {
        public PlayerService()
        {
            
        }

        /// <summary>
        /// playerId is added even when it has no value, unlike ChangeName, which leaves player_id
        /// out in that case; the returned player goes to the caller and is not stored in
        /// MyUserData.
        /// </summary>
        public override void ChangeSyllable(string syllable, System.Nullable<long> playerId, OnSuccessChangeSyllable onSuccess, OnFailure onFailure)
        {
            PlayerChangeSyllableRequest request = new PlayerChangeSyllableRequest();
            request.parameters.Add("syllable", syllable);
            request.parameters.Add("player_id", playerId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PlayerChangeSyllableResponse response = metadata.backendResult.responseObject.GetContent<PlayerChangeSyllableResponse>();
                    onSuccess(response.player);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void RecoverStamina(OnSuccessRecoverStamina onSuccess, OnFailure onFailure)
        {
            // Read before the request so the callback gets the stamina from before recovery; for
            // example, with 3 stored and the server returning a player with 10, MyUserData ends at
            // 10 and onSuccess receives 3.
            int previousStamina = MyUserData.Instance.mainPlayer.stamina;
            PlayerRecoverStaminaRequest request = new PlayerRecoverStaminaRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PlayerRecoverStaminaResponse response = metadata.backendResult.responseObject.GetContent<PlayerRecoverStaminaResponse>();
                    // Local state is updated before onSuccess so the callback already sees the
                    // recovered player and the new remaining recovery count.
                    MyUserData.Instance.UpdatePlayer(response.player);
                    MyUserData.Instance.UpdateRemainStaminaRecoveryCount(response.remainStaminaRecoveryCount);
                    onSuccess(previousStamina);
                }
                else
                {
                    // On failure MyUserData is left unchanged.
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Refreshes the player and remaining recovery count from the server; onSuccess has no
        /// arguments, so callers read the new values from MyUserData.
        /// </summary>
        public override void StaminaInfo(OnSuccessStaminaInfo onSuccess, OnFailure onFailure)
        {
            PlayerStaminaInfoRequest request = new PlayerStaminaInfoRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PlayerStaminaInfoResponse response = metadata.backendResult.responseObject.GetContent<PlayerStaminaInfoResponse>();
                    MyUserData.Instance.UpdatePlayer(response.player);
                    MyUserData.Instance.UpdateRemainStaminaRecoveryCount(response.remainStaminaRecoveryCount);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Fetches the players of any user by id and passes the players, the user and their
        /// equipped items through without touching MyUserData.
        /// </summary>
        public override void List(long userId, OnSuccessList onSuccess, OnFailure onFailure)
        {
            PlayerListRequest request = new PlayerListRequest();
            request.parameters.Add("user_id", userId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PlayerListResponse response = metadata.backendResult.responseObject.GetContent<PlayerListResponse>();
                    onSuccess(response.players, response.user, response.equippedUserGameItems);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ChangeName(string name, System.Nullable<long> playerId, OnSuccessChangeName onSuccess, OnFailure onFailure)
        {
            // An empty name fails with InvalidData before any request is made, calling onFailure
            // directly.
            if (name.Length == 0)
            {
                onFailure(Metadata.CreateError(ErrorData.ErrorId.InvalidData));
                return;
            }
            PlayerChangeNameRequest request = new PlayerChangeNameRequest();
            request.parameters.Add("name", name);
            // Without a playerId, player_id is not sent.
            if (playerId != null)
            {
                request.parameters.Add("player_id", playerId.Value);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PlayerChangeNameResponse response = metadata.backendResult.responseObject.GetContent<PlayerChangeNameResponse>();
                    MyUserData.Instance.UpdatePlayer(response.player);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Sends both verification code strings as given; on success the player returned by the
        /// server, not the playerId argument, is passed to RemovePlayer.
        /// </summary>
        public override void Remove(long playerId, string rawVerificationCode, string verificationCode, OnSuccessRemove onSuccess, OnFailure onFailure)
        {
            PlayerRemoveRequest request = new PlayerRemoveRequest();
            request.parameters.Add("player_id", playerId);
            request.parameters.Add("raw_verification_code", rawVerificationCode);
            request.parameters.Add("verification_code", verificationCode);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PlayerRemoveResponse response = metadata.backendResult.responseObject.GetContent<PlayerRemoveResponse>();
                    MyUserData.Instance.RemovePlayer(response.player);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void CheckName(string text, OnSuccessCheckName onSuccess, OnFailure onFailure)
        {
            // Empty text fails with ClientInvalidPlayerName, a different error id from
            // ChangeName's empty-name check, and no request is sent.
            if (text.Length == 0)
            {
                onFailure(Metadata.CreateError(ErrorData.ErrorId.ClientInvalidPlayerName));
                return;
            }
            CheckNameRequest request = new CheckNameRequest();
            request.parameters.Add("text", text);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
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
        /// The response is not read; the local player is found by playerId and its
        /// growthLockLeagueId is set from the argument.
        /// </summary>
        public override void GrowthLock(long playerId, System.Nullable<int> leagueId, OnSuccessGrowthLock onSuccess, OnFailure onFailure)
        {
            GrowthLockRequest request = new GrowthLockRequest();
            request.parameters.Add("player_id", playerId);
            if (leagueId != null)
            {
                request.parameters.Add("league_id", leagueId.Value);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PlayerLargeData player = MyUserData.Instance.GetPlayer(playerId);
                    // A null leagueId is sent as no league_id and stored as 0; leagueId 5 is sent
                    // and stored as 5.
                    player.growthLockLeagueId = leagueId != null ? leagueId.Value : 0;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Stores the player from the response so the reset points show locally before onSuccess
        /// runs.
        /// </summary>
        public override void ResetAbilityBonusPoint(long playerId, OnSuccessResetAbilityBonusPoint onSuccess, OnFailure onFailure)
        {
            ResetAbilityBonusPointRequest request = new ResetAbilityBonusPointRequest();
            request.parameters.Add("player_id", playerId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ResetAbilityBonusPointResponse response = metadata.backendResult.responseObject.GetContent<ResetAbilityBonusPointResponse>();
                    MyUserData.Instance.UpdatePlayer(response.player);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
        
    }
}
