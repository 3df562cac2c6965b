/*
 * Runs the practice raid's two server calls, detail and attack, and keeps their results in a
 * PracticeState held by StateManager so later screens can read them. Detail must succeed first,
 * because it creates or refills the state's raidInfo, and the attack methods use
 * GetState().raidInfo without a null check. The bool overloads only turn isUseAmulet into 1 or 0
 * and call the int overrides. An attack request is stored in raidInfo before sending and cleared
 * only on success, and the overload that takes a request can send a stored one again.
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
    public class PracticeRaidService : PracticeRaidServiceGenerated
    {
        /// <summary>
        /// Returns the single PracticeState kept by StateManager. On first use it creates and
        /// registers an empty one, so later calls share the same object.
        /// </summary>
        public PracticeState GetState()
        {
            PracticeState state = StateManager.Instance.GetState<PracticeState>();
            if (state == null)
            {
                state = new PracticeState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        public void Detail(int eventId, Const.MinigameType minigameType, string practiceToken, bool isUseAmulet, OnSuccessDetail onSuccess, OnFailure onFailure)
        {
            Detail(eventId, minigameType, practiceToken, isUseAmulet ? 1 : 0, onSuccess, onFailure);
        }

        public void Attack(int? successCount, long userRaidId, Const.MinigameType minigameType, int damageDealt, int rawDamageDealt, bool isApplyBonusDamage, string practiceToken, bool isUseAmulet, OnSuccessAttack onSuccess, OnFailure onFailure)
        {
            Attack(successCount, userRaidId, minigameType, damageDealt, rawDamageDealt, isApplyBonusDamage, practiceToken, isUseAmulet ? 1 : 0, onSuccess, onFailure);
        }

        public override void Detail(int eventId, Const.MinigameType minigameType, string practiceToken, int isUseAmulet, PracticeRaidServiceGenerated.OnSuccessDetail onSuccess, OnFailure onFailure)
        {
            PracticeRaidDetailRequest request = new PracticeRaidDetailRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("minigame_type", (int)minigameType);
            request.parameters.Add("practice_token", practiceToken);
            request.parameters.Add("is_use_amulet", isUseAmulet);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PracticeRaidDetailResponse response = metadata.backendResult.responseObject.GetContent<PracticeRaidDetailResponse>();
                    PracticeState state = GetState();
                    // An existing raidInfo is reused and its fields overwritten, so values set by
                    // an earlier attack, such as userRaidAfter or a pending raidAttackRequest,
                    // stay until replaced.
                    PracticeRaidInfo raidInfo = state.raidInfo ?? new PracticeRaidInfo();
                    raidInfo.eventId = eventId;
                    raidInfo.userRaid = response.userRaid;
                    raidInfo.bonusDamage = response.bonusDamage;
                    // A missing percentage is stored as 0: null gives 0 and 15 gives 15.
                    raidInfo.adjustPercentage = response.adjustPercentage.HasValue ? response.adjustPercentage.Value : 0;
                    raidInfo.userEventPoints = response.userEventPoints;
                    // This reply's ranking is kept as the before value, and the attack reply fills
                    // rankingAfter, so both are held side by side.
                    raidInfo.rankingBefore = response.eventUserRanking;
                    raidInfo.startStory = response.story;
                    state.raidInfo = raidInfo;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// The request is kept in the raid state until the server has taken it, so an attack cut
        /// off by an interruption is sent again as it was.
        /// </summary>
        public override void Attack(int? successCount, long userRaidId, Const.MinigameType minigameType, int damageDealt, int rawDamageDealt, bool isApplyBonusDamage, string practiceToken, int isUseAmulet, PracticeRaidServiceGenerated.OnSuccessAttack onSuccess, OnFailure onFailure)
        {
            PracticeRaidAttackRequest request = new PracticeRaidAttackRequest();
            // A null successCount leaves success_count out of the request entirely rather than
            // sending a value.
            if (successCount != null)
            {
                request.parameters.Add("success_count", successCount.Value);
            }
            request.parameters.Add("user_raid_id", userRaidId);
            request.parameters.Add("minigame_type", (int)minigameType);
            request.parameters.Add("damage_dealt", damageDealt);
            request.parameters.Add("raw_damage_dealt", rawDamageDealt);
            request.parameters.Add("is_apply_bonus_damage", isApplyBonusDamage ? 1 : 0);
            request.parameters.Add("practice_token", practiceToken);
            request.parameters.Add("is_use_amulet", isUseAmulet);
            // This needs raidInfo set by a successful Detail call, since it is dereferenced here.
            // The request is stored before it is sent.
            GetState().raidInfo.raidAttackRequest = request;
            Attack(request, onSuccess, onFailure);
        }

        /// <summary>
        /// Takes a request that is already built, so a kept request can be passed again without
        /// rebuilding its parameters.
        /// </summary>
        public void Attack(PracticeRaidAttackRequest request, OnSuccessAttack onSuccess, OnFailure onFailure)
        {
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PracticeRaidAttackResponse response = metadata.backendResult.responseObject.GetContent<PracticeRaidAttackResponse>();
                    PracticeRaidInfo raidInfo = GetState().raidInfo;
                    // The kept request is cleared here, and only on success; after a failure it
                    // stays in raidInfo for a later send.
                    raidInfo.raidAttackRequest = null;
                    raidInfo.userRaidAfter = response.userRaid;
                    raidInfo.encountStory = response.encountStory;
                    raidInfo.completeStory = response.story;
                    raidInfo.rankingAfter = response.eventUserRanking;
                    // Event points go through UpdateUserEventPoints instead of the plain
                    // assignment that Detail uses.
                    raidInfo.UpdateUserEventPoints(response.userEventPoints);
                    // The user's items are replaced only when the reply carries them; a null list
                    // leaves them as they were.
                    if (response.userItems != null)
                    {
                        MyUserData.Instance.UpdateUserItemData(response.userItems);
                    }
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
