/*
 * Runs the beginner questionnaire step. The questions of questionnaire 1 are shown one at a time,
 * with their choices as a list, and each answer is stored in choices at that question's index.
 * Answering moves forward; back goes one question back, or leaves the scene from the first
 * question. After the last answer the list is hidden and a talk window opens. When it closes, the
 * answers go into the register state and the scene slides to the team recommendation step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;

public class RegisterBeginnerEnqueteScene : SceneRoot
{
    [SerializeField] private Transform _panel;
    [SerializeField] private ListContainer _enqueteList;
    [SerializeField] private GameObject _titleRoot;
    [SerializeField] private TypingText _questionLabel;
    [SerializeField] private GameObject _backButton;
    /// <summary>
    /// Holds one entry per question, pre-filled with 0 in Init. Each entry is overwritten by the
    /// chosen choice index, including when a question is answered again after going back.
    /// </summary>
    [HideInInspector] public List<int> choices = new List<int>();

    /// <summary>
    /// The panel x offset is -30 on the first question and 0 on the others.
    /// </summary>
    private readonly Vector3 commonPanelPosition = new Vector3(0f, 264f, 0f);
    private readonly Vector3 specialPanelPosition = new Vector3(-30f, 264f, 0f);

    private List<FarmQuestionnaireData> _questionData;
    private int _questionCount;
    private int _currentIndex;    // 現在のインデックス
    private RegisterScene _registerScene;

    public RegisterBeginnerEnqueteScene()
    {
    }

    public override void Awake()
    {
        // The scene file's list held a RegisterBeginnerEnqueteItem prefab.
        _enqueteList.SetListItemPrefab(Resources.Load<RegisterBeginnerEnqueteItem>("RegisterBeginnerEnqueteItem"));
        // as the scene file wired: the back button
        WireTaps(new GameObject[] { _backButton }, new string[] { "OnTapBackButton" });
        base.Awake();
    }

    public override void Init()
    {
        _questionData = MasterDataManager.GetFarmQuestions(1);
        _questionCount = _questionData.Count;

        Debug.Log("Question Count:" + _questionCount);

        _currentIndex = 0;
        _titleRoot.SetActive(true);
        _enqueteList.gameObject.SetActive(true);
        _backButton.SetActive(false);

        // Pre-fills one 0 per question so OnSelected can assign by index.
        for (int i = 0; i < _questionCount; i++)
        {
            choices.Add(0);
        }

        ShowList(0);
        base.Init();
    }

    private void ShowList(int index)
    {
        // An index equal to the question count means every question has been answered.
        if (index == _questionCount)
        {
            _backButton.SetActive(false);
        }
        else
        {
            _backButton.SetActive(true);
        }

        if (index == _questionCount)
        {
            _currentIndex = index;
            ShowTalkScene();
            return;
        }
        else
        {
            // Moving forward slides left and moving back slides right; the direction is set before
            // the new list is built.
            SlideObject.slideDirection = (index >= _currentIndex)
                ? SlideObject.SlideDirection.Left
                : SlideObject.SlideDirection.Right;
            _currentIndex = index;
            if (_currentIndex == 0)
            {
                _panel.localPosition = specialPanelPosition;
            }
            Debug.Log("Current Index" + _currentIndex);
            SetQuestion(_questionData[index]);
        }
    }

    private void SetQuestion(FarmQuestionnaireData question)
    {
        var items = new List<ListItemParam>();
        _questionLabel.text = string.Empty;
        _questionLabel.ChangeText(question.name, 0.5f);

        var choicesData = MasterDataManager.GetFarmQuestionChoices(question.id);

        for (int i = 0; i < choicesData.Count; i++)
        {
            var data = choicesData[i];
            // Choices whose showType is AppealOnly are left out, and choices with no showType are
            // always shown. The index passed is the position in the full choice list, so skipped
            // choices leave gaps. For example, if index 1 is AppealOnly, the rows show 1 and 3 and
            // report 0 and 2.
            if (data.showType.HasValue)
            {
                if (data.showType != FarmQuestionnaireChoiceData.ShowType.AppealOnly
                    || !data.showType.HasValue)
                {
                    items.Add(new RegisterBeginnerEnqueteItem.RegisterBeginnerEnqueteItemParam(i, data.name, OnSelected));
                }
            }
            else
            {
                items.Add(new RegisterBeginnerEnqueteItem.RegisterBeginnerEnqueteItemParam(i, data.name, OnSelected));
            }
        }

        StartCoroutine(CoSetQuestion(items));
    }

    private IEnumerator CoSetQuestion(List<ListItemParam> items)
    {
        // Waits for the end of the frame before filling the list and starting its slide.
        yield return new WaitForEndOfFrame();
        _enqueteList.Set<RegisterBeginnerEnqueteItem>(items);
        _enqueteList.StartSlide();
    }

    private void ShowTalkScene()
    {
        _titleRoot.SetActive(false);
        _enqueteList.gameObject.SetActive(false);
        // The state is read before the talk opens but written only in the talk's close callback.
        var state = RegisterServiceGenerated.New().GetState();
        var story = StoryData.CreateStory(new[] { Localization.instance.Get("team_tutorial_beginner_answer_cutie_message") },
                                          201);

        TalkLargeScene.Open(story, () => {
            // This assigns the list reference itself, so state.oldAnswers and choices are the same
            // list.
            state.oldAnswers = choices;
            SlideToScene<RegisterFarmTeamRecommendScene>(SlideObject.SlideDirection.Left, null, true);
        }, null, TalkSceneBase.CloseType.Auto,
        buttonParams: new Button.ButtonParamsForLabelText(Localization.instance.Get("team_kickout_team_transfer_button_text"),
            null, null, SeId.Button, false));
    }

    private void OnSelected(int choice)
    {
        // Every question after the first uses the common panel position.
        _panel.localPosition = commonPanelPosition;
        int nextIndex = _currentIndex + 1;
        // For example, with 3 questions, answering index 2 calls ShowList(3), which equals the
        // count and opens the talk.
        choices[_currentIndex] = choice;
        ShowList(nextIndex);
    }

    private void OnTapBackButton()
    {
        if (_currentIndex == 0)
        {
            Singleton<SceneManager>.Instance.BackScene();
        }
        else
        {
            int nextIndex = _currentIndex - 1;
            // Returning to the first question restores its special panel offset.
            if (nextIndex == 0)
            {
                _panel.localPosition = specialPanelPosition;
            }
            ShowList(nextIndex);
        }
    }
}
