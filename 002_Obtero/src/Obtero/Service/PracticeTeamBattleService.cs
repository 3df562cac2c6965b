/*
 * Drives the practice team battle flow against the backend. Detail fetches the event's starting
 * ranking and points and seeds a fresh teamBattle record in the PracticeState shared with
 * PracticeService. Attack reports damage and folds the returned ranking, points and items back
 * into that record and into the user's data. Detail must succeed before Attack, because Attack
 * writes into state.teamBattle. The public Attack first stores its request and a resume phase so
 * the call can be resumed, then hands off to the second Attack, which reuses a response already
 * held in state when its connection id matches instead of sending again.
 */
using UnityEngine;

using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Logic;
using Beltelio.Logic.Backend;

namespace Obtero.Service{
public class PracticeTeamBattleService : PracticeTeamBattleServiceGenerated
{
    /// <summary>
    /// Returns the state owned by PracticeService, so both services read and write the same
    /// PracticeState.
    /// </summary>
    public virtual PracticeState GetState()
    {
        return PracticeService.New().GetState();
    }

    public override void Detail(int eventId, Const.MinigameType minigameType, string practiceToken, OnSuccessDetail onSuccess, OnFailure onFailure)
    {
        PracticeTeamBattleDetailRequest request = new PracticeTeamBattleDetailRequest();
        request.parameters.Add("event_id", eventId);
        request.parameters.Add("minigame_type", (int)minigameType);
        request.parameters.Add("practice_token", practiceToken);
        
        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess)
            {
                PracticeTeamBattleDetailResponse content = metadata.backendResult.responseObject.GetContent<PracticeTeamBattleDetailResponse>();
                OnDetailSuccess(eventId, content);
                if (onSuccess != null) {
                    onSuccess();
                }
            }
            else
            {
                onFailure(metadata);
            }
        }));
    }

    void OnDetailSuccess(int eventId, PracticeTeamBattleDetailResponse content)
    {
        PracticeState state = GetState();

        // Replaces any earlier teamBattle record, so every Detail call starts from the server's
        // values; ranking before and after begin equal, and only rankingAfter is moved by attacks.
        state.teamBattle = new PracticeTeamBattleInfo();
        state.teamBattle.eventId = eventId;
        state.teamBattle.rankingBefore = content.eventUserRanking;
        state.teamBattle.rankingAfter = content.eventUserRanking;

        state.teamBattle.userEventPoints = content.userEventPoints;
        state.teamBattle.teamEventPoints = content.teamEventPoints;
        // These snapshots are taken only after the point fields above are assigned on the new
        // record.
        state.teamBattle.initUserPoint = state.teamBattle.totalUserPoint;
        state.teamBattle.initTeamPoint = state.teamBattle.totalTeamPoint;

        MiniGameHelper.SetMinigameStateType(typeof(PracticeState));
    }


    public override void Attack(int eventId, Const.MinigameType minigameType, long damageDealt, long rawDamageDealt, bool isApplyBonusDamage, string practiceToken, OnSuccessAttack onSuccess, OnFailure onFailure)
    {
        PracticeTeamBattleAttackRequest request = new PracticeTeamBattleAttackRequest();
        request.parameters.Add("event_id", eventId);
        request.parameters.Add("minigame_type", (int)minigameType);
        request.parameters.Add("damage_dealt", damageDealt);
        request.parameters.Add("raw_damage_dealt", rawDamageDealt);
        request.parameters.Add("is_apply_bonus_damage", isApplyBonusDamage ? 1 : 0);
        request.parameters.Add("practice_token", practiceToken);
        request.parameters.Add("connection_id", ApplicationLogic.GenerateConnectionId());
        
        // Saving the request, including its generated connection_id, before sending lets a resume
        // replay the same request under the same id.
        PracticeState state = GetState();
        state.resumePhase = PracticeState.ResumePhase.TeamBattleAttack;
        state.teamBattle.teamBattleAttackRequest = request;
        state.SaveResumeData();

        Attack(request, onSuccess, onFailure);
    }

    public void Attack(PracticeTeamBattleAttackRequest request, OnSuccessAttack onSuccess, OnFailure onFailure)
    {
        PracticeState state = GetState();
        string prev = state.teamBattleInfoResponse != null
                    ? state.teamBattleInfoResponse.connectionId
                    : null;
        // A stored response whose connectionId equals this request's id is applied locally and
        // then cleared, so it is used at most once; the connection_id lookup is only reached when
        // a stored id exists.
        if (!string.IsNullOrEmpty(prev) && prev == request.parameters["connection_id"].ToString()) {
            var content = state.teamBattleInfoResponse;
            OnAttackSuccess(content);
            state.teamBattleInfoResponse = null;
            onSuccess();
        }
        else {
            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PracticeTeamBattleAttackResponse content = metadata.backendResult.responseObject.GetContent<PracticeTeamBattleAttackResponse>();
                    OnAttackSuccess(content);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
    }

    void OnAttackSuccess(PracticeTeamBattleAttackResponse content)
    {
        // Goes through a new service instance, which still resolves to PracticeService's state.
        PracticeState state = PracticeTeamBattleService.New().GetState();

        state.teamBattle.rankingAfter = content.eventUserRanking;

        state.teamBattle.UpdateUserEventPoints(content.userEventPoints);
        state.teamBattle.UpdateTeamEventPoints(content.teamEventPoints);

        MyUserData.Instance.AddOrUpdateUserItem(content.userItems, true);
    }

}

}
