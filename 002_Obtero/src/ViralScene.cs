/*
 * Runs a viral-campaign screen that loads its atlas, fetches the campaign detail from the server,
 * and then shows one of two views. The summary view offers team-create and code-transfer actions;
 * the status view shows the user's team. The team and user campaign data set a three-way state (no
 * team, in progress, achieved). ShowView maps that state and the user's status to a view and a
 * localized message. Code transfer posts the entered code, stores the returned data and redraws
 * the same way. The status view renders member avatars and pages members five at a time. Other
 * handlers share the team code and team name to social services, copy the code, and open store and
 * explanation pop-ups.
 */
using Obtero;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.Data;
using ColorType = SpriteNameUtil.ColorType;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ViralScene : SceneRoot
{
    /// <summary>
    /// None when there is no team campaign, Achieved when the team campaign reports isDisable, and
    /// Progress otherwise.
    /// </summary>
    private enum TeamCampaignState
    {
        None,
        Progress,
        Achieved
    }

    [SerializeField]
    private UILabel _termLabel;

    [SerializeField]
    private Button _codeTransferForFounderButton;

    [SerializeField]
    private GameObject _summaryRoot;

    [SerializeField]
    private Button _teamCreateButton;

    [SerializeField]
    private UISprite _teamCreateIncentiveBalloon;

    [SerializeField]
    private ColorEnableButton _codeTransferButton;

    [SerializeField]
    private UISprite _codeTransferIncentiveBalloon;

    [SerializeField]
    private GameObject _statusRoot;

    [SerializeField]
    private UILabel _teamNameLabel;

    [SerializeField]
    private UILabel _userStatusLabel;

    [SerializeField]
    private PageFlickManager _pageManager;

    [SerializeField]
    private UILabel _teamCodeLabel;

    [SerializeField]
    private GameObject _reviewButtonRoot;

    [SerializeField]
    private Dialog _dialog;
    [SerializeField]
    private PopObject _popObject;

    // Viral campaign
    private ViralCampaignLargeData _campaign;

    // Viral campaign incentive
    private List<ViralCampaignIncentiveLargeData> _incentives;

    // Team viral campaign
    private TeamViralCampaignDetailData _teamCampaign;

    // User viral campaign
    private UserViralCampaignDetailData _userCampaign;

    /// <summary>
    /// Member count the team has to reach. ShowProgress subtracts the current member count from it.
    /// </summary>
    private int _borderLine;

    private TeamCampaignState _teamCampaignState;

    /// <summary>
    /// Set by ShowSummaryView. Null or empty means the action is open; otherwise the text explains
    /// why it is blocked and is shown on tap.
    /// </summary>
    private string _teamCreateMessage;
    private string _codeTransferMessage;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // base.Awake runs after the related scene list is assigned, so the list is already in
        // place.
        base.Awake();
        _reviewButtonRoot.gameObject.SetActive(true);
    }

    public override void InitAsync(Action onComplete)
    {
        // Data is requested only after the atlas loads. On failure the error is reported and
        // base.InitAsync still gets onComplete, so initialization finishes with the view unfilled.
        LoadAssetBundleAtlas(success =>
        {
            if (success)
            {
                InitAfterLoadAtlas(onComplete);
            }
            else
            {
                SystemMessageManager.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
                base.InitAsync(onComplete);
            }
        });
    }

    private void InitAfterLoadAtlas(Action onComplete)
    {
        ViralCampaignServiceGenerated.New().ViralCampaignDetail(delegate (
            int viralCampaignId,
            TeamViralCampaignDetailData teamViralCampaign,
            UserViralCampaignDetailData userViralCampaign,
            int borderLine)
        {
            // The campaign is looked up in master data by the id the server returns. The other
            // values are stored as received.
            this._campaign              = MasterDataManager.GetViralCampaign( viralCampaignId );
            // The explanation dialog stays hidden until PopupExplanation shows it.
            this._dialog.gameObject.SetActive(false);
            this._teamCampaign          = teamViralCampaign;
            this._userCampaign          = userViralCampaign;
            this._borderLine            = borderLine;

            // The state must be derived before ShowView, which branches on it. ShowView in turn
            // runs before base.InitAsync reports completion.
            this.UpdateTeamCampaignState();
            this.ShowView();
            base.InitAsync(onComplete);
        }, delegate (Metadata metadata)
        {
            SystemMessageManager.Instance.HandleError(metadata);
            // On a server error the scene still completes initialization, with no campaign data
            // loaded.
            base.InitAsync(onComplete);
        });
    }

    private void UpdateTeamCampaignState()
    {
        if (_teamCampaign == null)
        {
            _teamCampaignState = TeamCampaignState.None;
        }
        else
        {
            _teamCampaignState = _teamCampaign.isDisable ? TeamCampaignState.Achieved : TeamCampaignState.Progress;
        }
    }

    private ViralCampaignIncentiveLargeData GetMyIncentive()
    {
        List<ViralCampaignIncentiveLargeData> incentives = _campaign.GetIncentives();
        // Founders get the founder incentive and everyone else the team-member one. Find returns
        // null when the campaign has no incentive of that type.
        ViralCampaignIncentiveLargeData.TargetType targetType = _userCampaign.isFounder ?
                ViralCampaignIncentiveLargeData.TargetType.Founder : ViralCampaignIncentiveLargeData.TargetType.TeamMember;
        return incentives.Find(m => m.type == targetType);
    }

    private void ShowView()
    {
        // Formats the campaign start and end dates into the term label.
        _termLabel.text = string.Format("期間:{0}〜{1}止", _campaign.startAt.ToString("M月d日"), _campaign.endAt.ToString("M月d日 H時m分"));

        // Without a user campaign, the summary view is shown with both actions open.
        if (_userCampaign == null)
        {
            ShowSummary();
        }
        else
        {
            switch (_teamCampaignState)
            {
                case TeamCampaignState.None:
                    ShowSummary();
                    break;

                case TeamCampaignState.Progress:
                    ShowProgress();
                    break;

                case TeamCampaignState.Achieved:
                    ShowAchieved();
                    break;
            }
        }
    }

    private void ShowSummary()
    {
        if (_userCampaign == null)
        {
            ShowSummaryView();
        }
        else
        {
            // Only the Achieved and Waive statuses set up the summary here. Achieved blocks both
            // actions with messages; Waive blocks only code transfer, leaving team creation open.
            switch (_userCampaign.status)
            {
                case UserViralCampaignLargeData.Status.Achieved:
                    ShowSummaryView(Localization.instance.Get("viral_create_team_already_achieved_message"), Localization.instance.Get("viral_code_transfer_already_achived_message"));
                    break;

                case UserViralCampaignLargeData.Status.Waive:
                    ShowSummaryView(null, Localization.instance.Get("viral_code_transfer_already_waived_message"));
                    break;
            }
        }
    }

    private void ShowProgress()
    {
        switch (_userCampaign.status)
        {
            case UserViralCampaignLargeData.Status.Progress:
                // The second argument is the number of members still needed. For example, with a
                // border line of 5 and 3 members, it shows 2.
                ShowStatusView(string.Format(Localization.instance.Get("viral_status_progress"), GetMyIncentive().GetProductName(), _borderLine - _teamCampaign.userViralCampaigns.Count));
                break;

            case UserViralCampaignLargeData.Status.Achieved:
                ShowStatusView(string.Format(Localization.instance.Get("viral_status_progress_achieved"), GetMyIncentive().GetProductName()));
                break;

            case UserViralCampaignLargeData.Status.Waive:
                ShowStatusView(string.Format(Localization.instance.Get("viral_status_progress_waived")));
                break;
        }
    }

    private void ShowAchieved()
    {
        string statusMessage = string.Empty;
        switch (_userCampaign.status)
        {
            case UserViralCampaignLargeData.Status.Achieved:
                // A user who achieved through this very team gets the achieve message. A user
                // whose campaign belongs to another team gets the progress-achieved text instead.
                if (_teamCampaign.id == _userCampaign.teamViralCampaignId)
                {
                    statusMessage = string.Format(Localization.instance.Get("viral_status_achieve"), GetMyIncentive().GetProductName()); ;
                }
                else
                {
                    statusMessage = string.Format(Localization.instance.Get("viral_status_progress_achieved"), GetMyIncentive().GetProductName()); ;
                }
                ShowStatusView(statusMessage);
                break;

            case UserViralCampaignLargeData.Status.Waive:
                statusMessage = string.Format(Localization.instance.Get("viral_status_achieve_waived"));
                ShowStatusView(statusMessage);
                break;
        }
    }

    private void ShowSummaryView( string teamCreateMessage = null, string codeTransferMessage = null)
    {
        _summaryRoot.SetActive(true);
        _statusRoot.SetActive(false);
        // Stored so the tap handlers know whether to act or to show the message.
        _teamCreateMessage = teamCreateMessage;
        _codeTransferMessage = codeTransferMessage;

        _codeTransferForFounderButton.gameObject.SetActive( false );

        // The incentive balloon is shown only while team creation is open.
        if( string.IsNullOrEmpty( teamCreateMessage ) )
        {
            _teamCreateIncentiveBalloon.gameObject.SetActive(true);
        }
        else
        {
            _teamCreateIncentiveBalloon.gameObject.SetActive(false);
        }

        if( string.IsNullOrEmpty( codeTransferMessage ) )
        {
            // An open transfer gets the color-enabled button and its balloon. A blocked one has
            // color disabled and no balloon, but it still takes taps so its message can be shown.
            _codeTransferButton.IsColorEnable = true;
            _codeTransferIncentiveBalloon.gameObject.SetActive(true);
        }
        else
        {
            _codeTransferButton.IsColorEnable = false;
            _codeTransferIncentiveBalloon.gameObject.SetActive(false);
        }
    }

    private void ShowStatusView( string statusMessage )
    {
        _summaryRoot.SetActive(false);
        _statusRoot.SetActive(true);

        _teamNameLabel.text = MyUserData.Instance.team.fullName;
        _userStatusLabel.text = statusMessage;
        _teamCodeLabel.text = _teamCampaign.code;

        // The founder-only transfer button appears only while a founder's campaign is still in
        // progress.
        if (_userCampaign.status == UserViralCampaignLargeData.Status.Progress && _userCampaign.isFounder)
        {
            _codeTransferForFounderButton.gameObject.SetActive(true);
        }
        else
        {
            _codeTransferForFounderButton.gameObject.SetActive(false);
        }

        // Member avatars are rendered after the labels are set, and the coroutine builds the
        // member pages.
        StartCoroutine(CoLoadAtlas());
    }

    private IEnumerator CoLoadAtlas()
    {
        List<PlayerAvatarAnimationData> avatarDatas = new List<PlayerAvatarAnimationData>();
        // Members whose avatar data cannot be built are skipped, so the rendered atlas can cover
        // fewer players than the page list holds.
        foreach (UserViralCampaignDetailData userCampaign in this._teamCampaign.userViralCampaigns)
        {
            PlayerAvatarAnimationData avatarData = PlayerAvatarAnimationData.Create(userCampaign.player, PlayerAvatarAnimationData.CostumeType.Normal);
            if (avatarData == null)
            {
                continue;
            }
            avatarDatas.Add(avatarData);
        }

        if (avatarDatas.Count == 0)
        {
            // With no avatars, the pages are still built, using a null atlas.
            this.SetupTeamPlayerPage(null);
        }
        else
        {
            // Pages are built in the render callback, once the face atlas exists.
            Beltelio.Singleton<RenderManager>.Instance.RenderAvatarFaces( (atlas) =>
            {
                this.SetupTeamPlayerPage(atlas);
            },avatarDatas );
        }
        // The coroutine yields once and ends. With avatars, page set-up is driven by the callback,
        // not by this yield.
        yield return 0;
    }

    private void SetupTeamPlayerPage(UIAtlas atlas)
    {
        // Members go five to a page. For example, 12 members close pages at i = 4 and i = 9, and a
        // last page of 2 closes at i = 11, the final index. An empty member list yields no pages.
        const int NUM = 5;
        List<UserViralCampaignDetailData> userCampaigns = this._teamCampaign.userViralCampaigns;
        List<ViralTeamPlayersPageContent.Param> pageParams = new List<ViralTeamPlayersPageContent.Param>();
        List<UserViralCampaignDetailData> tmpParams = new List<UserViralCampaignDetailData>();
        for (int i = 0; i < userCampaigns.Count; ++i)
        {
            UserViralCampaignDetailData userCampaign = userCampaigns[i];
            tmpParams.Add(userCampaign);
            if (NUM <= tmpParams.Count || i == userCampaigns.Count - 1)
            {
                var param = new ViralTeamPlayersPageContent.Param();
                param.atlas = atlas;
                param.userCampaigns = tmpParams;
                pageParams.Add(param);
                // A fresh list starts after each closed page, because the old list now belongs to
                // that page's param.
                if (i != userCampaigns.Count - 1)
                {
                    tmpParams = new List<UserViralCampaignDetailData>();
                }
            }
        }
        _pageManager.SetAsync(pageParams.ToArray());
    }

    private void OnTapCopy()
    {
        // Copies the team code to the device clipboard.
        UniPasteBoard.setClipBoardString( _teamCampaign.code );
    }

    private void OnTapFacebook()
    {
        string url                  = Localization.instance.Get("viral_share_common_link");
        string title                = Localization.instance.Get("viral_facebook_share_title");
        string message              = Localization.instance.Get("viral_facebook_share_message");

        // The share button copies the formatted Facebook text to the clipboard before sharing,
        // because ShareFacebook is given only the link URL.
        DialogWindow.Open( title, message, new Button.ButtonParams("btn_txt_facebook_share", delegate()
        {
            UniPasteBoard.setClipBoardString( GetFacebookShareText() );
            SocialShare.ShareFacebook( url );
        }), null, null, true);
    }
    private void OnShareFacebookResult(string resultCode)
    {
        // Opens the error dialog only when the result code string equals "-1". Any other code does
        // nothing.
        if (resultCode == "-1")
        {
            string title = Localization.instance.Get("error_title");
            string message = Localization.instance.Get("facebook_not_supported_ios_error_message");

            DialogWindow.Open(title, message);
        }
    }

    private void OnTapTwitter()
    {
        // Twitter text carries both the hash and the link. The team code and team name fill the
        // template's format arguments.
        string text = string.Format(GetShareText(true, true), _teamCampaign.code, MyUserData.Instance.team.fullName);
        SocialShare.ShareTwitter( text );
    }

    private void OnTapLine()
    {
        // The LINE and Lobi texts carry the link but no hash.
        string text = string.Format(GetShareText(false, true), _teamCampaign.code, MyUserData.Instance.team.fullName) ;
        SocialShare.ShareLine( text );
    }

    private void OnTapLobi()
    {
        string text = string.Format(GetShareText(false, true), _teamCampaign.code, MyUserData.Instance.team.fullName);
        SocialShare.ShareLobi(text);
    }

    private void OnTapReview()
    {
        string openUrl = Config.STORE_URL;
        Application.OpenURL(openUrl);
    }

    private string GetShareText(bool withHash, bool withLink)
    {
        // These are localization keys. The texts are joined with single spaces, and the result is
        // a format template that callers fill.
        string text = "viral_share_common_base";
        string hash = "viral_share_common_hash";
        string link = "viral_share_common_link";

        string shareText = Localization.instance.Get( text );
        if (withHash)
        {
            shareText += " " + Localization.instance.Get( hash );
        }
        if (withLink)
        {
            shareText += " " + Localization.instance.Get( link );
        }
        return shareText;
    }
    private string GetFacebookShareText()
    {
        return string.Format(Localization.instance.Get("viral_share_facebook"), _teamCampaign.code, MyUserData.Instance.team.fullName);
    }

    private void PopupInputWindow()
    {
        // Cancel is button 1 and submit is button 2, matching SubmitButton.Button2 below. The code
        // field allows up to 100 characters.
        Button.ButtonParams cancelButtonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Close, null, SeId.Cancel);
        Button.ButtonParams submitButtonParams = new Button.ButtonParams("btn_sub_txt_decide", null, SeId.OK, true);

        UserInputWindow.Open(
            Localization.instance.Get("viral_code_transfer_input_title"),
            Localization.instance.Get("viral_code_transfer_input_caption"),
            string.Empty,
            null,
            100,
            OnInputCode,
            cancelButtonParams,
            submitButtonParams,
            UserInputWindow.SubmitButton.Button2
        );
    }

    private void OnTapCreateTeam()
    {
        // An open action goes straight to team creation. A blocked one asks for confirmation with
        // No and Yes, and Yes still proceeds to creation.
        if ( string.IsNullOrEmpty( _teamCreateMessage ) )
        {
            CreateTeam();
        }
        else
        {
            string title = Localization.instance.Get("viral_create_team_already_title");
            string body = _teamCreateMessage;
            Button.ButtonParams buttonParams1 = new Button.ButtonParams(Button.CommonButtonSpriteName.No);
            Button.ButtonParams buttonParams2 = new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, CreateTeam);
            string note = Localization.instance.Get("viral_create_team_already_note");
            DialogWindow.Open(title, body, buttonParams1, buttonParams2, null, false, note);
        }
    }

    private void CreateTeam()
    {
        // Switches to team creation, passing the Viral after-create mode.
        SceneManager.Instance.ChangeScene<TeamCreateSelectScene>( TeamCreateSelectScene.AfterCreate.Viral, true );
    }

    private void OnTapCodeTransfer()
    {
        // A blocked transfer only shows its message, and no input window opens.
        if ( string.IsNullOrEmpty( _codeTransferMessage ) )
        {
            PopupInputWindow();
        }
        else
        {
            DialogWindow.Open( Localization.instance.Get("viral_code_transfer_already_title"), _codeTransferMessage );
        }
    }

    private void OnInputCode(string code)
    {
        // Empty input is rejected locally, without a server call.
        if (string.IsNullOrEmpty(code))
        {
            DialogWindow.Open(
                Localization.instance.Get("viral_code_transfer_input_error_title"),
                Localization.instance.Get("viral_code_transfer_input_error_message")
            );
        }
        else
        {
            Transfer(code);
        }
    }

    private void Transfer(string code)
    {
        // On success, the returned team and user campaign replace the old ones, the state is
        // re-derived and the view redrawn before the completion pop-up. On failure only the error
        // is reported, and the view keeps its data.
        ViralCampaignServiceGenerated.New().ViralCampaignTeamTransfer(code, delegate (TeamViralCampaignDetailData teamViralCampaign, UserViralCampaignDetailData userViralCampaign, TeamLargeData team)
        {
            this._teamCampaign = teamViralCampaign;
            this._userCampaign = userViralCampaign;
            this.UpdateTeamCampaignState();
            this.ShowView();
            this.PopupTransferComplete(team);
        }, delegate (Metadata metadata)
        {
            SystemMessageManager.Instance.HandleError(metadata);
        });
    }

    private void PopupTransferComplete(TeamLargeData team)
    {
        DialogWindow.Open(
            Localization.instance.Get("viral_transfer_complete_title"),
            string.Format(Localization.instance.Get("viral_transfer_complete_message"), team.fullName),
            new Button.ButtonParams(Button.CommonButtonSpriteName.Ok)
        );
    }

    private void OnTapExplanation()
    {
        PopupExplanation();
    }

    private void PopupExplanation()
    {
        // A super shield covers the scene while the explanation pops up. It is hidden only after
        // the pop-down finishes.
        ShieldManager.Instance.DisplaySuperShield();
        _dialog.gameObject.SetActive(true);
        _popObject.PopUp();

        _dialog.SetUp(
            Localization.instance.Get("viral_explanation_title"),
            _campaign.explanation,
            new List<Button.ButtonParams>() { new Button.ButtonParams(Button.CommonButtonSpriteName.Close, delegate () {
                // Every dialog button's collider is turned off, so no button responds again while
                // the dialog animates out.
                foreach (var button in _dialog.buttons)
                {
                    button.GetComponent<Collider>().enabled = false;
                }
                _popObject.PopDown(() => ShieldManager.Instance.HideSuperShield());
            } ) }
        );
    }

    /// <summary>
    /// Uses the navigation bar with a back button and highlights the MyPage tab. Going back returns
    /// to the previous scene.
    /// </summary>
    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.MyPage;
    }

    public override void OnGlobalNaviBack()
    {
        SceneManager.Instance.BackScene();
    }
}
