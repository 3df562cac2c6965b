/*
 * Shows the full message of one team scout invitation, received as the scene parameter, together
 * with its date, the sender's name and the sender's icon. The player can open the sender's profile
 * or team, or decline or join after a confirmation dialog. InitWithParam must run before
 * InitAsync, which reads the stored record. The scene finishes initializing only once the icon
 * sprite has loaded. After a successful accept or reject, closing the result dialog returns to the
 * previous scene.
 */
using System;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class ScoutInviteMessageScene : SceneRoot
{
    [SerializeField]
    private NumberImage _year;

    [SerializeField]
    private NumberImage _month;

    [SerializeField]
    private NumberImage _day;

    [SerializeField]
    private UISprite _faceSprite;

    [SerializeField]
    private UILabel _fromNameLabel;

    [SerializeField]
    private UILabel _textLabel;

    [SerializeField]
    private UIScrollView _scrollView;

    /// <summary>
    /// 表示しているスカウトのデータ
    /// </summary>
    private TeamScoutDetailData _teamScoutData;

    public override BgmId bgmId { get { return BgmId.Common; } }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // as the scene file wired
        WireTaps("OnTapProfile", "OnTapSchoolDetail", "OnTapRefuse", "OnTapTransfer");
    }

    /// <summary>
    /// ヘッダータイトルを取得する。
    /// </summary>
    public override string GetHeader()
    {
        return Localization.instance.Get("header_scout_invite");
    }

    /// <summary>
    /// ヘッダータイプを取得する
    /// </summary>
    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    /// <summary>
    /// ナビゲーションエリアのタイプ取得
    /// </summary>
    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    /// <summary>
    /// ナビゲーションのタブを取得する。
    /// </summary>
    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    /// <summary>
    /// シーン初期化
    /// </summary>
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // A parameter of any other type leaves this null, and each tap handler then returns
        // without acting.
        _teamScoutData = sceneParam as TeamScoutDetailData;
    }

    /// <summary>
    /// データ取得を伴うシーン初期化
    /// </summary>
    public override void InitAsync(Action onComplete)
    {

        //date表示
        var date = _teamScoutData.createdAt;
        // Year, month and day of createdAt are shown through three separate NumberImage widgets.
        _year.SetNumber(date.Year);
        _month.SetNumber(date.Month);
        _day.SetNumber(date.Day);

        _textLabel.text = _teamScoutData.message; // 文章

        //スクロールを一番上に戻しておく
        _scrollView.ResetPosition();

        //送られて来た側の情報表示

        var player = _teamScoutData.player;

        // The localized sender format receives the player's name as {0}.
        _fromNameLabel.text = string.Format(Localization.instance.Get("subject_detail_header_sender_name"), player.name);

        var assetInfo = AssetInfo.GetActivityListIconAssetInfo();
        // The icon sprite is loaded from the activity-list asset bundle by avatar id.
        // base.InitAsync runs in the completion callback, so the scene's initialization waits for
        // the load, and MakePixelPerfect first sizes the sprite to the loaded image.
        _faceSprite.Show(assetInfo.AssetBundleName, assetInfo.AssetName, SpriteNameUtil.GetActivityCharacterIconSpriteName(player.avatarId)).OnCompleted((operation) =>
        {
            _faceSprite.MakePixelPerfect();
            base.InitAsync(onComplete);
        });
    }

    // **************************************************
    // onClickイベント
    // **************************************************

    /// <summary>
    /// スカウト送信者のプロフィールを開く
    /// </summary>
    private void OnTapProfile()
    {
        if (_teamScoutData == null) { return; }

        // Opens the sender's profile by the player's userId.
        SceneManager.Instance.ChangeScene<ProfileScene>(new ProfileScene.Param(_teamScoutData.player.userId));
    }

    /// <summary>
    /// 所属チームの情報を開く
    /// </summary>
    private void OnTapSchoolDetail()
    {
        if (_teamScoutData == null) { return; }

        var profileState = ProfileService.New().GetState();
        // Opens the team screen through the profile state using the scout's teamId.
        profileState.ChangeSceneToTeamTop(_teamScoutData.teamId);
    }

    /// <summary>
    /// 「辞退する」が押された時の処理
    /// </summary>
    private void OnTapRefuse()
    {
        if (_teamScoutData == null) { return; }

        var format = Localization.instance.Get("scout_invite_reject_confirm_title");
        var title = format;

        format = Localization.instance.Get("scout_invite_reject_confirm_message");
        var message = string.Format(format, _teamScoutData.team.fullName);

        var cancelButton = new Button.ButtonParams(Button.CommonButtonSpriteName.Cancel, null, SeId.Cancel);
        // The yes callback runs only after the dialog is answered, so it checks isDestroiedObject
        // and the record again before calling the API.
        var decideButton = new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () =>
        {
            if (isDestroiedObject || _teamScoutData == null) { return; }
            ScoutReject();
        });

        DialogWindow.Open(title, message, cancelButton, decideButton, null, true);
    }

    /// <summary>
    /// 辞退API
    /// </summary>
    private void ScoutReject()
    {
        // On success, and only if the scene still exists, a result dialog opens, and closing it
        // returns to the previous scene. Errors go straight to SystemMessageManager.HandleError.
        ScoutService.New().ScoutReject(_teamScoutData.id, () =>
        {
            if (isDestroiedObject) { return; }

            var title = Localization.instance.Get("scout_invite_reject_result_title");
            var message = Localization.instance.Get("scout_invite_reject_result_message");

            DialogWindow.Open(title, message, null, null, () =>
            {
                SceneManager.Instance.BackScene();
            });
        }, SystemMessageManager.Instance.HandleError);
    }

    /// <summary>
    /// 「チーム参加」が押された時の処理
    /// </summary>
    private void OnTapTransfer()
    {
        if (_teamScoutData == null) { return; }

        var format = Localization.instance.Get("scout_invite_accept_confirm_title");
        var title = format;

        format = Localization.instance.Get("scout_invite_accept_confirm_message");
        var message = string.Format(format, _teamScoutData.team.fullName);

        var cancelButton = new Button.ButtonParams(Button.CommonButtonSpriteName.Cancel, null, SeId.Cancel);
        // Same deferred check as the decline dialog before calling the accept API.
        var decideButton = new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () =>
        {
            if (isDestroiedObject || _teamScoutData == null) { return; }
            ScoutAccept();
        });

        DialogWindow.Open(title, message, cancelButton, decideButton, null, true);
    }

    /// <summary>
    /// スカウト受け入れAPI
    /// </summary>
    private void ScoutAccept()
    {
        // Follows the same flow as ScoutReject; the result message names the team from
        // _teamScoutData.
        ScoutService.New().ScoutAccept(_teamScoutData.id, (team) =>
        {
            if (isDestroiedObject) { return; }

            var title = Localization.instance.Get("scout_invite_accept_result_title");
            var format = Localization.instance.Get("scout_invite_accept_result_message");
            var message = string.Format(format, _teamScoutData.team.fullName);

            DialogWindow.Open(title, message, null, null, () =>
            {
                SceneManager.Instance.BackScene();
            });
        }, SystemMessageManager.Instance.HandleError);
    }

    public override void OnGlobalNaviBack()
    {
        SceneManager.Instance.BackScene();
    }
}
