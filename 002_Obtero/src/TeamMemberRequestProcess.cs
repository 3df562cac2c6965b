/*
 * Walks the player through asking to join a team, as a chain of dialogs linked by callbacks.
 * StartProcess checks the league change status for the target league. When the move is allowed, or
 * the player accepts the sync warning, it stores the team id, team name and success callback in
 * the shared instance. ConfirmMemberRequest then asks the server for the player's request status,
 * and the answer picks one of four paths: refuse, confirm despite the reasons given, confirm while
 * naming the team already requested, or send the request at once. _onRequest is cleared on every
 * cancel, refusal and failure, so it runs at most once, after a request succeeds and its dialog is
 * closed.
 */
using System.Collections.Generic;
using Beltelio;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using static Obtero.Const;


public class TeamMemberRequestProcess
{
	public delegate void RequestDelegate();

	/// <summary>
	/// A single shared instance is created on first access to Instanse. The fields below carry one
	/// request across the dialog callbacks, so starting another process before this one ends
	/// overwrites them.
	/// </summary>
	static TeamMemberRequestProcess _instanse;
	int _teamId;
	string _teamName;
	RequestDelegate _onRequest;
	bool _isPromotion;
	
	public static TeamMemberRequestProcess Instanse
	{
		get
		{
			if (_instanse == null)
			{
				_instanse = new TeamMemberRequestProcess();
			}
			return _instanse;
		}
	}
	
	public void StartProcess(int leagueId, int teamId, string teamName, RequestDelegate onSuccessRequest)
	{
		PlayerLargeData player = MyUserData.Instance.mainPlayer;
		LeagueMinimumData league = MasterDataManager.GetLeagueData(leagueId);
		
		LeagueSyncLogic.LeagueChangeStatus status = LeagueSyncLogic.Instance.GetLeagueChangeStatus(player, league);
		// Reset on every call; only ConfirmMemberRequest sets it, when the target is the player's
		// own team.
		_isPromotion = false;
		
		// Statuses not listed here open nothing and leave the fields from any earlier request in
		// place.
		switch (status)
		{
			case LeagueSyncLogic.LeagueChangeStatus.Success:
				_teamId = teamId;
				_teamName = teamName;
				_onRequest = onSuccessRequest;
				ConfirmMemberRequest();
				break;
			case LeagueSyncLogic.LeagueChangeStatus.WarningSyncUpperLeague:
				// The fields are stored only if the player taps OK; a declined warning ends the
				// flow without touching them.
				LeagueChangeConfirmLeagueSyncWindow.Open(leagueId, (tapOk) => {
					if (tapOk) {
						_teamId = teamId;
						_teamName = teamName;
						_onRequest = onSuccessRequest;
						ConfirmMemberRequest();
					}
				});
				break;
			case LeagueSyncLogic.LeagueChangeStatus.ErrorMinRank:
				DialogWindow.Open(
					Localization.instance.Get("team_member_request_prohibit_title"),
					Localization.instance.Get("league_change_rank_error_under"),
					new Button.ButtonParams("btn_txt_close", null, SeId.Button));
				break;
			case LeagueSyncLogic.LeagueChangeStatus.ErrorSyncedUpperLeague:
				// 選択した昇格先リーグよりも上位のリーグに統制中
				string message = string.Format(Localization.instance.Get("league_change_league_sync_error"), league.name);
				DialogWindow.Open(
					Localization.instance.Get("team_member_request_prohibit_title"),
					message,
					new Button.ButtonParams("btn_txt_close", null, SeId.Button));
				break;
		}
	}
	
	void ConfirmMemberRequest()
	{
		var service = TeamMemberServiceGenerated.New();
		service.StatusForRequest((isRequested, requestedTeam, isContinuable, unacceptableReasonList) => {
			string note = Localization.instance.Get("team_transfer_confirm_note");
			// A request to join one's own team counts as a farm promotion. It gets its own note
			// here and its own completion title in SendRequest.
			if (_teamId == MyUserData.Instance.teamId)
			{
				note = Localization.instance.Get("team_farm_promotion_note");
				_isPromotion = true;
			}
			// When farmLeagueId is 1, an extra note is appended to whichever note was chosen
			// above.
			if (MyUserData.Instance.farmLeagueId == 1)
			{
				// はじめてリーグ限定メッセージ
				note += Localization.instance.Get("team_transfer_beginner_farm_confirm_additional_note");
			}

			DialogWindow.Open(
				Localization.instance.Get("team_member_request_confirm_title"),
				string.Format(Localization.instance.Get("team_member_request_confirm_message"), _teamName),
				new Button.ButtonParams("btn_txt_cancel", () => { _onRequest = null; }, SeId.Cancel),
				new Button.ButtonParams("btn_txt_yes", () => {
					// The checks run in this order: not continuable refuses with the first reason;
					// any reasons ask again, showing the first one; an existing requested team
					// asks again with its name; otherwise the request is sent. For example,
					// continuable with an empty reason list and requestedTeam set leads to
					// ConfirmRequestWithCancel.
					if (!isContinuable)
					{
						ProhibitMemberRequest(unacceptableReasonList);
					}
					else if (unacceptableReasonList != null && unacceptableReasonList.Count > 0)
					{
						ConfirmMemberRequestContinue(requestedTeam, unacceptableReasonList);
					}
					else if (requestedTeam != null)
					{
						ConfirmRequestWithCancel(requestedTeam);
					}
					else 
					{
						SendRequest();
					}
				}, SeId.OK),
				null, 
				true,
				note);
		}, (metadata) => {
			SystemMessageManager.Instance.HandleError(metadata);
		});
	}
	
	void ProhibitMemberRequest(List<string> unacceptableReasonList)
	{
		// Cleared first, so the success callback cannot run for a refused request.
		_onRequest = null;
		DialogWindow.Open(
			Localization.instance.Get("team_member_request_prohibit_title"),
			string.Format(Localization.instance.Get("team_member_request_prohibit_message"), _teamName, unacceptableReasonList[0]),
			new Button.ButtonParams("btn_txt_close", null, SeId.Button));
	}
	
	void ConfirmMemberRequestContinue(TeamMinimumData requestedTeam, List<string> unacceptableReasonList)
	{
		DialogWindow.Open(
			Localization.instance.Get("team_member_request_confirm_title"),
			string.Format(Localization.instance.Get("team_member_request_confirm_continue_message"), unacceptableReasonList[0]),
			new Button.ButtonParams("btn_txt_cancel", () => { _onRequest = null; }, SeId.Cancel),
			new Button.ButtonParams("btn_txt_yes", () => {
				// Ends in the same way as the last two branches of ConfirmMemberRequest.
				if (requestedTeam != null)
				{
					ConfirmRequestWithCancel(requestedTeam);
				}
				else
				{
					SendRequest();
				}
			}, SeId.OK),
			null,
			true);
	}

	void ConfirmRequestWithCancel(TeamMinimumData requestedTeam)
	{
		DialogWindow.Open(
			Localization.instance.Get("team_member_request_confirm_title"),
			string.Format(Localization.instance.Get("team_member_request_confirm_with_cancel_message"), _teamName, requestedTeam.fullName),
			new Button.ButtonParams("btn_txt_cancel", () => { _onRequest = null; }, SeId.Cancel),
			new Button.ButtonParams("btn_txt_yes", SendRequest, SeId.OK),
			null,
			true);
	}
	
	void SendRequest()
	{
		string title = Localization.instance.Get("team_member_request_complete_title");
		// The title is fixed before the request is sent, from the flag set in
		// ConfirmMemberRequest.
		if (_isPromotion) { title = Localization.instance.Get("team_farm_promotion_apply_complete_title"); }
		
		TeamMemberServiceGenerated.New().Request(_teamId, () => {
			DialogWindow.Open(
				title,
				string.Format(Localization.instance.Get("team_member_request_complete_message"), _teamName),
				new Button.ButtonParams("btn_txt_close", () => {
					// Runs the caller's callback only once the completion dialog is closed, then
					// clears it so a second close does nothing.
					if (_onRequest != null)
					{
						_onRequest();
						_onRequest = null;
					}
				}, SeId.Button),
				null,
				null,
				true);
		}, (metadata) => {
			SystemMessageManager.Instance.HandleError(metadata);
			_onRequest = null;
		});
	}
	

}
