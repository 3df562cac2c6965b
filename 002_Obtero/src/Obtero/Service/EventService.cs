/*
 * Wraps the event requests. Each request method fills a request's parameters and runs it through
 * ApplicationLogic.Instance.Execute. On success it reads the typed reply and calls onSuccess;
 * otherwise it passes the metadata to onFailure. Detail and the paged ranking calls also write
 * into the EventState held by StateManager, fetched or created through GetState, and they always
 * do so before onSuccess runs, so the callback sees the new data. CreatePager rebuilds paging from
 * the requested page, the reply's rows and the number of entries returned. The bool overloads only
 * turn a flag into the 1 or 0 that the int overloads send.
 */
using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class EventService : EventServiceGenerated
    {
        /// <summary>
        /// Returns the EventState held by StateManager. When none is stored yet, it creates one and
        /// registers it, so callers never receive null.
        /// </summary>
        public EventState GetState()
        {
            EventState state = StateManager.Instance.GetState<EventState>();
            if (state == null)
            {
                state = new EventState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        /// <summary>
        /// The ranking replies carry the page size but no pager: a full page means another may
        /// follow.
        /// </summary>
        private static PagerData CreatePager(int page, int rows, int count)
        {
            // Example: page 2, rows 20 and count 20 give lastPage 3, previousPage 1, nextPage 3
            // and totalEntries 40. Page 3, rows 20 and count 5 give lastPage 3, nextPage 0 and
            // totalEntries 45. With rows 0, lastPage stays at page and totalEntries equals count.
            int lastPage = (rows > 0 && count >= rows) ? page + 1 : page;
            // previousPage and nextPage use 0 for "no such page", so page 1 gets previousPage 0,
            // and firstPage is always 1 whatever page is passed.
            return new PagerData()
            {
                currentPage = page,
                firstPage = 1,
                lastPage = lastPage,
                previousPage = (page > 1) ? page - 1 : 0,
                nextPage = (page < lastPage) ? page + 1 : 0,
                totalEntries = (page - 1) * rows + count,
            };
        }

        /// <summary>
        /// Converts isNoRankings to 1 or 0 and hands everything else unchanged to the int overload,
        /// which sends it as is_no_rankings.
        /// </summary>
        public void Ranking(int? page, int eventId, int termNumber, Const.EventRaidType raidType, bool isNoRankings, OnSuccessRanking onSuccess, OnFailure onFailure)
        {
            Ranking(page, eventId, termNumber, raidType, isNoRankings ? 1 : 0, onSuccess, onFailure);
        }

        /// <summary>
        /// Does the same flag conversion as the Ranking overload, for the team ranking request.
        /// </summary>
        public void TeamRanking(int? page, int eventId, int termNumber, bool isNoRankings, OnSuccessTeamRanking onSuccess, OnFailure onFailure)
        {
            TeamRanking(page, eventId, termNumber, isNoRankings ? 1 : 0, onSuccess, onFailure);
        }

        public override void Detail(int eventId, OnSuccessDetail onSuccess, OnFailure onFailure)
        {
            EventDetailRequest request = new EventDetailRequest();
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    EventDetailResponse response = metadata.backendResult.responseObject.GetContent<EventDetailResponse>();
                    // Each listed EventState field is replaced by this reply's value, so nothing
                    // from an earlier Detail call is left in those fields.
                    EventState state = GetState();
                    state.headerStory = response.headerStory;
                    state.sourceReplacerUserEventPoints = response.userEventPoints;
                    state.sourceReplacerTeamEventPoints = response.teamEventPoints;
                    state.sourceReplacerEventUserRankings = response.eventUserRankings;
                    state.sourceReplacerEventTeamRanking = response.eventTeamRanking;
                    state.sourceReplacerEventUserDailyRanking = response.eventUserDailyRanking;
                    state.sourceReplacerEventTeamDailyRanking = response.eventTeamDailyRanking;
                    state.sourceReplacerLastPhase = response.lastPhase;
                    state.sourceReplacerIsCalcTerm = response.isCalcTerm;
                    state.sourceReplacerTeamEventDailyGroupDetailDatas = response.teamEventDailyGroups;
                    state.sourceReplacerTeamMultiRaid = response.teamMultiRaid;
                    state.sourceReplacerDuelGameInfo = response.duelGameInfo;
                    state.sourceReplacerUserEventCutiePoint = response.userEventCutiePoint;
                    state.sourceReplacerEventCutieUserRanking = response.eventCutieUserRanking;
                    state.sourceReplacerInformation = response.information;
                    // onSuccess is called only after the state writes, so code run from it can
                    // read the stored values. Only the opening story and the gifts travel through
                    // the callback itself.
                    onSuccess(response.openingStory, response.userGifts);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// page is optional, while event, term, raid type and the no-rankings flag are always sent.
        /// </summary>
        public override void Ranking(int? page, int eventId, int termNumber, Const.EventRaidType raidType, int isNoRankings, OnSuccessRanking onSuccess, OnFailure onFailure)
        {
            EventRankingRequest request = new EventRankingRequest();
            // page is sent only when given. When it is null the request carries no page, and the
            // success path below treats the result as page 1.
            if (page != null)
            {
                request.parameters.Add("page", page.Value);
            }
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("term_number", termNumber);
            // The enum is sent as its underlying int value.
            request.parameters.Add("raid_type", (int)raidType);
            request.parameters.Add("is_no_rankings", isNoRankings);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    EventRankingResponse response = metadata.backendResult.responseObject.GetContent<EventRankingResponse>();
                    // Page and rows are resolved once and used for both the stored copy and the
                    // pager, so the two agree. A missing rows becomes 0, which makes CreatePager
                    // report no following page.
                    int currentPage = page.HasValue ? page.Value : 1;
                    int rows = response.rows.HasValue ? response.rows.Value : 0;
                    // The ranking list is stored in EventState before onSuccess runs.
                    GetState().StoreRankingResponse(currentPage, rows, response.eventUserRankings);
                    // The pager's count is the number of entries in this reply, so a short page
                    // shows up as nextPage 0.
                    onSuccess(response.eventUserRanking, response.eventUserRankings, CreatePager(currentPage, rows, response.eventUserRankings.Count), false);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void CutieRanking(int? page, int eventId, int termNumber, int cutieId, OnSuccessCutieRanking onSuccess, OnFailure onFailure)
        {
            EventCutieRankingRequest request = new EventCutieRankingRequest();
            if (page != null)
            {
                request.parameters.Add("page", page.Value);
            }
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("term_number", termNumber);
            request.parameters.Add("cutie_id", cutieId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    EventCutieRankingResponse response = metadata.backendResult.responseObject.GetContent<EventCutieRankingResponse>();
                    int currentPage = page.HasValue ? page.Value : 1;
                    int rows = response.rows.HasValue ? response.rows.Value : 0;
                    // Follows the same paging flow as Ranking. The reply's eventUserRankings list
                    // goes through the same StoreRankingResponse call that Ranking uses, while
                    // eventCutieUserRanking goes only to the callback.
                    GetState().StoreRankingResponse(currentPage, rows, response.eventUserRankings);
                    onSuccess(response.eventCutieUserRanking, response.eventUserRankings, CreatePager(currentPage, rows, response.eventUserRankings.Count), false);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void CutieInfo(int eventId, int termNumber, OnSuccessCutieInfo onSuccess, OnFailure onFailure)
        {
            EventCutieInfoRequest request = new EventCutieInfoRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("term_number", termNumber);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    EventCutieInfoResponse response = metadata.backendResult.responseObject.GetContent<EventCutieInfoResponse>();
                    // There is no state or paging here: the cutie id and the rankings go straight
                    // to onSuccess.
                    onSuccess(response.cutieId, response.eventCutieUserRankings);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void TeamRanking(int? page, int eventId, int termNumber, int isNoRankings, OnSuccessTeamRanking onSuccess, OnFailure onFailure)
        {
            EventTeamRankingRequest request = new EventTeamRankingRequest();
            if (page != null)
            {
                request.parameters.Add("page", page.Value);
            }
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("term_number", termNumber);
            // is_no_rankings is sent as received, so callers of this overload pass 1 or 0
            // themselves; the bool overload does that for them.
            request.parameters.Add("is_no_rankings", isNoRankings);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    EventTeamRankingResponse response = metadata.backendResult.responseObject.GetContent<EventTeamRankingResponse>();
                    int currentPage = page.HasValue ? page.Value : 1;
                    int rows = response.rows.HasValue ? response.rows.Value : 0;
                    // Team lists go to StoreTeamRankingResponse rather than the user store. Paging
                    // is resolved the same way as in Ranking.
                    GetState().StoreTeamRankingResponse(currentPage, rows, response.eventTeamRankings);
                    onSuccess(response.eventTeamRanking, response.eventTeamRankings, CreatePager(currentPage, rows, response.eventTeamRankings.Count), false);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Information(int eventId, OnSuccessInformation onSuccess, OnFailure onFailure)
        {
            EventInformationRequest request = new EventInformationRequest();
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    EventInformationResponse response = metadata.backendResult.responseObject.GetContent<EventInformationResponse>();
                    // Only eventUserRanking is handed on, and nothing from this reply is stored.
                    onSuccess(response.eventUserRanking);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void TeamDailyRanking(int eventId, int? eventTeamDailyRankingPhase, OnSuccessTeamDailyRanking onSuccess, OnFailure onFailure)
        {
            EventTeamDailyRankingRequest request = new EventTeamDailyRankingRequest();
            request.parameters.Add("event_id", eventId);
            // Without a phase, the request leaves the key out. The reply's phase is what onSuccess
            // receives, along with the available phases and endAt.
            if (eventTeamDailyRankingPhase != null)
            {
                request.parameters.Add("event_team_daily_ranking_phase", eventTeamDailyRankingPhase.Value);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    EventTeamDailyRankingResponse response = metadata.backendResult.responseObject.GetContent<EventTeamDailyRankingResponse>();
                    onSuccess(response.teamEventDailyGroups, response.eventDailyGroupPhases, response.phase, response.endAt);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void PointInfo(int eventId, OnSuccessPointInfo onSuccess, OnFailure onFailure)
        {
            EventPointInfoRequest request = new EventPointInfoRequest();
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    EventPointInfoResponse response = metadata.backendResult.responseObject.GetContent<EventPointInfoResponse>();
                    // points are passed straight through, and nothing is stored.
                    onSuccess(response.points);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void TeamSizeDailyRanking(int? page, int eventId, int? phase, OnSuccessTeamSizeDailyRanking onSuccess, OnFailure onFailure)
        {
            EventTeamSizeDailyRankingRequest request = new EventTeamSizeDailyRankingRequest();
            if (page != null)
            {
                request.parameters.Add("page", page.Value);
            }
            request.parameters.Add("event_id", eventId);
            // phase is optional in the request. The stored state and the callback use
            // response.phase instead of this argument, so an omitted phase still ends up with the
            // reply's value.
            if (phase != null)
            {
                request.parameters.Add("phase", phase.Value);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    EventTeamSizeDailyRankingResponse response = metadata.backendResult.responseObject.GetContent<EventTeamSizeDailyRankingResponse>();
                    int currentPage = page.HasValue ? page.Value : 1;
                    int rows = response.rows.HasValue ? response.rows.Value : 0;
                    // Stores the page, rows, the reply's phase and the entries before onSuccess,
                    // which also gets the pager built from the entry count.
                    GetState().StoreTeamDailyRankingResponse(currentPage, rows, response.phase, response.eventTeamDailyRankings);
                    onSuccess(response.eventTeamDailyRanking, response.eventTeamDailyRankings, CreatePager(currentPage, rows, response.eventTeamDailyRankings.Count), response.eventDailyPhases, response.phase, response.endAt, false);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void UserSizeDailyRanking(int? page, int eventId, int? phase, OnSuccessUserSizeDailyRanking onSuccess, OnFailure onFailure)
        {
            EventUserSizeDailyRankingRequest request = new EventUserSizeDailyRankingRequest();
            if (page != null)
            {
                request.parameters.Add("page", page.Value);
            }
            request.parameters.Add("event_id", eventId);
            if (phase != null)
            {
                request.parameters.Add("phase", phase.Value);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    EventUserSizeDailyRankingResponse response = metadata.backendResult.responseObject.GetContent<EventUserSizeDailyRankingResponse>();
                    int currentPage = page.HasValue ? page.Value : 1;
                    int rows = response.rows.HasValue ? response.rows.Value : 0;
                    // Mirrors TeamSizeDailyRanking, but writes the user daily list through
                    // StoreUserDailyRankingResponse.
                    GetState().StoreUserDailyRankingResponse(currentPage, rows, response.phase, response.eventUserDailyRankings);
                    onSuccess(response.eventUserDailyRanking, response.eventUserDailyRankings, CreatePager(currentPage, rows, response.eventUserDailyRankings.Count), response.eventDailyPhases, response.phase, response.endAt, false);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void PointIncentiveLevel(int eventId, OnSuccessPointIncentiveLevel onSuccess, OnFailure onFailure)
        {
            PointIncentiveLevelRequest request = new PointIncentiveLevelRequest();
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // The reply body is not read, so success only triggers the argument-less
                    // onSuccess.
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void UpdateExternalMissionProgress(int eventId, OnSuccessUpdateExternalMissionProgress onSuccess, OnFailure onFailure)
        {
            UpdateExternalMissionProgressRequest request = new UpdateExternalMissionProgressRequest();
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // As in PointIncentiveLevel, success carries no data to the callback.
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
