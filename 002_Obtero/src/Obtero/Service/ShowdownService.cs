/*
 * Drives the client side of one team showdown match against the backend. Enter loads the event
 * context, PrepareStart builds a fresh TeamShowdownInfo for a match, Start marks it as started and
 * refreshes physical, Complete applies the result, and UpdateInfo polls for ally and action
 * updates in between. Every call goes through ApplicationLogic.Instance.Execute and handles the
 * reply in a callback that writes into the one TeamShowdownState returned by GetState.
 * UpdateShowdownInfoData is shared by the enter, complete and polling replies. PrepareStart relies
 * on the eventId and player set by Enter, and Complete relies on the snapshots PrepareStart
 * records.
 */
using System;
using System.Web;
using System.Xml.XPath;
using System.Xml.Serialization;

using UnityEngine;

using Beltelio;
using Beltelio.Logic.Backend;

using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Logic;

namespace Obtero.Service
{
    public class ShowdownService : ShowdownServiceGenerated
    {
        /// <summary>
        /// Response header read after Enter; its integer value becomes state.pollingTimeInterval.
        /// </summary>
        public const string updateInfoIntervalKey = "X-OBTERO-SHOWDOWN-UPDATE-INFO-INTERVAL-SECONDS";
        /// <summary>
        /// Total number of PrepareStart requests allowed when the server's amulet flag disagrees
        /// with the local one: the first call plus up to two resends.
        /// </summary>
        private const int PREPARE_START_TRY_COUNT = 3;

        public ShowdownService()
        {
        }

        /// <summary>
        /// Returns the TeamShowdownState registered with StateManager, creating and registering one
        /// on first use so every method here reads and writes the same instance.
        /// </summary>
        public virtual TeamShowdownState GetState()
        {
            TeamShowdownState state = StateManager.Instance.GetState<TeamShowdownState>();
            if (state == null)
            {
                state = new TeamShowdownState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        public override void Enter(int eventId, long playerId, OnSuccessEnter onSuccess, OnFailure onFailure)
        {
            // Marks TeamShowdownState as the active minigame state before the request goes out,
            // whether or not entry then succeeds.
            MiniGameHelper.SetMinigameStateType(typeof(TeamShowdownState));
            var request = new ShowdownEnterRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("player_id", playerId);
            ApplicationLogic.Instance.Execute(request,
                delegate (Metadata metadata)
                {
                    if (metadata.isSuccess)
                    {
                        TeamShowdownState state = GetState();
                        // Three cases: an absent header gives the 10-second default, a positive
                        // value such as 30 sets 30, and zero or a negative value leaves the
                        // interval the state already had.
                        string headerVal = metadata.backendResult.GetResponseHeader(updateInfoIntervalKey);
                        if (headerVal != null)
                        {
                            // A non-numeric header makes int.Parse throw, so the rest of this
                            // callback, including onSuccess, does not run.
                            int interval = int.Parse(headerVal);
                            if (interval > 0)
                            {
                                state.pollingTimeInterval = interval;
                            }
                        }
                        else
                        {
                            state.pollingTimeInterval = 10.0f;
                        }

                        var response = metadata.backendResult.responseObject.GetContent<ShowdownEnterResponse>();
                        // State is filled in before onSuccess runs, so the caller can read it
                        // through GetState inside its callback.
                        OnShowdownEnterSuccess(eventId, response);

                        if (onSuccess != null)
                        {
                            onSuccess.Invoke();
                        }
                    }
                    else
                    {
                        // onFailure is called without a null check, so callers must always pass
                        // it.
                        onFailure(metadata);
                    }
                });
        }

        /// <summary>
        /// Copies the entry reply into shared state and also runs UpdateShowdownInfoData on it,
        /// since the enter reply carries allies, cheers, teamwork points and actions too.
        /// </summary>
        public void OnShowdownEnterSuccess(int eventId, ShowdownEnterResponse content)
        {
            TeamShowdownState state = GetState();
            state.eventId = eventId;
            state.needPhysical = content.needPhysical;
            state.userShowdown = content.userShowdown;
            // Points go into the TeamShowdownInfo already held in state; OnPrepareStartSuccess
            // later replaces that object with a new one.
            state.teamShowdownInfo.UpdateUserEventPoints(content.userEventPoints);
            state.player = content.player;
            // playerId is taken from the reply's player, replacing the id that was passed to
            // Enter.
            state.playerId = content.player.id;
            state.stageBackgroundId = content.stageBackgroundId;
            state.isNpcTeam = content.isNpcTeam;
            state.teamDailyRankings = content.eventTeamDailyRankings;
            state.phase = content.phase;
            state.phaseEndAt = content.endAt;
            UpdateShowdownInfoData(content);

            // This has to run after UpdateShowdownInfoData, because that call sets teamworkPoint;
            // the copy makes the displayed teamwork value start equal to the current one.
            if (state.teamworkPoint != null)
            {
                state.lastDisplayTeamworkPoint = state.teamworkPoint.point;
            }

            // Cached cheers are cleared here and rebuilt from the prepare-start reply in
            // OnPrepareStartSuccess.
            state.cacheTeamEventCheer = null;
            state.cacheUserExperienceImprovement = null;
        }
        public override void PrepareStart(int eventId, Const.AbilityType abilityType, bool isUseAmulet, OnSuccessPrepareStart onSuccess, OnFailure onFailure)
        {
            // Starts the attempt counter at 1 for the retry logic in PrepareStartImpl.
            PrepareStartImpl(eventId, abilityType, isUseAmulet, 1, onSuccess, onFailure);
        }

        private void PrepareStartImpl(int eventId, Const.AbilityType abilityType, bool isUseAmulet, int tryCount, OnSuccessPrepareStart onSuccess, OnFailure onFailure)
        {
            var request = new ShowdownPrepareStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("ability_type", abilityType);
            request.parameters.Add("is_use_amulet", isUseAmulet);
            ApplicationLogic.Instance.Execute(request,
                delegate (Metadata metadata)
                {
                    if (metadata.isSuccess)
                    {
                        var response = metadata.backendResult.responseObject.GetContent<ShowdownPrepareStartResponse>();
                        // A false result means the server's amulet flag disagreed with local state
                        // and nothing was written.
                        if (OnPrepareStartSuccess(response))
                        {
                            if (onSuccess != null)
                            {
                                onSuccess.Invoke();
                            }
                        }
                        else
                        {
                            // Trace with a limit of 3: a mismatch on attempt 1 resends as attempt
                            // 2, attempt 2 resends as 3, and a mismatch on attempt 3 fails with
                            // PracticeCantSyncAmulet.
                            if (tryCount < PREPARE_START_TRY_COUNT)
                            {
                                // The resend uses the amulet flag currently in state rather than
                                // the original argument, so a flag changed locally since the first
                                // send is picked up.
                                bool currentIsUseAmulet = GetState().IsAmuletEnabled;
                                PrepareStartImpl(eventId, abilityType, currentIsUseAmulet, tryCount + 1, onSuccess, onFailure);
                            }
                            else
                            {
                                onFailure(Metadata.CreateError(ErrorData.ErrorId.PracticeCantSyncAmulet));
                            }
                        }
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                });
        }

        /// <summary>
        /// Checks the amulet flag, then builds a new TeamShowdownInfo for this match from the
        /// reply, master data and the previous info, installs it in state and saves resume data. On
        /// a flag mismatch it returns false without touching state.
        /// </summary>
        public bool OnPrepareStartSuccess(ShowdownPrepareStartResponse content)
        {
            TeamShowdownState state = GetState();
            if (state.IsAmuletEnabled != content.isUseAmulet)
            {
                return false;
            }

            // Requires Enter to have set eventId; .Value throws InvalidOperationException when it
            // is null.
            int eventId = state.eventId.Value;

            state.showdownToken = content.userShowdown.showdownToken;
            state.userShowdown = content.userShowdown;
            state.comboRatio = content.comboRatio;

            // newInfo holds the info left by the previous match or by Enter, so its battingMode
            // can be carried over.
            TeamShowdownInfo newInfo = state.teamShowdownInfo;
            TeamShowdownInfo info = new TeamShowdownInfo();
            {
                info.eventId = eventId;
                info.rivalData = content.showdownOpponent;
                info.npcIdRivaldata = content.showdownNpcOpponent;

                // 前回の情報を引き継ぐ
                if (newInfo != null)
                {
                    info.battingMode = newInfo.battingMode;
                }

                // Opponent level data comes from the player opponent when present, otherwise from
                // the NPC opponent; if both are null this line throws.
                Obtero.Models.Data.ShowdownLevelData levelData = content.showdownOpponent != null ? content.showdownOpponent.GetLevelData() : content.showdownNpcOpponent.GetLevelData();
                if (levelData != null)
                {
                    info.backgroundId = levelData.background;
                    info.difficulty = levelData.difficultyType;
                }

                // The score table comes from master data for this event at the local player's
                // showdown level, which needs state.player to have been set by Enter.
                Obtero.Models.Data.ShowdownLevelData playerLevelData = MasterDataManager.GetShowdownLevelData(eventId, state.player.showdownPlayerStatus.level, Obtero.Models.Data.ShowdownOpponentData.Type.Player);
                if (playerLevelData != null)
                {
                    info.points = playerLevelData.teamBattleScores;
                }

                // 固定値
                info.miniGameType = Const.MinigameType.Batting;
                info.eventMinigameType = Const.EventMinigameType.TeamShowdown;
                info.eventType = Const.EventType.TeamShowdown;
                info.actionAmount = 5;

                // 初期値
                info.actionCount = 0;
                info.PrecisionModeCount = 0;
                info.rawActionPoint = 0;

                // その他
                info.bonusRatio = content.precisionBattingBonusRatios;
                info.UpdateUserEventPoints(content.userEventPoints);
                // Snapshots the total right after loading the reply's points; OnCompleteSuccess
                // subtracts it from the final total to get the points earned in this match.
                info.initTotalUserPoint = info.totalUserPoint;

                // Captures term, ranking and daily phase before the match; OnCompleteSuccess
                // compares this with the after snapshot.
                info.termInfoBefore = info.CreateTermInfo(content.termNumber, content.eventUserRanking, content.phase, content.eventTeamDailyRanking);

                state.teamEventCheers = content.teamEventCheers;
                // The cached cheers are looked up right after the new lists are stored, so they
                // reflect this reply.
                state.cacheTeamEventCheer = state.GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.TeamEventCheer, true);

                state.userEventCheers = content.userEventCheers;
                state.cacheUserExperienceImprovement = state.GetEnableUserEventCheer(UserEventCheerLargeData.Type.ExperienceImprovement, true);

                // The opening story uses the player opponent's avatar when there is one, otherwise
                // the NPC's id with an empty first argument.
                if (info.rivalData != null)
                {
                    info.startStory = StoryData.CreateStory(info.rivalData.syllable, info.rivalData.avatarId, Const.CharacterType.Avatar, Const.CharacterStanding.Left, Const.CharacterExpression.Normal);
                }
                else
                {
                    info.startStory = StoryData.CreateStory(string.Empty, info.npcIdRivaldata.id, Const.CharacterType.Npc, Const.CharacterStanding.Left, Const.CharacterExpression.Normal);
                }
                info.characterTypeForResult = null;
            }

            // The new info replaces the old one only after it is fully built.
            state.teamShowdownInfo = info;

            MiniGameHelper.SetMinigameStateType(typeof(TeamShowdownState));

            state.expiredAt = content.userShowdown.expiredAt;
            state.isStarted = false;

            // Both resume snapshots are saved with isStarted false; OnStartSuccess saves again
            // once the match has started.
            state.SaveResumeInitialData();
            state.SaveResumeData();

            return true;
        }

        public override void Start(int eventId, string showdownToken, OnSuccessStart onSuccess, OnFailure onFailure)
        {
            var request = new ShowdownStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("showdown_token", showdownToken);
            ApplicationLogic.Instance.Execute(request,
                delegate (Metadata metadata)
                {
                    if (metadata.isSuccess)
                    {
                        var response = metadata.backendResult.responseObject.GetContent<ShowdownStartResponse>();
                        OnStartSuccess(response);
                        if (onSuccess != null)
                        {
                            onSuccess.Invoke();
                        }
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                });
        }

        public void OnStartSuccess(ShowdownStartResponse content)
        {
            // Physical is set from the server's values rather than reduced locally.
            MyUserData.Instance.UpdatePhysical(content.currentPhysical, content.physicalUpdatedAt);

            TeamShowdownState state = GetState();
            state.isStarted = true;
            state.SaveResumeData();
        }

        public override void Complete(int eventId, string showdownToken, long damageDealt, long rawDamageDealt, int precisionBattingModeCount, bool isUseAmulet, OnSuccessComplete onSuccess, OnFailure onFailure)
        {
            var request = new ShowdownCompleteRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("showdown_token", showdownToken);
            request.parameters.Add("damage_dealt", damageDealt);
            request.parameters.Add("raw_damage_dealt", rawDamageDealt);
            request.parameters.Add("precision_batting_mode_count", precisionBattingModeCount);
            request.parameters.Add("is_use_amulet", isUseAmulet);
            ApplicationLogic.Instance.Execute(request,
                delegate (Metadata metadata)
                {
                    if (metadata.isSuccess)
                    {
                        var response = metadata.backendResult.responseObject.GetContent<ShowdownCompleteResponse>();
                        OnCompleteSuccess(response);
                        if (onSuccess != null)
                        {
                            onSuccess.Invoke();
                        }
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                });
        }

        /// <summary>
        /// Applies the match result. It refreshes shared data, records opponents and points after
        /// the match, and reconciles the before and after term snapshots so both show totals
        /// consistent with the gain.
        /// </summary>
        public void OnCompleteSuccess(ShowdownCompleteResponse content)
        {
            UpdateShowdownInfoData(content);

            TeamShowdownState state = GetState();
            TeamShowdownInfo info = state.teamShowdownInfo;

            info.rivalDataAfter = content.showdownOpponent;
            info.npcIdRivalDataAfter = content.showdownNpcOpponent;
            info.UpdateUserEventPoints(content.userEventPoints);

            info.termInfoAfter = info.CreateTermInfo(content.termNumber, content.eventUserRanking, content.phase, content.eventTeamDailyRanking);
            var before = info.termInfoBefore;
            var after = info.termInfoAfter;
            // Example: initTotalUserPoint 1000 and a totalUserPoint of 1300 after the update give
            // a currentDiffPoint of 300.
            long currentDiffPoint = info.totalUserPoint - info.initTotalUserPoint;
            long afterTotalPoint = info.GetTermTotalPoint(Const.EventPointType.BP, after.termNumber);
            // If the term changed during the match, the earlier ranking no longer applies. If the
            // new term's total, say 200, is below the gain of 300, it is raised to 300 so the
            // before total becomes 0 rather than negative.
            if (before.termNumber != after.termNumber)
            {
                before.userRanking = null;
                if (afterTotalPoint - currentDiffPoint < 0)
                    afterTotalPoint = currentDiffPoint;
            }
            // A changed daily phase drops the before-match daily ranking in the same way.
            if (before.teamDailyPhase != after.teamDailyPhase)
            {
                before.teamDailyRanking = null;
            }
            after.totalPoint = afterTotalPoint;
            // Example: an after total of 5000 with a gain of 300 gives a before total of 4700; the
            // daily team totals are derived the same way from the group point.
            before.totalPoint = afterTotalPoint - currentDiffPoint;
            after.teamDailyTotalPoint = content.teamEventDailyGroup.point;
            before.teamDailyTotalPoint = after.teamDailyTotalPoint - currentDiffPoint;

            // The previous player is kept in beforePlayer before the reply's player replaces it,
            // both in state and in MyUserData.
            state.beforePlayer = state.player;
            state.player = content.player;
            MyUserData.Instance.UpdatePlayer(content.player);

            state.isClearTimeAttack = content.isClearTimeAttack;
            state.userShowdown = content.userShowdown;
            state.teamShowdownInfo.additionalAbilityPoint = content.additionalAbilityPoint;

            info.completeStory = content.finishStory;
            info.characterTypeForResult = info.completeStorySerif.characterType;

            // NOTE: 完走アイテム
            MyUserData.Instance.AddOrUpdateUserItem(content.userItems);

            // UpdateShowdownInfoData discards queued actions only while the state is Gaming, so
            // from here on it queues them again.
            state.showdownState = TeamShowdownState.ShowdownState.Animating;

            state.SaveResumeData();
        }

        public override void UpdateInfo(int eventId, OnSuccessUpdateInfo onSuccess, OnFailure onFailure)
        {
            var request = new ShowdownUpdateInfoRequest();
            request.parameters.Add("event_id", eventId);

            TeamShowdownState state = GetState();
            // The last seen action id is sent only once UpdateShowdownInfoData has recorded one.
            if (state.lastUserShowdownActionId != null)
            {
                request.parameters.Add("last_user_showdown_action_id", state.lastUserShowdownActionId.Value);
            }

            ApplicationLogic.Instance.Execute(request,
                delegate (Metadata metadata)
                {
                    if (metadata.isSuccess)
                    {
                        var response = metadata.backendResult.responseObject.GetContent<ShowdownUpdateInfoResponse>();
                        OnShowdownUpdateInfoSuccess(response);
                        if (onSuccess != null)
                        {
                            onSuccess.Invoke();
                        }
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                }, BackendOption.DontCallOnRequest);
        }

        public void OnShowdownUpdateInfoSuccess(ShowdownUpdateInfoResponse content)
        {
            UpdateShowdownInfoData(content);
        }

        /// <summary>
        /// Shared by the enter, complete and polling replies. It removes the local user's own
        /// entries from the allies list, modifying the reply's list itself. It replaces the cheer,
        /// teamwork and daily group data and advances the highest action id seen. It also keeps
        /// state.showdownActions as a queue of other users' actions waiting to play.
        /// </summary>
        public void UpdateShowdownInfoData(ShowdownUpdateInfoDataEntity updateInfo)
        {
            TeamShowdownState state = GetState();
            state.reentryRequired = updateInfo.reentryRequired;
            if (updateInfo.showdownAllies != null)
            {
                // NOTE: 放置B対応。バトル中にキススタンプが送られると、２重で表示されてしまう
                // プレイヤーのアリー狩人は外す。（自分以外のものは反映する）
                updateInfo.showdownAllies.RemoveAll(delegate (ShowdownAllyData player)
                {
                    return player.userId == MyUserData.Instance.id;
                });
                state.showdownAllies = updateInfo.showdownAllies;
            }

            // チアライブではちょっとした変化が上書きされて（コンボ切れ）
            // adapter.reloadChildViews(0) が適用されず表示が更新されない問題への対応として
            // service でキャッシュしてるチアデータの更新を行う
            state.teamEventCheers = updateInfo.teamEventCheers;
            MyUserData.Instance.teamEventCheers = updateInfo.teamEventCheers;
            state.userEventCheers = updateInfo.userEventCheers;

            // NOTE: 放置B対応
            state.teamworkPoint = updateInfo.teamEventFeverPoint;

            // NOTE: 全体工事対応
            state.teamEventDailyGroup = updateInfo.teamEventDailyGroup;

            // lastUserShowdownActionId tracks the highest id across all actions, own ones
            // included; userShowdownActions must be non-null here.
            foreach (UserShowdownActionData userAction in updateInfo.userShowdownActions)
            {
                if (state.lastUserShowdownActionId == null || state.lastUserShowdownActionId.Value < userAction.id)
                {
                    state.lastUserShowdownActionId = userAction.id;
                }
            }

            if (state.showdownState == TeamShowdownState.ShowdownState.Gaming)
            {
                // NOTE: 演出中に溜まってしまった「キス」を一旦破棄する
                state.showdownActions.Clear();
            }
            else
            {
                // Sorted by updatedAt, oldest first, so queued actions are appended in the order
                // they happened; the reply's list is sorted in place.
                updateInfo.userShowdownActions.Sort(
                    delegate (UserShowdownActionData a, UserShowdownActionData b)
                    {
                        return a.updatedAt.CompareTo(b.updatedAt);
                    });

                foreach (UserShowdownActionData userAction in updateInfo.userShowdownActions)
                {
                    // Only other users' unexpired actions are queued, and the id lookup keeps an
                    // action that arrives in two polls from being queued twice.
                    if (userAction.userId != MyUserData.Instance.id && !userAction.IsExpiredForPlaying())
                    {
                        if (state.showdownActions.Find(delegate (UserShowdownActionData ua)
                            {
                                return ua.id == userAction.id;
                            }) == null)
                        {
                            state.showdownActions.Add(userAction);
                        }
                    }
                }
                // Played, skipped or expired entries are removed; decrementing i after RemoveAt
                // re-checks the element that shifted into index i.
                for (int i = 0; i < state.showdownActions.Count; ++i)
                {
                    UserShowdownActionData action = state.showdownActions[i];
                    if (action.playingStatus == UserShowdownActionData.PlayingStatus.Played ||
                            action.playingStatus == UserShowdownActionData.PlayingStatus.Skipped ||
                            action.IsExpiredForPlaying())
                    {
                        state.showdownActions.RemoveAt(i);
                        --i;
                    }
                }
            }
        }
        public override void ConsumeItem(int eventId, int itemId, string teamEventCheerExpiredAt, OnSuccessConsumeItem onSuccess, OnFailure onFailure)
        {
            var request = new ShowdownConsumeItemRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("item_id", itemId);
            request.parameters.Add("team_event_cheer_expired_at", teamEventCheerExpiredAt);
            ApplicationLogic.Instance.Execute(request,
                delegate (Metadata metadata)
                {
                    if (metadata.isSuccess)
                    {
                        var response = metadata.backendResult.responseObject.GetContent<ShowdownConsumeItemResponse>();
                        // The item inventory is updated before onSuccess receives the card result;
                        // onSuccess is called directly, so it must be supplied.
                        OnConsumeCardSuccess(response);
                        onSuccess(response.cardResult);
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                });
        }

        private void OnConsumeCardSuccess(ShowdownConsumeItemResponse content)
        {
            MyUserData.Instance.AddOrUpdateUserItem(content.userItem);
        }
        public override void UserShowdownLevel(int eventId, OnSuccessUserShowdownLevel onSuccess, OnFailure onFailure)
        {
            var request = new ShowdownLevelRequest();
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request,
                delegate (Metadata metadata)
                {
                    if (metadata.isSuccess)
                    {
                        var response = metadata.backendResult.responseObject.GetContent<ShowdownLevelResponse>();
                        // The level goes straight to the caller and is not stored in state.
                        onSuccess(response.level);
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                });
        }
    }
}
