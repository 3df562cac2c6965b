/*
 * Wraps the game backend endpoints and keeps the shared GameState and MyUserData in step with
 * their responses. Each request method fills named parameters, runs the request through
 * ApplicationLogic.Instance.Execute, and on success copies response content into state before
 * calling onSuccess; on failure it hands the metadata to onFailure. The in-game action endpoints
 * (submit, update, yell, skill, switch, cheer) all pass through DTUpdateData. It sets the polling
 * interval, cheer counts and timeline, then chains CheckGetTeams and CheckGetInnings to refetch
 * data whose server epoch is newer. Timeline history, yell history and archive lookups check local
 * caches first and request only when the cache falls short.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using At.Pkgs.Logging;
using Enum = System.Enum;

using Beltelio.Logic;
using Beltelio.Logic.Backend;

using Obtero;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Models.State;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;



namespace Obtero.Service
{
	public class GameService : GameServiceGenerated
	{
        /// <summary>
        /// Size of the timeline window that DTHistory and DTLiveHistory try to serve from the local
        /// cache before asking the backend.
        /// </summary>
        public const int MAX_TIMELINE_COUNT = 20;
        /// <summary>
        /// Page size used by ArchiveList when it slices the cached season archives.
        /// </summary>
        public const int MAX_GAME_ARCHIVE_COUNT = 20;
        private const int DEFAULT_FIRST_YELL_VALUE = 1;
        private const int NON_DEFAULT_FIRST_YELL_VALUE = 0;

        /// <summary>
        /// Name of the response header read after every timeline-producing call; DTUpdateData turns
        /// its value into state.pollingTimeInterval.
        /// </summary>
        public const string TimelineIntervalKey = "X-OBTERO-UPDATE-INFO-INTERVAL-SECONDS";


        public GameService()
		{
		}

		/// <summary>
		/// Requests the playing info for gameId and stores it through SetPlayingInfo before
		/// onSuccess, so the callback already sees the updated selected game.
		/// </summary>
		public override void PlayingInfo(long gameId, GameServiceGenerated.OnSuccessPlayingInfo onSuccess, AbstractService.OnFailure onFailure)
		{
			GamePlayingInfoRequest request = new GamePlayingInfoRequest();

			request.parameters.Add("game_id", gameId);

			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			{
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GamePlayingInfoResponse>();
					
					SetPlayingInfo(response);
					
					onSuccess.Invoke();
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}

		/// <summary>
		/// A null response is ignored. Otherwise selectedGame.playingInfo is overwritten, so a game
		/// detail must already be selected. The returned player is merged into mainPlayer only when
		/// its id is the current user's playerId.
		/// </summary>
		public void SetPlayingInfo(GamePlayingInfoResponse content)
		{
			if(content == null)
			{
				return;
			}

			GameState state = GetState();
			GameState.GameDetailData detail = state.selectedGame;
			
			detail.playingInfo = content.playingInfo;
			
			if (MyUserData.Instance.playerId == content.playingInfo.player.id)
			{
				MyUserData.Instance.mainPlayer.Merge(content.playingInfo.player);
			}
		}
		
		/// <summary>
		/// Goes to the backend only when IsGameListUpdate reports that the list needs refreshing.
		/// Otherwise onSuccess fires at once and callers keep using the stored gameListResponse.
		/// </summary>
		public override void List(GameServiceGenerated.OnSuccessList onSuccess, AbstractService.OnFailure onFailure)
		{
			if (MyUserData.Instance.IsGameListUpdate())
			{
				GameListRequest request = new GameListRequest();
				
				ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
				{
					if(metadata.isSuccess) {
						var response = metadata.backendResult.responseObject.GetContent<GameListResponse>();
						
						// Season master data and next season are updated before SetList, so
						// anything reading the new list sees the matching season.
						MasterDataManager.UpdateSeason(response.season);
						MasterDataManager.nextSeason = response.nextSeason;

						MyUserData.Instance.UpdateRemainStaminaRecoveryCount(response.remainStaminaRecoveryCount);
						// Weather is copied only while that game function is enabled; otherwise
						// todayWeather keeps its previous value.
						if( ApplicationLogic.IsEnableGameFunction( ApplicationLogic.GameFunction.Enable_Revive_Weather ) )
						{
							MyUserData.Instance.todayWeather = response.weatherAttribute;
						}

						SetList(response);
						
						onSuccess.Invoke();
					} else {
						onFailure.Invoke(metadata);
					}
				});
			}else{
				onSuccess.Invoke();
			}
		}
		
		/// <summary>
		/// Stores the whole list response on MyUserData; a null response leaves the previous list
		/// in place.
		/// </summary>
		public void SetList(GameListResponse content)
		{
			if (content != null)
			{
				MyUserData.Instance.gameListResponse = content;
			}
		}

		/// <summary>
		/// Requests team data for gameId and applies it through SetTeams before onSuccess.
		/// </summary>
		public override void Teams(long gameId, GameServiceGenerated.OnSuccessTeams onSuccess, AbstractService.OnFailure onFailure)
		{
			GameTeamsRequest request = new GameTeamsRequest();

			request.parameters.Add("game_id", gameId);

			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			{
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameTeamsResponse>();
					
					SetTeams(response);
					
					onSuccess.Invoke();
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}

		/// <summary>
		/// Replaces the selected game's team-related fields and merges the game record into
		/// detail.data. A null response changes nothing.
		/// </summary>
		public void SetTeams(GameTeamsResponse content)
		{
			if (content != null)
			{
				GameState state = GetState();
				GameState.GameDetailData detail = state.selectedGame;

				detail.block = content.block;
				detail.data.Merge(content.game);

				detail.gameTeams = content.gameTeams;
				// Re-points detail.data.team and otherTeam at the fresh objects in gameTeams by
				// id. For example, if data.team.id is 7 and gameTeams holds a team with id 7,
				// data.team becomes that object. Teams with no matching id are left as they were.
				foreach (GameTeamData team in content.gameTeams)
				{
					if (detail.data.team.id == team.team.id)
					{
						detail.data.team = team.team;
					}
					if (detail.data.otherTeam.id == team.team.id)
					{
						detail.data.otherTeam = team.team;
					}
				}

				// CheckGetTeams compares this stored epoch against the server's to decide whether
				// to refetch.
				detail.apiTeamModifiedEpoch = content.modifiedEpoch;
				detail.switchHistories = content.switchHistories;
				detail.pitcherRecord = content.pitcherRecord;
				detail.season =content.season;
				// Runs after gameTeams is assigned because UpdateGameCheerInfo looks up the user's
				// team in detail.gameTeams.
				UpdateGameCheerInfo(content.gameCheerInfo);
			}
		}

		/// <summary>
		/// Requests inning data for gameId starting at playAtInning and applies it through
		/// SetInnings.
		/// </summary>
		public override void Innings( long gameId, int playAtInning, GameServiceGenerated.OnSuccessInnings onSuccess, AbstractService.OnFailure onFailure )
		{
			GameInningsRequest request = new GameInningsRequest();
			
			request.parameters.Add("game_id", gameId);
			request.parameters.Add("play_at_inning", playAtInning);
			
			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			{
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameInningsResponse>();
					
					SetInnings(playAtInning, response);
					
					onSuccess.Invoke();
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}

		public void SetInnings(int playAtInning, GameInningsResponse content)
		{
			if (content != null)
			{
				GameState state = GetState();

				GameState.GameDetailData detail = state.selectedGame;
				
				// Records the inning that was asked for, not one taken from the response, so later
				// callers know which inning the stored innings belong to.
				detail.apiLastGetInning = playAtInning;

				detail.gameInnings = content.gameInnings;
				detail.apiInningsModifiedEpoch = content.modifiedEpoch;

				//ライブ配信情報関連(2016/11/21)
				detail.isLiveWatching			= content.isLiveWatching ;
				detail.isEnabledLiveWatching	= content.isEnabledLiveWatching ;
				// The nullable flag maps null or 0 to false and any other value to true.
				detail.isAdVideoAvailable = content.isAdVideoAvailable.GetValueOrDefault() == 0 ? false : true;
			}
		}
		
		/// <summary>
		/// Fetches teams, then innings, in sequence. When task.OnFinish fires, onFailure is called
		/// with the last failed step's metadata, otherwise onSuccess is called.
		/// </summary>
		public virtual void Detail(long gameId, int playAtInning, GameServiceGenerated.OnSuccessList onSuccess, AbstractService.OnFailure onFailure)
		{
			// Shared by both step closures and read only in OnFinish; whether it is still null
			// there is the sole test that decides between onSuccess and onFailure.
			Metadata failedMetadata = null;
			Task<string> task = new Task<string>();
			task.Add((Task<string>.Callbacks callbacks, string lastResult) =>
			         {
				Teams(gameId
				      , () =>
				      {
					callbacks.onFinish(Metadata.CreateSuccess());
				},(Metadata metadata) =>
				      {
					failedMetadata = metadata;
					callbacks.onFinish(metadata);
				});
			});
			task.Add((Task<string> .Callbacks callbacks, string lastResult) =>
			         {
				Innings(gameId, playAtInning
				        , () =>
				        {
					callbacks.onFinish(Metadata.CreateSuccess());
				}, (Metadata metadata) =>
				        {
					failedMetadata = metadata;
					callbacks.onFinish(metadata);
				});
			});
			task.OnFinish(() =>
			              {
				if (failedMetadata != null)
				{
					onFailure.Invoke(failedMetadata);
					return;
				}
				onSuccess.Invoke();
			});
			task.Start();
		}

		/// <summary>
		/// Stores the history start date and entries on the GameState itself rather than on
		/// selectedGame, so it works with no game selected.
		/// </summary>
		public override void History( string date, GameServiceGenerated.OnSuccessHistory onSuccess, AbstractService.OnFailure onFailure )
		{
			GameHistoryRequest request = new GameHistoryRequest();
			
			request.parameters.Add("date", date);
			
			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			{
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameHistoryResponse>();

					GameState state = GetState();
					state.historyStartDate = response.startDate;
					state.historys = response.gameHistories;

					onSuccess.Invoke();
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}

		/// <summary>
		/// actionId is nullable and is added to the parameters as is, null included; each parameter
		/// is written to the Unity log before sending.
		/// </summary>
		public override void DTSubmit( int actionType, int? actionId, string message, long seqNumber, long gameId, GameServiceGenerated.OnSuccessDTSubmit onSuccess, AbstractService.OnFailure onFailure )
		{
			GameDTSubmitRequest request = new GameDTSubmitRequest();
			
			request.parameters.Add("action_type", actionType);
			request.parameters.Add("action_id", actionId);
			request.parameters.Add("message", message);
			request.parameters.Add("seq_number", seqNumber);
			request.parameters.Add("game_id", gameId);
			
			foreach(KeyValuePair<string,object> pair in request.parameters)
			{
				Debug.Log(pair.Key + ":" + pair.Value);
			}

			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			{
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameDTSubmitResponse>();
					
					// The interval header may be absent; DTUpdateData then resets the polling
					// interval to its default.
					DTUpdateData(response, metadata.backendResult.GetResponseHeader(TimelineIntervalKey), () =>
					             {
						onSuccess.Invoke();
					}, (Metadata Metadata) =>
					             {
						onFailure.Invoke(metadata);
					});
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}

		/// <summary>
		/// Same flow as DTSubmit but sends only the game and sequence number and passes
		/// BackendOption.DontCallOnRequest to Execute.
		/// </summary>
		public override void DTUpdate( long gameId, long seqNumber, GameServiceGenerated.OnSuccessDTUpdate onSuccess, AbstractService.OnFailure onFailure )
		{
			GameDTUpdateRequest request = new GameDTUpdateRequest();
			
			request.parameters.Add("game_id", gameId);
			request.parameters.Add("seq_number", seqNumber);

			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			{
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameDTUpdateResponse>();

					DTUpdateData(response, metadata.backendResult.GetResponseHeader(TimelineIntervalKey), () =>
					             {
						onSuccess.Invoke();
					}, (Metadata Metadata) =>
					             {
						onFailure.Invoke(metadata);
					});

				} else {
					onFailure.Invoke(metadata);
				}
			},Beltelio.Logic.Backend.BackendOption.DontCallOnRequest);
		}

		/// <summary>
		/// Before requesting, tries to serve the window of up to MAX_TIMELINE_COUNT entries ending
		/// at sinceSeqNumber from the cached timeline, but only when sinceSeqNumber lies within the
		/// sequence range already fetched.
		/// </summary>
		public override void DTHistory(long gameId, long sinceSeqNumber, GameServiceGenerated.OnSuccessDTHistory onSuccess, AbstractService.OnFailure onFailure)
		{
			GameState.GameDetailData detail = GetState().selectedGame;
			if (detail.apiFirstGetSeqNumber <= sinceSeqNumber && sinceSeqNumber <= detail.apiLastGetSeqNumber) 
			{
				// For example, since 50 gives from 30 and an expected count of 20. Since 10 gives
				// from -10, which is clamped to 1 and gives an expected count of 9.
				long from = sinceSeqNumber - MAX_TIMELINE_COUNT;
				from = (from > 1) ? from : 1;
				long expectedCount = sinceSeqNumber - from;
				List<GameTimelineLargeData> currentTimelines = detail.GetTimeline(from, sinceSeqNumber);
				// Only a complete window counts as a cache hit. Any gap falls through to the
				// backend request.
				if(currentTimelines.Count == expectedCount)
				{
					detail.MergeTimeline(currentTimelines);
					onSuccess.Invoke();
					return;
				}
			}
			
			GameDTHistoryRequest request = new GameDTHistoryRequest();
			
			request.parameters.Add("game_id", gameId);
			request.parameters.Add("since_seq_number", sinceSeqNumber);
			
			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			{
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameDTHistoryResponse>();
					
					GameState state = GetState();

					GameState.GameDetailData d = state.selectedGame;
					// Fetched entries are merged into the selected game's timeline rather than
					// replacing it.
					d.MergeTimeline(response.gameTimelines);

					onSuccess.Invoke();
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}

		/// <summary>
		/// Live variant of DTUpdate that adds my_team_id; it decodes the same GameDTUpdateResponse
		/// type and also passes DontCallOnRequest.
		/// </summary>
		public override void DTUpdateLive(long gameId, long seqNumber, long myTeamId, GameServiceGenerated.OnSuccessDTUpdateLive onSuccess, AbstractService.OnFailure onFailure)
		{
			GameDTUpdateLiveRequest request = new GameDTUpdateLiveRequest();
			request.parameters.Add("game_id", gameId);
			request.parameters.Add("seq_number", seqNumber);
			request.parameters.Add("my_team_id", myTeamId);
			ApplicationLogic.Instance.Execute( request, (Metadata metadata) =>
			          {
				if (metadata.isSuccess)
				{
					var response = metadata.backendResult.responseObject.GetContent<GameDTUpdateResponse>();
					
					DTUpdateData(response, metadata.backendResult.GetResponseHeader(TimelineIntervalKey), () =>
					             {
						onSuccess.Invoke();
					}, (Metadata Metadata) =>
					             {
						onFailure.Invoke(metadata);
					});
				}
				else
				{
					onFailure.Invoke(metadata);
				}
			}, BackendOption.DontCallOnRequest);
		}

		/// <summary>
		/// Live variant of DTHistory with the same cache window check; my_team_id is sent only when
		/// the backend is actually called.
		/// </summary>
		public override void DTLiveHistory(long gameId, long sinceSeqNumber, long myTeamId, GameServiceGenerated.OnSuccessDTLiveHistory onSuccess, AbstractService.OnFailure onFailure)
		{
			GameState.GameDetailData detail = GetState().selectedGame;
			if (detail.apiFirstGetSeqNumber <= sinceSeqNumber && sinceSeqNumber <= detail.apiLastGetSeqNumber) 
			{
				long from = sinceSeqNumber - MAX_TIMELINE_COUNT;
				from = (from > 1) ? from : 1;
				long expectedCount = sinceSeqNumber - from;
				List<GameTimelineLargeData> currentTimelines = detail.GetTimeline(from, sinceSeqNumber);
				if(currentTimelines.Count == expectedCount)
				{
					detail.MergeTimeline(currentTimelines);
					onSuccess.Invoke();
					return;
				}
			}
			
			GameDTLiveHistoryRequest request = new GameDTLiveHistoryRequest();
			
			request.parameters.Add("game_id", gameId);
			request.parameters.Add("since_seq_number", sinceSeqNumber);
			request.parameters.Add("my_team_id", myTeamId);
			
			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			{
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameDTHistoryResponse>();
					
					GameState state = GetState();
					
					GameState.GameDetailData d = state.selectedGame;
					d.MergeTimeline(response.gameTimelines);
					
					onSuccess.Invoke();
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}

		/// <summary>
		/// Saves the edited phrase on the backend and merges the returned userPhrase into
		/// MyUserData before onSuccess.
		/// </summary>
		public override void UpdatePhrase(long userPhraseId, string phrase, GameServiceGenerated.OnSuccessUpdatePhrase onSuccess, AbstractService.OnFailure onFailure)
		{
			GameDTUpdatePhraseRequest request = new GameDTUpdatePhraseRequest();
			request.parameters.Add("user_phrase_id", userPhraseId);
			request.parameters.Add("phrase", phrase);

			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			   {
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameDTUpdatePhraseResponse>();

					MyUserData.Instance.UpdateUserPhrases(response.userPhrase);
					onSuccess.Invoke();
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}

		/// <summary>
		/// The player data is applied through SetYell first. onSuccess receives the response only
		/// after DTUpdateData and any team or innings refetch it triggers have finished.
		/// </summary>
		public override void Yell(long playerId, long seqNumber, long gameId, int nextInning, GameServiceGenerated.OnSuccessYell onSuccess, AbstractService.OnFailure onFailure)
		{
			GameYellRequest request = new GameYellRequest();
			
			request.parameters.Add("player_id", playerId);
			request.parameters.Add("seq_number", seqNumber);
			request.parameters.Add("game_id", gameId);
			request.parameters.Add("next_inning", nextInning);
			
			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			                                  {
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameYellResponse>();
					
					SetYell(response);
					
					DTUpdateData(response, metadata.backendResult.GetResponseHeader(TimelineIntervalKey), () =>
					             {
						onSuccess.Invoke(response);
					}, (Metadata Metadata) =>
					             {
						onFailure.Invoke(metadata);
					});
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}

		/// <summary>
		/// Merges the returned player into mainPlayer without comparing ids, unlike SetPlayingInfo
		/// and SetSetSkill.
		/// </summary>
		public void SetYell(GameYellResponse content)
		{
			if (content != null)
			{
				PlayerMinimumData player = content.player;
				MyUserData.Instance.mainPlayer.Merge(player);
			}
		}

		/// <summary>
		/// Same shape as Yell: SetSetSkill applies the player changes, then DTUpdateData updates
		/// the timeline before onSuccess gets the response.
		/// </summary>
		public override void SetSkill(int skillId, long seqNumber, long userGameItemId, long gameId, int nextInning, GameServiceGenerated.OnSuccessSetSkill onSuccess, AbstractService.OnFailure onFailure)
		{
			GameSetSkillRequest request = new GameSetSkillRequest();
			
			request.parameters.Add("skill_id", skillId);
			request.parameters.Add("seq_number", seqNumber);
			request.parameters.Add("user_game_item_id", userGameItemId);
			request.parameters.Add("game_id", gameId);
			request.parameters.Add("next_inning", nextInning);
			
			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			                                  {
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameSetSkillResponse>();
					
					SetSetSkill(response);
					
					DTUpdateData(response, metadata.backendResult.GetResponseHeader(TimelineIntervalKey), () =>
					             {
						onSuccess.Invoke(response);
					}, (Metadata Metadata) =>
					             {
						onFailure.Invoke(metadata);
					});
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}
		
		/// <summary>
		/// Replaces the selected game's playingInfo. The returned player is merged into mainPlayer
		/// only if it is the user's own, and into the game's player entry if GetGamePlayerData
		/// finds one for that id.
		/// </summary>
		public void SetSetSkill(GameSetSkillResponse content)
		{
			if (content != null)
			{
				GameState state = GetState();
				GameState.GameDetailData detail = state.selectedGame;

				PlayerNormalData player = content.playingInfo.player;
				detail.playingInfo = content.playingInfo;

				if (MyUserData.Instance.playerId == player.id)
				{
					MyUserData.Instance.mainPlayer.Merge(player);
				}
				
				GamePlayerData playerData = detail.GetGamePlayerData(player.id);
				if (playerData != null)
				{
					playerData.player.Merge(player);
				}
			}
		}

		/// <summary>
		/// The outgoing player is merged into mainPlayer and the incoming one into the selected
		/// game's player entry. Both happen before the timeline update.
		/// </summary>
		public override void PlayerSwitch(long seqNumber, long gameId, int nextInning, GameServiceGenerated.OnSuccessPlayerSwitch onSuccess, AbstractService.OnFailure onFailure)
		{
			GamePlayerSwitchRequest request = new GamePlayerSwitchRequest();
			
			request.parameters.Add("seq_number", seqNumber);
			request.parameters.Add("game_id", gameId);
			request.parameters.Add("next_inning", nextInning);
			
			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			                                  {
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GamePlayerSwitchResponse>();
					
					GameState state = GetState();
					GameState.GameDetailData detail = state.selectedGame;
					
					PlayerMinimumData fromPlayer = response.fromPlayer;
					MyUserData.Instance.mainPlayer.Merge(fromPlayer);
					
					GamePlayerData playerData = detail.GetGamePlayerData(response.toPlayer.id);
					playerData.player.Merge(response.toPlayer);
					
					DTUpdateData(response, metadata.backendResult.GetResponseHeader(TimelineIntervalKey), () =>
					             {
						onSuccess.Invoke(response);
					}, (Metadata Metadata) =>
					             {
						onFailure.Invoke(metadata);
					});
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}

		/// <summary>
		/// Same as PlayerSwitch but names the incoming player explicitly through player_id.
		/// </summary>
		public override void PlayerSwitchWithDesignated(long seqNumber, long gameId, long playerId, int nextInning, GameServiceGenerated.OnSuccessPlayerSwitchWithDesignated onSuccess, AbstractService.OnFailure onFailure)
		{
			GamePlayerSwitchWithDesignatedRequest request = new GamePlayerSwitchWithDesignatedRequest();
			
			request.parameters.Add("seq_number", seqNumber);
			request.parameters.Add("game_id", gameId);
			request.parameters.Add("player_id", playerId);
			request.parameters.Add("next_inning", nextInning);
			
			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			                                  {
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GamePlayerSwitchWithDesignatedResponse>();
					
					GameState state = GetState();
					GameState.GameDetailData detail = state.selectedGame;
					
					PlayerMinimumData fromPlayer = response.fromPlayer;
					MyUserData.Instance.mainPlayer.Merge(fromPlayer);
					
					GamePlayerData playerData = detail.GetGamePlayerData(response.toPlayer.id);
					playerData.player.Merge(response.toPlayer);
					
					DTUpdateData(response, metadata.backendResult.GetResponseHeader(TimelineIntervalKey), () =>
					             {
						onSuccess.Invoke(response);
					}, (Metadata Metadata) =>
					             {
						onFailure.Invoke(metadata);
					});
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}
		
		

		/// <summary>
		/// teamId is an int here while gameId and seqNumber are longs; all three go into the
		/// request unchanged.
		/// </summary>
		public override void Cheer(long gameId, int teamId, long seqNumber, GameServiceGenerated.OnSuccessCheer onSuccess, AbstractService.OnFailure onFailure)
		{
			GameCheerRequest request = new GameCheerRequest();
			
			request.parameters.Add("team_id", teamId);
			request.parameters.Add("seq_number", seqNumber);
			request.parameters.Add("game_id", gameId);
			
			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			{
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameCheerResponse>();
					
					SetCheer(response);
					
					DTUpdateData(response, metadata.backendResult.GetResponseHeader(TimelineIntervalKey), () =>
					{
						onSuccess.Invoke(response);
					}, (Metadata Metadata) =>
					{
						onFailure.Invoke(metadata);
					});
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}
		
		/// <summary>
		/// Merges the returned player into mainPlayer only when a response exists and a game is
		/// selected.
		/// </summary>
		public void SetCheer(GameCheerResponse content)
		{
			GameState state = GetState();
			GameState.GameDetailData detail = state.selectedGame;

			if (content != null && detail != null)
			{
				PlayerMinimumData player = content.player;
				MyUserData.Instance.mainPlayer.Merge(player);
			}
		}

		/// <summary>
		/// Shared tail of every timeline-producing call. A null entity, state or selected game
		/// makes it report success without touching anything. Passing isCheckEpoch as false skips
		/// the team and innings refetch checks.
		/// </summary>
		public void DTUpdateData(GameDTUpdateResponseDataEntity entity, string timelineIntervalString, Action onSuccess, AbstractService.OnFailure onFailure, bool isCheckEpoch = true)
		{
			if (entity == null)
			{
				onSuccess();
				return;
			}
			
			GameState state = GetState();
			if (state == null)
			{
				onSuccess();
				return;
			}

			GameState.GameDetailData detail = state.selectedGame;
			if (detail == null)
			{
				onSuccess();
				return;
			}
			if (timelineIntervalString != null)
			{
				// The header must hold an integer string, since int.Parse throws otherwise. Values
				// below 5 leave the current interval unchanged: 3 keeps the old value, while 10
				// sets 10.
				int interval = int.Parse(timelineIntervalString);
				if (interval >= 5F)
				{
					state.pollingTimeInterval = interval;
				}
			}
			else
			{
				// With no header, the polling interval falls back to 5.
				state.pollingTimeInterval = 5F;
			}
			// Cheer counts and timeline are merged before the epoch checks, so they land even if a
			// later refetch fails.
			UpdateGameCheerInfo(entity.gameCheerInfo);
			detail.MergeTimeline(entity.gameTimelines);
			if (isCheckEpoch)
			{
				// Teams are checked first and innings only after that step succeeds. A failure at
				// either step goes straight to onFailure and the remaining steps are skipped.
				CheckGetTeams(detail, entity.teamsModifiedEpoch
				              , () =>
				              {
					CheckGetInnings(detail, entity.inningsModifiedEpoch
					                , () =>
					                {
						onSuccess();
					}, (Metadata meta) =>
					                {
						onFailure(meta);
					});
				}, (Metadata meta) =>
				              {
					onFailure(meta);
				});
			}
			else
			{
				onSuccess();
			}
		}

		/// <summary>
		/// Stores the cheer info on the selected game and copies remainCheerCount from the entry
		/// belonging to the user's team. A null list, state or selected game leaves everything
		/// unchanged.
		/// </summary>
		private void UpdateGameCheerInfo(List<GameCheerInfoData> gameCheerInfo)
		{
			if (gameCheerInfo == null)
			{
				return;
			}
			GameState state = GetState();
			if (state == null)
			{
				return;
			}
			GameState.GameDetailData detail = state.selectedGame;
			if (detail == null)
			{
				return;
			}
			
			detail.cheerInfo = gameCheerInfo;
			if (gameCheerInfo != null)
			{
				int teamId = 0;
				// The user's team is the first game team whose blockId equals the user team's
				// blockId. If none matches, teamId stays 0 and only an entry with teamId 0 could
				// update the count.
				foreach (GameTeamData team in detail.gameTeams)
				{
					if (team.team.blockId == MyUserData.Instance.team.blockId)
					{
						teamId = team.team.id;
						break;
					}
				}
				// If several entries match, the last one wins; if none match, remainCheerCount
				// keeps its old value.
				foreach (GameCheerInfoData info in gameCheerInfo)
				{
					if (info != null && info.teamId == teamId)
					{
						detail.remainCheerCount = info.remainCheerCount;
					}
				}
			}
		}

		public delegate void OnSuccessCheckSwitch();
		public delegate void OnSuccessCheckTeams();
		public delegate void OnSuccessCheckInnings();
		/// <summary>
		/// Refetches innings only when the stored epoch compares lower than the server's. An equal
		/// or greater epoch calls onSuccess without a request.
		/// </summary>
		public void CheckGetInnings(GameState.GameDetailData detail, string inningsModifiedEpoch, OnSuccessCheckInnings onSuccess, AbstractService.OnFailure onFailure)
		{
			if (detail.apiInningsModifiedEpoch.CompareTo(inningsModifiedEpoch) < 0) 
			{
				// Refetches from the game's currentInning, which also becomes apiLastGetInning
				// through SetInnings.
				Innings(detail.data.id, detail.data.currentInning
				        , () => 
				        {
					onSuccess();
				}, (Metadata meta) =>
				        {
					onFailure(meta);
				});
			} 
			else 
			{
				onSuccess();
			}
		}
		/// <summary>
		/// Refetches teams only when the stored team epoch compares lower than the server's;
		/// otherwise succeeds at once.
		/// </summary>
		public void CheckGetTeams(GameState.GameDetailData detail, string teamsModifiedEpoch, OnSuccessCheckTeams onSuccess, AbstractService.OnFailure onFailure)
		{
			if (detail.apiTeamModifiedEpoch.CompareTo(teamsModifiedEpoch) < 0) 
			{
				Teams(detail.data.id
				      , () => 
				      {
					onSuccess();
				}, (Metadata meta) =>
				      {
					onFailure(meta);
				});
			} 
			else 
			{
				onSuccess();
			}
		}

		/// <summary>
		/// A null page leaves the page parameter out of the request. The pager and timelines go
		/// straight to onSuccess without being stored here.
		/// </summary>
		public override void GameYellDTHistory(int? page, long gameId, GameServiceGenerated.OnSuccessGameYellDTHistory onSuccess, AbstractService.OnFailure onFailure)
		{
			GameYellDTHistoryRequest request = new GameYellDTHistoryRequest();
			
			if (page.HasValue) {
				request.parameters.Add("page", page.Value);
			}
			
			request.parameters.Add("game_id", gameId);
			
			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			                                  {
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameYellDTHistoryResponse>();
					
					onSuccess(response.pager, response.gameTimelines);
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}

		public delegate void OnSuccessGetYellTimelineList(List<TimelineListItem.TimelineListItemParam> gameTimelines);
		/// <summary>
		/// Returns num cached yell entries starting at index, fetching further pages until enough
		/// are cached or the last page is reached. For example, with 30 cached, index 15 and num
		/// 10, 30 minus 10 is 20, which is above 15, so GetRange(15, 10) returns at once. With
		/// index 25 and the last page reached, rangeNum is min(5, 10), so 5 entries are returned.
		/// </summary>
		public void GameYellDTHistory(GameState.GameDetailData detail, int index, int num, OnSuccessGetYellTimelineList onSuccess, AbstractService.OnFailure onFailure)
		{
			if (detail.yellHistoryPager != null)
			{
				if ((detail.yellTimelines.Count - num > index) || (detail.yellHistoryPager.currentPage >= detail.yellHistoryPager.lastPage))
				{//データが足りているか、もう次のデータがないとき
					int rangeNum = Math.Min(detail.yellTimelines.Count - index, num);
					onSuccess(detail.yellTimelines.GetRange(index, rangeNum));
					return;
				}
			}
			// With no pager yet, the first page is requested with no page parameter. Each fetched
			// page is merged and the method calls itself again to recheck the cache.
			GameYellDTHistory(detail.yellHistoryPager != null ? detail.yellHistoryPager.nextPage : (int?)null, detail.data.id, (PagerData pager, List<GameTimelineLargeData> gameTimelines) =>
			                  {
				detail.MergeYellTimeline(pager, gameTimelines);
				GameYellDTHistory(detail, index, num, onSuccess, onFailure);
			}, onFailure);
		}
		/// <summary>
		/// Returns up to MAX_GAME_ARCHIVE_COUNT season archives older than seasonId, taken from the
		/// cached list where possible. A null seasonId means the newest archives from the backend.
		/// </summary>
		public override void ArchiveList(int? seasonId, GameServiceGenerated.OnSuccessArchiveList onSuccess, AbstractService.OnFailure onFailure)
		{
			List<SeasonGameArchiveData> cacheList = new List<SeasonGameArchiveData>();
			int? getSeasonId = seasonId;
			GameState state = GetState();

			if (state.seasonGameArchives == null)
			{
				getSeasonId = null;
			}
			else if (seasonId.HasValue)
			{
				// A seasonId that is not cached gives -1, which becomes 0 after the increment, so
				// the slice then starts at the head of the cache.
				int resultIndex = state.seasonGameArchives.FindIndex(archive => archive.seasonId == seasonId.Value);
				resultIndex++;
				if ((0 <= resultIndex) && (resultIndex < state.seasonGameArchives.Count))
				{
					// For example, with 25 cached archives and seasonId found at index 2, the
					// slice starts at 3 and takes min(20, 22), which is 20 entries, so the cache
					// alone answers.
					cacheList = state.seasonGameArchives.GetRange(resultIndex, Math.Min(MAX_GAME_ARCHIVE_COUNT, state.seasonGameArchives.Count - resultIndex));
				}
				if (state.alreadyGetMostOldSeasonGameArchives || (cacheList.Count == MAX_GAME_ARCHIVE_COUNT))
				{//十分な数データが有るか、最古のデータを取得済みの場合
					onSuccess(cacheList);
					return;
				}
				else if (0 < cacheList.Count)
				{//該当したデータが存在したらそれより少し昔のデータを取りにいく
					// A partial slice, such as 14 entries starting at index 11, requests the
					// seasons older than the last cached one. The response is later appended to
					// that slice.
					getSeasonId = cacheList[cacheList.Count - 1].seasonId;
				}
			}
			
			GameArchiveListRequest request = new GameArchiveListRequest();

			if (getSeasonId.HasValue)
			{
				request.parameters.Add("season_id", getSeasonId.Value);
			}
			
			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			                                  {
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameArchiveListResponse>();
					// On the first load the response becomes the cache as it is, and the
					// oldest-reached flag is cleared.
					if (state.seasonGameArchives == null)
					{//データを取っていなかったらデータをその場でセット
						state.seasonGameArchives = response.gameArchives;
						cacheList = response.gameArchives;
						state.alreadyGetMostOldSeasonGameArchives = false;
					}
					else
					{
						if (!getSeasonId.HasValue)
						{//新しく取る場合はキャッシュのデータの重複を削除して前方に合体する
							// When refreshing the newest page, entries already cached are replaced
							// in place. New ones are inserted at the front in response order.
							int insertIndex = 0;
							foreach (SeasonGameArchiveData gameArchive in response.gameArchives)
							{
								int resultIndex = state.seasonGameArchives.FindIndex(archive => archive.seasonId == gameArchive.seasonId);
								if (0 <= resultIndex)
								{
                                    state.seasonGameArchives[resultIndex] = gameArchive;
								}
								else
								{
                                    state.seasonGameArchives.Insert(insertIndex++, gameArchive);
								}
							}
							// If every returned entry was new, the response could not be joined to
							// the cache, so the cache restarts from the response alone and the
							// oldest-reached flag is cleared.
							if (insertIndex == response.gameArchives.Count)
							{
								state.seasonGameArchives = response.gameArchives;
								state.alreadyGetMostOldSeasonGameArchives = false;
							}
							cacheList = response.gameArchives;
						}
						else
						{//古いデータを取る場合は重複を無視してデータを添加
							// An empty older page marks the oldest archives as reached, so later
							// calls return the cache without asking the backend.
							state.seasonGameArchives.AddRange(response.gameArchives);
							cacheList.AddRange(response.gameArchives);
							state.alreadyGetMostOldSeasonGameArchives = response.gameArchives.Count == 0;
						}
					}

					onSuccess(cacheList);
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}


		/// <summary>
		/// Looks in the cache without creating a GameState. An archive fetched from the backend is
		/// returned but not added to the cache.
		/// </summary>
		public override void ArchiveSingle(int seasonId, GameServiceGenerated.OnSuccessArchiveSingle onSuccess, AbstractService.OnFailure onFailure)
		{
			GameState state= GetStateNonCreate();

			if (state != null && state.seasonGameArchives != null)
			{
				SeasonGameArchiveData gameArchive = state.seasonGameArchives.Find(archive => archive.seasonId == seasonId);
				if (gameArchive != null)
				{
					onSuccess(gameArchive);
					return;
				}
			}
			

			GameArchiveSingleRequest request = new GameArchiveSingleRequest();

			request.parameters.Add("season_id", seasonId);

			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			                                  {
				if(metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<GameArchiveSingleResponse>();
					
					onSuccess(response.gameArchive);
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}		

		/// <summary>
		/// Reports the game as shown; the response body is not read.
		/// </summary>
		public override void Shown( long gameId, GameServiceGenerated.OnSuccessShown onSuccess, AbstractService.OnFailure onFailure)
		{
			GameShownRequest request = new GameShownRequest();
			
			request.parameters.Add("game_id", gameId);
			
			ApplicationLogic.Instance.Execute( request, (Metadata metadata)=>
			                                  {
				if(metadata.isSuccess) {
					onSuccess.Invoke();
				} else {
					onFailure.Invoke(metadata);
				}
			});
		}

		

		/// <summary>
		/// Creates the GameState if needed but may still return null when no game is selected.
		/// </summary>
		public GameState.GameDetailData GetSelectedGameDetail()
		{
			GameState state = GetState();
			return state.selectedGame;
		}

		/// <summary>
		/// Never returns null: a missing GameState is created and registered with StateManager, so
		/// later calls share the same instance.
		/// </summary>
		public GameState GetState()
		{
			GameState state = GetStateNonCreate();

			if (state == null)
			{
				state = new GameState();
				StateManager.Instance.SetState(state);
			}
			return state;
		}

		/// <summary>
		/// Returns null when no GameState has been registered yet.
		/// </summary>
		public GameState GetStateNonCreate()
		{
			return StateManager.Instance.GetState<GameState>();
		}
	}
}
