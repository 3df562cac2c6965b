/*
 * Top training menu with buttons to the extension screen, skill training and skill removal. Init
 * chooses a flow from the tutorial progress. During an extension tutorial phase it plays a welcome
 * talk and then spotlights the extension button. If the extension attach phase has not been passed
 * yet, it shows a refusal talk and leaves the scene. The two skill buttons look enabled only once
 * the Cutie expansion phase is passed, and their tap handlers repeat that check. Before entering
 * either skill screen, the player skill state is cleared and defaulted to the main player.
 */
using UnityEngine;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;

public class TrainingTopScene : TrainingBaseScene
{
    /// <summary>
    /// Scene parameter; by default it asks InitWithParam to reset the skill note filters and the
    /// item sort and filter cache.
    /// </summary>
    public class Param
    {
        public Param(bool resetSkillNoteFilter = true)
        {
            this.resetSkillNoteFilter = resetSkillNoteFilter;
        }

        public bool resetSkillNoteFilter { get; set; }
    }

    #region SerializeField

    /// <summary>
    /// エクステンション画面へのボタン
    /// </summary>
    [SerializeField]
    private Button _extensionButton;

    /// <summary>
    /// スキル画面・成長見切りへのボタン
    /// </summary>
    [SerializeField]
    private ColorEnableButton _trainingSkillButton;

    /// <summary>
    /// スキル削除画面へのボタン
    /// </summary>
    [SerializeField]
    private ColorEnableButton _trainingSkillRemoveButton;

    #endregion

    /// <summary>
    /// Init turns this off in the tutorial and refusal branches, so StartScene does not show the
    /// character line over a talk.
    /// </summary>
    private bool _showCharacter = true;

    public override void Awake()
    {
        // The scene file wired the three buttons.
        _extensionButton.onClicked = OnTapExtention; _trainingSkillButton.onClicked = OnTapTrainingSkill; _trainingSkillRemoveButton.onClicked = OnTapTrainingRemoveSkill;
        base.Awake();
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_training_top");
    }

    public override void StartScene()
    {
        base.StartScene();
        
        if (_showCharacter)
        {
            PlayCharacterMessage(Localization.instance.Get("training_top_serif"));
        }
    }

    public override void Init()
    {
		base.Init();
		// Either extension tutorial phase runs the scripted welcome instead of the normal screen.
		if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionConvert) ||
            MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionAttach))
		{
			_showCharacter = false;

			Beltelio.Singleton<TutorialManager>.Instance.ChangeCameraLayer();

			var tutState = Obtero.Service.TutorialServiceGenerated.New().GetExtensionTutorialState();
			// A one-step task: the step opens the welcome talk and reports success when the talk
			// completes, and only then does OnFinish spotlight the extension button.
			var task = new Obtero.Common.Task<object>();
			task.Add(delegate(Obtero.Common.Task<object>.Callbacks callbacks, object lastResult)
			{
				var data = tutState.storyInfo.trainingTopWellcome;
				TalkBase.TalkCompleteDelegate onComp = () =>
				                                       	{
				                                       		callbacks.onFinish(Metadata.CreateSuccess());
				                                       	};
				var buttonInfo = new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_game_item_experience_max_after"), null, null, SeId.Button);
				TalkLargeScene.Open(data, onComp, null, TalkSceneBase.CloseType.Auto, true, buttonInfo, null, false);
			});

			task.OnFinish(() =>
			              	{
			              		Beltelio.Singleton<TutorialManager>.Instance.SpotlightThenChangeLayer(_extensionButton.gameObject);
			              	});

			task.Start();
		}
		else
		{
			// Outside those phases, a player who has not yet passed ExtensionAttach is shown the
			// refusal talk and sent back once it closes.
			if (!MyUserData.Instance.IsPassedTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionAttach))
			{
				_showCharacter = false;
				// 足軽画面を見れないようにする
		        var data = StoryData.CreateStory(Localization.instance.Get("prohibited_scene_training_room_serif"), 201,
		                                         CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Normal);
		        TalkBase.TalkCompleteDelegate onComplete = () => SceneManager.Instance.BackScene();
				TalkLargeScene.Open(data, onComplete);
		    }
		}

        // This sets only the buttons' coloured look; taps still reach the handlers, which decide
        // for themselves.
        if (!MyUserData.Instance.IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Cutie))
        {
            _trainingSkillButton.IsColorEnable = false;
            _trainingSkillRemoveButton.IsColorEnable = false;
        }
        else
        {
            _trainingSkillButton.IsColorEnable = true;
            _trainingSkillRemoveButton.IsColorEnable = true;
        }
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // sceneParam must be a Param: any other type throws on the cast, and null fails at the
        // property read.
        var param = (Param)sceneParam;
        if (param.resetSkillNoteFilter)
        {
            TrainingSkillSelectNoteScene.SetupSkillNoteListSettingInfo();
            TrainingRoomItemSelectScene.ClearCacheOfSortAndFiltering();
            // Clearing the flag on the passed object means that, if the same Param instance is
            // passed again, the reset does not run a second time.
            param.resetSkillNoteFilter = false;
        }
    }

    #region UI Callback

    public void OnTapTrainingSkill()
    {
        if (!MyUserData.Instance.IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Cutie))
        {
            var story = StoryData.CreateStory(Localization.instance.Get("prohibited_scene_training_skill_serif"), 109,
               CharacterType.Npc, CharacterStanding.Left, CharacterExpression.Normal);
			TalkLargeScene.Open(story);
		}
        else
        {
            // Clearing the state first and then defaulting selectedPlayerId to the main player
            // means the skill screen always starts with some player chosen.
            var state = Obtero.Service.PlayerSkillServiceGenerated.New().GetState();
            state.Clear();
            if (state.selectedPlayerId <= 0)
            {
                state.selectedPlayerId = MyUserData.Instance.mainPlayer.id;
            }
            SceneManager.Instance.ChangeScene<TrainingSkillScene>(null);
        }
    }

    public void OnTapExtention()
    {
        // エクステンションチュートリアル位相の時はチュートリアルを進行させる
		if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionConvert) ||
			MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionAttach))
        {
			// In the tutorial, the spotlight and the character line are cleared before the scene
			// changes.
			Beltelio.Singleton<TutorialManager>.Instance.spotlight.Hide();
            _characterSerif.FormatParam();
        }

        SceneManager.Instance.ChangeScene<TrainingRoomTopScene>(null);
    }

    public void OnTapTrainingRemoveSkill()
    {
        if (!MyUserData.Instance.IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Cutie))
        {
            var story = StoryData.CreateStory(Localization.instance.Get("prohibited_scene_training_skill_serif"), 109,
               CharacterType.Npc, CharacterStanding.Left, CharacterExpression.Normal);
			TalkLargeScene.Open(story);
		}
        else
        {
            // While the skill remover function is switched off, only a dialog with a close button
            // appears.
            if (!ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Skill_Remover))
            {
                var txtClose = new Button.ButtonParams("btn_txt_close");
                DialogWindow.Open(Localization.instance.Get("feature_switch_off_title"),
                    Localization.instance.Get("feature_switch_off_message"), txtClose);
            }
            else
            {
                // The same state reset and main player default as the skill training path.
                var state = Obtero.Service.PlayerSkillServiceGenerated.New().GetState();
                state.Clear();
                if (state.selectedPlayerId <= 0)
                {
                    state.selectedPlayerId = MyUserData.Instance.mainPlayer.id;
                }
                SceneManager.Instance.ChangeScene<TrainingSkillRemoveScene>(null);
            }
        }
    }


    #endregion

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }
}
