/*
 * Shows the candidate chosen earlier, read from the team service's shared state, and asks the
 * server to create that team. On success it drops one history entry, resets the farm league id and
 * slides to the completion scene without adding history. On failure, one error id opens a dialog
 * whose OK acts like the back button, and every other error goes to the common handler. Back drops
 * one history entry and slides right to the select scene.
 */
using Beltelio;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class TeamCreateConfirmScene : TeamCreateSceneBase
{
    [SerializeField]
    private TeamCandidateListItem _listItem;

    public override void Awake()
    {
        base.Awake();
        // The scene file wired the create button's tap.
        WireTaps("OnTapCreate");
    }

    public override void StartScene()
    {
        base.StartScene();
        _listItem.SetUp(TeamServiceGenerated.New().GetState().selectedTeamCandidateInfo);
        TeamCreateScene.instance.PlayCharacterMessage(Localization.instance.Get("team_create_confirm_message"));
    }

    public void OnTapCreate()
    {
        TeamService service = TeamServiceGenerated.New();
        service.Create(service.GetState().selectedTeamCandidateInfo, () =>
        {
            //先頭から 選択画面, 説明画面
            SceneManager.Instance.RemoveLastHistory();
            //ファームリーグのidを0に
            MyUserData.Instance.farmLeagueId = 0;

            SlideToScene<TeamCreateCompleteScene>(SlideObject.SlideDirection.Left, isAddHistory: false);
        }, (metadata) =>
        {
            //エラーメッセージからダイアログを開く
            if (metadata.error != null && metadata.error.id == 8006)
            {
                //作成しようとしたチームが作成済みチームだった場合
                SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("error_title"), metadata.message, SystemMessageManager.DialogButtonType.Ok, OnTapBackButton, SeId.Button);
                // Returning here keeps the common error handler from also reporting the same
                // error.
                return;
            }

            SystemMessageManager.Instance.HandleError(metadata);
        });
    }

    protected override void OnTapBackButton()
    {
        SceneManager.Instance.RemoveLastHistory();
        SlideToScene<TeamCreateSelectScene>(SlideObject.SlideDirection.Right);
    }
}
