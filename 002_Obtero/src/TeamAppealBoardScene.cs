/*
 * Runs the team appeal board scene. It loads the player's team appeal and then moves among four
 * states: Default, Complete, Register and Update. Each state has its own view, a localized speech
 * line for the character and a back action. If the service returns no appeal, the scene opens in
 * Register; otherwise it opens in Default. Edit moves to Update. Submitting registers the appeal
 * through the service, moves to Complete and opens a dialog. Cancel asks for confirmation, cancels
 * the appeal through the service and heads to LeaderTopScene. _teamAppeal holds the latest appeal
 * and is passed along with every state change.
 */
using Beltelio;
using System;
using System.Collections.Generic;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class TeamAppealBoardScene : AppealBoardSceneBase
{
    public override BgmId bgmId
    {
        get
        {
            return BgmId.Common;
        }
    }

    public override void Awake()
    {
        // The header, navigation and the character's speech bar come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
        base.Awake();
        // Default, Complete and Register back out of the scene. Update instead returns to Default,
        // sliding right and showing the stored appeal. The speech lambdas read localization each
        // time they are called, not once in Awake.
        AppealBoardSceneBase.ViewParam[] viewParams = new AppealBoardSceneBase.ViewParam[]
        {
            new AppealBoardSceneBase.ViewParam(StateType.Default, () => this._infoView, () => Localization.instance.Get("team_appeal_board_serif_default"), delegate()
            {
                this.BackScene(null);
            }),
            new AppealBoardSceneBase.ViewParam(StateType.Complete, () => this._infoView, () => Localization.instance.Get("team_appeal_board_serif_complete"), delegate()
            {
                this.BackScene(null);
            }),
            new AppealBoardSceneBase.ViewParam(StateType.Register, () => this._editView, () => Localization.instance.Get("team_appeal_board_serif_register"), delegate()
            {
                this.BackScene(null);
            }),
            new AppealBoardSceneBase.ViewParam(StateType.Update, () => this._editView, () => Localization.instance.Get("team_appeal_board_serif_update"), delegate()
            {
                this.ChangeViewParam(StateType.Default, this._teamAppeal, true, true, SlideObject.SlideDirection.Right);
            })
        };
        // Keyed by state, so if a state appeared twice only its last entry would be kept.
        this._viewParamDict = new Dictionary<AppealBoardSceneBase.StateType, AppealBoardSceneBase.ViewParam>();
        foreach (AppealBoardSceneBase.ViewParam viewParam in viewParams)
        {
            this._viewParamDict[viewParam.stateType] = viewParam;
        }
        // Both views are activated so their components run Awake before Setup, for example the
        // info view caching its SlideObject. InitAsync hides them again.
        this._infoView.gameObject.SetActive(true);
        this._editView.gameObject.SetActive(true);
        this._infoView.Setup(new TeamAppealBoardInfoView.InfoDelegate(this.OnEdit), new TeamAppealBoardInfoView.InfoDelegate(this.OnCancel));
        this._editView.Setup(new ScoutProfileEditView.RegisterDelegate(this.OnRegister));
    }

    public override void Init()
    {
        base.Init();
        // StartScene and PlaySerif use this reference, so Init must run before them.
        // CharacterSerifScene is loaded with this scene through relativeScenes.
        this._characterSerif = Singleton<SceneManager>.Instance.GetScene<CharacterSerifScene>();
        this._characterSerif.Setup(this._characterSeifParam, this._barWithTitleParam);
    }

    public override void InitAsync(Action onComplete)
    {
        // The success callback receives null when the player has no team appeal, and that null
        // decides between Register and Default.
        TeamAppealBoardServiceGenerated.New().AppealInfo(delegate(TeamAppealBoardDetailData teamAppealBoard)
        {
            this._teamAppeal = teamAppealBoard;
            // Both views are hidden before the state change so that only the chosen state's view
            // is turned back on.
            this._infoView.gameObject.SetActive(false);
            this._editView.gameObject.SetActive(false);
            if (this._teamAppeal == null)
            {
                this.ChangeViewParam(StateType.Register, this._teamAppeal, false, false, SlideObject.SlideDirection.Left);
            }
            else
            {
                this.ChangeViewParam(StateType.Default, this._teamAppeal, false, false, SlideObject.SlideDirection.Left);
            }
            // base.InitAsync runs on both the success and the failure path, so scene start-up
            // finishes even when the request fails.
            base.InitAsync(onComplete);
        }, delegate(Metadata metadata)
        {
            base.InitAsync(onComplete);
            Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        });
    }

    public override void StartScene()
    {
        // The first speech line comes from whichever state InitAsync selected.
        this._characterSerif.Appear(this._viewParam.GetSerif(), null);
        base.StartScene();
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_team_appeal_board");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    protected override void PlaySerif()
    {
        base.PlaySerif();
        this._characterSerif.character.PlayMessage(this._viewParam.GetSerif(), null, 0f);
    }

    private void RegisterAppeal(UserAppealBoardLargeData.PlayStyle playStyle, UserAppealBoardLargeData.TalkType talkType, string appeal)
    {
        TeamAppealBoardServiceGenerated.New().Register(playStyle, talkType, appeal, delegate(TeamAppealBoardDetailData teamAppeal)
        {
            // Direction, title and message are all chosen before _teamAppeal is overwritten two
            // lines down. A null old value means a first registration (slide left, "new" texts);
            // otherwise it is a change (slide right, "change" texts).
            SlideObject.SlideDirection direction = (this._teamAppeal == null) ? SlideObject.SlideDirection.Left : SlideObject.SlideDirection.Right;
            string title = (this._teamAppeal == null) ? Localization.instance.Get("team_appeal_board_dialog_title_new") : Localization.instance.Get("team_appeal_board_dialog_title_change");
            string message = (this._teamAppeal == null) ? Localization.instance.Get("team_appeal_board_dialog_message_new") : Localization.instance.Get("team_appeal_board_dialog_message_change");
            this._teamAppeal = teamAppeal;
            this.ChangeViewParam(StateType.Complete, this._teamAppeal, true, true, direction);
            string desc = null;
            // The dialog's extra note is added only when the Enable_V4_0_0 function is on;
            // otherwise desc stays null.
            if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_V4_0_0))
            {
                desc = Localization.instance.Get("team_appeal_board_dialog_note");
            }
            DialogWindow.Open(title, message, null, null, null, false, desc, SpriteNameUtil.ColorType.Default);
        }, delegate(Metadata metadata)
        {
            Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        });
    }

    private void CancelAppeal()
    {
        TeamAppealBoardServiceGenerated.New().Cancel(delegate
        {
            // If the previous main scene was LeaderTopScene, the scene steps back to it; otherwise
            // it opens LeaderTopScene directly.
            if (Singleton<SceneManager>.Instance.previousMainScene == typeof(LeaderTopScene))
            {
                Singleton<SceneManager>.Instance.BackScene();
            }
            else
            {
                Singleton<SceneManager>.Instance.ChangeScene<LeaderTopScene>(null, true);
            }
        }, delegate(Metadata metadata)
        {
            Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        });
    }

    /// <summary>
    /// blockId is ignored, because team appeals are registered with play style, talk type and text
    /// only.
    /// </summary>
    private void OnRegister(UserAppealBoardLargeData.PlayStyle playStyle, int? blockId, UserAppealBoardLargeData.TalkType talkType, string appeal)
    {
        this.RegisterAppeal(playStyle, talkType, appeal);
    }

    private void OnEdit()
    {
        this.ChangeViewParam(StateType.Update, this._teamAppeal, true, true, SlideObject.SlideDirection.Left);
    }

    private void OnCancel()
    {
        // The No button only plays the cancel sound. Only Yes calls CancelAppeal, which sends the
        // cancel request.
        DialogWindow.Open(Localization.instance.Get("team_appeal_board_cancel_title"), string.Format(Localization.instance.Get("team_appeal_board_cancel_message"), new object[0]), new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel, false, null, null, null, null), new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, delegate
        {
            this.CancelAppeal();
        }, SeId.OK, true, null, null, null, null), null, true, null, SpriteNameUtil.ColorType.Default);
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    public override void OnGlobalNaviBack()
    {
        // Global navigation back always leaves the scene, whatever the current state, unlike the
        // Update state's own back action.
        Singleton<SceneManager>.Instance.BackScene();
    }

    [SerializeField]
    private TeamAppealBoardInfoView _infoView;
    [SerializeField]
    private ScoutProfileEditView _editView;
    [SerializeField]
    private CharacterSerifScene.Param _characterSeifParam;
    [SerializeField]
    private BarWithTitle.Param _barWithTitleParam;
    private CharacterSerifScene _characterSerif;
    /// <summary>
    /// Null means no appeal is registered. RegisterAppeal reads it to tell a new appeal from a
    /// change.
    /// </summary>
    private TeamAppealBoardDetailData _teamAppeal;
}
