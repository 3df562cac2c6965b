/*
 * Fills the registration copy of the farm questionnaire and enables its confirm button only when
 * every question has an answer. SetQuestions restores the answers saved in the register state, or
 * starts each one at -1, then sets up each question row. Every later choice change rechecks the
 * button. The confirm tap is routed to the enclosing RegisterQuestionnaireScene.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Common;

public class RegisterTeamFarmEnquete : TeamFarmEnquete
{
    #region ----------Serializable----------
    [SerializeField]
    private Button _confirmButton;
    #endregion
	#region ----------Props----------
    List<int> _oldChoices;
	#endregion
    
	#region ---------- Methods ----------
    public override void Awake()
    {
        base.Awake();
        // as the scene file wired: the confirm button taps the questionnaire scene's OnTapConfirm
        UIButtonMessage m = _confirmButton.gameObject.AddComponent<UIButtonMessage>(); m.target = NGUITools.FindInParents<RegisterQuestionnaireScene>(gameObject).gameObject; m.functionName = "OnTapConfirm";
    }

    private void CheckConfirmButton()
    {
        if(_confirmButton != null)
        {
            // -1 marks an unanswered question, so choices {2, -1, 0} disable the button. An empty
            // list leaves it enabled.
            _confirmButton.IsEnabled = true;
            foreach (int choice in choices)
            {
                if (choice < 0 )
                {
                    _confirmButton.IsEnabled = false;
                    break;
                }
            }
        }
    }

    public void SetQuestions(int farmLeagueId, bool isAppealOrAnswer)
    {
        List<FarmQuestionnaireData> questions = MasterDataManager.GetFarmQuestions(farmLeagueId);

        // Set by RegisterQuestionnaireScene.OnTapConfirm when the form was confirmed before.
        _oldChoices = Obtero.Service.RegisterServiceGenerated.New().GetState().oldAnswers;
        choices.Clear();
        if (_oldChoices != null)
        {
            foreach (int c in _oldChoices)
            {
                choices.Add(c);
            }
        }
        else
        {
            // One unanswered slot per question row.
            for (int i = 0; i < _questions.Length; i++)
            {
                choices.Add(-1);
            }
        }
        CheckConfirmButton();
        // Expects the master list and choices to hold at least as many entries as there are rows
        // in _questions.
        for (var i = 0; i < _questions.Length; i++)
        {
            _questions[i].SetQuestion( questions[i], (_, __) => OnChoiceChanged(_, __), isAppealOrAnswer, choices[i]);
            _questions[i].gameObject.SetActive(true);
        }
    }

    protected override void OnChoiceChanged( int questionIndex, int choice )
	{
        base.OnChoiceChanged(questionIndex, choice);
        // Runs after the base records the choice, so the check sees the new value.
        CheckConfirmButton();
    }

	#endregion
}
