/*
 * One questionnaire row shown as a pulldown. Rows creates enough rows for the longest league
 * questionnaire. SetQuestion fills a row with a question's choices, filtered by whether the row
 * serves an appeal or an answer, and sets an initial selection. Each selection recolors the label
 * and reports the question's index and the chosen item to the questionnaire's callback.
 */
using Obtero.Common;
using Obtero.Models.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TeamFarmQuestionItem : PullDownList
{
    [Header("Team Farm Question Item")]
    [SerializeField]
    private UILabel _questionLabel;

    private List<FarmQuestionnaireChoiceData> _choiceDatas;
    private Action<int, int> _onChoiceChanged;
    /// <summary>
    /// Taken from the question's sortOrder minus one, not from the row's position, so a question
    /// with sortOrder 3 reports index 2.
    /// </summary>
    private int _quesitionIndex;

    private readonly Color _hiddenColor = ColorSelector.GetColorByName("txt_pull_down_non_select");
    private readonly Color _selectColor = ColorSelector.GetColorByName("txt_pull_down_select");

    /// <summary>The question rows a questionnaire's prefab held under the parent, _question0 on: one for each question a league asks.</summary>
    public static TeamFarmQuestionItem[] Rows(GameObject parent)
    {
        // Groups the master questionnaires by league and takes the largest group; for example,
        // leagues with 4 and 6 questions give 6 rows.
        var rows = new TeamFarmQuestionItem[MasterDataManager.questionnaires.GroupBy(q => q.leagueId).Max(g => g.Count())];
        for (int i = 0; i < rows.Length; ++i)
        {
            rows[i] = NGUITools.AddChild(parent, Resources.Load<GameObject>("TeamFarmQuestionItem")).GetComponent<TeamFarmQuestionItem>();
            rows[i].name = "_question" + i;
        }
        return rows;
    }

    public void SetQuestion(FarmQuestionnaireData question, Action<int, int> onChoiceChanged, bool isAppealOrAnswer, int oldChoice = 0)
    {
        List<string> choiceNames = new List<string>();

        _onChoiceChanged = onChoiceChanged;
        _choiceDatas = MasterDataManager.GetFarmQuestionChoices(question.id);
        _quesitionIndex = question.sortOrder - 1;

        // 前回選択した選択肢があった場合はその選択肢を初期選択するように
        int initialChoice;
        // -1 also passes this check and is then replaced by the selection-required text below; any
        // choice at or beyond the choice count falls back to 0 without the select color.
        if (oldChoice < _choiceDatas.Count)
        {
            initialChoice = oldChoice;
            label.color = _selectColor;
        }
        else
        {
            initialChoice = 0;
        }

        foreach (var choice in _choiceDatas)
        {
            // ShowTypeの設定で選択肢の表示を切り替える
            if (choice.showType != null)
            {
                // Choices with no showType appear in both modes; otherwise appeal mode keeps Both
                // and AppealOnly, and answer mode keeps Both and AnswerOnly.
                if (isAppealOrAnswer)
                {
                    switch (choice.showType)
                    {
                        case FarmQuestionnaireChoiceData.ShowType.Both:
                        case FarmQuestionnaireChoiceData.ShowType.AppealOnly:
                            choiceNames.Add(choice.name);
                            break;
                    }
                }
                else
                {
                    switch (choice.showType)
                    {
                        case FarmQuestionnaireChoiceData.ShowType.Both:
                        case FarmQuestionnaireChoiceData.ShowType.AnswerOnly:
                            choiceNames.Add(choice.name);
                            break;
                    }
                }
            }
            else
            {
                choiceNames.Add(choice.name);
            }
        }

        _questionLabel.text = question.name;
        SetUp(choiceNames, initialChoice, OnSelectChanged);

        // 初期値で未回答にする場合は文言を名前の箇所に設定する
        if (initialChoice == -1)
        {
            label.text = Localization.instance.Get("team_farm_selection_required");
            label.color = _hiddenColor;
        }
    }

    private void OnSelectChanged(int choice)
    {
        // A negative choice means nothing is selected and gets the hidden color.
        label.color = (choice >= 0) ? _selectColor : _hiddenColor;

        if (_onChoiceChanged != null)
        {
            _onChoiceChanged(_quesitionIndex, choice);
        }
    }
}
