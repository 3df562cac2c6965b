/*
 * Runs the top screen for the current cutie. InitAsync loads an atlas, then reads the current
 * UserCutieLargeData and growth progress from MyUserData and sets up the meters, buttons and
 * avatar animation. Update, taps and flicks then feed two things: a speaking system (Speak and
 * StopSpeak with name-started coroutines, gated by _isSpeaking, _isTapCutie and isIdleSpeaking)
 * and the growth-item flows, which cover starting through the item list, cancelling, completing
 * through a server call, curing and an ad-video time reduction. Most flows follow one pattern:
 * raise a shield, stop the timer and speech, play effects, call UpdateStatus and UpdateAnimation,
 * then release and set isIdleSpeaking back to true. Completion chains a result dialog, the
 * specialities panel, the skill-book animation scene and the tutorial story.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// お嬢様トップ画面
/// </summary>
public class CutieTopScene : SceneRoot
{
    /// <summary>
    /// 連続タッチと判定するタッチ数
    /// </summary>
    static readonly int _cutieTouchBorder = 10;

    // 残り時間が少ないと判定する分数
    const int LITTLE_TIME = 3;

    [SerializeField] private SpacingLabel _cutieName;
    [SerializeField] private CutieAbilityMeter[] _meters;
    [SerializeField] private CutieAbilityLoveMeter _loveMeter;
    [SerializeField] private Button _completeButton;
    [SerializeField] private ColorEnableButton _presentButton;
    [SerializeField] private Button _changeButton;
    [SerializeField] private GameObject _positionButtonRoot;
    [SerializeField] private List<ColorObject> _positionColorObjectList;
    [SerializeField] private CutieTopItemListController _itemListController;
    [SerializeField] private GameObject _fukidashiRoot;
    [SerializeField] private Fukidashi _fukidashi;
    [SerializeField] private CutieAnimationController _animationController;
    [SerializeField] private CutieProgressBalloon _progressBalloon;
    [SerializeField] private CutieConditionBalloon _conditionBalloon;
    [SerializeField] private CutieSpecialitiesLearnPanel _specialitiesLearnPanel;
    [SerializeField] private CutieLoveLevelGaugeMaxPanel _loveLevelGaugeMaxPanel;
    [SerializeField] private GameObject _balloonRoot;
    [SerializeField] private SlideInOutObject _header;
    [SerializeField] private SlideInOutObject _parameter;
    [SerializeField] private SlideInOutObject _footer;
    [SerializeField] private UIAtlas _dialogButtonAtlas;

    /// <summary>
    /// The cutie shown on screen. It is set in InitAfterLoadAtlas and re-read in
    /// UseGrowthItemComplete after growth completes. Speak, GetCutieTouchMessage and the meters all
    /// dereference it.
    /// </summary>
    private UserCutieLargeData _current;
    private UserUnlockedCutieData _subCutie;

    /// <summary>
    /// Counts plain taps made with no growth item set. It is reset on init, on item use and by
    /// CoTapCutie after a continuity line.
    /// </summary>
    private int _touchCount = 0;

    /// <summary>
    /// True from Speak until its coroutine ends or StopSpeak runs. Update starts an idle line only
    /// while this is false.
    /// </summary>
    private bool _isSpeaking;
    /// <summary>
    /// Set only by CoTapCutie, and only for the continuity case. OnTapCutie ignores taps while it
    /// is true. StopSpeak clears it, so a cut-off line also unblocks taps.
    /// </summary>
    private bool _isTapCutie;

    // チュートリアル用の変数
    [SerializeField]
    private GameObject _tutorialArrow;
    /// <summary>
    /// Captured in OnTapComplete before the server call so that UseGrowthItemCompleteEnd sees the
    /// phase as it was at that moment. OnCompleteTutorial clears it.
    /// </summary>
    private bool _isInTutorial;
    /// <summary>
    /// Story returned by growth completion. While non-null it hides the tutorial arrow in
    /// InitAfterLoadAtlas and, together with _isInTutorial, blocks back navigation until
    /// OnCompleteTutorial clears it.
    /// </summary>
    private StoryData _tutorialStory;

    [SerializeField]
    private Button _adVideoButton;

    /// <summary>
    /// Set to false while the skill-book animation scene plays, so OnAndroidBackButton does nothing
    /// until that scene's finish callback runs.
    /// </summary>
    private bool _enableBackKey = true;

    public CutieAbilityMeter[] meters
    {
        get { return _meters; }
    }

    public GameObject fukidashiRoot
    {
        get { return _fukidashiRoot; }
    }

    public CutieAnimationController animationController
    {
        get { return _animationController; }
    }

    public CutieProgressBalloon progressBalloon
    {
        get { return _progressBalloon; }
    }

    public CutieConditionBalloon conditionBalloon
    {
        get { return _conditionBalloon; }
    }

    /// <summary>
    /// アイドリングながらの発言取得可能フラグ
    /// </summary>
    public bool isIdleSpeaking { get; set; }

    public GameObject tutorialArrow
    {
        get { return _tutorialArrow; }
    }

    /// <summary>
    /// Write-only; it lets other code set _isInTutorial directly.
    /// </summary>
    public bool isInTutorial
    {
        set { _isInTutorial = value; }
    }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file wired these taps (kept when a button is hidden), listed the position button's pitcher and batter marks and gave the present button its Animation.
        GameObject[] buttons = { _presentButton.gameObject, _completeButton.gameObject, _changeButton.gameObject, _positionButtonRoot };
        string[] handlers = { "OnTapPresentButton", "OnTapComplete", "OnTapListButton", "OnTapPositionButton" };
        WireTaps(buttons, handlers);
        // SetPosition indexes entries 0 and 1. When the serialized list is empty, two ColorObject
        // children are added under the position button root so that both indexes exist.
        if (_positionColorObjectList.Count == 0) _positionColorObjectList = new List<ColorObject> { NGUITools.AddChild<ColorObject>(_positionButtonRoot), NGUITools.AddChild<ColorObject>(_positionButtonRoot) };
        // UpdateStatus plays clips through GetComponent<Animation>() on the present button, so one
        // is added here when it is missing.
        if (_presentButton.GetComponent<Animation>() == null) _presentButton.gameObject.AddComponent<Animation>();
        // as the scene file wired (a tap on the cutie; the help, wiki link and ad video buttons)
        WireTaps("OnTapCutie", "OnTapHelpButton", "OnWikiLinkButtonClick");
        WireTaps(new GameObject[] { _adVideoButton.gameObject }, new string[] { "OnAdVideoButtonClick" });
    }

    /// <summary>
    /// Shows the cutie explanation board until it has been read. During the cutie tutorial phase it
    /// leaves the stored position type alone. In every case it then shows the current position and
    /// registers OnStartChangeScene, which Format unregisters.
    /// </summary>
    public override void Init()
    {
        base.Init();

        var explanation = TutorialManager.Explanation.Cutie;
        if (!Singleton<TutorialManager>.Instance.HasReadExplanation(explanation))
        {
            ExplanationBoardScene.Open(explanation);
        }

        // チュートリアル中でなければ技ポジションを設定
        var isInTutorial = MyUserData.Instance.IsInTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Cutie);
        if (!isInTutorial)
        {
            // ゲーム機能の制御フラグ
            var isSelectSkillType = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Select_Skill_Type);
            if (isSelectSkillType)
            {
                //技エフェクトポジションが未設定の場合は投手がデフォルトでセットされる
                MyUserData.Instance.RegisterCutieSkillBookPositionType();
            }
            else
            {
                // Outside the tutorial, when skill-type selection is disabled, the stored position
                // type is removed.
                PlayerPrefs.DeleteKey("kwt_cutie_skill_book_position_type");
            }
        }
        // 設定された技の発動ポジションをセットする
        SetPosition(MyUserData.Instance.cutieSkillBookPositionType, 0.2f);

        Singleton<SceneManager>.Instance.AddOnStartChangeScene(OnStartChangeScene);
    }

    public override void Format()
    {
        Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(OnStartChangeScene);
        base.Format();
    }

    /// <summary>
    /// Runs when a scene change starts. It stops idle speech and hides _fukidashi so that Update
    /// starts no new line during the transition.
    /// </summary>
    private void OnStartChangeScene()
    {
        isIdleSpeaking = false;
        _fukidashi.gameObject.SetActive(false);
        StopSpeak();
    }

    public override BgmId bgmId
    {
        get { return BgmId.Cutie; }
    }

    /// <summary>
    /// The atlas must load before any view setup. On failure the error is reported and
    /// base.InitAsync runs without InitAfterLoadAtlas, so none of the view state below is set.
    /// </summary>
    public override void InitAsync(Action onComplete)
    {
        this.LoadAssetBundleAtlas((bool success) =>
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

    /// <summary>
    /// Builds the view from the current cutie and growth progress. isIdleSpeaking stays false here;
    /// StartScene turns it on.
    /// </summary>
    private void InitAfterLoadAtlas(Action onComplete)
    {
        isIdleSpeaking = false;
        //イベント情報の取得
        _current = MyUserData.Instance.GetCurrentUserCutie();

        //名前をセット
        _cutieName.text = _current.master.name;

        //好感度のランクをセット
        _loveMeter.UpdateLoveRank(_current);

        //現在のお嬢様のステータスをセットアップ
        SetupAbilityMeter();

        //特技獲得
        _specialitiesLearnPanel.SetupSpecialities(_current, _current.master, OpenSpecialityDetail);

        // タッチ回数を初期化
        _touchCount = 0;

        // アバターアニメーションを動けるようにセットアップ
        _animationController.SetupMainAvatar(_current);

        // チュートリアル以降は各ボタン押下処理可能とする
        var isTutorial = MyUserData.Instance.IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Cutie);
        // The list-change button works only once the cutie tutorial phase has been passed.
        _changeButton.IsEnabled = isTutorial;

        if (!isTutorial)
        {
            var growthItemProgress = MyUserData.Instance.userCutieGrowthItemProgress;
            // && binds tighter than ||, so the flag is true when a growth item is set or a
            // tutorial story is pending. The arrow shows only when neither holds.
            var updateableFlag = growthItemProgress != null && growthItemProgress.cutieGrowthItemId.HasValue || _tutorialStory != null;
            _tutorialArrow.SetActive(!updateableFlag);
        }
        else
        {
            _tutorialArrow.SetActive(false);
        }


        // ゲーム機能の制御フラグ
        var isSelectSkillType = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Select_Skill_Type);
        // Shown only after the tutorial and when the function is enabled. UseGrowthItemCompleteEnd
        // can show it earlier, during the tutorial story.
        _positionButtonRoot.SetActive(isTutorial && isSelectSkillType);

        UpdateStatus();

        // The only call that forces the avatar animation to play.
        UpdateAnimation(true);

        isEnableFlick = true;

        // onComplete is handed on only after all setup above has run.
        base.InitAsync(onComplete);
    }

    /// <summary>
    /// 特技の詳細を開く
    /// </summary>
    private void OpenSpecialityDetail(UserCutieLargeData userCutieData, CutieData cutieData, int specialityId)
    {
        isIdleSpeaking = false;

        var param = new CutieSpecialityDetailDialogWindow.Param
            (userCutieData, cutieData, specialityId, () =>
            {
                isIdleSpeaking = true;
            });
        Singleton<SceneManager>.Instance.AddScene<CutieSpecialityDetailDialogWindow>(null, param);
    }

    /// <summary>
    /// シーン開始
    /// </summary>
    public override void StartScene()
    {
        // Each panel is first slid out with true, then slid in.
        base.StartScene();

        _header.SlideOut(true);
        _parameter.SlideOut(true);
        _footer.SlideOut(true);
        _header.SlideIn();
        _parameter.SlideIn();
        _footer.SlideIn();

        var userGrowth = MyUserData.Instance.userCutieGrowthItemProgress;

        // 何も成長が始まってないとき
        if (userGrowth != null && userGrowth.GetCurrentCondition() == CutieConditionType.Fine && !userGrowth.cutieGrowthItemId.HasValue)
        {
            // 時間帯に応じた発言
            string id = string.Empty;
            var now = DateTimeUtil.Now;
            // Hour buckets: 20–5 gives _4, 6–11 gives _1, 12–16 gives _2 and 17–19 gives _3. For
            // example, 18:30 has hour 18 and picks _3. All 24 hours are covered, so id is never
            // left empty.
            if (20 <= now.Hour || now.Hour < 6)
            {
                id = "top_transitions_message_4";
            }
            else if (now.Hour <= 11)
            {
                id = "top_transitions_message_1";
            }
            else if (now.Hour <= 16)
            {
                id = "top_transitions_message_2";
            }
            else if (now.Hour < 20)
            {
                id = "top_transitions_message_3";
            }
            var talkSerif = MyUserData.Instance.GetCutieSerifData(id, _current.cutieId);
            if (talkSerif != null)
            {
                // Passing false means the line runs through CoWaitForSeconds and does not refresh
                // the animation when it ends.
                Speak(talkSerif, false);
            }
            isIdleSpeaking = true;
        }
        else
        {
            isIdleSpeaking = true;
        }
    }

    /// <summary>
    /// 毎フレーム更新
    /// </summary>
    private void Update()
    {
        // An idle line starts only when idle speech is allowed, no line is running, _fukidashi is
        // hidden and its root is visible. CoWaitForSeconds hides _fukidashi 2.5 s before clearing
        // _isSpeaking, so a line of duration d is followed by a gap. For d = 1.2 the next line can
        // start 6.7 s after this one began.
        if (isIdleSpeaking && !_isSpeaking && !_fukidashi.gameObject.activeSelf && _fukidashiRoot.activeSelf)
        {
            var growthProgress = MyUserData.Instance.userCutieGrowthItemProgress;
            var updateFlag = false;
            // 何かのコンディションが始まってないとき
            if (growthProgress == null || !growthProgress.cutieGrowthItemId.HasValue)
            {
                updateFlag = true;
            }
            // 何かのコンディションが始まってるときで、コンディションが正常なとき
            else if (growthProgress != null && growthProgress.cutieGrowthItemId.HasValue &&
                growthProgress.GetCurrentCondition() == CutieConditionType.Fine && growthProgress.IsProgress())
            {
                updateFlag = true;
            }
            if (updateFlag)
            {
                // Passing false keeps _touchCount unchanged. The id still gets the ability suffix
                // when a growth item is set.
                var touchMessage = GetCutieTouchMessage(false);
                if (touchMessage != null)
                {
                    Speak(touchMessage, false);
                }
            }
        }
    }

    /// <summary>
    /// Returns the started coroutine so CoTapCutie can wait on it. The line's own avatar animation
    /// plays only when no growth item is set.
    /// </summary>
    private Coroutine Speak(CutieSerifData serif, bool isUpdateAnimation = true)
    {
        StopSpeak();

        _isSpeaking = true;

        _fukidashi.gameObject.SetActive(true);

        var growthItemReslut = MyUserData.Instance.userCutieGrowthItemProgress;
        if (growthItemReslut == null || !growthItemReslut.cutieGrowthItemId.HasValue)
        {
            // 喋った時にアニメーションも再生する
            if (!string.IsNullOrEmpty(serif.animation))
            {
                _animationController.PlayCutieAnimation(serif.animation, CutieOnomatopeEffect.EffectType.None);
            }
        }

        // string.Format puts the main player's name into the line. The duration Play returns sets
        // the timing of both coroutines.
        float duration = _fukidashi.Play(string.Format(serif.serif, MyUserData.Instance.mainPlayer.name), _current.master.name, 0.02f);
        if (isUpdateAnimation)
        {
            // Both coroutines are started by name because StopCoroutine(string) in StopSpeak only
            // stops coroutines started that way.
            return StartCoroutine("CoDelayUpdate", duration);
        }
        else
        {
            return StartCoroutine("CoWaitForSeconds", duration);
        }
    }

    /// <summary>
    /// For duration 1.2, _fukidashi is hidden at 4.2 s and _isSpeaking is cleared at 6.7 s.
    /// </summary>
    private IEnumerator CoWaitForSeconds(float duration)
    {
        yield return new WaitForSeconds(duration);
        yield return new WaitForSeconds(LITTLE_TIME);
        _fukidashi.gameObject.SetActive(false);
        yield return new WaitForSeconds(2.5f);
        _isSpeaking = false;
    }

    /// <summary>
    /// Waits twice the duration plus 0.5 s; for 1.2 that is 2.9 s. It then hides _fukidashi and
    /// refreshes the avatar animation.
    /// </summary>
    private IEnumerator CoDelayUpdate(float duration)
    {
        yield return new WaitForSeconds(duration * 2);
        yield return new WaitForSeconds(0.5f);
        _fukidashi.gameObject.SetActive(false);
        UpdateAnimation(false);
        _isSpeaking = false;
    }

    /// <summary>
    /// Clears both flags and stops both speaking coroutines. It does not hide _fukidashi; callers
    /// that need it hidden do that themselves.
    /// </summary>
    private void StopSpeak()
    {
        _isTapCutie = false;
        _isSpeaking = false;
        StopCoroutine("CoDelayUpdate");
        StopCoroutine("CoWaitForSeconds");
    }

    /// <summary>
    /// Meter i shows the i-th value that Enum.GetValues returns for CutieAbilityType. _meters must
    /// not be longer than that enum.
    /// </summary>
    private void SetupAbilityMeter()
    {
        var values = Enum.GetValues(typeof(CutieAbilityType));
        for (int i = 0; i < _meters.Length; i++)
        {
            var ability = (CutieAbilityType)values.GetValue(i);
            _meters[i].Setup(_current.GetAbilityGauge(ability), _current.GetAbilityGaugeMaxScale(ability), ability, _current.GetAbilityValue(ability), _current.GetUpperAbility(ability));
        }
    }

    /// <summary>
    /// Derives the button and balloon state from the current growth progress. It is called again
    /// after every flow that changes that progress.
    /// </summary>
    private void UpdateStatus()
    {
        var progressData = MyUserData.Instance.userCutieGrowthItemProgress;

        // 成長が終わっているときは完了ボタンを表示
        _completeButton.gameObject.SetActive(progressData != null && progressData.cutieGrowthItemId.HasValue && !progressData.IsProgress());

        // 成長中でなければボタンを動かし、成長中なら止める
        _presentButton.IsColorEnable = progressData == null || !progressData.cutieGrowthItemId.HasValue;
        if (_presentButton.IsColorEnable)
        {
            _presentButton.GetComponent<Animation>().Play("CutiePresentButtonIdle");
        }
        else
        {
            _presentButton.GetComponent<Animation>().Play("CutiePresentButtonStop");
        }

        // 成長が進行中ならば
        if (progressData != null && progressData.cutieGrowthItemId.HasValue && progressData.IsProgress())
        {
            // The condition balloon is visible only when the condition is not Fine, but it is set
            // up in either case.
            _conditionBalloon.gameObject.SetActive(progressData.GetCurrentCondition() != CutieConditionType.Fine);
            _conditionBalloon.SetUp();

            // 広告動画ボタンの描画処理
            if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Ad_Video))
            {
                _adVideoButton.gameObject.SetActive(true);

                // One availability check drives both the enabled state and the sprite name.
                var isAvailable = IsAdVideoAvailable();
                var spriteName = isAvailable ? "btn_time_halving_on" : "btn_time_halving_off";
                _adVideoButton.IsEnabled = isAvailable;
                _adVideoButton.UpdateButtonSprite(spriteName);
            }
            else
            {
                _adVideoButton.gameObject.SetActive(false);
            }


            _progressBalloon.gameObject.SetActive(true);
            // The first callback starts CoBadCondition; the second starts CoComplete with the
            // progressData captured here. Both are skipped while a scene change is under way.
            _progressBalloon.SetUp(() =>
            {
                if (!Singleton<SceneManager>.Instance.isChanging)
                {
                    StartCoroutine(CoBadCondition());
                }
            },
            () =>
            {
                if (!Singleton<SceneManager>.Instance.isChanging)
                {
                    StartCoroutine(CoComplete(progressData));
                }
            });
        }
        else
        {
            _progressBalloon.gameObject.SetActive(false);
            _conditionBalloon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// コンディションが変わったときの演出の再生
    /// </summary>
    /// <returns></returns>
    private IEnumerator CoBadCondition()
    {
        // The clear shield blocks input while speech stops and the animation switches. It is
        // released 0.5 s later, when idle speech resumes.
        Singleton<ShieldManager>.Instance.DisplayClearShield(null);

        isIdleSpeaking = false;
        StopSpeak();

        _conditionBalloon.gameObject.SetActive(true);

        UpdateAnimation();

        yield return new WaitForSeconds(0.5f);

        Singleton<ShieldManager>.Instance.HideClearShield(null);
        isIdleSpeaking = true;
    }

    /// <summary>
    /// 成長終了時の演出の再生
    /// </summary>
    /// <returns></returns>
    private IEnumerator CoComplete(UserCutieGrowthItemProgressData progressData)
    {
        // Input stays shielded from here until the flash finishes plus 0.5 s. OnTapComplete also
        // refuses taps while the flash plays.
        Singleton<ShieldManager>.Instance.DisplayClearShield(null);

        isIdleSpeaking = false;
        StopSpeak();

        _animationController.flash.Setup();
        _animationController.background.ShowDesk();
        _completeButton.gameObject.SetActive(true);

        // Waits one frame and then refreshes the avatar animation before the flash starts.
        yield return StartCoroutine("CoUpdateAnimation", 0f);

        // フラッシュ演出を再生
        _animationController.flash.Play();

        // Flash演出が終わるまで待つ
        while (_animationController.flash.isPlaying)
        {
            // Polls once per frame until the flash stops.
            yield return 0;
        }

        yield return new WaitForSeconds(0.5f);

        Singleton<ShieldManager>.Instance.HideClearShield(null);
        isIdleSpeaking = true;
    }

    /// <summary>
    /// Hides the speaking root while the item list is shown. The avatar is moved back only when the
    /// list is closed and isUpdateAvatarAnimation is true.
    /// </summary>
    public void UpdateViewItemList(bool isUpdateAvatarAnimation = true)
    {
        SetupGlobalNavi();

        _fukidashiRoot.gameObject.SetActive(!_itemListController.isShow);
        if (isUpdateAvatarAnimation && !_itemListController.isShow)
        {
            _animationController.Move(false);
        }
    }

    /// <summary>
    /// アイテム使用時のアニメーションを再生する
    /// </summary>
    private IEnumerator CoConsumedItemAnimation()
    {
        // Plays the sound, prepares the flash, refreshes the animation after one frame, starts the
        // flash, and loops each frame until isPlaying reports true.
        Singleton<SoundManager>.Instance.PlaySE(SeId.LoveGaugeMax);
        _animationController.flash.Setup();

        yield return StartCoroutine("CoUpdateAnimation", 0f);

        _animationController.flash.Play();

        while (!_animationController.flash.isPlaying)
        {
            yield return 0;
        }
    }

    private IEnumerator CoUpdateAnimation(float delay = 0)
    {
        // A delay of 0 or less waits one frame. CoConsumedCutieCureItem passes 0.5, so it waits
        // 0.5 s instead.
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        else
        {
            yield return 0;
        }
        UpdateAnimation();
    }

    /// <summary>
    /// Unconditionally hides _fukidashi and stops speech first, so any line in progress is cut off.
    /// isForcePlay is true only from InitAfterLoadAtlas.
    /// </summary>
    private void UpdateAnimation(bool isForcePlay = false)
    {
        // 喋りを中断する
        _fukidashi.gameObject.SetActive(false);
        StopSpeak();

        UserCutieGrowthItemProgressData progressData = MyUserData.Instance.userCutieGrowthItemProgress;
        _animationController.UpdateAnimation(_current, progressData, isForcePlay);
    }

    /// <summary>
    /// The clear shield raised here is released at the end of CoConsumedCutieGrowthItem. The
    /// present button switches to its disabled look at once.
    /// </summary>
    public void ConsumedCutieGrowthItem(UserCutieGrowthItemData useItem)
    {
        Singleton<ShieldManager>.Instance.DisplayClearShield(null);

        StopSpeak();
        _touchCount = 0;
        _presentButton.IsColorEnable = false;

        StartCoroutine(CoConsumedCutieGrowthItem(useItem));
    }

    /// <summary>
    /// Sequence: stop the timer, speak the "consume_item" line for 1.5 s, hide the root, play the
    /// flash, refresh status and animation, resume the timer, and re-enable idle speech 1 s later.
    /// </summary>
    private IEnumerator CoConsumedCutieGrowthItem(UserCutieGrowthItemData useItem)
    {
        // タイマーと完了ボタンを止める
        _progressBalloon.stopTimer = true;
        _completeButton.gameObject.SetActive(false);

        // Shown even when no "consume_item" line is found.
        _fukidashi.gameObject.SetActive(true);
        var serifData = MyUserData.Instance.GetCutieSerifData("consume_item", _current.cutieId);
        if (serifData != null)
        {
            Speak(serifData, false);
        }

        yield return new WaitForSeconds(1.5f);
        StopSpeak();

        _fukidashiRoot.gameObject.SetActive(false);

        // アイテム適応アニメーションを再生
        yield return StartCoroutine(CoConsumedItemAnimation());

        // 表示を更新
        UpdateStatus();

        UpdateAnimation();

        _fukidashi.gameObject.SetActive(false);

        // タイマーを再開
        _progressBalloon.stopTimer = false;

        _fukidashiRoot.gameObject.SetActive(true);

        yield return new WaitForSeconds(1f);

        isIdleSpeaking = true;

        Singleton<ShieldManager>.Instance.HideClearShield(null);
    }

    /// <summary>
    /// Same shape as the growth-item flow. The shield, the timer stop and the hidden root set here
    /// are undone at the end of CoConsumedCutieCureItem.
    /// </summary>
    public void ConsumedCutieCureItem(UserCutieCureItemData useItem)
    {
        StopSpeak();
        _touchCount = 0;

        Singleton<ShieldManager>.Instance.DisplayClearShield(null);

        _progressBalloon.stopTimer = true;
        _fukidashiRoot.gameObject.SetActive(false);
        _completeButton.gameObject.SetActive(false);

        StartCoroutine(CoConsumedCutieCureItem(useItem));
    }

    private IEnumerator CoConsumedCutieCureItem(UserCutieCureItemData useItem)
    {
        // Read once at the start. Its condition is checked after 1.2 s of effect to choose between
        // the success and fail animations.
        var progressData = MyUserData.Instance.userCutieGrowthItemProgress;

        // 喋りをとめる
        _fukidashi.gameObject.SetActive(false);
        _conditionBalloon.gameObject.SetActive(false);

        // エフェクト再生
        animationController.cureParticles.gameObject.SetActive(true);

        Singleton<SoundManager>.Instance.PlaySE(SeId.Cure);

        // コンディションをもどす
        StartCoroutine(CoUpdateAnimation(0.5f));

        yield return new WaitForSeconds(1f);

        // エフェクト削除
        animationController.cureParticles.gameObject.SetActive(false);

        // 0.2秒後にアニメーション
        yield return new WaitForSeconds(0.2f);

        Animation anime = null;
        // If the condition is still not Fine after curing, the fail animation and sound play;
        // otherwise the success ones do.
        if (progressData.GetCurrentCondition() != CutieConditionType.Fine)
        {
            anime = _animationController.cureFail;
            anime.gameObject.SetActive(true);
            anime.Play("CureFail");
            Singleton<SoundManager>.Instance.PlaySE(SeId.FailCure);
        }
        else
        {
            anime = _animationController.cureSuccess;
            anime.gameObject.SetActive(true);
            anime.Play("CureSuccess");
            Singleton<SoundManager>.Instance.PlaySE(SeId.FacilityLvlupShort);
        }

        // 終わるまで待つ
        while (anime.isPlaying)
        {
            yield return 0;
        }
        anime.gameObject.SetActive(false);

        // 表示を更新
        UpdateStatus();

        UpdateAnimation();

        isIdleSpeaking = true;

        _progressBalloon.stopTimer = false;

        _fukidashiRoot.gameObject.SetActive(true);

        Singleton<ShieldManager>.Instance.HideClearShield(null);
    }

    /// <summary>
    /// ボタンによる技発動ポジション切換演出
    /// </summary>
    private void SetPosition(FieldingPositionType position, float time = 0.2f)
    {
        int alpha;
        if (position == FieldingPositionType.Pitcher)
        {
            alpha = 1;
        }
        else
        {
            alpha = 0;
        }

        _positionColorObjectList[0].ChangeAlpha(alpha, time); //投手
        _positionColorObjectList[1].ChangeAlpha(1 - alpha, time); //バッター
    }

    /// <summary>
    /// ヘルプボタン
    /// </summary>
    private void OnTapHelpButton()
    {
        // Opens the cutie help at the AboutCutie anchor.
        ExplanationBoardHelpWindow.Open(TutorialManager.Explanation.Cutie, HelpSectionLargeData.AnchorName.AboutCutie);
    }

    /// <summary>
    /// お嬢様タッチのメッセージを取得する
    /// </summary>
    private CutieSerifData GetCutieTouchMessage(bool isAddCount = true)
    {
        string id = "top_tap_message";

        var userCutieGrowthItemProgressData = MyUserData.Instance.userCutieGrowthItemProgress;
        // Comparing the nullable id to null is the same test as HasValue.
        if (userCutieGrowthItemProgressData != null && userCutieGrowthItemProgressData.cutieGrowthItemId != null)
        {
            var abilityType = MasterDataManager.GetCutieGrowthItemData(userCutieGrowthItemProgressData.cutieGrowthItemId.Value).GetAbilityType();
            id += "_" + abilityType.ToSnakeString();
        }
        else if (isAddCount)
        {
            _touchCount++;
            if (_touchCount > _cutieTouchBorder)
            {
                id += "_continuity";
            }
        }

        return MyUserData.Instance.GetCutieSerifData(id, _current.cutieId);
    }

    /// <summary>
    /// お嬢様をタップしたとき
    /// </summary>
    public void OnTapCutie()
    {
        var progressData = MyUserData.Instance.userCutieGrowthItemProgress;

        // コンディションが悪いときは回復アイテム選択を開く
        if (progressData != null && progressData.GetCurrentCondition() != CutieConditionType.Fine)
        {
            _itemListController.OpenCureItemSelectDialog();
            return;
        }

        // アイテムリストがオープンしているときは会話できない
        if (_itemListController.isShow)
        {
            return;
        }

        // 会話出来ない状態のとき
        if (_isTapCutie)
        {
            return;
        }

        // 会話中
        if (!isIdleSpeaking)
        {
            return;
        }

        StartCoroutine(CoTapCutie());
    }

    private IEnumerator CoTapCutie()
    {
        // GetCutieTouchMessage increments the count before the check below. For example, on the
        // 11th tap the count becomes 11, a continuity line plays, the count resets to 0 and taps
        // stay blocked until the line's coroutine ends.
        StopSpeak();
        var serifData = GetCutieTouchMessage();
        Coroutine co = serifData != null ? Speak(serifData, false) : null;

        bool isContinuation = false;
        var progressData = MyUserData.Instance.userCutieGrowthItemProgress;
        if (progressData == null || !progressData.cutieGrowthItemId.HasValue)
        {
            if (_touchCount > _cutieTouchBorder)
            {
                _touchCount = 0;
                isContinuation = true;
            }
        }

        _isTapCutie = isContinuation;
        // When no line was found, co is null and this waits one frame.
        yield return co;
        _isTapCutie = false;
    }

    /// <summary>
    /// リストボタンを押したとき
    /// </summary>
    public void OnTapListButton()
    {
        // 会話中
        if (!isIdleSpeaking)
        {
            return;
        }

        LoadingManager.Instance.DisplayShortTransitionLoading();
        Singleton<SceneManager>.Instance.AddOnFinishChangeScene(OnFinishChangeScene);
        Singleton<SceneManager>.Instance.ChangeScene<CutieListScene>();
    }

    public void OnFinishChangeScene()
    {
        LoadingManager.Instance.HideShortTransitionLoading();
        Singleton<SceneManager>.Instance.RemoveOnFinishChangeScene(OnFinishChangeScene);
    }

    /// <summary>
    /// アイテムボタンを押したとき
    /// </summary>
    public void OnTapPresentButton()
    {
        var progressData = MyUserData.Instance.userCutieGrowthItemProgress;
        // 成長中のとき
        if (progressData != null && progressData.cutieGrowthItemId.HasValue)
        {
            // 進行中かつコンディションが正常なとき
            if (progressData.IsProgress() && progressData.GetCurrentCondition() == CutieConditionType.Fine)
            {
                DialogWindow.Open(Localization.instance.Get("cutie_growth_cancel_confirm_title")
                    , Localization.instance.Get("cutie_growth_cancel_confirm_message")
                    , new Button.ButtonParams(Button.CommonButtonSpriteName.NoPink, null, SeId.Cancel, false, _dialogButtonAtlas, "btn_l_pink", _dialogButtonAtlas)
                    , new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () =>
                    {
                        ExecuteCancelGrowthCutie();
                    }, SeId.OK, true)
                    , null, isDelayButtonEvent: true, note: Localization.instance.Get("cutie_growth_cancel_confirm_note")
                    , colorType: SpriteNameUtil.ColorType.Pink);
            }
            else if (progressData.GetCurrentCondition() != CutieConditionType.Fine)
            {
                DialogWindow.Open(Localization.instance.Get("cutie_growth_cancel_bad_condition_title")
                    , Localization.instance.Get("cutie_growth_cancel_bad_condition_message")
                    , new Button.ButtonParams(Button.CommonButtonSpriteName.OkPink, null, SeId.Button, false, _dialogButtonAtlas, "btn_l_pink", _dialogButtonAtlas)
                    , null, null, false, null, SpriteNameUtil.ColorType.Pink);
            }
        }
        else
        {
            _itemListController.SetList();
            _itemListController.Show();
            _animationController.Move(true);
            SetupFooter();
        }
    }

    /// <summary>
    /// 成長を中止する
    /// </summary>
    private void ExecuteCancelGrowthCutie()
    {
        var progressData = MyUserData.Instance.userCutieGrowthItemProgress;
        // 成長中のとき
        if (progressData != null && progressData.cutieGrowthItemId.HasValue)
        {
            if (progressData.IsProgress() && progressData.GetCurrentCondition() == CutieConditionType.Fine)
            {
                _progressBalloon.stopTimer = true;
                _fukidashiRoot.gameObject.SetActive(false);
                StopSpeak();

                CutieService.New().GrowthItemCancel(() =>
                {
                    // 成長アイテム取得タイマーを再生成する
                    Singleton<ApplicationManager>.Instance.ScheduleCutieNotification();

                    DialogWindow.Open(Localization.instance.Get("cutie_growth_cancel_complete_title")
                    , Localization.instance.Get("cutie_growth_cancel_complete_message")
                    , new Button.ButtonParams(Button.CommonButtonSpriteName.OkPink, null, SeId.Button, false, _dialogButtonAtlas, "btn_l_pink", _dialogButtonAtlas)
                    , null, null, false, null, SpriteNameUtil.ColorType.Pink);

                    UpdateStatus();

                    UpdateAnimation();

                    _progressBalloon.stopTimer = false;

                    _fukidashiRoot.gameObject.SetActive(true);
                }
                , (metadata) =>
                {
                    SystemMessageManager.Instance.HandleError(metadata);

                    _progressBalloon.stopTimer = false;

                    _fukidashiRoot.gameObject.SetActive(true);
                });
            }
            else
            {
                // サーバー側からいつ切り替わるか分からないのでもう一度Popする
                if (progressData.GetCurrentCondition() != CutieConditionType.Fine)
                {
                    DialogWindow.Open(Localization.instance.Get("cutie_growth_cancel_bad_condition_title")
                    , Localization.instance.Get("cutie_growth_cancel_bad_condition_message")
                     , new Button.ButtonParams(Button.CommonButtonSpriteName.OkPink, null, SeId.Button, false, _dialogButtonAtlas, "btn_l_pink", _dialogButtonAtlas)
                   , null, null, false, null, SpriteNameUtil.ColorType.Pink);
                }
                else
                {
                    DialogWindow.Open(Localization.instance.Get("cutie_growth_cancel_completed_title")
                    , Localization.instance.Get("cutie_growth_cancel_completed_message")
                    , new Button.ButtonParams(Button.CommonButtonSpriteName.OkPink, null, SeId.Button, false, _dialogButtonAtlas, "btn_l_pink", _dialogButtonAtlas)
                    , null, null, false, null, SpriteNameUtil.ColorType.Pink);
                }
            }
        }
    }

    /// <summary>
    /// 成長終了ボタンを押したとき
    /// </summary>
    public void OnTapComplete()
    {
        //同時タップを防ぐ
        if (_itemListController.isShow)
        {
            return;
        }

        // フラッシュ演出中は受け付けない
        if (_animationController.flash.isPlaying)
        {
            return;
        }

        var progressData = MyUserData.Instance.userCutieGrowthItemProgress;
        if (progressData == null || !progressData.cutieGrowthItemId.HasValue || progressData.GetCurrentCondition() != CutieConditionType.Fine)
        {
            return;
        }
        isEnableFlick = false;

        _progressBalloon.stopTimer = true;

        _completeButton.gameObject.SetActive(false);

        _isInTutorial = MyUserData.Instance.IsInTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Cutie);

        // The clone keeps the state from before completion. Dialogs and the skill-book scene
        // compare it with _current, which is re-read from MyUserData afterwards.
        UserCutieLargeData prevCutie = _current.Clone();

        CutieService.New().GrowthItemComplete((int)MyUserData.Instance.cutieSkillBookPositionType,
            (updateinfos, userSkillBookData, tutorialStory) =>
            {
                // Reads the item id from the progress object captured before the call.
                UseGrowthItemComplete(progressData.cutieGrowthItemId.Value, prevCutie, updateinfos, userSkillBookData, tutorialStory);
            },
            (metadata) =>
            {
                SystemMessageManager.Instance.HandleError(metadata);
                isEnableFlick = true;
                _progressBalloon.stopTimer = false;
                _completeButton.gameObject.SetActive(true);
            });
    }

    /// <summary>
    /// Starts the completion chain. A down-param item uses its own result dialog. Both dialogs
    /// continue to UseGrowthItemCompleteAfter when closed.
    /// </summary>
    public void UseGrowthItemComplete(int cutieGrowthItemId, UserCutieLargeData prevCutie, List<SpecialityUpdateInfoData> updateinfos, UserSkillBookData userSkillBookData, StoryData tutorialStory)
    {
        _tutorialStory = tutorialStory;

        _current = MyUserData.Instance.GetCurrentUserCutie();

        // 喋りを強制的に止める
        _fukidashiRoot.gameObject.SetActive(false);
        StopSpeak();

        // 弱体アイテムだったら
        var growthItemData = MasterDataManager.GetCutieGrowthItemData(cutieGrowthItemId);
        if (growthItemData.isDownParamItem)
        {
            var param = new CutieGrowthCompleteDownParamDialogWindow.Param(cutieGrowthItemId, prevCutie, _current, () =>
            {
                UseGrowthItemCompleteAfter(prevCutie, updateinfos, userSkillBookData);
            });
            Singleton<SceneManager>.Instance.AddScene<CutieGrowthCompleteDownParamDialogWindow>(null, param);
            return;
        }

        var compParam = new CutieGrowthCompleteDialogWindow.Param(cutieGrowthItemId, prevCutie, _current, () =>
        {
            UseGrowthItemCompleteAfter(prevCutie, updateinfos, userSkillBookData);
        });
        Singleton<SceneManager>.Instance.AddScene<CutieGrowthCompleteDialogWindow>(null, compParam);
        return;
    }

    /// <summary>
    /// Refreshes meters and status. When specialities were learned, their panel plays under a
    /// window shield before the skill-book check.
    /// </summary>
    private void UseGrowthItemCompleteAfter(UserCutieLargeData prevCutie, List<SpecialityUpdateInfoData> updateinfos, UserSkillBookData userSkillBookData)
    {
        SetupAbilityMeter();
        UpdateStatus();

        // 特技を習得したときはスキルブック演出の前に特技習得パネルを表示する
        if (updateinfos != null && updateinfos.Count > 0)
        {
            Singleton<ShieldManager>.Instance.DisplayWindowShield();

            _specialitiesLearnPanel.Setup(_current, _current.master, updateinfos, new CutieSpecialitiesLearnPanel.OnComplete(() =>
            {
                Singleton<ShieldManager>.Instance.HideWindowShield();

                CheckAndPlaySkillBookAnimationScene(prevCutie, _current, userSkillBookData);
            }));
        }
        else
        {
            CheckAndPlaySkillBookAnimationScene(prevCutie, _current, userSkillBookData);
        }
    }

    /// <summary>
    /// With skill-book data, the love-level gauge panel plays first. The skill-book animation scene
    /// then runs with the love ranks from before and after, and the back key stays disabled until
    /// its finish callback runs. Without that data the chain ends directly.
    /// </summary>
    private void CheckAndPlaySkillBookAnimationScene(UserCutieLargeData prev, UserCutieLargeData current, UserSkillBookData userSkillBookData)
    {
        if (userSkillBookData != null)
        {
            // 恋愛LvアップパネルがOpenするまではシールドで操作できないようにしている
            Singleton<ShieldManager>.Instance.DisplayWindowShield();

            _loveLevelGaugeMaxPanel.Setup(_current, new CutieLoveLevelGaugeMaxPanel.OnComplete(() =>
            {
                Singleton<ShieldManager>.Instance.HideWindowShield();

                // 演出が終わるまで戻るキーで戻れないようにする
                _enableBackKey = false;
                LoadingManager.Instance.DisplayShortTransitionLoading();
                CutieSkillBookAnimationScene.Play(OnFinishChangeAnimationScene, userSkillBookData, prev.loveRank, current.loveRank, () =>
                {
                    _enableBackKey = true;

                    _loveMeter.UpdateLoveRank(_current);

                    UseGrowthItemCompleteEnd();
                });
            }));
        }
        else
        {
            UseGrowthItemCompleteEnd();
        }
    }

    /// <summary>
    /// Handed to CutieSkillBookAnimationScene.Play. It hides the loading display, unregisters
    /// itself and starts the animation only if that scene is found.
    /// </summary>
    public void OnFinishChangeAnimationScene()
    {
        LoadingManager.Instance.HideShortTransitionLoading();

        // アニメーションスキップ対策
        Singleton<SceneManager>.Instance.RemoveOnFinishChangeScene(OnFinishChangeAnimationScene);
        var animationScene = Singleton<SceneManager>.Instance.GetScene<CutieSkillBookAnimationScene>();
        if (animationScene != null)
        {
            animationScene.StartAnimation();
        }
    }

    /// <summary>
    /// The last step of the completion chain. It restores the flicks, timer and root that
    /// OnTapComplete suspended.
    /// </summary>
    private void UseGrowthItemCompleteEnd()
    {
        // 特技表示を更新
        _specialitiesLearnPanel.SetupSpecialities(_current, _current.master, OpenSpecialityDetail);
        isEnableFlick = true;

        _progressBalloon.stopTimer = false;

        _fukidashiRoot.gameObject.SetActive(true);

        UpdateAnimation();

        // 初成長後の特技取得
        if (_isInTutorial && MyUserData.Instance.IsInTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.PlayerSkill) && _tutorialStory != null)
        {
            var isSelectSkillType = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Select_Skill_Type);
            if (isSelectSkillType)
            {
                // Takes the main player's fielding position and shows it at once, with a time of
                // 0.
                MyUserData.Instance.cutieSkillBookPositionType = MyUserData.Instance.mainPlayer.fieldingPositionType;
                SetPosition(MyUserData.Instance.cutieSkillBookPositionType, 0f);
                _positionButtonRoot.SetActive(true);
            }

            TalkLargeScene.Open(_tutorialStory, OnCompleteTutorial);
        }
    }

    /// <summary>
    /// Clearing _tutorialStory and _isInTutorial lets OnGlobalNaviBack work again.
    /// </summary>
    private void OnCompleteTutorial()
    {
        _changeButton.IsEnabled = true;
        _tutorialArrow.SetActive(false);
        _isInTutorial = false;
        _tutorialStory = null;
    }

    /// <summary>
    /// 技発動ポジション選択ボタンを押したとき
    /// </summary>
    private void OnTapPositionButton()
    {
        // The callback does nothing if the scene is already destroyed. None means no choice was
        // made; any other value is stored and shown with the default 0.2 s.
        Singleton<SceneManager>.Instance.AddScene<SkillBookPositionSelectDialogWindow>(null, new SkillBookPositionSelectDialogWindow.Param(MyUserData.Instance.cutieSkillBookPositionType, (selectPosition) =>
        {
            if (isDestroiedObject)
            {
                return;
            }
            if (selectPosition != FieldingPositionType.None)
            {
                MyUserData.Instance.cutieSkillBookPositionType = selectPosition;
                SetPosition(selectPosition);
            }
        }));
    }

    private void OnWikiLinkButtonClick()
    {
        // Asks for confirmation before opening the localized URL outside the app.
        DialogWindow.Open(
                    Localization.instance.Get("confirm"),
                    Localization.instance.Get("transition_to_out_of_app_confirm_message"),
                    new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel),
                    new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () =>
                    {
                        OpenLink(Localization.instance.Get("cutie_novel_game_cure_url"));
                    }, SeId.None)
                );
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_cutie_top");
    }

    public override HeaderType GetHeaderType()
    {
        return HeaderType.Title;
    }

    public override bool triggerGC
    {
        get { return true; }
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        if (_itemListController.isShow)
        {
            return NaviType.Empty;
        }
        else
        {
            return NaviType.NaviWithBack;
        }
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return NaviTab.MyPage;
    }

    public override void OnGlobalNaviBack()
    {
        // Back is blocked only while both the tutorial flag and a pending story are set. When
        // BackScene returns false, the scene changes to MyPageScene.
        if (_isInTutorial && _tutorialStory != null)
        {
            return;
        }

        if (!Singleton<SceneManager>.Instance.BackScene())
        {
            Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>();
        }
    }

    /// <summary>
    /// 端末の戻るがおされたとき
    /// </summary>
    override public void OnAndroidBackButton()
    {
        if (_enableBackKey)
        {
            OnGlobalNaviBack();
        }
    }

    public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
    {
        return SpriteNameUtil.ColorType.Pink;
    }

    /// <summary>
    /// フリック判定フラグ
    /// </summary>
    public bool isEnableFlick { get; set; }

    /// <summary>
    /// Minimum vertical drag distance for a flick. A value of 0 or less disables flicks entirely.
    /// </summary>
    [SerializeField, Range(0, float.MaxValue)]
    private float _dragBorderValue;

    /// <summary>
    /// Only the y delta counts. With a border of 50, delta.y 80 opens the item list when the
    /// present button is active, delta.y -80 closes an open list, and delta.y 30 is ignored.
    /// </summary>
    private void OnEndFlick(Vector3 delta)
    {
        // フリック操作有効判定
        if (!isEnableFlick)
        {
            return;
        }

        if (0 >= _dragBorderValue)
        {
            return;
        }

        float absY = Mathf.Abs(delta.y);
        if (absY >= _dragBorderValue)
        {
            // 上フリック
            if (delta.y > 0)
            {
                // 成長ボタンが消化開始できる状態だったら
                if (_presentButton.IsColorEnable)
                {
                    OnTapPresentButton();
                }
            }
            // 下フリック
            else
            {
                if (_itemListController.isShow)
                {
                    _itemListController.OnTapBack();
                }
            }
        }
    }

    /// <summary>
    /// 広告動画ボタン押下時処理
    /// </summary>
    private void OnAdVideoButtonClick()
    {
        // 現在は動画を再生できない
        if (!IsAdVideoAvailable())
        {
            return;
        }

        // 残り時間が少ないときは専用のメッセージ
        var message = IsRemainLittleTime() ? Localization.instance.Get("ad_video_time_halving_little_time_confirm_message") :
            Localization.instance.Get("ad_video_time_halving_confirm_message");

        DialogWindow.Open(
                    Localization.instance.Get("ad_video_play_confirm_title"),
                    message,
                    new Button.ButtonParams(Button.CommonButtonSpriteName.NoPink, null, SeId.Cancel, false, _dialogButtonAtlas, "btn_l_pink", _dialogButtonAtlas),
                    new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () =>
                    {
                        PlayAdVideo();
                    }, SeId.OK, true),
                    null,
                    true,
                    string.Format(Localization.instance.Get("ad_video_time_halving_confirm_note"), RemainTimeToString()),
                    SpriteNameUtil.ColorType.Pink
                );
    }

    /// <summary>
    /// 広告動画の再生処理
    /// </summary>
    private void PlayAdVideo()
    {
        // ありえないが広告動画表示中はユーザーデータが変わることもありえるので再チェック
        var progress = MyUserData.Instance.userCutieGrowthItemProgress;
        // Rechecks that growth is still running before playing. Otherwise it shows the timeout
        // error and plays nothing.
        if (progress != null && progress.cutieGrowthItemId.HasValue && progress.IsProgress())
        {
            AdVideoService.New().Play(AdVideoRewardType.TimeReducing, OnAdVideoFinished, OnAdVideoFailed);
        }
        else
        {
            DialogWindow.Open(Localization.instance.Get("error_title"), Localization.instance.Get("ad_video_time_halving_timeout_message"),
                new Button.ButtonParams(Button.CommonButtonSpriteName.OkPink, null, SeId.Button, false, _dialogButtonAtlas, "btn_l_pink", _dialogButtonAtlas),
                null,
                null,
                false,
                null,
                SpriteNameUtil.ColorType.Pink);
        }
    }

    /// <summary>
    /// Disables the button locally with the off sprite. The note shows the remaining time read at
    /// this moment.
    /// </summary>
    private void OnAdVideoFinished()
    {
        // 使用済みなのでボタンを無効化
        _adVideoButton.IsEnabled = false;
        _adVideoButton.UpdateButtonSprite("btn_time_halving_off");

        // 報酬獲得を知らせるだけ
        DialogWindow.Open(Localization.instance.Get("ad_video_received_reward_title")
            , Localization.instance.Get("ad_video_time_halving_reveived_message"),
            new Button.ButtonParams(Button.CommonButtonSpriteName.OkPink, null, SeId.Button, false, _dialogButtonAtlas, "btn_l_pink", _dialogButtonAtlas),
            null, null, false, string.Format(Localization.instance.Get("ad_video_time_halving_received_note"), RemainTimeToString()),
            SpriteNameUtil.ColorType.Pink);
    }

    /// <summary>
    /// A failure is only logged; no dialog is shown.
    /// </summary>
    private void OnAdVideoFailed(bool isClientError)
    {
        Debug.LogFormat("播放失敗 isClientError: {0}", isClientError);
    }

    private bool IsAdVideoAvailable()
    {
        var adVideo = MyUserData.Instance.GetUserAdVideo(AdVideoRewardType.TimeReducing);
        // False when there is no ad video record for TimeReducing.
        return adVideo != null && adVideo.IsAvailable();
    }

    /// <summary>
    /// 成長アイテム取得中の成長アイテムの残り時間がLITTLE_TIME分未満ならTrueを返す
    /// </summary>
    /// <returns></returns>
    private bool IsRemainLittleTime()
    {
        var progress = MyUserData.Instance.userCutieGrowthItemProgress;
        if (progress != null && progress.cutieGrowthItemId.HasValue)
        {
            TimeSpan timeSpan;
            if (progress.endAt.HasValue)
            {
                timeSpan = progress.endAt.Value - DateTimeUtil.Now;

                // コンディションが悪くて成長が止まってたとき
                if (progress.GetCurrentCondition() != CutieConditionType.Fine && progress.cutieConditionStartAt.HasValue)
                {
                    timeSpan = progress.endAt.Value - progress.cutieConditionStartAt.Value;
                }
            }
            else
            {
                timeSpan = new TimeSpan();
            }
            int minute = (int)(timeSpan.TotalSeconds / 60);

            return (minute < LITTLE_TIME);
        }

        return true;
    }

    /// <summary>
    /// 成長アイテム取得中の残り時間文字列を返す
    /// </summary>
    /// <returns></returns>
    private string RemainTimeToString()
    {
        var result = new StringBuilder();

        var progress = MyUserData.Instance.userCutieGrowthItemProgress;
        if (progress != null && progress.cutieGrowthItemId.HasValue)
        {
            TimeSpan timeSpan;
            if (progress.endAt.HasValue)
            {
                timeSpan = progress.endAt.Value - DateTimeUtil.Now;
                // コンディションが悪くて成長が止まってたとき
                if (progress.GetCurrentCondition() != CutieConditionType.Fine && progress.cutieConditionStartAt.HasValue)
                {
                    timeSpan = progress.endAt.Value - progress.cutieConditionStartAt.Value;
                }
            }
            else
            {
                timeSpan = new TimeSpan();
            }

            int minute = (int)(timeSpan.TotalSeconds / 60);
            // Seconds come from the int-cast total seconds taken modulo 60.
            int second = (int)timeSpan.TotalSeconds % 60;

            if (minute > 0)
            {
                result.Append(minute.ToString());
                result.Append("分");
            }

            result.Append(second.ToString());
            result.Append("秒");
        }
        else
        {
            result.Append("0分0秒");
        }

        return result.ToString();
    }
}
