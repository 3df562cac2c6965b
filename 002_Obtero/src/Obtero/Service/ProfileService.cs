/*
 * Wraps the profile and ranking backend calls. Most methods build a request from their arguments
 * and run it through ApplicationLogic; on success they hand the unpacked response to onSuccess,
 * and otherwise they pass the metadata to onFailure. Several calls also update shared data along
 * the way: cached players in MyUserData, team data for the user's own team, and team and ranking
 * pages kept in a ProfileState that GetState creates on first use. Ranking calls compare revision
 * ids through IsUpdated, so cached pages are cleared when the server's ranking changes.
 */
using UnityEngine;

using Beltelio.Logic.Backend;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Logic;

namespace Obtero.Service {
public class ProfileService : ProfileServiceGenerated
{
    /// <summary>
    /// userId wins when positive; userCode is sent only if userId is absent or not positive, and
    /// with neither the request goes out with no identifying parameter.
    /// </summary>
    public override void UserDetail(long? userId, string userCode, OnSuccessUserDetail onSuccess, OnFailure onFailure) {
        ProfileUserDetailRequest request = new ProfileUserDetailRequest();
        if (userId != null && userId.Value > 0)
            request.parameters.Add("user_id", userId.Value);
        else if (userCode != null && userCode.Length > 0)
            request.parameters.Add("user_code", userCode);

        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess) {
                ProfileUserDetailResponse content = metadata.backendResult.responseObject.GetContent<ProfileUserDetailResponse>();
                		
                // Only a player already held in MyUserData is refreshed; unknown players are not
                // added.
                if (MyUserData.Instance.GetPlayer(content.player.id) != null)
                    MyUserData.Instance.UpdatePlayer(content.player);
                
                // onSuccess receives the whole response, after any cache refresh above.
                onSuccess(content);
            } else {
                onFailure(metadata);
            }
        }));
    }

    /// <summary>
    /// Mirrors UserDetail, with playerId taking precedence over userId.
    /// </summary>
    public override void PlayerDetail(long? userId, long? playerId, OnSuccessPlayerDetail onSuccess, OnFailure onFailure) {
        ProfilePlayerDetailRequest request = new ProfilePlayerDetailRequest();
        if (playerId != null && playerId.Value > 0)
            request.parameters.Add("player_id", playerId.Value);
        else if (userId != null && userId.Value > 0)
            request.parameters.Add("user_id", userId.Value);

        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess) {
                ProfilePlayerDetailResponse content = metadata.backendResult.responseObject.GetContent<ProfilePlayerDetailResponse>();
                		
                if (MyUserData.Instance.GetPlayer(content.player.id) != null)
                    MyUserData.Instance.UpdatePlayer(content.player);
                
                onSuccess(content);
            } else {
                onFailure(metadata);
            }
        }));
    }

    /// <summary>
    /// No local data is updated on success; the new name is not written back here.
    /// </summary>
    public override void UserChangeName(string name, OnSuccessUserChangeName onSuccess, OnFailure onFailure) {
        ProfileUserChangeNameRequest request = new ProfileUserChangeNameRequest();
        request.parameters.Add("name", name);

        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess) {
                onSuccess();
            } else {
                onFailure(metadata);
            }
        }));
    }
    
    public override void UserChangeMessage(string message, OnSuccessUserChangeMessage onSuccess, OnFailure onFailure) {
        ProfileUserChangeMessageRequest request = new ProfileUserChangeMessageRequest();
        request.parameters.Add("message", message);

        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess) {
                onSuccess();
            } else {
                onFailure(metadata);
            }
        }));
    }

    /// <summary>
    /// Unlike the detail calls, both ids are sent when both are positive.
    /// </summary>
    public override void Simple(long? userId, long? playerId, OnSuccessSimple onSuccess, OnFailure onFailure) {
        ProfileSimpleRequest request = new ProfileSimpleRequest();
        if (playerId != null && playerId > 0)
            request.parameters.Add("player_id", playerId);
        if (userId != null && userId > 0)
            request.parameters.Add("user_id", userId);

        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess) {
                ProfileSimpleResponse content = metadata.backendResult.responseObject.GetContent<ProfileSimpleResponse>();
                // Only the player and friend status are passed on; nothing is cached.
                onSuccess(content.player, content.friendStatus);
            } else {
                onFailure(metadata);
            }
        }));
    }

    public override void Score(long? playerId, OnSuccessScore onSuccess, OnFailure onFailure) {
        ProfileScoreRequest request = new ProfileScoreRequest();
        // playerId is added as given, even when null.
        request.parameters.Add("player_id", playerId);

        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess) {
                ProfileScoreResponse content = metadata.backendResult.responseObject.GetContent<ProfileScoreResponse>();
                onSuccess(content.playerSeasonScores);
            } else {
                onFailure(metadata);
            }
        }));
    }

    public override void TotalScore(long playerId, OnSuccessTotalScore onSuccess, OnFailure onFailure) {
        ProfileTotalScoreRequest request = new ProfileTotalScoreRequest();
        request.parameters.Add("player_id", playerId);

        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess) {
                ProfileTotalScoreResponse content = metadata.backendResult.responseObject.GetContent<ProfileTotalScoreResponse>();
                onSuccess(content.playerTotalScore, content.playerTrophy, content.playerTrophyCount);
            } else {
                onFailure(metadata);
            }
        }));
    }
    /// <summary>
    /// Status values returned with a team; only MyTeam is tested here, to decide whether the
    /// response updates the user's own team data.
    /// </summary>
    public enum TeamMemberRequestStatus
    {
        MyTeam = 1,
        CanTransfer = 2,
        CanRequest = 3,
        Requested = 4,
        Disabled = 5
    }

    public override void Team(int? teamId, OnSuccessTeam onSuccess, OnFailure onFailure) {
        ProfileTeamRequest request = new ProfileTeamRequest();
        if(teamId != null)
            request.parameters.Add("team_id", teamId.Value);

        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess) {
                ProfileTeamResponse content = metadata.backendResult.responseObject.GetContent<ProfileTeamResponse>();

                ProfileState state = GetState();
                // ConvertAll with an identity lambda builds a new list typed as
                // TeamPlayerMinimumData, so the state and the callback below each get their own
                // list.
                state.teamPlayerDatas = content.players.ConvertAll<TeamPlayerMinimumData>((m) => m);
                if (content.teamMemberRequestStatus == TeamMemberRequestStatus.MyTeam)
                    MyUserData.Instance.UpdateUserTeamData(content.team);
                
                // When the game list has not been loaded yet, it is fetched first and onSuccess
                // fires only after that fetch succeeds; a failed list fetch reports its own
                // metadata through onFailure even though the team request succeeded.
                if (MyUserData.Instance.gameListResponse == null)
                {
                    GameServiceGenerated.New().List(
                        () =>
                        {
                            onSuccess(
                                content.team,
                                content.seasonTeamRanking,
                                content.players.ConvertAll<TeamPlayerMinimumData>((m) => m),
                                content.teamMemberRequestStatus,
                                content.backgroundImageNumber,
                                content.hasTeamQuestionnaire
                            );
                        },
                        (Obtero.Models.Data.Metadata meta) =>
                        {
                            onFailure(meta);
                        });
                }
                else
                {
                    onSuccess(
                        content.team,
                        content.seasonTeamRanking,
                        content.players.ConvertAll<TeamPlayerMinimumData>((m) => m),
                        content.teamMemberRequestStatus,
                        content.backgroundImageNumber,
                        content.hasTeamQuestionnaire
                    );
                }
            } else {
                onFailure(metadata);
            }
        }));
    }

    /// <summary>
    /// Default page size used when a caller passes rows of zero or less, and the fixed size used by
    /// the short Ranking overload.
    /// </summary>
    public const int NumPageRowsAtOnce = 30;

    public override void TeamRanking(int? page, int? teamId, int? blockId, int rows, OnSuccessTeamRanking onSuccess, OnFailure onFailure) {
        ProfileTeamRankingRequest request = new ProfileTeamRankingRequest();
        // Pages start at 1: null, 0 or negative page numbers all become page 1.
        request.parameters.Add("page", (page != null && page.Value > 0) ? page.Value : 1);
        // Rows of 0 or less fall back to NumPageRowsAtOnce, so rows 0 requests 30.
        request.parameters.Add("rows", (rows > 0) ? rows : NumPageRowsAtOnce);
        // team_id and block_id are optional filters, each sent only when supplied.
        if(teamId != null)
            request.parameters.Add("team_id", teamId.Value);
        if(blockId != null)
            request.parameters.Add("block_id", blockId.Value);

        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess) {
                ProfileTeamRankingResponse content = metadata.backendResult.responseObject.GetContent<ProfileTeamRankingResponse>();

                ProfileState state = GetState();
                // If the revision changed since the last stored page, earlier pages are dropped
                // before this one is stored, and hasUpdate tells the caller to rebuild its view.
                bool hasUpdate = IsUpdated(state.seasonTeamRankingRevisionId, content.seasonRankingRevisionId);
                if (hasUpdate)
                    state.ClearTeamRankingDatas();
                // The page is stored whether or not the revision changed.
                state.StoreTeamRankingResponse(content);

                onSuccess(
                    content.block,
                    content.seasonTeamRanking,
                    content.teamRankings,
                    content.pager,
                    content.updatedAt,
                    hasUpdate
                );
            } else {
                onFailure(metadata);
            }
        }));
    }

    public override void TeamScore(int teamId, OnSuccessTeamScore onSuccess, OnFailure onFailure) {
        ProfileTeamScoreRequest request = new ProfileTeamScoreRequest();
        request.parameters.Add("team_id", teamId);

        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess) {
                ProfileTeamScoreResponse content = metadata.backendResult.responseObject.GetContent<ProfileTeamScoreResponse>();
                
                ProfileState state = GetState();
                // Keeps the fetched scores in ProfileState under teamId before handing the same
                // values to the callback.
                state.SetTargetTeamScore(teamId, content.teamSeasonScores, content.teamTrophies, content.block, content.league);
                
                onSuccess(
                    content.teamSeasonScores,
                    content.teamTrophies,
                    content.totalTeamTrophiesNum,
                    content.block,
                    content.league
                );
            } else {
                onFailure(metadata);
            }
        }));
    }

    /// <summary>
    /// Convenience overload: converts the ranking type enum to its int value and always asks for
    /// NumPageRowsAtOnce rows.
    /// </summary>
    public void Ranking(int page, long playerId, Const.PlayerRankingType type, OnSuccessRanking onSuccess, OnFailure onFailure) {
        Ranking(page, playerId, (int)type, NumPageRowsAtOnce, onSuccess, onFailure);
    }
    /// <summary>
    /// Full form: page and rows are clamped the same way as in TeamRanking.
    /// </summary>
    public override void Ranking(int? page, long? playerId, int type, int rows, OnSuccessRanking onSuccess, OnFailure onFailure) {
        ProfileRankingRequest request = new ProfileRankingRequest();
        request.parameters.Add("page", (page != null && page.Value > 0) ? page.Value : 1);
        // A null playerId means the current user's own player.
        request.parameters.Add("player_id", playerId != null ? playerId.Value : MyUserData.Instance.playerId);
        request.parameters.Add("rows", (rows > 0) ? rows : NumPageRowsAtOnce);
        request.parameters.Add("type", type);

        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess) {
                ProfileRankingResponse content = metadata.backendResult.responseObject.GetContent<ProfileRankingResponse>();
                
                ProfileState state = GetState();
                bool hasUpdate = IsUpdated(state.seasonPlayerRankingRevisionId, content.seasonRankingRevisionId);
                if (hasUpdate)
                    state.ClearPlayerRankingDatas();
                state.StorePlayerRankingResponse(content);
                
                onSuccess(
                    content.seasonPlayerRanking,
                    content.playerRankings,
                    content.pager,
                    content.updatedAt,
                    hasUpdate
                );
            } else {
                onFailure(metadata);
            }
        }));
    }

    /// <summary>
    /// Lazily registers a ProfileState with StateManager on first use, so later calls share the
    /// same instance.
    /// </summary>
    public ProfileState GetState() {
        ProfileState state = StateManager.Instance.GetState<ProfileState>();
        if (state == null) {
            state = new ProfileState();
            StateManager.Instance.SetState(state);
        }
        return state;
    }

    /// <summary>
    /// True only when an earlier revision is known and the new one differs: prev 3 with current 4
    /// gives true, while prev 0 (nothing stored yet), current null, or prev 4 with current 4 all
    /// give false.
    /// </summary>
    bool IsUpdated(int prev, int? current) {
        return prev > 0 && current != null && prev != current.Value;
    }
}

} // end namespace
