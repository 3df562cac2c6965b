/*
 * Runs the cycling result screen. Setup reads the shared CyclingState and fills the restart
 * button, board, balloon and amulet switcher. StartShow starts a once-per-second stamina refresh
 * and a coroutine that slides the board in, has the character speak the completion line, plays the
 * board (which OnScreenTap can skip), runs any rank-up popup, and then reveals the footer and
 * controls. The coroutine waits on _isWaiting and _isPlayingRankup, which the callbacks clear.
 * When a practice story was unlocked, a talk scene opens and sends the game back instead of
 * calling onComplete.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;
using Obtero.Logic;
using Obtero.Models.State;
using Beltelio.Util;
using Obtero.Models.Data;

public class CyclingResultUIController : CyclingUIControllerBase
{
    /// <summary>
    /// 結果画面のルート
    /// </summary>
    [SerializeField]
    private SlideInOutObject _boardRoot;
    /// <summary>
    /// フッターのルート
    /// </summary>
    [SerializeField]
    private GameObject _footer;
    /// <summary>
    /// 結果画面の表示
    /// </summary>
    [SerializeField]
    private CyclingResultBoard _resultBoard;
    /// <summary>
    /// リトライボタン
    /// </summary>
    [SerializeField]
    private CyclingStartButton _restartButton;
    /// <summary>
    /// トークコントローラ　　(ポイント加算アニメーション時に拓海がしゃべるやつ)
    /// </summary>
    [SerializeField]
    private MiniGameTalkUIController _talkController;
    /// <summary>
    /// 決定ボタン
    /// </summary>
    [SerializeField]
    private SlideInOutObject _quitButton;
    /// <summary>
    /// 楽屋バッグのバルーン
    /// </summary>
    [SerializeField]
    private CyclingResultBonusBalloon _ballon;
    /// <summary>
    /// スキップテキスト
    /// </summary>
    [SerializeField]
    private GameObject _skipButton;
    /// <summary>
    /// 楽屋バッグの顔表示
    /// </summary>
    [SerializeField]
    private CutieFaceIcon _cutieFace;
    /// <summary>
    /// スタミナバー
    /// </summary>
    [SerializeField]
    private PhysicalBar _physicalGauge;
    /// <summary>
    ///「ユーザのハートの残量」の表示
    /// </summary>
    [SerializeField]
    private CyclingLoveMeter _loveMeter;
    /// <summary>
    /// アミュレットのオンオフスイッチャー
    /// </summary>
    [SerializeField]
    private AmuletSwitcher _amuletSwitcher;
    /// <summary>
    /// 「ゲームオーバー時にもらえれるアミュレットの数」の表示
    /// </summary>
    [SerializeField]
    private NumberImage _chanceAmuletNumber;
    /// <summary>
    /// アミュレットのオンオフスイッチャーのフレーム
    /// </summary>
    [SerializeField]
    private SlideInOutObject _amuletSwitcherBase;

    /// <summary>
    /// スコアボード表示中フラグ
    /// </summary>
    private bool _isWaiting = false;
    /// <summary>
    /// ランクアップアニメーション中フラグ
    /// </summary>
    private bool _isPlayingRankup = false;
    /// <summary>
    /// スコアボードをスキップしたかのフラグ
    /// </summary>
    private bool _isSkipBoardAnimation = false;

    /// <summary>
    /// プレイ時の情報
    /// </summary>
    private CyclingState _state;

    /// <summary>
    /// The skip button starts hidden; CoStartShow enables it only after the completion line has
    /// been spoken.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        this.DisableSkipButton();        
        // as the prefab held it: the talk with its characters' bubbles, deeper than the placeholders reach
        _talkController = FromPrefab(_talkController);
        // as the prefab wired: the skip button skips the score board
        WireTaps(new GameObject[] { _skipButton }, new string[] { "OnScreenTap" });
    }

    /// <summary>
    /// 初期化　初期表示
    /// </summary>
    public override void Setup()
    {
        // Setup has to run before StartShow, because CoStartShow and the amulet callback both read
        // _state.
        _state = CyclingLogic.GetState();

        _restartButton.Setup(_state.needPhysical);
        _resultBoard.Setup();
        _ballon.Setup();

        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Amulet_Switch_Cycling))
        {
            _amuletSwitcher.gameObject.SetActive(true);
            // The save key is the event id when there is one and "cycling" otherwise. Each toggle
            // is written back into the shared state, so the next play sees it.
            _amuletSwitcher.Initialize(_state.eventId.HasValue ? _state.eventId.Value.ToString() : "cycling", (bool isAmuletEnabled) =>
            {
                _state.IsAmuletEnabled = isAmuletEnabled;
            });
        }
        else
        {
            _amuletSwitcher.gameObject.SetActive(false);
        }

        if (_chanceAmuletNumber != null)
        {
            _chanceAmuletNumber.SetNumber(_state.GetChanceAmuletAmount());
        }
    }

    /// <summary>
    /// 楽屋バッグの表情のセット
    /// </summary>
    public void SetupCutieFace()
    {
        var state = CyclingLogic.GetState();
        _cutieFace.Setup(state.cutieId, CutieFaceIcon.Face.Normal);
    }

    /// <summary>
    /// 結果画面表示開始
    /// </summary>
    /// <param name="onComplete">アニメーションが終わったときのコールバック</param>
    public override void StartShow(OnActionComplete onComplete)
    {
        this.InvokeRepeating("UpdateInfo", 0.1f, 1f);

        StartCoroutine(CoStartShow(onComplete));
    }
    /// <summary>
    /// 結果画面表示開始
    /// </summary>
    /// <param name="onComplete">アニメーションが終わったときのコールバック</param>
    IEnumerator CoStartShow(OnActionComplete onComplete)
    {
        // All three flags are reset here, so a repeated showing does not inherit a skip or rank-up
        // from the previous one.
        _isWaiting = true;
        _isPlayingRankup = false;
        _isSkipBoardAnimation = false;

        _resultBoard.gameObject.SetActive(true);
        // ユーザのハートの残量の操作を無効に
        _loveMeter.SetColliderEnable(false);

        // 結果画面表示開始
        _boardRoot.SlideIn(false, () =>
        {
            _isWaiting = false;
        });
        // Waits one frame at a time until the slide-in callback clears _isWaiting.
        while (_isWaiting == true)
        {
            yield return 0;
        }

        yield return new WaitForSeconds(0.2f);

        // 終了メッセージ用テキストを取得
        var endStory = _state.cyclingInfo.completeStorySerif;

        _isWaiting = true;

        _talkController.gameObject.SetActive(true);

        // 台詞置換
        endStory.serif = string.Format(endStory.serif, _state.player.name);

        // 終了メッセージ表示
        _talkController.ShowCharacter(endStory, false, () =>
        {
            _talkController.SpeakCharacter(endStory, () =>
            {
                _isWaiting = false;
            });
        });

        while (_isWaiting == true)
        {
            yield return 0;
        }

        yield return new WaitForSeconds(0.1f);

        // スキップを可能に
        EnableSkipButton();

        _isWaiting = true;
        // シーン表示
        _resultBoard.Show(() =>
        {
            _isWaiting = false;

            // After a skip, OnScreenTap has already started CoShowRankup from the Skip callback;
            // this guard keeps a second copy from starting if Show's callback also runs.
            if (_isSkipBoardAnimation == false)
            {
                // ランクアップ
                StartCoroutine(CoShowRankup());
            }
        });

        // StartCoroutine runs CoShowRankup up to its first yield at once, so _isPlayingRankup is
        // already true when _isWaiting clears, and this loop keeps waiting through the popup.
        while (_isWaiting == true || _isPlayingRankup == true)
        {
            yield return 0;
        }

        // ClearShield
        ShieldManager.Instance.DisplayClearShield();

        // フッターの表記をオンに
        _footer.gameObject.SetActive(true);

        // Buttons and the amulet frame appear only when no practice story was unlocked (count
        // below 1); otherwise the talk scene further down takes over.
        bool showButton = _state.cyclingInfo.unlockedPracticeCount < 1;

        _restartButton.gameObject.SetActive(showButton);
        _quitButton.gameObject.SetActive(showButton);
        _amuletSwitcherBase.gameObject.SetActive(showButton);

        // These are first put straight into the out state, so the SlideIn calls below move them in
        // from the hidden position.
        _quitButton.SlideOut(true);
        _amuletSwitcherBase.SlideOut(true);

        // HOTweenにモデルデータを反映させるために1フレーム置く
        yield return 0;

        // スタミナの描画を更新
        UpdatePhysical();

        // アニメーション終わったので元に戻す
        _quitButton.SlideIn(_isSkipBoardAnimation);
        // After a skip, the controls and balloon appear at once instead of animating in.
        _amuletSwitcherBase.SlideIn(_isSkipBoardAnimation);

        _ballon.Show(_isSkipBoardAnimation);

        // ユーザハートの残量の操作を有効に
        _loveMeter.SetColliderEnable(true);

        yield return new WaitForSeconds(0.3f);

        // With no unlocked story the shield is lifted here; otherwise it stays up until the talk
        // scene's callback hides it.
        if (_state.cyclingInfo.unlockedPracticeCount < 1)
        {
            // ClearShield
            ShieldManager.Instance.HideClearShield();
        }

        if (_state.cyclingInfo.unlockedPracticeCount >= 1)
        {
            // 特訓物語が解除されていたら、再生する前提
            TalkSceneBase.Background background = TalkSceneBase.Background.Sunset;
            StoryData data = _state.cyclingInfo.unlockStory;

            // In this branch onComplete is never called; finishing the talk returns through
            // CyclingLogic.BackScene.
            TalkBase.TalkCompleteDelegate completeDelegate = () =>
            {
                // もう一回最初からにする
                CyclingLogic.BackScene();
            };

            TalkBase.CompleteType completeType = TalkBase.CompleteType.Tap;

            TalkSceneBase.Background nextBackground = background;

            TalkScene.Open(data, completeDelegate, completeType, null, TalkSceneBase.CloseType.Auto, null, true, nextBackground, () =>
            {
                ShieldManager.Instance.HideClearShield();
            });
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }
    /// <summary>
    /// ランクアップのアニメーション
    /// </summary>
    /// <returns></returns>
    IEnumerator CoShowRankup()
    {
        // スキップボタンを押せないように
        DisableSkipButton();

        // ランクアップチェック
        {
            // Without a rank-up the coroutine ends at once, leaving _isPlayingRankup false, so
            // CoStartShow moves on in the same frame.
            if (_state.isRankup == true)
            {
                _isPlayingRankup = true;


                yield return new WaitForSeconds(0.2f);

                // ランクアップ表示
                PlayerRankupPopupWindow.Open(_state.beforePlayer, _state.player, () =>
                {
                    _isPlayingRankup = false;
                });

                while (_isPlayingRankup == true)
                {
                    yield return null;
                }

                yield return new WaitForSeconds(0.2f);
            }
        }
    }
    /// <summary>
    /// シーンを閉じる
    /// OnCompleteDelegateを使って次のシーンにいく
    /// </summary>
    public override void ExitStatus()
    {
        // Stops the stamina refresh that StartShow started.
        this.CancelInvoke("UpdateInfo");

        // シーン非表示
        _resultBoard.gameObject.SetActive(false);
        _footer.gameObject.SetActive(false);

        // The exit coroutine is started only from this hide callback, so onExitActionComplete
        // fires after the character has gone.
        _talkController.HideCharacter(() =>
        {
            _talkController.gameObject.SetActive(false);

            StartCoroutine(CoExitStatus());
        });
    }

    IEnumerator CoExitStatus()
    {
        // Waits for the end of the frame so the deactivations above are applied first. The
        // delegate is cleared after the call, so each assignment fires only once.
        yield return new WaitForEndOfFrame();
        if (onExitActionComplete != null)
        {
            // シーン閉じた！
            onExitActionComplete();
            onExitActionComplete = null;
        }
    }

    /// <summary>
    /// スコアボードを飛ばす処理
    /// アニメーション中にタップされたらスコアボードを飛ばしていきなり結果を表示させます
    /// </summary>
    void OnScreenTap()
    {
        // The flag stops CoStartShow from starting a second rank-up and makes the controls appear
        // at once.
        _isSkipBoardAnimation = true;

        _resultBoard.Skip(() =>
        {
            _isWaiting = false;

            // ランクアップチェック
            StartCoroutine(CoShowRankup());   
        });

        // Hidden right after the tap, so a second tap cannot call Skip again.
        DisableSkipButton();
    }

    void EnableSkipButton()
    {
        _skipButton.SetActive(true);
    }

    void DisableSkipButton()
    {
        _skipButton.SetActive(false);
    }

    /// <summary>
    /// 情報の更新
    /// </summary>
    public void UpdateInfo()
    {
        UpdatePhysical();
    }

    /// <summary>
    /// 体力の描画更新
    /// </summary>
    void UpdatePhysical()
    {
        // The gauge is optional; without it the refresh does nothing.
        if (_physicalGauge != null)
        {
            var userModel = MyUserData.Instance;

            _physicalGauge.Set(userModel.physical, userModel.maxPhysical);
        }
    }

    public override void Format()
    {
        this.CancelInvoke("UpdateInfo");
        base.Format();
    }

    /// <summary>
    /// アミュレットが有効にしたかどうか
    /// （次にプレイするときに使うアミュレットが有効になっているかが知りたいんですな）
    /// </summary>
    /// <returns>有効になっているならtrue</returns>
    public bool IsAmuletEnabled()
    {
        return _amuletSwitcher.isOn;
    }

    /// <summary>
    /// アミュレット使うかどうかの切り替え
    /// </summary>
    public void SwitchAmulet()
    {
        _amuletSwitcher.Switch();
    }
}
