using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class PracticeRaidService : PracticeRaidServiceGenerated
    {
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
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Attack(int? successCount, long userRaidId, Const.MinigameType minigameType, int damageDealt, int rawDamageDealt, bool isApplyBonusDamage, string practiceToken, int isUseAmulet, PracticeRaidServiceGenerated.OnSuccessAttack onSuccess, OnFailure onFailure)
        {
            PracticeRaidAttackRequest request = new PracticeRaidAttackRequest();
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
    }
}
