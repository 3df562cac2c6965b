/*
 * Drives the footer of the in-game timeline screen. It switches between seven tab views, moves the
 * avatar container, podium, field, list and footer together when the footer position changes, and
 * limits chat and action submissions with a cooldown timer. Init reads the selected game detail
 * into _current and the signed-in player's entry into _myPlayer, then Setup initializes every view
 * and starts the avatars; most later methods read those two fields. Tab switches go through
 * ChangeView and the CoChangeView coroutine, which runs one switch at a time using _isChangingView
 * and a clear shield. Both the footerPosition setter and CoChangeView finish by calling
 * UpdateInterleague, which lays out the cheer stands and interleague panels for the current
 * position and tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Service;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Models.Data.Response;

/// <summary>
/// Overrides the GameMainContent lifecycle hooks: Awake wires buttons and places the footer, Init
/// registers listeners and loads game data, and Format removes what Init registered and cancels
/// running work.
/// </summary>
public class DTFooter : GameMainContent
{
    /// <summary>
    /// フッター。
    /// </summary>
    public enum View
    {
        /// <summary>
        /// Each value maps to one serialized view through GetView. Setup walks all values with
        /// Enum.GetValues, so a value added here also needs a case in GetView, or the loop's null
        /// check skips it.
        /// </summary>
        Command,
        SetPhrases,
        Stamp,
        Skill,
        /// <summary>
        /// エール。
        /// </summary>
        Yell,
        /// <summary>
        /// 選手交代。
        /// </summary>
        Change,
        /// <summary>
        /// チームステータス。
        /// </summary>
        TeamStatus,
    }

    /// <summary>
    /// Invoked by CoChangeView after both the outgoing and the incoming slide have reported
    /// completion, while the clear shield is still up and _isChangingView is still true.
    /// </summary>
    public delegate void ChangeViewCallback();

    /// <summary>
    /// 現在タブ本文。
    /// </summary>
    private View _view;
    /// <summary>
    /// True for the whole of CoChangeView. A second switch started meanwhile waits frame by frame
    /// until it clears. Format resets it and hides the clear shield when StopAllCoroutines cuts a
    /// switch short.
    /// </summary>
    private bool _isChangingView;

    /// <summary>
    /// CoChangeView assigns the new tab before the slide animations finish, so readers already see
    /// the target tab while the transition is still running.
    /// </summary>
    public View view { get { return _view; } }
    [SerializeField] private GameDTRoot _dtRoot;
    public GameDTRoot dtRoot { get { return _dtRoot; } }
    [SerializeField] private DTFViewCommand _command;
    public DTFViewCommand command { get { return _command; } }
    [SerializeField] private DTFViewSetPhrases _setPhrases;
    [SerializeField] private DTFViewStamp _stamp;
    [SerializeField] private DTFViewSkill _skill;
    /// <summary>
    /// エール。
    /// </summary>
    [SerializeField] private DTFViewYell _yell;
    /// <summary>
    /// 選手交代。
    /// </summary>
    [SerializeField] private DTFViewChange _change;
    /// <summary>
    /// チームステータス。
    /// </summary>
    [SerializeField] private DTFViewTeamStatus _teamStatus;
    public DTFViewTeamStatus teamStatus { get { return _teamStatus; } }
    [SerializeField] protected GameMainViewBase _sceneRoot;
    [SerializeField] private DTAvatarController _avatarController;
    public DTAvatarController avatarController { get { return _avatarController; } }
    [SerializeField] private DTListController _listController;
    public DTListController listController { get { return _listController; } }
    [SerializeField] private UIWidget _avatarContainer;
    public UIWidget avatarContainer { get { return _avatarContainer; } }
    [SerializeField] private GameObject _podium;
    [SerializeField] private UILabel _playerTeamName;
    [SerializeField] private UILabel _enemyTeamName;
    [SerializeField] private GameObject _arrowRoot;
    [SerializeField] private GameObject _nonArrowRoot;
    [SerializeField] private UISprite _footerArrow;
    public UISprite footerArrow { get { return _footerArrow; } }
    [SerializeField] private UIInputCustom _input;
    public UIInputCustom input { get { return _input; } }
    [SerializeField] private UISprite _inputBG;
    [SerializeField] private UISprite _inputLabel;
    [SerializeField] private Button _inputButton;
    [SerializeField] private Button _setPhrasesButton;
    [SerializeField] private UISprite _setPhrasesON;
    [SerializeField] private UISprite _setPhrasesOFF;
    [SerializeField] private UISprite _stampON;
    [SerializeField] private UISprite _stampOFF;
    [SerializeField] private Button _stampButton;
    [SerializeField] private GameObject _chatInput;
    [SerializeField] private GameDTUIController _uiController;
    public GameDTUIController uiController
    {
        get { return _uiController; }
        // Assigning a controller hooks OnClickScoreboard into its scoreboard only when no click
        // handler is set yet, so a handler that is already there is kept. Assigning null just
        // clears the field.
        set
        {
            _uiController = value;
            if (_uiController != null
                && _uiController.scoreboard.onClickScore == null)
            {
                _uiController.scoreboard.onClickScore = OnClickScoreboard;
                _uiController.scoreboard.clickable = true;
            }
        }
    }
    [SerializeField] private UnityEngine.Transform _listRoot;
    [SerializeField] private UnityEngine.Transform _listRootView;
    [SerializeField] private TweenPosition _footerHidePositionArrowAnimation;
    [SerializeField] private GameObject _viewsRoot;
    public GameObject viewsRoot { get { return _viewsRoot; } }

    [SerializeField]
    private InterleaguePanel _myGameInterleaguePanel;

    [SerializeField]
    private InterleaguePanel _cheerInterleaguePanel;

    [SerializeField]
    private WaveAnimation _waveAnimation;

    [SerializeField]
    private Animation _cheerAnimation;

    [SerializeField]
    private UISprite _cheerSprite;

    [SerializeField]
    private CheerAnimation _leftStandsCheer;

    [SerializeField]
    private CheerAnimation _rightStandsCheer;

    /// <summary>
    /// Three layouts for the left and right cheer stands, used by UpdateInterleague: a raised
    /// half-scale layout for the Show position, a full-size layout for Hide and OverFull, and a
    /// large downward offset for every other position and for games that are not a showcase.
    /// </summary>
    private static readonly Vector3 standsShowPosition = new Vector3(0f, 75f, 0f);
    private static readonly Vector3 standsShowScale = new Vector3(0.5f, 0.5f, 1f);
    private static readonly Vector3 standsFullPosition = new Vector3(0f, -60f, 0f);
    private static readonly Vector3 standsFullScale = Vector3.one;
    private static readonly Vector3 standsOutPosition = new Vector3(0f, -1020f, 0f);
    private static readonly Vector3 standsOutScale = Vector3.one;
    /// <summary>
    /// CoPlayCheerEffect picks one of these sprite names at random for each cheer.
    /// </summary>
    private static readonly string[] _cheerSpriteNames = new string[]
    {
        "redyell_fight", "redyell_ganbare"
    };

    /// <summary>
    /// Set only in Init, from the selected game detail. The footerPosition setter, CoChangeView and
    /// the command handlers read it directly, so Init has to run before any of them.
    /// </summary>
    private Obtero.Models.State.GameState.GameDetailData _current;
    /// <summary>
    /// Holds null when no game is selected or when the lookup finds no entry. While it is null,
    /// Setup and CoChangeView disable the chat input and the set-phrase and stamp buttons, and
    /// UpdateTalkButtonEnable keeps the input off.
    /// </summary>
    private Obtero.Models.Data.GamePlayerData _myPlayer;
    private bool _tutorialUsedSkill;
    /// <summary>
    /// True from the moment a progress scene is requested until the callback passed in its Param
    /// runs. While it is true and that scene is active, scoreboard taps are forwarded to the scene
    /// instead of opening another one.
    /// </summary>
    private bool isOpenProgressScene;

    /// <summary>
    /// Length in seconds of every tween the footerPosition setter starts.
    /// </summary>
    private readonly float _positonChangeDuration = 0.2f;
    private DTFooterPosition _footerPosition = DTFooterPosition.Hide;
    /// <summary>
    /// Cooldown that starts after a submission: 3 seconds after a stamp and 10 seconds after any
    /// other action type. Update stops it once it ends and refreshes the input state.
    /// </summary>
    private RealtimeIntervalTimer _submitInterval = new RealtimeIntervalTimer();
    public DTFooterPosition footerPosition
    {
        get
        {
            return _footerPosition;
        }
        set
        {
            // Tweens and arrow changes run only when the position actually changes. The timeline
            // flag, wave button and interleague layout below are refreshed even when the same
            // position is assigned again.
            if (_footerPosition != value)
            {
                _footerPosition = value;
                TweenToPosition(_avatarContainer.transform, _positonChangeDuration, _footerPosition.AvatarPosition());
                TweenToPosition(_podium.transform, _positonChangeDuration, _footerPosition.PodiumPosition());
                TweenToPosition(uiController.field.transform, _positonChangeDuration, _footerPosition.FieldPosition());
                TweenToPosition(uiController.gameFieldRoot.transform, _positonChangeDuration, _footerPosition.GameFieldPosition());
                // Lifts the list by 200 units only in an interleague game the player is not part
                // of, and only while the footer is not hidden. For example, Show in another team's
                // interleague game gives ListPosition() plus (0, 200, 0), while Hide gives plain
                // ListPosition().
                var interleaguePanelPositionDif = _current.isInterleague && !_current.IsMyGame() && _footerPosition != DTFooterPosition.Hide ? 200 : 0;
                TweenToPosition(_listRoot, _positonChangeDuration, _footerPosition.ListPosition() + new Vector3(0f, interleaguePanelPositionDif, 0f));
                
                // The footer itself is tweened last. When the new position is Show, its completion
                // callback turns the chat input off, which happens only after the motion ends.
                TweenToPosition(_positonChangeDuration, _footerPosition.Position(), () =>
                {
                    if (_footerPosition == DTFooterPosition.Show)
                    {
                        _chatInput.SetActive(false);
                    }
                });

                // The my-game panel is repositioned only for games the player is not part of;
                // UpdateInterleague handles the cheer panel for the same case.
                if (!_current.IsMyGame())
                {
                    _myGameInterleaguePanel.UpdatePositionView (_footerPosition);
                }

                // For any position other than Show, the chat input appears at once, but only when
                // the current tab shows chat and the game is the player's own.
                if (_footerPosition != DTFooterPosition.Show)
                {
                    _chatInput.SetActive(_view.isShowChatInput() && _current.IsMyGame());
                }

                // Hide and OverFull flip the arrow vertically and switch its tween off at the
                // origin. Every other position restores the arrow, restarts the tween from its
                // start, and returns to the Command tab unless Team Status is open.
                if (_footerPosition == DTFooterPosition.Hide || _footerPosition == DTFooterPosition.OverFull)
                {
                    _footerArrow.transform.localScale = new Vector3(1f, -1f, 1f);
                    _footerHidePositionArrowAnimation.transform.localPosition = Vector3.zero;
                    _footerHidePositionArrowAnimation.enabled = false;
                }
                else
                {
                    _footerHidePositionArrowAnimation.transform.localPosition = Vector3.zero;
                    _footerHidePositionArrowAnimation.enabled = true;

                    _footerHidePositionArrowAnimation.Reset();

                    if (_view != View.TeamStatus)
                    {
                        ChangeView(View.Command, null, 0.3f);
                    }
                    _footerArrow.transform.localScale = Vector3.one;
                }
                // Runs after every real position change, once all the layout tweens above have
                // started.
                _listController.SetListBottom();
            }

            // Timeline tasks in the list run for every position except Hide.
            _listController.isTimelineTaskEnabled = !_footerPosition.Equals(DTFooterPosition.Hide);

            UpdateWaveButton();
            UpdateInterleague();
        }
    }

    /// <summary>
    /// エールを送ったか。（初回のみ使用）
    /// </summary>
    public bool tutorialSendYell
    {
        get { return _tutorialUsedSkill; }
        set { _tutorialUsedSkill = value; }
    }

    public override void Awake()
    {
        base.Awake();
        // The scene file pointed the scene root at the game view this footer sits in, and left the UI controller for GameMainScene to set.
        _sceneRoot = GameMainViewBase.Around(_sceneRoot, this);
        _uiController = null;
        // The scene file wired the input's submit to the talk.
        EventDelegate.Add(_input.onSubmit, OnClickTalk);
        // as the scene file wired (a button message: the button's own onClicked is cleared each time its view hides)
        WireTaps(new GameObject[] { _command.yellButton.gameObject, _command.skillButton.gameObject, _command.changeButton.gameObject, _command.equipButton.gameObject, _command.staminaButton.gameObject, _command.sterategyButton.gameObject, _setPhrasesButton.gameObject, _stampButton.gameObject },
            new string[] { "OnClickCommandYell", "OnClickCommandSkill", "OnClickCommandChange", "OnClickCommandEquip", "OnClickCommandStamina", "OnDTClickShowStrategyBoard", "OnClickSetPhrases", "OnClickStamp" });
        WireTaps("OnClickCommandCheer");
        // Places the podium, the avatar container and the footer at the Hide layout, which matches
        // the initial _footerPosition. The setter ignores Hide, so the first tween starts from
        // here when a different position is assigned.
        _podium.transform.localPosition = DTFooterPosition.Hide.PodiumPosition();
        _avatarContainer.transform.localPosition = DTFooterPosition.Hide.AvatarPosition();
        transform.localPosition = DTFooterPosition.Hide.Position();
    }

    public bool isDragging { get; set; }

    public void OnDragWillStart()
    {
        isDragging = true;
    }

    public void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
    {
        isDragging = false;
    }

    public override void Init()
    {
        base.Init();

        // Format removes these listeners again, so Init and Format are meant to be called in
        // pairs; otherwise the handlers would be registered twice.
        if (_input != null)
        {
            EventDelegate.Add(_input.onDeselect, OnDeselectInput);
            EventDelegate.Add(_input.onSelect, OnSelectInput);
        }

        //uiController
        if (uiController != null)
        {
            _uiController.scoreboard.clickable = true;
            uiController.scoreboard.onClickScore = OnClickScoreboard;
        }

        // PlayerAvatar
        _current = GameServiceGenerated.New().GetSelectedGameDetail();
        if (_current != null)
        {
            _myPlayer = _current.GetGamePlayerData(MyUserData.Instance.mainPlayer.id);
        }
        else
        {
            _myPlayer = null;
        }

        // The wave animation object starts hidden.
        if (_waveAnimation != null)
        {
            _waveAnimation.gameObject.SetActive(false);
        }
    }

    public override void Format()
    {
        base.Format();
        // Finishing tweens and stopping coroutines can abort CoChangeView midway. The flag check
        // below then hides the clear shield that the aborted switch would have hidden.
        CompleteTweeners();
        StopAllCoroutines();
        if (_isChangingView)
        {
            _isChangingView = false;
            ShieldManager.Instance.HideClearShield();
        }
        if (_input != null)
        {
            EventDelegate.Remove(_input.onDeselect, OnDeselectInput);
            EventDelegate.Remove(_input.onSelect, OnSelectInput);
        }

        //uiController
        if (uiController != null)
        {
            uiController.scoreboard.onClickScore = null;
            _uiController.scoreboard.clickable = false;
        }
    }

    private void Update()
    {
        // Polls the submit cooldown every frame; once it has ended, the timer is stopped and the
        // input state is recomputed.
        if (_submitInterval.CheckEnded())
        {
            _submitInterval.Stop();
            UpdateTalkButtonEnable();
        }
    }

    public void OnClickScoreboard(GameInningType type, int inning)
    {
        UnityEngine.Debug.Log("OnClickScoreboard:" + inning + "(" + type + ")");

        // Taps are ignored while a waiting-inning scene exists.
        var waitingScene = SceneManager.Instance.GetScene<GameWaitingInningScene>();
        if (waitingScene != null)
        {
            return;
        }

        var progressScene = SceneManager.Instance.GetActiveScene<GameProgressScene>();
        // When a progress scene opened by an earlier tap is still active, the new inning goes to
        // that scene and no second scene is opened.
        if (isOpenProgressScene && progressScene != null)
        {
            progressScene.OnClickScore(type, inning);
        }
        else
        {
            if (_current != null)
            {
                var scorebookList = _current.GetScorebookDataList(type, inning);
                // Only innings that return scorebook data open a scene; a null list leaves the tap
                // without effect.
                if (scorebookList != null)
                {
                    ShieldManager.Instance.DisplayClearShield(null);
                    isOpenProgressScene = true;
                    dtRoot.isCountTimer = false;
                    dtRoot.CloseTouchKeyboard();
                    // Input is blocked and the countdown paused until the header sub-content is
                    // hidden. The footer root is then moved 5000 units down, and the Param
                    // callback restores the saved position, the header, the countdown and the
                    // flag, in that order.
                    dtRoot.mainScene.gameHeader.SubContentHide(()=>
                    {
                        var defaultPosition = dtRoot.transform.localPosition;
                        dtRoot.transform.localPosition = new Vector3(0f, -5000f, 0f);

                        SceneManager.Instance.AddScene<GameProgressScene>(() =>
                        {
                            // The shield is released once the scene has been added; the footer
                            // stays moved away until the Param callback runs.
                            ShieldManager.Instance.HideClearShield();

                        }, new GameProgressScene.Param(type, inning, () =>
                        {
                            dtRoot.transform.localPosition = defaultPosition;
                            dtRoot.mainScene.gameHeader.SubContentShow();
                            dtRoot.isCountTimer = true;
                            isOpenProgressScene = false;
                        }));
                    });
                }
            }
        }
    }

    public void OnSelectInput()
    {
        // Both focus changes trim the text and refresh the input state, so leading and trailing
        // spaces do not remain after the field loses focus.
        TrimInput();
        UpdateTalkButtonEnable();
    }
    public void OnDeselectInput()
    {
        TrimInput();
        UpdateTalkButtonEnable();
    }

    void TrimInput()
    {
        // Only non-empty values are trimmed. A value made only of spaces becomes empty, and
        // DTSubmit rejects an empty Message.
        if (_input != null && !String.IsNullOrEmpty(_input.value))
        {
            String value = this._input.value.Trim();
            _input.value = value;
            UpdateTalkButtonEnable();
        }
    }

    private void UpdateTalkButtonEnable()
    {
        // チュートリアル中はボタン操作させない
        // 正直ここでなくてもいいけどいったん今までと同じように。
        var tutorialServerData = MyUserData.Instance.IsInTutorialPhase (TutorialPhaseLargeData.PhaseClass.FirstTimeGame);
        if (tutorialServerData) {
            return;
        }
        // The input is enabled only when the player has an entry in the game and no cooldown is
        // running. During the first-game tutorial the early return above leaves the current state
        // untouched.
        _input.enabled = _myPlayer != null ? !_submitInterval.IsStarted() : false;

        UISprite sprite = this._inputBG;

        // The label and the background share one color: white when the input is enabled, gray when
        // it is disabled.
        var newColor = _input.enabled ? Color.white : Color.gray;
        _inputLabel.color = newColor;
        sprite.color = newColor;
    }

    public void OnClickTalk()
    {
        if (_input != null)
        {
            // An empty input becomes null, and DTSubmit rejects null for a Message before any
            // request is made, so a blank submit sends nothing. The input text is not cleared
            // here.
            var text = !string.IsNullOrEmpty(_input.value) ? _input.value.Trim() : null;

            var result = DTSubmit(GameActionType.Message,0, text);
            if (result)
            {
                UpdateTalkButtonEnable(); 
            }
        }
    }

    public void SetPhrasesButtonViewUpdate(bool pressed)
    {
        // pressed = true shows the OFF sprite and hides the ON sprite; false does the reverse.
        _setPhrasesON.gameObject.SetActive(!pressed);
        _setPhrasesOFF.gameObject.SetActive(pressed);
    }

    public void StampButtonViewUpdate(bool pressed)
    {
        _stampON.gameObject.SetActive(!pressed);
        _stampOFF.gameObject.SetActive(pressed);
    }

    private void UpdateTalkButtonUpdate(bool pressed)
    {
        // Unlike UpdateTalkButtonEnable, this sets the input from the flag alone and ignores the
        // tutorial phase, _myPlayer and the cooldown. SetupButtonInTutorial uses it to lock the
        // chat.
        _input.enabled = !pressed;

        var newColor = _input.enabled ? Color.white : Color.gray;
        _inputLabel.color = newColor;
        _inputBG.color = newColor;
    }

    public Coroutine Setup(UIAtlas atlas, System.Action onComplete)
    {
        // Init must have run first, because the input and team-name steps below read _myPlayer and
        // _current.
        _listController.SetFaceAtlas(atlas);
        var playerAvatarAnimationDict = _sceneRoot.GetAvatarDictinary();
        // Avatar settings go only to views that are assigned. Team status receives the dictionary
        // without the atlas.
        if (playerAvatarAnimationDict != null)
        {
            if (_yell != null)
            {
                _yell.SetAvatarSetting(atlas, playerAvatarAnimationDict);
            }

            if (_skill != null)
            {
                _skill.SetAvatarSetting(atlas, playerAvatarAnimationDict);
            }

            if (_change != null)
            {
                _change.SetAvatarSetting(atlas, playerAvatarAnimationDict);
            }

            if (teamStatus != null)
            {
                teamStatus.SetAvatarSetting(playerAvatarAnimationDict);
            }
        }

        //Viewをすべて初期化する
        var t = GetView(_view);
        t.gameObject.SetActive(true);
        foreach (View view in System.Enum.GetValues(typeof(View)))
        {
            var viewObj = GetView(view);
            if (viewObj != null)
            {
                viewObj.Initialize(this);
            }
        }

        // Trims the input and refreshes its state once, so its enabled state and colors match
        // _myPlayer and the cooldown from the start.
        OnDeselectInput();

        // Without a player entry the chat stays disabled. The gray state is set directly here
        // because UpdateTalkButtonEnable returns early during the first-game tutorial.
        if (_myPlayer == null)
        {
            if (_input != null)
            {
                _input.enabled = false;
                _inputBG.color = _inputLabel.color = Color.gray;
            }

            _setPhrasesButton.IsEnabled = false;
            _stampButton.IsEnabled = false;
        }

        if (_current != null)
        {
            // The identity side's short name goes on the player label, and the reversed side's
            // name goes on the enemy label.
            _playerTeamName.text = _current.GetTeamShortName(_current.identityGameInningType);
            _enemyTeamName.text = _current.GetTeamShortName(_current.identityGameInningType.Reverse());
        }

        // Both panels start hidden. UpdateInterleague below turns them back on only in a showcase
        // game and outside Team Status.
        if (_myGameInterleaguePanel != null)
        {
            _myGameInterleaguePanel.gameObject.SetActive(false);
        }
        if (_cheerInterleaguePanel != null)
        {
            _cheerInterleaguePanel.gameObject.SetActive(false);
        }
        
        UpdateInterleague();
        
        SetupButtonInTutorial();
        
        // ベースではアニメーションを行わないが、スキルとエールではアニメーションを走らせたいのでここで制御する
        var noAnimation = true;
        switch (_view)
        {
        case View.Yell:
        case View.Skill:
        case View.Change:
            noAnimation = false;
            break;
        }
        // The returned coroutine ends when CoStartUpAvatars does, and onComplete is passed through
        // to it.
        return StartCoroutine(avatarController.CoStartUpAvatars(onComplete, noAnimation));
    }

    public void UpdateWaveButton()
    {
        // Returns without doing anything until Init has run and the serialized panels are set, so
        // the position setter can call it at any time.
        if (_current == null || _viewsRoot == null || _myGameInterleaguePanel == null || _cheerInterleaguePanel == null)
        {
            return;
        }

        if (uiController != null)
        {
            // The button shows only when all three hold: the game is an interleague showcase, the
            // footer is at Hide or OverFull, and the Command tab is open. For example, switching
            // to Stamp while the footer is hidden removes the button at the next refresh.
            uiController.footerAboutWaveButton.gameObject.SetActive(
                _current.isInterleagueShowcase
                && (footerPosition == DTFooterPosition.Hide || footerPosition == DTFooterPosition.OverFull)
                && _view == View.Command
            );
        }
    }
    
    public void UpdateInterleague()
    {
        if (_current == null)
        {
            return;
        }

        UpdateWaveButton();

        // The showcase layout applies on every tab except Team Status. The else branch moves both
        // stands away, hides both panels and shows the podium.
        if (_current.isInterleagueShowcase && _view != View.TeamStatus)
        {
            // In this branch the my-game panel is active only for the player's own game, and the
            // cheer panel is always active; the position branches below may hide either one again.
            _myGameInterleaguePanel .gameObject.SetActive (_current.IsMyGame ());
            _cheerInterleaguePanel.gameObject.SetActive(true);

            _myGameInterleaguePanel.Setup (_current);
            _cheerInterleaguePanel.Setup(_current);
            if (!_current.IsMyGame ())
            {
                _cheerInterleaguePanel.UpdatePositionView(_footerPosition);
            }

            // Each stand plays only when its Setup returns true for that team's cheer info. The
            // left stand takes the identity side and the right stand the reversed side.
            if (_leftStandsCheer.Setup(_current.GetTeamCheerInfo(_current.identityGameInningType), true))
            {
                _leftStandsCheer.Play();
            }
            if (_rightStandsCheer.Setup(_current.GetTeamCheerInfo(_current.identityGameInningType.Reverse()), false))
            {
                _rightStandsCheer.Play();
            }

            if (footerPosition == DTFooterPosition.Show)
            {
                _leftStandsCheer.transform.localPosition = standsShowPosition;
                _leftStandsCheer.transform.localScale = standsShowScale;
                _rightStandsCheer.transform.localPosition = standsShowPosition;
                _rightStandsCheer.transform.localScale = standsShowScale;
                _podium.gameObject.SetActive(false);
                _myGameInterleaguePanel.gameObject.SetActive(false);
            }
            else if (footerPosition == DTFooterPosition.Hide || footerPosition == DTFooterPosition.OverFull)
            {
                _leftStandsCheer.transform.localPosition = standsFullPosition;
                _leftStandsCheer.transform.localScale = standsFullScale;
                if (_current.IsMyGame())
                {
                    _rightStandsCheer.transform.localPosition = standsFullPosition;
                    _rightStandsCheer.transform.localScale = standsFullScale;
                    _cheerInterleaguePanel.gameObject.SetActive(false);
                }
                else
                {
                    _rightStandsCheer.transform.localPosition = standsShowPosition;
                    _rightStandsCheer.transform.localScale = standsShowScale;
                }
                _podium.gameObject.SetActive(true);
            }
            else
            {
                _leftStandsCheer.transform.localPosition = standsOutPosition;
                _leftStandsCheer.transform.localScale = standsOutScale;
                _rightStandsCheer.transform.localPosition = standsOutPosition;
                _rightStandsCheer.transform.localScale = standsOutScale;
                _podium.gameObject.SetActive(true);
                _myGameInterleaguePanel.gameObject.SetActive(false);
            }
        }
        else
        {
            _leftStandsCheer.transform.localPosition = standsOutPosition;
            _leftStandsCheer.transform.localScale = standsOutScale;
            _rightStandsCheer.transform.localPosition = standsOutPosition;
            _rightStandsCheer.transform.localScale = standsOutScale;

            _myGameInterleaguePanel.gameObject.SetActive(false);
            _cheerInterleaguePanel.gameObject.SetActive(false);
            _podium.gameObject.SetActive(true);
        }

        // Views are lowered by 170 units under the same showcase and tab conditions as above, but
        // only in the player's own game; otherwise they sit at the origin.
        if (_current.isInterleagueShowcase && _view != View.TeamStatus && _current.IsMyGame())
        {
            _viewsRoot.transform.localPosition = new Vector3(0f, -170f, 0f);
        }
        else
        {
            _viewsRoot.transform.localPosition = Vector3.zero;
        }
        _command.UpdateInterleaguePanel ();
    }

    public void ListHide(float duration = 0f)
    {
        _listController.ListHide(duration);
    }

    public void ListShow(float duration = 0f)
    {
        _listController.ListShow(duration);
    }

    /// <summary>
    /// CoChangeView passes each tab's isShowArrow() here after the new view has slid in, and
    /// SetupButtonInTutorial passes false.
    /// </summary>
    public void ArrowShow(bool isShow)
    {
        // ゲーム初回チュートリアルでは選手交代要請ボタン非表示にする
        var tutorialServerData= MyUserData.Instance.IsInTutorialPhase (TutorialPhaseLargeData.PhaseClass.FirstTimeGame);
        if (tutorialServerData) {
            _arrowRoot.SetActive (false);
        } 
	
	_arrowRoot.SetActive (isShow);
    }

    public void OnChangedScrollBarValue()
    {
        // 上下の矢印アニメーション処理をここにいれることを考えたが、もっと汎用的に全体としてスクロールされているかどうか？をつなげる必要があるため、ひとまず設置しないことにした.
    }

    /// <summary>
    /// 現在のタブを返します。
    /// </summary>
    /// <returns>The view.</returns>
    /// <param name="view">View.</param>
    private DTFooterViewBase GetView(View view)
    {
        // Team Status is returned through the teamStatus property, which reads the same serialized
        // field as the other cases.
        switch (view)
        {
            case View.Command:
                return _command;
            case View.SetPhrases:
                return _setPhrases;
            case View.Stamp:
                return _stamp;
            case View.Yell:
                return _yell;
            case View.Change:
                return _change;
            case View.TeamStatus:
                return teamStatus;
            case View.Skill:
                return _skill;
            default:
                return null;
        }
    }

    /// <summary>
    /// swipeするSceneを変更するメソッド
    /// Scenenameについては　enumから出力されます。
    /// view: View type ex: DTFooter.View.SetPhrases
    /// callback: Show Scene comming after old Scene done ,
    /// </summary>
    /// <returns>The to.</returns>
    public Coroutine ChangeView(View view, ChangeViewCallback callback = null, float duration = 0.3f)
    {
        // Choosing the tab that is already current does nothing and returns null, so the callback
        // is not invoked in that case.
        if (_view == view)
        {
            return null;
        }

        // Each accepted call starts its own coroutine. Overlapping calls wait inside CoChangeView
        // on _isChangingView instead of being dropped.
        return StartCoroutine(CoChangeView(view, callback, duration));
    }

    /// <summary>
    /// フッターの表示を変更します。
    /// </summary>
    /// <returns>The to.</returns>
    /// <param name="view">View.</param>
    /// <param name="callback">Callback.</param>
    /// <param name="duration">Duration.</param>
    private IEnumerator CoChangeView(View view, ChangeViewCallback callback, float duration)
    {
        // Waits one frame at a time while another switch is running, so switches never overlap.
        while (_isChangingView)
        {
            yield return 0;
        }

        _isChangingView = true;

        // エールだけ即座に送信のため、アニメーション中にose退画してオブジェクト消される可能性へのケア
        ShieldManager.Instance.DisplayClearShield();

        // Counts finished slides: one when the old view has moved out and been deactivated, and
        // one when the new view has moved in. The coroutine waits for both before the callback
        // runs.
        int completeCount = 0;

        var current = GetView(_view);
        var newView = GetView(view);
        // The new view starts 1000 units to the right and is tweened to the origin, while the old
        // view is tweened 1000 units to the left.
        newView.transform.localPosition = new Vector3(1000, 0, 0);

        var isShowedChat = _view.isShowChatInput();
        var isShowChat = view.isShowChatInput();
        // The chat input leaves only when moving from a tab that shows chat to one that does not.
        // Its completion callback checks _view again, so a quick switch back to a chat tab keeps
        // the input active.
        if (isShowedChat && !isShowChat)
        {
            // A duration of zero or less sets the chat and view positions at once instead of
            // tweening them; the list tween further down uses the duration as given.
            if (duration > 0.0f)
            {
                TweenTo("localPosition", _chatInput.transform, duration, new Vector3(-1000, -136, 0), () =>
                {
                    if (!_view.isShowChatInput())
                    {
                        _chatInput.SetActive(false);
                    }
                }, Holoville.HOTween.EaseType.EaseInOutExpo);
            }
            else
            {
                _chatInput.transform.localPosition = new Vector3(-1000, -136, 0);

                if (!_view.isShowChatInput())
                {
                    _chatInput.SetActive(false);
                }
            }
        }

        // フッターのゲームUIを左にスライドさせる、選手一覧以外の画面を閉じて、Showの
        current.SlideOut(() =>
        {
            // The new view is activated and slid in inside the old view's SlideOut callback, right
            // after the old view's tween has started rather than after it has finished.
            if (duration > 0.0f)
            {
                TweenTo("localPosition", current.transform, duration, new Vector3(-1000, 0, 0), () =>
                {
                    current.gameObject.SetActive(false);
                    completeCount++;
                }, Holoville.HOTween.EaseType.EaseInOutExpo);
            }
            else
            {
                current.transform.localPosition = new Vector3(-1000, 0, 0);
                current.gameObject.SetActive(false);
                completeCount++;
            }

            newView.gameObject.SetActive(true);
            newView.SlideIn(() =>
            {
                if (duration > 0.0f)
                {
                    TweenTo("localPosition", newView.transform, duration, new Vector3(0, 0, 0), () =>
                    {
                        // The arrow follows the new tab's isShowArrow() only once the incoming
                        // slide has completed.
                        ArrowShow(view.isShowArrow());
                        completeCount++;
                    }, Holoville.HOTween.EaseType.EaseOutCubic);
                }
                else
                {
                    newView.transform.localPosition = new Vector3(0, 0, 0);
                    ArrowShow(view.isShowArrow());
                    completeCount++;
                }
            });

            // The chat input slides in from the right only when entering a chat tab from a tab
            // without chat, in the player's own game. It stays inactive while the footer is at
            // Show.
            if (!isShowedChat && isShowChat && _current.IsMyGame())
            {
                _chatInput.transform.localPosition = new Vector3(1000, -136, 0);
                _chatInput.SetActive(!(this.footerPosition == DTFooterPosition.Show));

                // Applies the same disabled state as Setup for a missing player entry each time
                // the chat input slides in.
                if (_myPlayer == null)
                {
                    if (_input != null)
                    {
                        _input.enabled = false;
                        _inputBG.color = _inputLabel.color = Color.gray;
                    }

                    _setPhrasesButton.IsEnabled = false;
                    _stampButton.IsEnabled = false;
                }

                if (duration > 0.0f)
                {
                    TweenTo("localPosition", _chatInput.transform, duration, new Vector3(0, -136, 0), () =>
                    {
                    }, Holoville.HOTween.EaseType.EaseOutCubic);
                }
                else
                {
                    _chatInput.transform.localPosition = new Vector3(0, -136, 0);
                }
            }
        });

        // SetPhrasesStampViewをとじたら、色状態を直す
        if (_view == View.SetPhrases)
        {
            SetPhrasesButtonViewUpdate(false);
        }
        if (_view == View.Stamp)
        {
            StampButtonViewUpdate(false);
        }

        // list場所の更新
        if (!_view.isFullListView() && view.isFullListView())
        {
            TweenTo("localPosition", _listRootView, duration, new Vector3(0, -230, 0), () =>
            {
            }, Holoville.HOTween.EaseType.EaseOutCubic);
        }
        else if (_view.isFullListView() && !view.isFullListView())
        {
            TweenTo("localPosition", _listRootView, duration, new Vector3(0, -80, 0), () =>
            {
            }, Holoville.HOTween.EaseType.EaseOutCubic);
        }

        // _view changes before the slides finish, so UpdateInterleague and anything else reading
        // view already see the new tab.
        _view = view;
        UpdateInterleague();

        while (completeCount < 2)
        {
            yield return 0;
        }

        if (callback != null)
        {
            callback();
        }
        // The flag is cleared only after the callback, so a ChangeView started inside the callback
        // waits for this switch to end.
        _isChangingView = false;
        SetupButtonInTutorial();

        // ここ以降で画面が操作されてしまわない対策
        ShieldManager.Instance.HideClearShield();
    }

    private void OnClickSetPhrases()
    {
        // Taps are ignored while the main scene is animating or a tween is running; most handlers
        // below use the same guard.
        if (dtRoot.mainScene.isAnimete() || isTweening())
        {
            return;
        }

        // A second tap on the open tab returns to Command, and CoChangeView resets the button
        // sprite when leaving this tab. Opening the tab marks the button pressed straight away.
        if (_view == View.SetPhrases)
        {
            ChangeView(View.Command, null, 0.3f); // onClickのイベントは、ボタンの多重チェックをここでできちゃう
        }
        else
        {
            ChangeView(View.SetPhrases, null, 0.3f);
            SetPhrasesButtonViewUpdate(true);
        }
    }

    private void OnClickStamp()
    {
        if (dtRoot.mainScene.isAnimete() || isTweening())
        {
            return;
        }

        // Works like the set-phrases toggle, for the stamp tab and its button sprite.
        if (_view == View.Stamp)
        {
            ChangeView(View.Command, null, 0.3f); // onClickのイベントは、ボタンの多重チェックをここでできちゃう
        }
        else
        {
            ChangeView(View.Stamp, null, 0.3f);
            StampButtonViewUpdate(true);
        }
    }

    private void OnClickCommandSkill()
    {
        if (dtRoot.mainScene.isAnimete() || isTweening())
        {
            return;
        }

        // The tutorial flow runs in the ChangeView callback, after the skill tab has fully slid
        // in. If Skill is already open, ChangeView returns null and none of it runs.
        ChangeView(View.Skill, () =>
        {
            var tutorialServerData = MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame);
            if (tutorialServerData)
            {
                // The first grid item is tagged for the tutorial spotlight only when it is a
                // skill-use item with a use button; the as cast gives null for any other item
                // type.
                var skillIcon = _skill.gridPager.items[0] as DTFGridItemUseSkill; // 00.先頭のスキルを選んでもらうように
                if (skillIcon != null && skillIcon.useButton != null)
                {
                    skillIcon.skillIcon.gameObject.tag = TutorialManager.TagName.TutorialGameSelectSkill.ToString();
                }
                // After the spotlight is turned off, a window shield covers the screen while three
                // talk scenes run one after another through the task. The first two finish from
                // their buttons and the last one closes automatically.
                TurnoffSpotlight(() =>
                {
                    ShieldManager.Instance.DisplayWindowShield(null);
                    var sm = new CharacterStoryMaker(201, CharacterType.Cutie, CharacterStanding.Left);
                    var task = new Task<object>();
                    task.Add((callbacks, lastResult) =>
                    {
                        sm.NewStoryData();
                        sm.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_skill_info_detail_1"), CharacterExpression.Normal);
                        sm.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_skill_info_detail_2"), CharacterExpression.Normal);
                        var storyData = sm.GetStoryData();
                        var btnParam = new Button.ButtonParamsForLabelText(
                            Localization.instance.Get("tut_button_first_game_skill_info_detail"),
                            null,
                            () =>
                            {
                                callbacks.onFinish(Metadata.CreateSuccess());
                            }
                        );
                        TalkLargeScene.Open(storyData, null, null, TalkSceneBase.CloseType.Manual, true, btnParam);
                    });
                    task.Add((callbacks, lastResult) =>
                    {
                        sm.NewStoryData();
                        sm.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_skill_info_after_1"), CharacterExpression.Normal);
                        sm.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_skill_info_after_2"), CharacterExpression.Normal);
                        var storyData = sm.GetStoryData();
                        var btnParam = new Button.ButtonParamsForLabelText(
                            Localization.instance.Get("tut_button_first_game_skill_info_after"),
                            null,
                            () =>
                            {
                                callbacks.onFinish(Metadata.CreateSuccess());
                            }
                        );
                        TalkLargeScene.Open(storyData, null, null, TalkSceneBase.CloseType.Manual, true, btnParam);
                    });
                    task.Add((callbacks, lastResult) =>
                    {
                        sm.NewStoryData();
                        sm.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_skill_info_before"), CharacterExpression.Normal);
                        TalkLargeScene.Open(sm.GetStoryData(), () =>
                        {
                            callbacks.onFinish(Metadata.CreateSuccess());
                        }, null, TalkSceneBase.CloseType.Auto);
                    });
                    // When the last talk has finished, the window shield is removed and the
                    // spotlight moves to the tagged skill icon.
                    task.OnFinish(() =>
                    {
                        ShieldManager.Instance.HideWindowShield(null);
                        SpotlightTarget(TutorialManager.TagName.TutorialGameSelectSkill, skillIcon.skillIcon.transform);
                    });
                    task.Start();
                });
            }
        }, 0.3f);
    }

    private void OnClickCommandYell()
    {
        if (dtRoot.mainScene.isAnimete() || isTweening())
        {
            return;
        }
        ChangeView(View.Yell, () =>
        {
            var tutorialServerData = MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame);
            if (tutorialServerData)
            {
                // エールを送ったかどうかの確認
                var st = TutorialServiceGenerated.New().GetFirstTutorialState();
                // Only before the tutorial yell has been sent: the first yell item is tagged, slid
                // into place, and spotlighted once the previous spotlight has been turned off.
                if (!st.sendYell)
                {
                    // 0.このアイテムを選んでもらうように
                    _yell.gridPager.items[0].tag = TutorialManager.TagName.TutorialGameTargetPlayer.ToString();
                    // ここでお気に入り処理が走る
                    _yell.gridPager.items[0].SlideComplete();

                    TurnoffSpotlight(() =>
                    {
                        SpotlightTarget(TutorialManager.TagName.TutorialGameTargetPlayer, _yell.gridPager.items[0].transform);
                    });
                }
            }
        }, 0.3f);
    }

    private void OnClickCommandChange()
    {
        if (dtRoot.mainScene.isAnimete() || isTweening())
        {
            return;
        }

        // The player list is rebuilt before switching. If that fails, an error is shown and the
        // current tab stays as it is.
        if (!_change.CheckAndUpdatePlayerList())
        {
            // GameでPlayerListが作れないなら、もう交代できませんので
            Metadata metadata = Metadata.CreateError(ErrorData.ErrorId.GameNotFoundSwitchPlayer);
            SystemMessageManager.Instance.HandleError(metadata);
            return;
        }

        ChangeView(View.Change, null, 0.3f);
    }

    private void OnClickCommandEquip()
    {
        if (dtRoot.mainScene.isAnimete() || isTweening())
        {
            return;
        }

        // The equip, infirmary and strategy-board handlers follow the same pattern: the same
        // guard, then ChangeScene with _current.data.
        SceneManager.Instance.ChangeScene<EquipScene> (new EquipScene.Param (_current.data), true);
    }

    private void OnClickCommandStamina()
    {
        if (dtRoot.mainScene.isAnimete() || isTweening())
        {
            return;
        }

        SceneManager.Instance.ChangeScene<InfirmaryScene>(new InfirmaryScene.Param(_current.data), true);
    }

    private void OnClickCommandLobi()
    {
        if (dtRoot.mainScene.isAnimete() || isTweening())
        {
            return;
        }

        // block800用のLobi版を利用しているため、現在所属してるBlock=自分のBlockのため、
        // MyBlockを指定するようにする
        LobiCommunity.Open(MyUserData.Instance.GetBlockData().lobiGroupUid);
    }

    public void OnClickCommandCheer()
    {
        // Blocks input and pauses the countdown, and sets the polling timer from the service state
        // before waiting for the timeline update to finish.
        ShieldManager.Instance.DisplayClearShield();
        dtRoot.isCountTimer = false;
        var state = GameServiceGenerated.New().GetState();
        dtRoot.pollingTimer = state.pollingTimeInterval;
        StartCoroutine(dtRoot.WaitTimelineUpdating(() =>
        {
            if (_current == null)
            {
                return;
            }
            SoundManager.Instance.PlayVoice(VoiceId.Yale, 1.0f);
            // Cheers for the player's own side, passing the last sequence number seen. On success,
            // the newly arrived timeline entries from the play-start inning are collected and the
            // cheer effect plays.
            GameServiceGenerated.New().Cheer(_current.gameId, _current.GetTeamId(_current.identityGameInningType), dtRoot.apiLastGetSeqNumber,
                (GameCheerResponse content) =>
                {
                    List<TimelineListItem.TimelineListItemParam> timelines = _current.GetTimelineNewlyArrived(_current.playStartInning);
                    StartCoroutine(CoPlayCheerEffect(timelines, content));
                },
                delegate(Metadata meta)
                {
                    // A dialog-alert error also sets the polling timer to 0. Every error resumes
                    // the countdown, removes the shield and shows the error.
                    if (meta.error != null && meta.error.actionType.Equals(ErrorData.ActionType.DialogAlert))
                    {
                        dtRoot.pollingTimer = 0;
                    }
                    dtRoot.isCountTimer = true;
                    ShieldManager.Instance.HideClearShield();
                    SystemMessageManager.Instance.HandleError(meta);
                }
            );
        }));
    }

    public IEnumerator CoPlayCheerEffect(List<TimelineListItem.TimelineListItemParam> newlyArrivedTimeline,
        GameCheerResponse content)
    {
        // Random.Range with int arguments excludes the upper bound, so with two names the index is
        // 0 or 1.
        _cheerSprite.spriteName = _cheerSpriteNames[UnityEngine.Random.Range(0, _cheerSpriteNames.Length)];
        _cheerSprite.MakePixelPerfect();
        _cheerAnimation.Play("InterleagueCheer");
        yield return 0;
        while (_cheerAnimation.isPlaying)
        {
            yield return 0;
        }

        // The shield and the paused countdown, both set in OnClickCommandCheer, are released only
        // in this timeline callback, after the interleague layout has been refreshed.
        dtRoot.AddNewlyArrivedTimelineTasks((List<TimelineListItem.TimelineListItemParam> remainTimeline) =>
        {
            UpdateInterleague();
            dtRoot.isCountTimer = true;
            ShieldManager.Instance.HideClearShield();
        });
    }

    public bool DTSubmit(GameActionType type, int id = 0, string text = "")
    {
        // Refreshes the input first, then refuses to submit while the cooldown is running. The
        // error dialog opens only when CheckOpenAndStackDialog returns false for its key.
        UpdateTalkButtonEnable();
        if (_submitInterval.IsStarted())
        {
            if (!SystemMessageManager.Instance.CheckOpenAndStackDialog("timelineSubmitErrorDialog"))
            {
                SystemMessageManager.Instance.OpenDialog(
                    Localization.instance.Get("game_timeline_submit_error_title"),
                    Localization.instance.Get("game_timeline_submit_error_message"),
                        SystemMessageManager.DialogButtonType.Ok,
                    null,
                    SeId.Button);
            }

            return false;
        }

        // Only Message requires text. Other action types go through with any text, including the
        // default empty string.
        if (type == GameActionType.Message && string.IsNullOrEmpty(text))
        {
            return false;
        }

        // Returning true means the request was handed to dtRoot. The cooldown starts in the
        // callback dtRoot invokes with the sent type; for example, a stamp blocks further
        // submissions for 3 seconds and a message for 10.
        dtRoot.DTSubmit(type, id, text, (GameActionType sendType) =>
        {
            _submitInterval.Start(sendType == GameActionType.Stamp ? 3.0f : 10.0f);
            UpdateTalkButtonEnable();
        });

        return true;
    }

    public void UpdateTeamData()
    {
        // Refreshes only the open tab. Set Phrases, Stamp and Change have no case here and are
        // left as they are.
        switch (_view)
        {
            case View.Command:
                UpdateInterleague();
                _command.UpdateView();
                break;
            case View.TeamStatus:
                teamStatus.UpdateItems();
                break;
            case View.Yell:
                _yell.UpdateItems();
                break;
            case View.Skill:
                _skill.UpdateItems();
                break;
        }
    }

    public void OnDTClickSwitchSkill()
    {
        _skill.OnDTClickSwitchSkill();
    }

    public void OnDTClickShowStrategyBoard()
    {
        if (dtRoot.mainScene.isAnimete() || isTweening())
        {
            return;
        }

        SceneManager.Instance.ChangeScene<TeamStrategyBoardScene>(new TeamStrategyBoardScene.Param(_current.data), true);
    }

    public void PlayWaveAnimation(DTListController.TimelineCallback callback)
    {
        // Blocks input, pauses the countdown, removes sub-scenes and closes the keyboard before
        // the wave. The final callback in CoPlayWaveAnimation releases the shield and the
        // countdown.
        ShieldManager.Instance.DisplayClearShield();
        dtRoot.isCountTimer = false;
        
        _dtRoot.RemoveAllSubScene();
        _dtRoot.CloseTouchKeyboard();

        StartCoroutine(CoPlayWaveAnimation(callback));
    }
    public IEnumerator CoPlayWaveAnimation(DTListController.TimelineCallback callback)
    {
        // Both panel fills are requested before anything is awaited. Outside the player's own
        // game, the command view's fill is awaited first, then the two panels.
        var coPanelA = _myGameInterleaguePanel.PlaySliderFillAnimation(true);
        var coPanelB = _cheerInterleaguePanel.PlaySliderFillAnimation(true);
        if (!_current.IsMyGame ()) {
            yield return command.PlaySliderFillAnimation ();
        }
        yield return coPanelA;
        yield return coPanelB;

        // Collects the identity side's phase members at the play-end inning; their avatars are
        // added to the wave in member order.
        var members = _current.GetPhaseMember(_current.identityGameInningType, _current.playEndInning);

        UpdateInterleague();
        // A new list is built for every wave, so avatars from an earlier wave are not kept.
        _waveAnimation.playerAvatars = new List<PlayerAvatarAnimation>();
        for (int i = 0; i < members.Count; ++i)
        {
            var m = members[i];
            var a = _sceneRoot.GetAvatar(m.playerId);
            _waveAnimation.playerAvatars.Add(a);
        }
        _waveAnimation.SetUp();
        SoundManager.Instance.PlaySE(SeId.InterleagueCheer);
        // After the wave, avatars go back to their timeline positions before the caller's callback
        // runs and the shield is released.
        _waveAnimation.PlayAnimation(() =>
        {
            StartCoroutine(_avatarController.CoResetTimelineAvatarPosition(0f, 0f, () =>
            {
                if (callback != null)
                {
                    callback();
                }
                dtRoot.isCountTimer = true;
                ShieldManager.Instance.HideClearShield();
            }, false));
        });
    }

    private void SetupButtonInTutorial()
    {
        var tutorialServerData = MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame);
        // Runs at the end of Setup and of every completed view switch, so the tutorial lock is
        // applied again whenever a switch could have changed the buttons.
        if (tutorialServerData)
        {
            var state = TutorialServiceGenerated.New().GetFirstTutorialState();
            if (state.sendYell)
            {
                // ゲームチュートリアル二回めのエール送信、それ以外が終わってからはプレイヤー側からエネルギーをもらう操作をさせたいため
                SetPhrasesButtonViewUpdate(true);
                StampButtonViewUpdate(true);
                UpdateTalkButtonUpdate(true);
                // Once the tutorial yell has been sent, the sprites show pressed, the input is
                // grayed out, and the phrase, stamp and input buttons stay disabled.
                _setPhrasesButton.IsEnabled = false;
                _stampButton.IsEnabled = false;
                _inputButton.IsEnabled = false;
            }

            // 選手交代依頼矢印を非表示にする
            ArrowShow(false);
        }
    }
}
