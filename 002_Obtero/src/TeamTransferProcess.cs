/*
 * Runs the steps for moving the user's player to another team or to a farm team: a league-change
 * check, a request status check, one or two confirmation dialogs, the server call and a completion
 * dialog. One lazily created instance holds the pending team id, name, farm flag, promotion flag
 * and caller callback between these asynchronous steps. The stored fields are set only once the
 * league check passes or its sync warning is accepted. The callback is cleared on cancel, on
 * prohibition and on a failed transfer call, and right after its single call on success.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Logic;
using Obtero.Service;

public class TeamTransferProcess {

	private static TeamTransferProcess _instanse;
	private int _teamId;
	private string _teamName;
	private TransferDelegate _onTransfer;
	private bool _isFarm;
	private bool _isPromotion;

	public static TeamTransferProcess Instanse {
		get {
			if( _instanse == null ) {
				_instanse = new TeamTransferProcess();
			}
			return _instanse;
		}
	}

	public void StartProcess( int leagueId, int teamId, string teamName, TransferDelegate onTransfer, bool isFarm = false ) {
		PlayerLargeData mainPlayer = MyUserData.Instance.mainPlayer;
		LeagueMinimumData league = Obtero.Common.MasterDataManager.GetLeagueData( leagueId );
		var changeStatus = LeagueSyncLogic.Instance.GetLeagueChangeStatus( mainPlayer, league );
		// _isPromotion is reset on every start, so a flag left by an earlier promotion cannot
		// change the next completion title. Status values without a case here do nothing.
		_isPromotion = false;
		switch( changeStatus ) {
		case LeagueSyncLogic.LeagueChangeStatus.Success: {
				_teamId = teamId;
				_teamName = teamName;
				_onTransfer = onTransfer;
				_isFarm = isFarm;
				ConfirmTeamTransfer();
			}
			break;
		case LeagueSyncLogic.LeagueChangeStatus.WarningSyncUpperLeague: {
				// The fields are stored only when the user accepts; declining leaves the instance
				// unchanged and no callback runs.
				LeagueChangeConfirmLeagueSyncWindow.Open( leagueId, ( bool tapOk ) => {
					if( tapOk ) {
						_teamId = teamId;
						_teamName = teamName;
						_onTransfer = onTransfer;
						_isFarm = isFarm;
						ConfirmTeamTransfer();
					}
				} );
			}
			break;
		case LeagueSyncLogic.LeagueChangeStatus.ErrorMinRank:
			DialogWindow.Open( Localization.instance.Get( "team_transfer_prohibit_title" ), Localization.instance.Get( "league_change_rank_error_under" ), new Button.ButtonParams( "btn_txt_close" ) );
			break;
		case LeagueSyncLogic.LeagueChangeStatus.ErrorSyncedUpperLeague: {
				string text = string.Format( Localization.instance.Get( "league_change_league_sync_error" ), league.name );
				DialogWindow.Open( Localization.instance.Get( "team_transfer_prohibit_title" ), text, new Button.ButtonParams( "btn_txt_close" ) );
			}
			break;
		}
	}


	private void ConfirmTeamTransfer() {
		TeamMemberServiceGenerated.New().StatusForRequest( ( isRequested, requestedTeam, isContinuable, unacceptableReasonList ) => {
			// A non-continuable status, or any unacceptable reason, stops the flow at the
			// prohibition dialog, which shows the first reason.
			if( !isContinuable || ( unacceptableReasonList != null && unacceptableReasonList.Count > 0 ) ) {
				ProhibitTeamTransfer( unacceptableReasonList );
			} else {
				string text = Localization.instance.Get( "team_transfer_confirm_note" );
				if( _isFarm ) {
					text += Localization.instance.Get( "team_farm_transfer_confirm_additional_note" );
				} else {
					if( _teamId == MyUserData.Instance.teamId ) {
						text = Localization.instance.Get( "team_farm_promotion_note" );
						_isPromotion = true;
					}
					if( MyUserData.Instance.farmLeagueId == 1 ) {
						text += Localization.instance.Get( "team_transfer_beginner_farm_confirm_additional_note" );
					}
				}
				string message = _isFarm ? Localization.instance.Get( "team_farm_transfer_confirm_message" ) : Localization.instance.Get( "team_transfer_confirm_message" );
				DialogWindow.Open(
				Localization.instance.Get( "team_transfer_title_confirm" ),
				string.Format( message, _teamName ),
				new Button.ButtonParams( "btn_txt_cancel", () => {
					_onTransfer = null;
				}, SeId.Cancel ),
				new Button.ButtonParams( "btn_txt_yes", () => {
					// An outstanding request to another team needs a second confirmation that
					// names that team before the transfer call.
					if( requestedTeam != null ) {
						ConfirmTeamTransferWithCancel( requestedTeam );
					} else {
						TeamTransfer();
					}
				}, SeId.OK ),
				null,
				true,
				text );
			}
		},
		( metadata ) => {
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError( metadata );
		} );
	}

	private void ProhibitTeamTransfer( System.Collections.Generic.List<string> unacceptableReasonList ) {
		_onTransfer = null;
		DialogWindow.Open( Localization.instance.Get( "team_transfer_prohibit_title" ), string.Format( Localization.instance.Get( "team_transfer_prohibit_message" ), _teamName, unacceptableReasonList[0] ), new Button.ButtonParams( "btn_txt_close" ) );
	}

	private void ConfirmTeamTransferWithCancel( TeamMinimumData requestedTeam ) {
		DialogWindow.Open( Localization.instance.Get( "team_transfer_title_confirm" ),
		string.Format( Localization.instance.Get( "team_transfer_confirm_with_cancel_message" ),
		_teamName, requestedTeam.fullName ),
		new Button.ButtonParams( "btn_txt_cancel", () => {
			_onTransfer = null;
		}, SeId.Cancel ),
		new Button.ButtonParams( "btn_txt_yes", TeamTransfer, SeId.OK ),
		null, true );
	}

	private void TeamTransfer() {
		// Farm transfers use the farm service and their own success handler; both kinds share the
		// failure handler.
		if( !_isFarm ) {
			TeamService s = Obtero.Service.TeamServiceGenerated.New();
			s.Transfer( _teamId, OnSuccessTeamTransfer, OnFailureTeamTransfer );
		} else {
			TeamFarmService s = Obtero.Service.TeamFarmServiceGenerated.New();
			s.FarmTransfer( _teamId, OnSuccessTeamFarmTransfer, OnFailureTeamTransfer );
		}
	}

	private void OnSuccessTeamTransfer( TeamLargeData teamData, TeamRankingMinimumData teamRanking, System.Collections.Generic.List<TeamPlayerMinimumData> players, ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber, int? hasTeamQuestionnaire ) {
		string title = Localization.instance.Get( "team_transfer_title_complete" );
		// The promotion title applies when ConfirmTeamTransfer saw the user's own team id. The
		// callback is delivered only when the completion dialog's close button is pressed, and it
		// is cleared afterwards.
		if( _isPromotion ) {
			title = Localization.instance.Get( "team_farm_promotion_transfer_complete_title" );
		}
		DialogWindow.Open( title, string.Format( Localization.instance.Get( "team_transfer_complete_message" ), teamData.name ), new Button.ButtonParams( Button.CommonButtonSpriteName.Close, () => {
			if( _onTransfer != null ) {
				_onTransfer( teamData, teamRanking, players, teamMemberRequestStatus, backgroundImageNumber, hasTeamQuestionnaire );
				_onTransfer = null;
			}
		} ) );
	}

	private void OnSuccessTeamFarmTransfer( TeamLargeData teamData, TeamRankingMinimumData teamRanking, System.Collections.Generic.List<TeamPlayerMinimumData> players, ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber, int? hasTeamQuestionnaire ) {
		DialogWindow.Open( Localization.instance.Get( "team_farm_transfer_title_complete" ), string.Format( Localization.instance.Get( "team_farm_transfer_complete_message" ), teamData.name ), new Button.ButtonParams( Button.CommonButtonSpriteName.Close, () => {
			if( _onTransfer != null ) {
				_onTransfer( teamData, teamRanking, players, teamMemberRequestStatus, backgroundImageNumber, hasTeamQuestionnaire );
				_onTransfer = null;
			}
		} ) );
	}

	private void OnFailureTeamTransfer( Metadata metadata ) {
		Beltelio.Singleton<SystemMessageManager>.Instance.HandleError( metadata );
		// The callback is dropped, so a failed transfer never reaches the caller.
		_onTransfer = null;
	}

	public delegate void TransferDelegate( TeamLargeData teamData, TeamRankingMinimumData teamRanking, System.Collections.Generic.List<TeamPlayerMinimumData> players, ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber, int? hasTeamQuestionnaire );
}
