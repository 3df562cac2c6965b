/*
 * Runs the team transfer top scene, loaded with the common scene for its header and navigation. On
 * init it fills a speech bubble from an NPC record and localized text, requests the pickup board
 * list and shows its first entry, and shows the promote button only for a user in the farm league.
 * Taps either change scene or start a membership request or transfer, for the user's own team or
 * the recommended one; each team acted on goes into the appeal board ignore list.
 */
using System;
using UnityEngine;

using Beltelio;
using Beltelio.Scene;

using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class TeamTransferTopScene : SceneRoot
{
	/// <summary>
	/// Fixed local position the applying-school button moves to when the promote button is hidden.
	/// </summary>
	private static readonly Vector3 _applyingSchoolCenterPosition = new Vector3(144f, -296f, 0f);

	[SerializeField] private UILabel _fukidashiName;
	[SerializeField] private UILabel _fukidashiSerif;
	[SerializeField] private GameObject _promoteToNormalButton;
	[SerializeField] private GameObject _applyingSchoolButton;
	[SerializeField] private TeamPickupBoardListItem _listItem;
	[SerializeField] private UIGrid _grid;

	//================
	// Init
	//================

	public override BgmId bgmId { get { return BgmId.Common; } }
	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file wired its seven taps to their handlers.
		WireTaps("OnTapTeamSearch", "OnTapScoutProfile", "OnTapScoutInviteList", "OnTapRecommendList", "OnTapSearchTeamAppeal");
		// Each UIButtonMessage calls the named method on this object by its name string, so
		// renaming a handler breaks the button without a compile error.
		UIButtonMessage m = _promoteToNormalButton.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapPromoteToNormal";
		m = _applyingSchoolButton.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapApplyingSchool";
	}

	public override void StartScene()
	{
		// activeInHierarchy is false both when InitAsync deactivated the button and when an
		// ancestor is inactive; either way the applying-school button is moved.
		if (!this._promoteToNormalButton.activeInHierarchy)
		{
			this._applyingSchoolButton.transform.localPosition = _applyingSchoolCenterPosition;
		}
		base.StartScene();
	}

	public override string GetHeader() { return Localization.instance.Get("header_school_guide"); }
	public override CommonScene.HeaderType GetHeaderType() { return CommonScene.HeaderType.Title; }
	
	public override void InitAsync(Action onComplete)
	{
		NpcData kurihara = MasterDataManager.GetNpc(116);
		this._fukidashiSerif.text = Localization.instance.Get("team_transfer_top_serif");
		this._fukidashiName.text = kurihara.name;
		this._grid.repositionNow = true;

		TeamService service = TeamService.New();
		// Both callbacks hand control to the base InitAsync, so the scene finishes initializing
		// even when the request fails; the pickup board is set up only on success.
		service.PickupBoardListInfo(
			null,
			() => {
			    this.SetupPickupBoard();
			    base.InitAsync(onComplete); },
			(metadata) => {
				SystemMessageManager.Instance.HandleError(metadata);
				base.InitAsync(onComplete);
			}
		);

		// This runs right after the request is sent, not in its callbacks, so the button's state
		// does not wait on the response.
		this._promoteToNormalButton.SetActive(MyUserData.Instance.IsInFarmLeague());
	}

	private void SetupPickupBoard()
	{
		TeamState state = TeamService.New().GetState();

		// Only the first pickup board is shown; with none, the list item is hidden.
		if (state.teamPickupBoards.Count > 0)
		{
			// おススメの球団
			this._listItem.gameObject.SetActive(true);
			TeamPickupBoardListItem.Param param = new TeamPickupBoardListItem.Param(
				state.teamPickupBoards[0],
				null, 
				this.ExecuteTeamAppealBoard,
				null);
			this._listItem.SetUp(param);
		}
		else
		{
			this._listItem.gameObject.SetActive(false);
		}
	}

	private void OnTapPromoteToNormal()
	{
		// Checks run in order: 15 or more members blocks promotion outright; otherwise a private
		// team gets a membership request and a public one a transfer, each behind a confirmation.
		if (MyUserData.Instance.team.userNum >= 15)
		{
			DialogWindow.Open(
				Localization.instance.Get("team_farm_cannot_promote_error_title"),
				Localization.instance.Get("team_farm_cannot_promote_error_message"),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, null, SeId.Button));
		}
		else if (MyUserData.Instance.team.isPrivate)
		{
			DialogWindow.Open(
				Localization.instance.Get("team_farm_promotion_apply_title"),
				Localization.instance.Get("team_farm_promotion_apply_message"),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Cancel, null, SeId.Cancel),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, this.ApplyForPromotion, SeId.OK));
		}
		else
		{
			DialogWindow.Open(
				Localization.instance.Get("team_farm_promotion_transfer_title"),
				Localization.instance.Get("team_farm_promotion_transfer_message"),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Cancel, null, SeId.Cancel),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, this.TransferForPromotion, SeId.OK),
				// The transfer runs once this dialog has closed, so the confirmation it opens is not the closing one.
				isDelayButtonEvent: true);
		}
	}

	private void ApplyForPromotion()
	{
		// The user's own team is both the target and the ID added to the ignore list once the
		// request completes.
		TeamMemberRequestProcess.Instanse.StartProcess(
			MyUserData.Instance.team.GetLeagueId(), MyUserData.Instance.teamId, MyUserData.Instance.team.fullName,
			() => { this.OnRequest(MyUserData.Instance.teamId); });
	}

	private void TransferForPromotion()
	{
		TeamTransferProcess.Instanse.StartProcess(
			MyUserData.Instance.team.GetLeagueId(), MyUserData.Instance.teamId, MyUserData.Instance.team.fullName,
			this.OnTransfer, false);
	}

	/** 各ボタン */

	private void OnTapTeamSearch()
	{
		SceneManager.Instance.ChangeScene<TeamSearchScene>();
	}

	private void OnTapScoutProfile()
	{
		SceneManager.Instance.ChangeScene<ScoutProfileScene>();
	}

	private void OnTapScoutInviteList()
	{
		SceneManager.Instance.ChangeScene<ScoutInviteListScene>();
	}

	private void OnTapRecommendList()
	{
		SceneManager.Instance.ChangeScene<TeamPickupBoardListScene>();
	}

	private void OnTapApplyingSchool()
	{
		TeamService.New().ApplyingTeam(false,
			(int? teamId) =>
			{
				// A null team ID means there is no applying team, which gets an information dialog
				// instead of a scene change.
				if (teamId != null)
				{
					ProfileService.New().GetState().ChangeSceneToTeamTop(teamId);
				}
				else
				{
					DialogWindow.Open(
						Localization.instance.Get("team_no_applying_team_title"),
						Localization.instance.Get("team_no_applying_normal_team_message"),
						new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, null, SeId.Button));
				}
			},
			(meta) => {
			    SystemMessageManager.Instance.HandleError(meta);
			});
	}

	// おすすめチーム
	private void ExecuteTeamAppealBoard(TeamPickupBoardDetailData pickupData)
	{
		// Same split as promotion: private teams take a membership request, public ones a
		// transfer.
		if (pickupData.team.isPrivate)
		{
			TeamMemberRequestProcess.Instanse.StartProcess(
				pickupData.team.GetLeagueId(), pickupData.teamId, pickupData.team.fullName,
				() => { this.OnRequest(pickupData.teamId); });
		}
		else
		{
			TeamTransferProcess.Instanse.StartProcess(
				pickupData.team.GetLeagueId(), pickupData.teamId, pickupData.team.fullName,
				this.OnTransfer, false);
		}
	}

	private void OnTransfer(TeamLargeData teamData, TeamRankingMinimumData teamRanking, System.Collections.Generic.List<TeamPlayerMinimumData> players, ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber, int? hasTeamQuestionnaire)
	{
		ProfileState state = ProfileService.New().GetState();

		// 表示しなくて良いように、IDリストに加えておく
		TeamAppealBoardState detailListState = TeamAppealBoardService.New().GetState();
		// The team in the returned data is hidden from the appeal board before moving to the team
		// top of the user's team as read after the transfer.
		detailListState.ignoreTeamAppealBoardIds.Add(teamData.id);

		state.ChangeSceneToTeamTop(MyUserData.Instance.team.id);
	}

	private void OnRequest(int teamId)
	{
		TeamAppealBoardState detailListState = TeamAppealBoardService.New().GetState();
		detailListState.ignoreTeamAppealBoardIds.Add(teamId);
	}

	private void OnTapSearchTeamAppeal()
	{
		TeamAppealBoardState state = TeamAppealBoardService.New().GetState();
		// The reset happens before the scene change, so the list scene opens on the cleared state.
		state.Clear();
		SceneManager.Instance.ChangeScene<TeamAppealBoardListScene>();
	}

	// 戻り遷移
	protected override CommonScene.NaviType GetNaviType() { return CommonScene.NaviType.NaviWithBack; }
	public override CommonScene.NaviTab GetNaviTab() { return CommonScene.NaviTab.Town; }
	public override void OnGlobalNaviBack()
	{
		// Back returns through the scene manager rather than to a fixed scene, matching the
		// NaviWithBack type declared above.
		SceneManager.Instance.BackScene();
	}
}
