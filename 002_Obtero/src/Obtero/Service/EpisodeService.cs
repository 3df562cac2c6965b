/*
 * Sends friendship episode requests through ApplicationLogic.Instance.Execute and routes the
 * outcome: on success the typed response body goes to onSuccess, otherwise the metadata goes to
 * onFailure. Both methods build their request the same way, with the episode id as the only
 * parameter, and keep no state between calls.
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
    public class EpisodeService : EpisodeServiceGenerated
    {
        public override void Friendship(int friendshipEpisodeId, OnSuccessFriendship onSuccess, OnFailure onFailure)
        {
            FriendshipEpisodeRequest request = new FriendshipEpisodeRequest();
            // The id is added as given, with no range check, so a zero or negative id reaches the
            // request unchanged.
            request.parameters.Add("friendship_episode_id", friendshipEpisodeId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // The content is read only once isSuccess is true; on failure the response
                    // object is never touched and the metadata alone reaches onFailure.
                    FriendshipEpisodeResponse response = metadata.backendResult.responseObject.GetContent<FriendshipEpisodeResponse>();
                    onSuccess(response.body);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void KoshienWinningTeamFriendship(int koshienWinningTeamFriendshipEpisodeId, OnSuccessKoshienWinningTeamFriendship onSuccess, OnFailure onFailure)
        {
            KoshienWinningTeamFriendshipEpisodeRequest request = new KoshienWinningTeamFriendshipEpisodeRequest();
            request.parameters.Add("koshien_winning_team_friendship_episode_id", koshienWinningTeamFriendshipEpisodeId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    KoshienWinningTeamFriendshipEpisodeResponse response = metadata.backendResult.responseObject.GetContent<KoshienWinningTeamFriendshipEpisodeResponse>();
                    onSuccess(response.body);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
