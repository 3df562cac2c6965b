using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Questionnaire plus a free-text appeal, used when a team posts or edits its recruitment appeal.
/// </summary>
// The register screen slides this panel with the SlideObject its prefab carried.
[RequireComponent(typeof(SlideObject))]
public class TeamFarmEnqueteWithAppeal : TeamFarmEnquete
{
    public delegate void OnRegisterFarmAppeal(List<int> choices, string appeal);

    /// <summary>
    /// Passed to SetLabelUseEllipsis as the height limit for the appeal label.
    /// </summary>
    private const int APPEAL_MAX_HEIGHT = 62;

    [SerializeField]
    private UILabel _appealLabel;
    [SerializeField]
    private Button _confirmButton;

    private string _appeal = string.Empty;
    public string appeal
    {
        get
        {
            return _appeal;
        }
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the appeal label opens its input
        WireTaps(new GameObject[] { _appealLabel.gameObject }, new string[] { "OnTapAppealLabel" });
    }

    private void CheckConfirmButton()
    {
        if (_confirmButton != null)
        {
            //選択肢のチェック
            bool isAllChoiceSelected = true;
            foreach (int choice in choices)
            {
                // -1 marks an unanswered question; any negative value keeps confirm disabled.
                if (choice < 0)
                {
                    isAllChoiceSelected = false;
                    break;
                }
            }

            //アピールメッセージのチェック（未記入でも許容する）
            _confirmButton.IsEnabled = isAllChoiceSelected;
        }
    }

    public void SetQuestionsWithAppeal(int farmLeagueId, FarmTeamAppealLargeData teamAppealData, bool isAppealOrAnswer)
    {
        List<int> oldChoices;
        string oldAppeal = string.Empty;

        if (teamAppealData != null)
        {
            oldChoices = teamAppealData.answerIds;
            oldAppeal = teamAppealData.appeal;
        }
        else
        {
            // A new appeal fills the league's question slots with -1, so each pulldown opens in
            // the unanswered state and confirm stays disabled until all are chosen.
            oldChoices = new List<int>();
            for (int i = 0, count = MasterDataManager.GetFarmQuestions(farmLeagueId).Count; i < count; ++i)
            {
                oldChoices.Add(-1);
            }
        }

        SetAppealLabel(oldAppeal);

        SetQuestions(farmLeagueId, oldChoices, isAppealOrAnswer);

        CheckConfirmButton();
    }

    private void SetAppealLabel(string appeal)
    {
        _appeal = appeal;
        Beltelio.Util.StringUtil.SetLabelUseEllipsis(
            appeal,
            _appealLabel,
            APPEAL_MAX_HEIGHT);
    }

    private void OnTapAppealLabel()
    {
        Button.ButtonParams leftButton = new Button.ButtonParams(
            Button.CommonButtonSpriteName.Close,
            null,
            SeId.Cancel);

        Button.ButtonParams rightButton = new Button.ButtonParams(
            Button.CommonButtonSpriteName.Change,
            null,
            SeId.OK, true);

        UserInputLimitMultilineWindow.Open(
            Localization.instance.Get("scout_appeal_input_title"),
            _appeal,
            150,
            null,
            false,
            leftButton,
            rightButton,
            (text) =>
            {
                SetAppealLabel(text);
                UserInputLimitMultilineWindow.CloseWindow();
            });
    }

    protected override void OnChoiceChanged(int questionIndex, int choice)
    {
        base.OnChoiceChanged(questionIndex, choice);

        // Re-evaluated after each choice so the button enables once the last unanswered question
        // is filled.
        CheckConfirmButton();
    }
}
