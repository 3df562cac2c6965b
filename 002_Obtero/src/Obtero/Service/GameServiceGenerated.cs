/*
 * Declares the game requests a concrete service implements: listing and inspecting games, in-game
 * actions such as yells, cheers, skills and player switches, the DT message stream, and season
 * archives. Every method returns void and reports through a typed success delegate or OnFailure.
 * Most in-game calls carry a seqNumber together with the gameId, and several also carry
 * nextInning, so each action names a position in the game. Many success delegates take no
 * parameters, while the action calls hand back a response object. New returns a fresh GameService.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class GameServiceGenerated : AbstractService
	{
		/// <summary>
		/// ArchiveList delivers many archives and ArchiveSingle exactly one, both typed as
		/// SeasonGameArchiveData.
		/// </summary>
		public delegate void OnSuccessArchiveList(List<SeasonGameArchiveData> gameArchives);
		public delegate void OnSuccessArchiveSingle(SeasonGameArchiveData gameArchive);
		public delegate void OnSuccessCheer(GameCheerResponse content);
		public delegate void OnSuccessDTHistory();
		public delegate void OnSuccessDTLiveHistory();
		public delegate void OnSuccessDTSubmit();
		public delegate void OnSuccessDTUpdate();
		public delegate void OnSuccessDTUpdateLive();
		/// <summary>
		/// Only this DT-related callback hands back data: a PagerData followed by that page's
		/// timeline entries.
		/// </summary>
		public delegate void OnSuccessGameYellDTHistory(PagerData pager, List<GameTimelineLargeData> gameTimelines);
		public delegate void OnSuccessHistory();
		public delegate void OnSuccessInnings();
		public delegate void OnSuccessList();
		public delegate void OnSuccessPlayerSwitch(GamePlayerSwitchResponse content);
		public delegate void OnSuccessPlayerSwitchWithDesignated(GamePlayerSwitchWithDesignatedResponse content);
		public delegate void OnSuccessPlayingInfo();
		public delegate void OnSuccessSetSkill(GameSetSkillResponse content);
		public delegate void OnSuccessShown();
		public delegate void OnSuccessTeams();
		public delegate void OnSuccessUpdatePhrase();
		public delegate void OnSuccessYell(GameYellResponse content);



		public abstract void List(OnSuccessList onSuccess, OnFailure onFailure);



		public abstract void Teams(long gameId, OnSuccessTeams onSuccess, OnFailure onFailure);



		/// <summary>
		/// playAtInning picks the inning to fetch, as a plain int.
		/// </summary>
		public abstract void Innings(long gameId, int playAtInning, OnSuccessInnings onSuccess, OnFailure onFailure);



		/// <summary>
		/// The date is passed as a string, so any format rules belong to the implementation.
		/// </summary>
		public abstract void History(string date, OnSuccessHistory onSuccess, OnFailure onFailure);



		/// <summary>
		/// The action is tied to a player, a sequence position and the game, and nextInning names
		/// the inning the action belongs to.
		/// </summary>
		public abstract void Yell(long playerId, long seqNumber, long gameId, int nextInning, OnSuccessYell onSuccess, OnFailure onFailure);



		/// <summary>
		/// actionId is nullable, so a DT submission may carry only an actionType and a message.
		/// </summary>
		public abstract void DTSubmit(int actionType, int? actionId, string message, long seqNumber, long gameId, OnSuccessDTSubmit onSuccess, OnFailure onFailure);



		/// <summary>
		/// DTUpdate takes the current seqNumber, while DTHistory below takes a sinceSeqNumber
		/// starting point; both report success without data.
		/// </summary>
		public abstract void DTUpdate(long gameId, long seqNumber, OnSuccessDTUpdate onSuccess, OnFailure onFailure);



		public abstract void DTHistory(long gameId, long sinceSeqNumber, OnSuccessDTHistory onSuccess, OnFailure onFailure);



		public abstract void UpdatePhrase(long userPhraseId, string phrase, OnSuccessUpdatePhrase onSuccess, OnFailure onFailure);



		/// <summary>
		/// Same as PlayerSwitch below plus a playerId, and each has its own response type.
		/// </summary>
		public abstract void PlayerSwitchWithDesignated(long seqNumber, long gameId, long playerId, int nextInning, OnSuccessPlayerSwitchWithDesignated onSuccess, OnFailure onFailure);



		public abstract void PlayerSwitch(long seqNumber, long gameId, int nextInning, OnSuccessPlayerSwitch onSuccess, OnFailure onFailure);



		public abstract void PlayingInfo(long gameId, OnSuccessPlayingInfo onSuccess, OnFailure onFailure);



		/// <summary>
		/// A skill is set using a skill id together with the user's game item, at a sequence
		/// position and inning in the given game.
		/// </summary>
		public abstract void SetSkill(int skillId, long seqNumber, long userGameItemId, long gameId, int nextInning, OnSuccessSetSkill onSuccess, OnFailure onFailure);



		/// <summary>
		/// page is nullable; gameId is always required.
		/// </summary>
		public abstract void GameYellDTHistory(int? page, long gameId, OnSuccessGameYellDTHistory onSuccess, OnFailure onFailure);



		/// <summary>
		/// teamId names the side being cheered, as an int, while gameId and seqNumber are longs.
		/// </summary>
		public abstract void Cheer(long gameId, int teamId, long seqNumber, OnSuccessCheer onSuccess, OnFailure onFailure);



		/// <summary>
		/// seasonId is optional for the list but required by ArchiveSingle.
		/// </summary>
		public abstract void ArchiveList(int? seasonId, OnSuccessArchiveList onSuccess, OnFailure onFailure);



		public abstract void ArchiveSingle(int seasonId, OnSuccessArchiveSingle onSuccess, OnFailure onFailure);



		public abstract void Shown(long gameId, OnSuccessShown onSuccess, OnFailure onFailure);



		/// <summary>
		/// The Live variants add myTeamId to DTUpdate and DTHistory, with the same sequence
		/// arguments otherwise.
		/// </summary>
		public abstract void DTUpdateLive(long gameId, long seqNumber, long myTeamId, OnSuccessDTUpdateLive onSuccess, OnFailure onFailure);



		public abstract void DTLiveHistory(long gameId, long sinceSeqNumber, long myTeamId, OnSuccessDTLiveHistory onSuccess, OnFailure onFailure);


		/// <summary>
		/// Each call builds a new GameService instance.
		/// </summary>
		public static GameService New()
		{
			return new GameService();
		}
	}
}
