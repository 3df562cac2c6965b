//
// サービスクラス。コードが生成されています。
// .templates/service.cs.twig から生成されました。
//
using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public partial class PlayerServiceGenerated : AbstractService
    {
        /// <summary>
        /// Sends syllable and player_id and returns the player from the response to the caller
        /// without storing it.
        /// </summary>
        public virtual void ChangeSyllable(string syllable, System.Nullable<long> playerId, OnSuccessChangeSyllable onSuccess, OnFailure onFailure)
        {
            var request = new PlayerChangeSyllableRequest();
            request.parameters.Add("syllable", syllable);
            // Unlike player_id in ChangeName, this key is added whether or not playerId has a
            // value.
            request.parameters.Add("player_id", playerId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<PlayerChangeSyllableResponse>();
                    onSuccess(response.player);
                }
                else
                {
                    // Every method here passes the Execute metadata unchanged to onFailure and
                    // skips all local updates when the request fails.
                    onFailure(metadata);
                }
            });
        }

        public virtual void RecoverStamina(OnSuccessRecoverStamina onSuccess, OnFailure onFailure)
        {
            // Captured before the request so onSuccess reports the stamina from before recovery,
            // while MyUserData receives the recovered player.
            var previousStamina = MyUserData.Instance.mainPlayer.stamina;
            var request = new PlayerRecoverStaminaRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<PlayerRecoverStaminaResponse>();
                    // Both updates run before onSuccess, so the callback sees the new stamina and
                    // remaining recovery count.
                    MyUserData.Instance.UpdatePlayer(response.player);
                    MyUserData.Instance.UpdateRemainStaminaRecoveryCount(response.remainStaminaRecoveryCount);
                    onSuccess(previousStamina);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Sends no parameters and refreshes the stored player and remaining recovery count; the
        /// callback carries no data.
        /// </summary>
        public virtual void StaminaInfo(OnSuccessStaminaInfo onSuccess, OnFailure onFailure)
        {
            var request = new PlayerStaminaInfoRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<PlayerStaminaInfoResponse>();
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
        /// Looks up the players of the given user id; the three parts of the response go straight
        /// to onSuccess.
        /// </summary>
        public virtual void List(long userId, OnSuccessList onSuccess, OnFailure onFailure)
        {
            var request = new PlayerListRequest();
            request.parameters.Add("user_id", userId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<PlayerListResponse>();
                    // Nothing from this response is stored in MyUserData.
                    onSuccess(response.players, response.user, response.equippedUserGameItems);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Base version without the empty-name check that PlayerService adds; player_id is sent
        /// only when playerId has a value.
        /// </summary>
        public virtual void ChangeName(string name, System.Nullable<long> playerId, OnSuccessChangeName onSuccess, OnFailure onFailure)
        {
            var request = new PlayerChangeNameRequest();
            request.parameters.Add("name", name);
            if(playerId != null)
            {
                request.parameters.Add("player_id", playerId.Value);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<PlayerChangeNameResponse>();
                    // Name changes reach local state only through this UpdatePlayer call, made
                    // before onSuccess.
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
        /// Sends player_id with both verification codes and removes the player given in the
        /// response from MyUserData on success.
        /// </summary>
        public virtual void Remove(long playerId, string rawVerificationCode, string verificationCode, OnSuccessRemove onSuccess, OnFailure onFailure)
        {
            var request = new PlayerRemoveRequest();
            request.parameters.Add("player_id", playerId);
            request.parameters.Add("raw_verification_code", rawVerificationCode);
            request.parameters.Add("verification_code", verificationCode);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<PlayerRemoveResponse>();
                    // The removed player is the response's player, not one looked up by the
                    // playerId argument.
                    MyUserData.Instance.RemovePlayer(response.player);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Sends the text for a name check; this version does not reject empty text locally, and
        /// success carries no data.
        /// </summary>
        public virtual void CheckName(string text, OnSuccessCheckName onSuccess, OnFailure onFailure)
        {
            var request = new CheckNameRequest();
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
        /// league_id is optional; on success the local player for playerId gets growthLockLeagueId
        /// set to leagueId, or 0 when it is null, without reading any response content.
        /// </summary>
        public virtual void GrowthLock(long playerId, System.Nullable<int> leagueId, OnSuccessGrowthLock onSuccess, OnFailure onFailure)
        {
            var request = new GrowthLockRequest();
            request.parameters.Add("player_id", playerId);
            if(leagueId != null)
            {
                request.parameters.Add("league_id", leagueId.Value);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var player = MyUserData.Instance.GetPlayer(playerId);
                    // For example, leagueId 4 stores 4, and null stores 0.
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
        /// Sends player_id and stores the player from the response through UpdatePlayer before
        /// onSuccess.
        /// </summary>
        public virtual void ResetAbilityBonusPoint(long playerId, OnSuccessResetAbilityBonusPoint onSuccess, OnFailure onFailure)
        {
            var request = new ResetAbilityBonusPointRequest();
            request.parameters.Add("player_id", playerId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<ResetAbilityBonusPointResponse>();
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
        /// One success callback type per request; six of the nine take no arguments.
        /// </summary>
        public delegate void OnSuccessChangeSyllable(PlayerFullData player);
        /// <summary>
        /// Receives the stamina value read before the request, not the recovered one.
        /// </summary>
        public delegate void OnSuccessRecoverStamina(Int32 previousStamina);
        public delegate void OnSuccessStaminaInfo();
        /// <summary>
        /// Carries the player list, the user and the equipped game items from one PlayerList
        /// response.
        /// </summary>
        public delegate void OnSuccessList(List<PlayerFullData> players, UserSimpleData user, List<UserGameItemData> equippedUserGameItems);
        public delegate void OnSuccessChangeName();
        public delegate void OnSuccessRemove();
        /// <summary>
        /// CheckName success means only that the request succeeded; no result data is returned.
        /// </summary>
        public delegate void OnSuccessCheckName();
        public delegate void OnSuccessGrowthLock();
        public delegate void OnSuccessResetAbilityBonusPoint();
    }
}
