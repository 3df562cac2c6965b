/*
 * Shows the player's team appeal. On load it asks the server for the current appeal and opens
 * either the questionnaire form, when none is posted, or the posted board. The form and the board
 * are two panels swapped by SlideView. ChangeView refills whichever panel comes in from
 * _farmTeamAppeal, the one piece of state they share. Registering sends the form's choices and
 * appeal text and shows the returned appeal on the board; editing slides back to the form
 * prefilled from it; cancelling asks for confirmation, withdraws the appeal on the server and
 * leaves the scene.
 */
using Beltelio;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using System;
using UnityEngine;

public class TeamFarmAppealRegisterScene : TeamFarmSceneBase
{
    /// <summary>
    /// Register is the empty form for a new appeal, Complete is the posted board, and Update is the
    /// form prefilled for editing.
    /// </summary>
    private enum ViewState
    {
        Register,
        Complete,
        Update
    }

    [SerializeField]
    private UILabel _editHeaderSerif;
    [SerializeField]
    private UILabel _InfoHeaderSerif;
    [SerializeField]
    private TeamFarmEnqueteWithAppeal _enqueteWithAppeal;
    [SerializeField]
    private TeamFarmAppealBoardInfoView _enqueteInfoView;

    /// <summary>
    /// The team's current appeal: null until the server returns one, and replaced by each
    /// successful registration.
    /// </summary>
    private FarmTeamAppealLargeData _farmTeamAppeal;
    private SlideObject _editViewSlide;
    private SlideObject _infoViewSlide;

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired: the form's confirm button registers, the posted appeal's buttons edit and cancel it
        WireTaps(new GameObject[] { _enqueteWithAppeal.GetComponentInChildren<Button>(true).gameObject }, new string[] { "OnTapRegister" });
        WireTaps("OnTapEdit", "OnTapCancel");
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_team_farm_invite");
    }

    public override void InitAsync(System.Action onComplete)
    {
        _editViewSlide = _enqueteWithAppeal.GetComponent<SlideObject>();
        _infoViewSlide = _enqueteInfoView.GetComponent<SlideObject>();
        _editHeaderSerif.text = Localization.instance.Get("team_farm_invite_edit_serif");
        _InfoHeaderSerif.text = Localization.instance.Get("team_farm_invite_info_serif");

        // base.InitAsync runs in both the success and the error callback, so the scene finishes
        // loading even when the request fails; on failure no panel is chosen here.
        TeamFarmServiceGenerated.New().FarmAppealInfo(
            (appealInfo) =>
            {
                if (appealInfo != null)
                {
                    _farmTeamAppeal = appealInfo;
                    // With isSlide false the panels are only toggled, with no animation, while the
                    // scene loads.
                    ChangeView(ViewState.Complete, false);
                }
                else
                {
                    ChangeView(ViewState.Register, false);
                }
                base.InitAsync(onComplete);
            },
            (metadata) =>
            {
                Singleton<SystemMessageManager>.Instance.HandleError(metadata);
                base.InitAsync(onComplete);
            });
    }

    private void ChangeView(ViewState state, bool isSlide = true)
    {
        switch (state)
        {
            case ViewState.Register:
                // With _farmTeamAppeal null the form starts with every question unanswered and an
                // empty appeal.
                _enqueteWithAppeal.SetQuestionsWithAppeal(MyUserData.Instance.league.id, _farmTeamAppeal, true);
                SlideView(_infoViewSlide, _editViewSlide, isSlide, SlideObject.SlideDirection.Left);
                break;
            // Update refills the form from the posted appeal and slides with the Right direction,
            // where Register uses Left.
            case ViewState.Update:
                _enqueteWithAppeal.SetQuestionsWithAppeal(MyUserData.Instance.league.id, _farmTeamAppeal, true);
                SlideView(_infoViewSlide, _editViewSlide, isSlide, SlideObject.SlideDirection.Right);
                break;
            case ViewState.Complete:
                // Complete draws the board from _farmTeamAppeal and slides with the default Left
                // direction.
                _enqueteInfoView.ShowTeamAppealBoard(_farmTeamAppeal);
                SlideView(_editViewSlide, _infoViewSlide, isSlide);
                break;
        }
    }

    private void SlideView(SlideObject slideOut, SlideObject slideIn, bool isSlide, SlideObject.SlideDirection direction = SlideObject.SlideDirection.Left)
    {
        // Both panels are made active before the slide so each can animate; the outgoing one is
        // deactivated only when its slide-out finishes.
        if (isSlide)
        {
            slideIn.gameObject.SetActive(true);
            // The direction is set through the static Ready before the positions are reset and the
            // slides start.
            SlideObject.Ready(direction);
            slideOut.gameObject.SetActive(true);
            slideOut.ResetPosition();
            slideIn.ResetPosition();
            slideOut.SlideOut(() => slideOut.gameObject.SetActive(false), 0f);
            slideIn.SlideIn(null, 0f);
        }
        else
        {
            // Without sliding, this only swaps which panel is active.
            slideOut.gameObject.SetActive(false);
            slideIn.gameObject.SetActive(true);
        }
    }

    private void OnTapRegister()
    {
        // Sends the league id with the form's current choices and appeal text. On success the
        // server's returned appeal replaces _farmTeamAppeal before the board is shown, and a
        // dialog announces the new post; errors go to the shared error handler and leave the form
        // on screen.
        TeamFarmServiceGenerated.New().FarmAppealRegister(
            MyUserData.Instance.league.id,
            _enqueteWithAppeal.choices,
            _enqueteWithAppeal.appeal,
            (appeal) =>
            {
                _farmTeamAppeal = appeal;
                ChangeView(ViewState.Complete, true);
                DialogWindow.Open(
                    Localization.instance.Get("team_farm_appeal_board_dialog_title_new"),
                    Localization.instance.Get("team_farm_appeal_board_dialog_message_new"),
                    null, null);
            },
            (metadata) => Singleton<SystemMessageManager>.Instance.HandleError(metadata));
    }

    private void OnTapEdit()
    {
        // Editing needs no request, because the form is refilled from the stored appeal.
        ChangeView(ViewState.Update, true);
    }

    private void OnTapCancel()
    {
        // Opens a No/Yes confirmation in which only the Yes button has an action, calling
        // CancelAppeal.
        DialogWindow.Open(
            Localization.instance.Get("team_farm_appeal_board_cancel_title"),
            string.Format(Localization.instance.Get("team_farm_appeal_board_cancel_message")),
            new Button.ButtonParams(
                Button.CommonButtonSpriteName.No,
                null,
                SeId.Cancel),
            new Button.ButtonParams(
                Button.CommonButtonSpriteName.Yes,
                () => CancelAppeal(),
                SeId.OK, true),
            null,
            true);
    }

    private void CancelAppeal()
    {
        // On a successful withdrawal the scene is left with BackScene; on failure the error
        // handler runs and the board stays.
        TeamFarmServiceGenerated.New().FarmAppealCancel(
            () => Singleton<SceneManager>.Instance.BackScene(),
            (metadata) => Singleton<SystemMessageManager>.Instance.HandleError(metadata));
    }
}
