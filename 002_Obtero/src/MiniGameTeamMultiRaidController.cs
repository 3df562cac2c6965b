/*
 * Mini-game controller for team multi-raids. Setting the camera controller switches it to the
 * common camera, and quitting runs the completion coroutine. Playing again checks the raid's state
 * before preparing a new start. Leaving for physical recovery sets the play mode to End.
 */
using UnityEngine;

public class MiniGameTeamMultiRaidController : MiniGameController {

    /// <summary>
    /// The setter stores through the base first, so UseCommonCamera runs on the controller just
    /// assigned.
    /// </summary>
    public override MiniGameCameraController cameraController {
        get { return base.cameraController; }
        set { base.cameraController = value; cameraController.UseCommonCamera(); }
    }

    protected virtual void OnClickQuit() {
        StartCoroutine(CoComplete());
    }

    /// <summary>
    /// The checks run in order, and each failure stops the retry. A dead raid only logs an error.
    /// An expired raid shows a dialog whose close clears the raid service and returns to My Page.
    /// Too little physical strength opens the recovery dialog. Only when all checks pass is the
    /// state cleared for retry and a start prepared.
    /// </summary>
    protected virtual void OnClickPlayAgain() {
        var raidTeamService = Obtero.Service.RaidTeamServiceGenerated.New();
        var raidTeamState = raidTeamService.GetState();

        if (raidTeamState.teamMultiRaidAfter.status == Obtero.Models.Data.TeamMultiRaidLargeData.Status.Dead) {
            Debug.LogError("raid is dead");
            return;
        }

        if (raidTeamState.teamMultiRaidAfter.IsExpired()) {
            // The title text is a format string that receives the raid's name.
            var title = Localization.instance.Get("practice_list_team_multi_raid_expired_title");
            Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
                string.Format(title, raidTeamState.teamMultiRaidAfter.multiRaid.name),
                Localization.instance.Get("practice_list_team_multi_raid_expired_message"),
                SystemMessageManager.DialogButtonType.Ok, null, SeId.Button,
                SystemMessageManager.DialogButtonType.None, null, SeId.Button,
                () => {
                    raidTeamService.Clear();
                    Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
                });
            return;
        }

        if (raidTeamState.teamMultiRaidAfter.multiRaid.necessaryPhysical > Obtero.Models.Data.MyUserData.Instance.physical) {
            RecoveryPhysicalLogic.OpenRecoveryDialog(
                new RecoveryPhysicalLogic.RecoverySuccessDelegate(OnRecoveryPhysicalSuccess),
                new RecoveryPhysicalLogic.RecoveryFailureDelegate(OnRecoveryPhysicalFailure),
                null, new RecoveryPhysicalLogic.GoToShopDelegate(OnLeaveForRecoveryPhysical),
                new RecoveryPhysicalLogic.GoToLockerDelegate(OnLeaveForRecoveryPhysical));
            return;
        }

        raidTeamService.ClearForRetry();
        RaidTeamMinigameLogic.PrepareStart(
            () => {
                var scene = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<MiniGameUIScene>();
                scene.StartTransition(RaidTeamMinigameLogic.StartMinigame);
            },
            metadata => {
                // An error whose action type is ApplicationDecide gets the same clear-and-return
                // dialog as expiry; any other failure goes to the shared error handler.
                if (metadata.error != null && metadata.error.actionType == Obtero.Models.Data.ErrorData.ActionType.ApplicationDecide) {
                    Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
                        Localization.instance.Get("error_title"), metadata.message,
                        SystemMessageManager.DialogButtonType.Ok, null, SeId.Button,
                        SystemMessageManager.DialogButtonType.None, null, SeId.Button,
                        () => {
                            raidTeamService.Clear();
                            Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
                        });
                } else {
                    Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
                }
            });
    }

    /// <summary>
    /// The recovery dialog uses this handler for both its shop exit and its locker exit, and it
    /// sets the play mode to End.
    /// </summary>
    protected override void OnLeaveForRecoveryPhysical() {
        _param.playMode = MiniGameScene.PlayMode.End;
    }
}
