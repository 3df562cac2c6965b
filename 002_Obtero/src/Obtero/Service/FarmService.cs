/*
 * Sends the three farm queries to the backend through ApplicationLogic and returns their results
 * through callbacks. Each method fills a request's parameters under fixed snake_case keys and runs
 * it. On success it reads the typed response with GetContent. On failure it passes the metadata
 * unchanged to onFailure. The questionnaire search is the odd one out: it stores its teams in
 * state instead of handing them to the caller.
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
    public class FarmService : FarmServiceGenerated
    {
        /// <summary>
        /// The answer list is sent as given, so its order and any duplicates reach the server
        /// unchanged. isInTutorial is sent as an int, not a bool.
        /// </summary>
        public override void FarmSearchByQuestionnaire(int leagueID, List<int> answerIds, int isInTutorial, OnSuccessFarmSearchByQuestionnaire onSuccess, OnFailure onFailure)
        {
            FarmSearchByQuestionnaireRequest request = new FarmSearchByQuestionnaireRequest();
            request.parameters.Add("league_id", leagueID);
            request.parameters.Add("answer_ids", answerIds);
            request.parameters.Add("is_in_tutorial", isInTutorial);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    FarmSearchByQuestionnaireResponse response = metadata.backendResult.responseObject.GetContent<FarmSearchByQuestionnaireResponse>();
                    // The teams are written into the state reached through
                    // TeamAppealBoardServiceGenerated before onSuccess runs. The callback takes no
                    // arguments, so it has to read them from there.
                    TeamAppealBoardServiceGenerated.New().GetState().farmTeamAppealBoards = response.teamAppealInfos;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void FarmSearchByPrefecture(int leagueID, int prefecture, int isInTutorial, OnSuccessFarmSearchByPrefecture onSuccess, OnFailure onFailure)
        {
            FarmSearchByPrefectureRequest request = new FarmSearchByPrefectureRequest();
            request.parameters.Add("league_id", leagueID);
            request.parameters.Add("prefecture", prefecture);
            request.parameters.Add("is_in_tutorial", isInTutorial);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    FarmSearchByPrefectureResponse response = metadata.backendResult.responseObject.GetContent<FarmSearchByPrefectureResponse>();
                    // Unlike the questionnaire search, nothing is stored here; only the caller
                    // receives the team list.
                    onSuccess(response.teamAppealInfos);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void FarmUserAnswerInfo(OnSuccessFarmUserAnswerInfo onSuccess, OnFailure onFailure)
        {
            // The request carries no parameters. The answer ids come straight from the reply and
            // are stored nowhere here.
            FarmUserAnswerInfoRequest request = new FarmUserAnswerInfoRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    FarmUserAnswerInfoResponse response = metadata.backendResult.responseObject.GetContent<FarmUserAnswerInfoResponse>();
                    onSuccess(response.answerIds);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
