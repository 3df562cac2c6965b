/*
 * Base questionnaire. It builds one pulldown row per possible question in Awake; SetQuestions then
 * fills the rows from a league's master questions and keeps each row's selected choice in one list
 * that the row callbacks update.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using Obtero.Models.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamFarmEnquete : BaseScript
{
    [SerializeField]
    protected TeamFarmQuestionItem[] _questions;

    /// <summary>
    /// Exposed through choices as the same list instance, so callers read the live selections.
    /// </summary>
    private List<int> _choices = new List<int>();
    public List<int> choices
    {
        get
        {
            return _choices;
        }
    }

    public override void Awake()
    {
        base.Awake();
        // as the scene file filled: the question rows
        _questions = TeamFarmQuestionItem.Rows(gameObject);
    }

    public void SetQuestions(int farmLeagueId, List<int> oldChoices, bool isAppealOrAnswer)
    {
        List<FarmQuestionnaireData> mstQuestions = MasterDataManager.GetFarmQuestions(farmLeagueId);

        // oldChoices is adopted as is, so later selections write into the caller's list.
        if (oldChoices != null)
        {
            _choices = oldChoices;
        }
        else
        {
            _choices.Clear();
            // Without earlier answers, every row, shown or not, starts at choice 0.
            for (int i = 0; i < _questions.Length; ++i)
            {
                _choices.Add(0);
            }
        }
        
        for (int i = 0; i < _questions.Length; ++i)
        {
            // Rows beyond the league's question count are hidden, and a choices list shorter than
            // the shown rows is padded with 0. Example: with 5 rows, 3 questions and oldChoices
            // [2], rows 0 to 2 are shown with choices [2,0,0] and rows 3 and 4 are hidden.
            if (i >= mstQuestions.Count)
            {
                _questions[i].gameObject.SetActive(false);
            }
            else if (i >= _choices.Count)
            {
                _choices.Add(0);
                _questions[i].SetQuestion(mstQuestions[i], OnChoiceChanged, isAppealOrAnswer, 0);
                _questions[i].gameObject.SetActive(true);
            }
            else
            {
                _questions[i].SetQuestion(mstQuestions[i], OnChoiceChanged, isAppealOrAnswer, _choices[i]);
                _questions[i].gameObject.SetActive(true);
            }
        }
    }

    protected virtual void OnChoiceChanged(int questionIndex, int choice)
    {
        // Indexes past the list are ignored rather than growing it.
        if (questionIndex < _choices.Count)
        {
            _choices[questionIndex] = choice;
        }
    }
}
