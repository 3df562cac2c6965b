/*
 * Runs the training room screen, which holds a top menu and two extension sub-menus, convert and
 * attach. The three menus sit side by side and slide horizontally with HOTween. The static
 * requireState picks the menu that Init opens on; each finished slide updates it and OnDestroy
 * resets it to Top. Init also branches on tutorial progress: it runs scripted talk sequences,
 * blocks the room with a talk that leaves the scene, or shows a success message. In those cases it
 * clears _showCharacter so that the speech bar stays quiet. Menu taps set or clear the selection
 * in the shared extension service state before sliding, and PlayCharacterMessage picks its line
 * from the current menu and that selection.
 */
using System.Collections;

using UnityEngine;

using Beltelio;

using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Models.State;

using Holoville.HOTween;

/// <summary>
/// 特訓場（トップ）シーンクラス
/// </summary>
public class TrainingRoomTopScene : SceneRoot
{
    /// <summary>
    /// 特訓場の状態
    /// </summary>
    public enum TrainingRoomState
    {
        Top,                // トップ
        ChangeExtention,    // 変換
        SubmitExtention,	// 贈答
    }

    /// <summary>
    /// Passed together with _barWithTitleParam to the speech scene's Setup at the end of every
    /// Init.
    /// </summary>
    [SerializeField]
    private CharacterSerifScene.Param _characterSerifParam;
    [SerializeField]
    private BarWithTitle.Param _barWithTitleParam;

    [SerializeField]
    private GameObject _topMenuRoot;
    [SerializeField]
    private GameObject _changeExtentionMenuRoot;
    [SerializeField]
    private TrainingRoomChangeExtensionController _changeController;
    [SerializeField]
    private GameObject _submitExtentionMenuRoot;
    [SerializeField]
    private TrainingRoomSubmitExtensionController _submitController;
    [SerializeField]
    private Button _changeExtensionButton;
    [SerializeField]
    private Button _submitExtensionButton;


    /// <summary>
    /// Static so it outlives this instance. Init reads it, CoSlideMenu writes the menu it reached,
    /// and OnDestroy returns it to Top.
    /// </summary>
    public static TrainingRoomState requireState = TrainingRoomState.Top;

    /// <summary>
    /// The menu shown now. GetHeader, PlayCharacterMessage, StartScene and OnTapBackButton all
    /// branch on it, and CoSlideMenu changes it at the start of a slide, not the end.
    /// </summary>
    private TrainingRoomState _currentState = TrainingRoomState.Top;
    private CharacterSerifScene _characterSerif;
    /// <summary>
    /// True while a slide runs. The convert, attach and easy-composition tap handlers return early
    /// while it is set.
    /// </summary>
    private bool _isSliding = false;
    /// <summary>
    /// Cleared when a tutorial or blocking talk owns the screen, so PlayCharacterMessage shows
    /// nothing.
    /// </summary>
    private bool _showCharacter = true;

    /// <summary>
    /// Parking spots used by both Init and CoSlideMenu: the top menu waits to the left and both
    /// sub-menus wait to the right, so every move between menus is horizontal.
    /// </summary>
    private readonly Vector3 _rightPosition = new Vector3(1000.0f, 0.0f, 0.0f);
    private readonly Vector3 _leftPosition = new Vector3(-1000.0f, 0.0f, 0.0f);


    #region SceneRoot

    /// <inheritdoc />
    public override BgmId bgmId { get { return BgmId.Common; } }

    public override void Awake()
    {
        // The header, navigation and the character's speech bar come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
        base.Awake();
        // The scene file wired the easy composition button.
        GameObject easyComposition = new GameObject("_easyCompositionButton");
        easyComposition.transform.parent = transform;
        // UIButtonMessage calls the method named in functionName on the target through Unity
        // messaging, so this string must match OnTapEasyCompositionButton exactly, even though
        // that method is private.
        UIButtonMessage m = easyComposition.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapEasyCompositionButton";
        // The scene file kept this scene loaded across scene changes, so it reopens on the menu requireState names.
        cacheType = CacheType.Always;
        // The scene file wired the convert and attach buttons (a Button's onClicked is cleared when the scene is formatted).
        WireTaps(new GameObject[] { _changeExtensionButton.gameObject, _submitExtensionButton.gameObject }, new string[] { "OnTapChangeExtentionButton", "OnTapSubmitExtentionButton" });
        // as the scene file wired: the extension help and wiki link buttons
        WireTaps("OnTapExtensionHelp", "OnWikiLinkButtonClick");
    }

    /// <inheritdoc />
    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    /// <inheritdoc /> 
    public override string GetHeader()
    {      
        // The header key follows _currentState, and any value outside the three states falls back
        // to the top header.
        switch (_currentState)
        {
            case TrainingRoomState.Top:
                return Localization.instance.Get("header_training_room_top");
            case TrainingRoomState.ChangeExtention:
                return Localization.instance.Get("header_training_room_change");
            case TrainingRoomState.SubmitExtention:
                return Localization.instance.Get("header_training_room_submit");
            default:
                return Localization.instance.Get("header_training_room_top");
        }
    }

    /// <inheritdoc />
    public override void Init()
    {
        base.Init();

        // Init always opens on requireState, whatever _currentState held before.
        _currentState = requireState;

        // Each root is placed at its resting spot for the target menu, and only the target root is
        // active. These spots equal CoSlideMenu's end positions, so a later slide starts from
        // consistent places.
        _topMenuRoot.transform.localPosition = (requireState == TrainingRoomState.Top) ? Vector3.zero : _leftPosition;
        _topMenuRoot.SetActive(requireState == TrainingRoomState.Top);
        _changeExtentionMenuRoot.transform.localPosition = (requireState == TrainingRoomState.ChangeExtention) ? Vector3.zero : _rightPosition;
        _changeExtentionMenuRoot.SetActive(requireState == TrainingRoomState.ChangeExtention);
        _submitExtentionMenuRoot.transform.localPosition = (requireState == TrainingRoomState.SubmitExtention) ? Vector3.zero : _rightPosition;
        _submitExtentionMenuRoot.SetActive(requireState == TrainingRoomState.SubmitExtention);

        // エクステンションを取得
        ExtensionState state = ExtensionServiceGenerated.New().GetState();
        
        // Reset on every Init; the branches below clear it when a tutorial or talk takes over the
        // screen.
        _showCharacter = true;

        switch (requireState)
        {
            case TrainingRoomState.Top:
                // Checked in order: convert phase starts the convert tutorial, and attach phase
                // plays the convert success lines. If neither applies and the attach phase is not
                // yet passed, the blocking talk runs. Otherwise, if playedTutorial is set, the
                // attach success lines play.
                if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionConvert))
                {
                    _showCharacter = false;
                    StartExtensionConvertTutorial();
                }
                else if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionAttach))
                {
                    _showCharacter = false;
                    PlayExtensionConvertSuccessSerif();
                }
                else if (!MyUserData.Instance.IsPassedTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionAttach))
                {
                    _showCharacter = false;
                    TalkLargeScene.Open(
                        story: StoryData.CreateStory(
                            serif: Localization.instance.Get("prohibited_scene_training_room_serif"),
                            characterId: 201,
                            characterType: CharacterType.Cutie,
                            standing: CharacterStanding.Left,
                            expression: CharacterExpression.Joy
                        ),
                        onComplete: () =>
                        {
                            // Closing this talk goes back, so the room cannot be used before the
                            // attach tutorial phase is passed.
                            Singleton<SceneManager>.Instance.BackScene();
                        },
                        onTalkComplete: null,
                        closeType: TalkSceneBase.CloseType.Auto,
                        shield: true,
                        buttonParams: null,
                        panelDepth: null
                    );
                }
                else if (state.playedTutorial)
                {
                    _showCharacter = false;
                    // The flag is cleared before the lines play, so the attach success message
                    // shows once each time the flag is set.
                    state.playedTutorial = false;

                    PlayExtensionAttachSuccessSerif();
                }
                break;
          
            case TrainingRoomState.ChangeExtention:
                // The convert menu is rebuilt around whatever item the shared state already holds.
                _changeController.SetUp(state.selectedGameItem);
                break;

            case TrainingRoomState.SubmitExtention:

                // 設定済みのボーナスと適性がアイテムと合致しないならば選択を解除する
                if (state.selectedGameItem != null && state.selectedExtension != null
                    && state.selectedGameItem.gameItem.elementalAttribute != state.selectedExtension.elementalAttribute)
                {
                    state.selectedExtension = null;
                }

                if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionAttach))
                {
                    _showCharacter = false;
                    // During the attach tutorial, the tutorial's item replaces any earlier
                    // selection, so the controller starts with it.
                    state.selectedGameItem =
                        TutorialServiceGenerated.New().GetExtensionAttachUserGameItem();
                }

                _submitController.SetUp(state.selectedGameItem, state.selectedExtension);

                break;
        }

        // The speech scene is looked up once and then reused by later Init calls on this same
        // instance.
        if (_characterSerif == null)
        {
            _characterSerif = Singleton<SceneManager>.Instance.GetScene<CharacterSerifScene>();
        }
        _characterSerif.Setup(_characterSerifParam, _barWithTitleParam);
    }

	// 初回起動時にエクステンションの子供を取得した後、変形させるチュートリアル開始
	public void StartExtensionConvertTutorial()
	{
		// Runs when Init finds the convert tutorial phase; _showCharacter is already false by
		// then.
		Singleton<TutorialManager>.Instance.ChangeCameraLayer();

		var tutState = TutorialServiceGenerated.New().GetExtensionTutorialState();

		// Steps are added in playing order, and each reports completion through
		// callbacks.onFinish. OnFinish runs after the last step.
		Task<object> task = new Task<object> ();
		task.Add ((callbacks, lastResult) => {
			// A Manual close with a button: the step completes only when the player taps the
			// button, so the sequence waits for that tap.
			TalkLargeScene.Open(
				story: tutState.storyInfo.extensionConvertWellcome,
				onComplete: null,
				onTalkComplete: null,
				closeType: TalkSceneBase.CloseType.Manual,
				shield: true,
				buttonParams: new Button.ButtonParamsForLabelText(
					Localization.instance.Get("tut_button_extension_convert_wellcome"),
					null,
					() =>
					{
						callbacks.onFinish(Metadata.CreateSuccess());
					}
				)
			);
		});
		task.Add ((callbacks, lastResult) => {
			TalkLargeScene.Open(
				story: tutState.storyInfo.extensionConvertWellcomeAfter,
				onComplete: () =>
				{
					callbacks.onFinish(Metadata.CreateSuccess());
				},
				onTalkComplete: null
			);
		});
		task.OnFinish (() => {
			// Ends by spotlighting the convert button. OnTapChangeExtentionButton hides the
			// spotlight when it is tapped.
			Singleton<TutorialManager>.Instance.SpotlightThenChangeLayer(_changeExtensionButton.gameObject);
		});
		task.Start ();
	}

	/// <summary>
	/// Runs when Init finds the attach tutorial phase. It has the same two-step shape as the
	/// convert tutorial but ends on the attach button.
	/// </summary>
	private void PlayExtensionConvertSuccessSerif()
	{
		Singleton<TutorialManager>.Instance.ChangeCameraLayer();
		var tutState = TutorialServiceGenerated.New().GetExtensionTutorialState();

		Task<object> task = new Task<object> ();
		task.Add ((callbacks, lastResult) => {
			TalkLargeScene.Open(
				story: tutState.storyInfo.extensionConvertResponse,
				onComplete: null,
				onTalkComplete: null,
				closeType: TalkSceneBase.CloseType.Manual,
				shield: true,
				buttonParams: new Button.ButtonParamsForLabelText(
					Localization.instance.Get("tut_button_extension_convertres"),
					null,
					() =>
					{
						callbacks.onFinish(Metadata.CreateSuccess());
					}
				)
			);
		});
		task.Add ((callbacks,lastResult) => {
			TalkLargeScene.Open(
				story: tutState.storyInfo.extensionConvertAfter,
				onComplete: () =>
				{
					callbacks.onFinish(Metadata.CreateSuccess());
				},
				onTalkComplete: null
			);
		});
		task.OnFinish (() => {
			// OnTapSubmitExtentionButton hides this spotlight only while the attach phase is
			// active.
			Singleton<TutorialManager>.Instance.SpotlightThenChangeLayer(_submitExtensionButton.gameObject);
		});
		task.Start ();
	}

	/// <summary>
	/// Runs once after the attach tutorial when playedTutorial was set. Unlike the two sequences
	/// above, it leaves the camera layer alone.
	/// </summary>
	private void PlayExtensionAttachSuccessSerif()
	{
		var tutState = TutorialServiceGenerated.New().GetExtensionTutorialState();
		Task<object> task = new Task<object> ();
		task.Add ((callbacks, lastResult) => 
		{
			TalkLargeScene.Open(
				story: tutState.storyInfo.extensionAttachResult,
				onComplete: null,
				onTalkComplete: null,
				closeType: TalkSceneBase.CloseType.Manual,
				shield: true,
				buttonParams: new Button.ButtonParamsForLabelText(
					Localization.instance.Get("tut_button_extension_attach_result"),
					null,
					() =>
					{
						callbacks.onFinish(Metadata.CreateSuccess());
					}
				)
			);			
		});
		task.Add ((callbacks,lastResult) => {
			// The second step plays the next story in the TalkLargeScene the first step opened,
			// instead of opening another one.
			Singleton<SceneManager>.Instance.GetActiveScene<TalkLargeScene>().Play(
				tutState.storyInfo.extensionAttachAfter,
				() =>
				{
					callbacks.onFinish(Metadata.CreateSuccess());
				},
				null,
				TalkSceneBase.CloseType.Auto,
				true,
				new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_extension_attach_after"))
			);
		});
		task.OnFinish (() => {
			// After the attach success lines, the player is sent to the town scene.
			Singleton<SceneManager>.Instance.ChangeScene<TownScene>();
		});

		task.Start ();
	}

	/// <inheritdoc />
	public override void StartScene()
    {
        base.StartScene();

        // The character line plays before the sub-menu's display starts.
        PlayCharacterMessage();

        switch (_currentState)
        {
            case TrainingRoomState.Top:
                break;

            case TrainingRoomState.ChangeExtention:
                _changeController.StartDisplay();
                break;

            case TrainingRoomState.SubmitExtention:
                _submitController.StartDisplay();
                break;
        }
    }

    private IEnumerator CoOpenItemSelect()
    {
        Singleton<ShieldManager>.Instance.DisplayAlphaShield();
        yield return null;

        var param = new TrainingRoomItemSelectScene.SceneParam();
        param.isFromChange = false;

        Singleton<SceneManager>.Instance.ChangeScene<TrainingRoomItemSelectScene>(param);

        Singleton<ShieldManager>.Instance.HideAlphaShield();
    }

    /// <inheritdoc />
    public override void Format()
    {
        base.Format();
    }

    /// <inheritdoc />
    public override void OnDestroy()
    {
        // Resetting here makes a newly created instance open on the top menu unless something sets
        // requireState first.
        requireState = TrainingRoomState.Top;

        base.OnDestroy();
    }

    #endregion

    /// <summary>
    /// スライドの制御を行うコルーチン
    /// </summary>
    private IEnumerator CoSlideMenu(TrainingRoomState next)
    {
        // A request for the current menu does nothing: no tween, shield or message.
        if (_currentState == next)
        {
            yield break;
        }

        Tweener tweener = null;

        Vector3 topMenuEndPosition = (next == TrainingRoomState.Top) ? Vector3.zero : _leftPosition;
        Vector3 changeExtentionEndPosition = (next == TrainingRoomState.ChangeExtention) ? Vector3.zero : _rightPosition;
        Vector3 submitExtentionEndPosition = (next == TrainingRoomState.SubmitExtention) ? Vector3.zero : _rightPosition;

        // The state changes before the tween, so the header and character line already describe
        // the destination while it slides.
        _currentState = next;

        ChangeHeader(false, string.Empty);
        PlayCharacterMessage();

        _isSliding = true;

        // Only the top menu's tweener is kept. All three tweens share the 0.3 second duration and
        // ease, so its completion stands for all of them.
        tweener = HOTween.To
            (
                _topMenuRoot.transform, 0.3f,
                new TweenParms()
                    .Prop("localPosition", topMenuEndPosition)
                    .Ease(EaseType.EaseInOutExpo)
            );
        HOTween.To
            (
                _changeExtentionMenuRoot.transform, 0.3f,
                new TweenParms()
                    .Prop("localPosition", changeExtentionEndPosition)
                    .Ease(EaseType.EaseInOutExpo)
            );

        HOTween.To
            (
                _submitExtentionMenuRoot.transform, 0.3f,
                new TweenParms()
                    .Prop("localPosition", submitExtentionEndPosition)
                    .Ease(EaseType.EaseInOutExpo)
            );

        // The clear shield stays up until the tween finishes and is taken down before the menus
        // are switched.
        Singleton<ShieldManager>.Instance.DisplayClearShield();

        while (!tweener.isComplete)
        {
            // Polled once per frame until the kept tweener reports completion.
            yield return 0;
        }

        Singleton<ShieldManager>.Instance.HideClearShield();

        _isSliding = false;
        // Saved so that a later Init reopens on this menu.
        requireState = next;

        // Menus are deactivated only after the slide, so the outgoing one stays visible while it
        // moves. The tap handlers activate the incoming root before starting the slide for the
        // same reason.
        _topMenuRoot.SetActive(next == TrainingRoomState.Top);
        _changeExtentionMenuRoot.SetActive(next == TrainingRoomState.ChangeExtention);
        _submitExtentionMenuRoot.SetActive(next == TrainingRoomState.SubmitExtention);

        switch (next)
        {
            case TrainingRoomState.ChangeExtention:
                _changeController.StartDisplay();
                break;

            case TrainingRoomState.SubmitExtention:
                _submitController.StartDisplay();
                break;
        }
    }

    private void PlayCharacterMessage()
    {
        if (!_showCharacter)
        {
            return;
        }

        var state = ExtensionServiceGenerated.New().GetState();

        switch (_currentState)
        {
            case TrainingRoomState.Top:
                _characterSerif.Appear(Localization.instance.Get("training_room_chara_serif_top"));
                break;

            // For example, entering convert with no item selected shows the select prompt, and
            // once an item is chosen the confirm line shows.
            case TrainingRoomState.ChangeExtention:
                if (state.selectedGameItem == null)
                {
                    _characterSerif.Appear(Localization.instance.Get("training_room_chara_serif_change_select"));
                }
                else
                {
                    _characterSerif.Appear(Localization.instance.Get("training_room_chara_serif_change_confirm"));
                }

                break;
            case TrainingRoomState.SubmitExtention:
                // Follows the attach flow: no item gives the item prompt, an item without an
                // extension gives the extension prompt, and both give the confirm line.
                if (state.selectedGameItem == null)
                {
                    _characterSerif.Appear(Localization.instance.Get("training_room_chara_serif_submit_item_select"));
                }
                else if (state.selectedGameItem != null && state.selectedExtension == null)
                {
                    _characterSerif.Appear(Localization.instance.Get("training_room_chara_serif_submit_extention_select"));
                }
                else
                {
                    _characterSerif.Appear(Localization.instance.Get("training_room_chara_serif_submit_confirm"));
                }
                break;
        }
    }

    #region ButtonEvent

    private void OnTapChangeExtentionButton()
    {
        // The spotlight is hidden even when the tap is then ignored because a slide is running.
        Singleton<TutorialManager>.Instance.spotlight.Hide();

        if (_isSliding)
        {
            return;
        }

        _changeExtentionMenuRoot.SetActive(true);

		UserGameItemLargeData selectExtensionItem = null;
		// Outside the convert tutorial phase the selection is cleared to null; inside it, the
		// tutorial's item is preselected.
		if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionConvert))
		{
			selectExtensionItem = TutorialServiceGenerated.New().GetExtensionConvertUserGameItem();
		}

        var state = ExtensionServiceGenerated.New().GetState();
		// The shared state and the controller get the same item, so PlayCharacterMessage and the
		// convert menu agree.
		state.selectedGameItem = selectExtensionItem;

		_changeController.SetUp(selectExtensionItem);

        StartCoroutine(CoSlideMenu(TrainingRoomState.ChangeExtention));
    }

    private void OnTapSubmitExtentionButton()
    {
        if (_isSliding)
        {
            return;
        }

        _submitExtentionMenuRoot.SetActive(true);

        var state = ExtensionServiceGenerated.New().GetState();
        // Both selections are cleared on every entry, so the attach menu starts fresh unless the
        // tutorial supplies an item.
        state.selectedGameItem = null;
        state.selectedExtension = null;

        if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionAttach))
        {
            Singleton<TutorialManager>.Instance.spotlight.Hide();
            
            state.selectedGameItem = TutorialServiceGenerated.New().GetExtensionAttachUserGameItem();
        }

        _submitController.SetUp(state.selectedGameItem, state.selectedExtension);

        StartCoroutine(CoSlideMenu(TrainingRoomState.SubmitExtention));
    }

    private void OnTapEasyCompositionButton()
    {
        if (_isSliding)
        {
            return;
        }

        // When this feature switch is off, a dialog explains why and the state and scene stay
        // unchanged.
        bool isEnableEasyComposition = ApplicationLogic.IsEnableGameFunction(
            ApplicationLogic.GameFunction.Enable_Easy_Composition
        );
        if (!isEnableEasyComposition)
        {
            DialogWindow.Open(
                title: Localization.instance.Get("composition_error_title"),
                body: Localization.instance.Get("composition_error_message"),
                buttonParams1: new Button.ButtonParams("btn_txt_close", null, SeId.Button)
            );

            return;
        }

        // Selections are cleared before leaving, so this room does not reopen with choices from
        // the easy-composition flow.
        var state = ExtensionServiceGenerated.New().GetState();
        state.selectedGameItem = null;
        state.selectedExtension = null;

        Singleton<SceneManager>.Instance.ChangeScene<EasyCompositionItemSelectScene>();
    }

    private void OnTapBackButton()
    {
        // From a sub-menu, back slides home instead of leaving; only the top menu leaves the
        // scene.
        switch (_currentState)
        {
            case TrainingRoomState.Top:
                Singleton<SceneManager>.Instance.BackScene();
                break;
            case TrainingRoomState.ChangeExtention:
            case TrainingRoomState.SubmitExtention:
                // The top root is activated before sliding, so it is visible as it moves in.
                _topMenuRoot.SetActive(true);
                StartCoroutine(CoSlideMenu(TrainingRoomState.Top));
                break;
        }
    }

    private void OnTapExtensionHelp()
    {    
        // Opens the help scene at the section anchor this button points to.
        Singleton<SceneManager>.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutTokon);
    }

    #endregion

    #region CommonScene

    /// <inheritdoc />
    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    /// <inheritdoc />
    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    /// <inheritdoc />
    public override void OnGlobalNaviBack()
    {
        // Global navigation back behaves exactly like the menu back, including sliding home from a
        // sub-menu.
        OnTapBackButton();
    }

    private void OnWikiLinkButtonClick()
    {
        // A confirmation before leaving the app: No only closes the dialog, and Yes calls
        // OpenLink.
        DialogWindow.Open
        (
            Localization.instance.Get("confirm"),
            Localization.instance.Get("transition_to_out_of_app_confirm_message"),
            new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel),
            new Button.ButtonParams
                (
                    Button.CommonButtonSpriteName.Yes,
                    () => 
                    {
                        OpenLink(string.Empty); 
                    },
                    SeId.None
                ),
            null,
            true
        );
    }

    #endregion
}
