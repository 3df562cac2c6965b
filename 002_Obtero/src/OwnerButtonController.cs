/*
 * Drives the owner button on the My Page main scene as a mission indicator. SetGroundOwnerButton
 * reduces a list of mission progress records to one status. It uses the older rule unless bulk
 * mission completion is enabled. The button shows only for a status other than None, and only the
 * badge object matching that status is lit. Tapping the button opens the mission top scene.
 */
using UnityEngine;

using Beltelio;
using Obtero.Logic;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using System.Collections.Generic;

/// <summary>
/// mypage main scent内 オーナー部分のupdate、初期化を扱う
/// </summary>
public class OwnerButtonController : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private GameObject _getMission;
	[SerializeField]
	private GameObject _clearMission;
	[SerializeField]
	private GameObject _cumulativeClearMission;
	[SerializeField]
	private GameObject _cumulativeCompleteMission;

	public override void Awake ()
	{
		base.Awake ();
		// The scene file wired the owner's tap to OnTapOwner.
		UIButtonMessage m = gameObject.AddComponent<UIButtonMessage> (); m.target = gameObject; m.functionName = "OnTapOwner";
	}

	public void SetGroundOwnerButton (List<UserMissionProgressLargeData> userMissionProgressList)
	{
		// The older status is always computed first, then replaced when the feature is on.
		MissionStatus missionStatus = GetMissionStatusOff (userMissionProgressList);

		if (ApplicationLogic.IsEnableGameFunction (ApplicationLogic.GameFunction.Enable_Bulk_Mission_Complete)) {
			missionStatus = GetMissionStatus (userMissionProgressList);
		}

		gameObject.SetActive (missionStatus != Obtero.Const.MissionStatus.None);
		_getMission.SetActive (missionStatus == Obtero.Const.MissionStatus.Unread);
		_clearMission.SetActive (missionStatus == Obtero.Const.MissionStatus.Clear);
		_cumulativeClearMission.SetActive (missionStatus == Obtero.Const.MissionStatus.CumulativeClear);
		_cumulativeCompleteMission.SetActive (missionStatus == Obtero.Const.MissionStatus.CumulativeComplete);

		// ミッションの取り切れ表示のため、常にミッションボタンを表示しておく
		if (!gameObject.activeSelf && MyUserData.Instance.IsInTutorialExpansionPhase (TutorialPhaseLargeData.ExpansionPhaseClass.FirstMission)) {
			gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// ミッション（累積ミッションを含む）の現在のステータスを取得する。
	/// </summary>
	private MissionStatus GetMissionStatus (List<UserMissionProgressLargeData> userMissionProgressList)
	{
		MissionStatus missionStatus = MissionStatus.None;
		// A null list gives None, which hides the button.
		if (userMissionProgressList != null) {
			// A cleared non-cumulative mission returns at once. Otherwise later records can raise
			// the status, while Unread only fills a None status, so the order is
			// CumulativeComplete, then CumulativeClear, then Unread. Example: an unread record, a
			// cumulative-cleared record and a cumulative-completed record give Unread, then
			// CumulativeClear, then CumulativeComplete.
			foreach (var p in userMissionProgressList) {
				if (p.cumulateStatus == (int)UserMissionProgressLargeData.CumulateStatus.None && p.status == (int)UserMissionProgressLargeData.Status.Cleared) { //累積対象外で達成済
					// 複数のミッションがある場合でも、達成済みミッションがあれば省略せずに“達成済みミッション”とするためreturnする。
					return MissionStatus.Clear;
				} else if (p.cumulateStatus == (int)UserMissionProgressLargeData.CumulateStatus.Completed) { //累積まで達成済
					missionStatus = MissionStatus.CumulativeComplete;
				} else if (p.cumulateStatus == (int)UserMissionProgressLargeData.CumulateStatus.Cleared && missionStatus != MissionStatus.CumulativeComplete) { //累積進行中
					missionStatus = MissionStatus.CumulativeClear;
				} else if (MissionStatus.None == missionStatus && p.HasRead () == false) { //未読の非累積or累積進行中（未読の場合は、通知のみ表示する）
					missionStatus = MissionStatus.Unread;
				}
			}
		}

		return missionStatus;
	}

	/// <summary>
	/// 累積ミッション実装前と同じロジックでミッション（累積ミッションを含む）のステータスを取得する。
	/// 将来的に、ここにアンリリースの累積ミッションを加えたとしても外部要件には影響がないように、返却値としてはMissionStatusを使う。
	/// </summary>
	private MissionStatus GetMissionStatusOff (List<UserMissionProgressLargeData> userMissionProgressList)
	{
		MissionStatus missionStatus = MissionStatus.None;
		if (userMissionProgressList != null) {
			// Any cleared record wins at once; otherwise the first unread record sets Unread and
			// later records cannot change it.
			foreach (var p in userMissionProgressList) {
				if (p.IsCleared ()) {
					// 複数のミッションがある場合でも、達成済みミッションがあれば省略せずに“達成済みミッション”とするためreturnする。
					return MissionStatus.Clear;
				} else if (MissionStatus.None == missionStatus && p.HasRead () == false) {
					// 未読の非累積or累積進行中（未読の場合は、通知のみ表示する）
					missionStatus = MissionStatus.Unread;
				}
			}
		}

		return missionStatus;
	}

	private void OnTapOwner ()
	{
		SceneManager.Instance.ChangeScene<MissionTopScene> ();
	}
}
