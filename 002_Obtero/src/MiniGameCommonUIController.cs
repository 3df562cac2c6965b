/*
 * Coordinates the shared mini-game UI parts (start and end titles, cut-ins, score, frame, tap
 * buttons, bonus balloon, combo, result panel and amulet switch). It mostly forwards calls to the
 * serialized parts. Setup must run first because it caches the mini-game state that several later
 * methods read, and it prepares the parts for the current game type. The score, cheer, event,
 * teamwork, charge-point, item-effect and combo numbers all take their target position from the
 * cut-in, so every counted number ends at the same spot as the cut-in score. Format clears the
 * cached state again.
 */
using Obtero;
using Obtero.Models.Data;
using Obtero.Models.State;
using Beltelio;
using Beltelio.Scene;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using EventMinigameType = Obtero.Const.EventMinigameType;
using MinigameType = Obtero.Const.MinigameType;
using MinigameBattingMode = Obtero.Const.MinigameBattingMode;

public class MiniGameCommonUIController : BaseScript
{
    [SerializeField]
    private MiniGameStartEndTxt _txt;
    [SerializeField]
    protected MiniGameScore _score;
    [SerializeField]
    private MiniGameFrame _frame;
    [SerializeField]
    protected MiniGameCutin _cutin;
    [SerializeField]
    private MiniGameResultController _result;
    [SerializeField]
    private MiniGameTap _tap;
    [SerializeField]
    private MiniGameBonusBalloon _bonusBalloon;
    [SerializeField]
    private MiniGameChanceTime _chanceTime;
    [SerializeField]
    private MiniGameCombo _combo;
    [SerializeField]
    private MiniGameBonus _bonus;
    [SerializeField]
    private ColorObject _shield;
    [SerializeField]
    private MiniGameWideCutin _wideCutin;
    [SerializeField]
    private MiniGameFullCutin _fullCutin;
    [SerializeField]
    private MiniGameBattingModeSwitchButton _battingModeSwitchButton;
    [SerializeField]
    private UserEventCheerViewer _userCheerViewer;
    [SerializeField]
    private MiniGameTeamworkBonus _teamworkBonus;
    [SerializeField]
    private MiniGameChargePointBonus _chargePointBonus;
    [SerializeField]
    private MiniGameChargePointUseTap _tapPointUseTap;
    [SerializeField]
    private UIAtlas _actionResultAtlas;
    [SerializeField]
    private UIAtlas _actionCaptainAtlas;
    [SerializeField]
    private AmuletSwitcher _amuletSwitcher;
    [SerializeField]
    private Animation _outAnimation;

    // キャッシュ用ポインタ
    private MiniGameState _state;
    /// <summary>
    /// _cheer and _itemEffect are read from whichever bonus balloon is current, both in Setup and
    /// again in SetBonusBalloon, so ShootCheerDouble and ShootItemEffectDouble always use the
    /// balloon that was swapped in last.
    /// </summary>
    private MiniGameCheer _cheer;
    private MiniGameGameItemEffect _itemEffect;

    // コールバック
    private MiniGameCombo.OnCompleteDelegate _onComboComplete;
    /// <summary>
    /// _onComboUp is held between SetupComboUpCallback and ResetComboUpCallback and is passed into
    /// every UpComboDouble call. After a reset it is null.
    /// </summary>
    private MiniGameCombo.OnUpDelegate _onComboUp;

    // Public methods

    public override void Awake()
    {
        // Setup later fetches this UISprite with GetComponent and sets its height, so Awake has to
        // run before Setup.
        base.Awake();
        // The shield carried its sprite, as the scene file held it.
        _shield.gameObject.AddComponent<UISprite>();
    }

    // 初期化
    public virtual void Setup(MiniGameScene.SceneParam param, MiniGameTap.OnClick onClickRect, MiniGameTap.OnClick onClickButton)
    {
        // Cached here for the lifetime of the controller. SetBonusBalloon, ShowAmuletSwitch and
        // ShowUserEventCheer read this cached state, so those methods need Setup to have run
        // first.
        _state = MiniGameHelper.GetMiniGameState();
        SetupTextResultAtlas();
        _cutin.Setup(_state.miniGame.miniGameType);
        _txt.Setup();
        _tap.Setup(_state.miniGame.miniGameType, onClickRect, onClickButton);
        // The tap button and the batting-mode button start hidden. For the batting-mode button the
        // true argument is the hide-immediately flag, as HideBattingModeSwitchButton shows. Later
        // phases reveal them through ShowTapButton and ShowBattingModeSwitchButton.
        _tap.HideButton(true);
        _battingModeSwitchButton.HideButton(true);
        _battingModeSwitchButton.SetSwitchBtn(_state.miniGame.battingMode);

        // The charge-point tap part is optional. It is null-checked here and in DisableTapButton
        // and EnableTapButton.
        if (_tapPointUseTap != null)
            _tapPointUseTap.HideButton(true);

        // The balloon's cheer and item-effect parts are cached on the next lines whether or not
        // the balloon is set up here.
        if (_state.IsToShowBonusBalloon())
        {
            _bonusBalloon.Setup();
        }

        _cheer = _bonusBalloon.cheer;
        _itemEffect = _bonusBalloon.itemEffect;

        // チャンスアミュレットのセットアップ
        EventItemLargeData chanceAmulet = _state.GetEventItem(EventItemLargeData.Type.ChanceAmulet);
        // The chance time part is only given an item id and amount when the state holds a chance
        // amulet. Its object is still deactivated either way, until ShowChanceTime turns it back
        // on.
        if (chanceAmulet != null)
            _chanceTime.Setup(chanceAmulet.itemId, _state.GetChanceAmuletAmount());

        // The sub text is shown only for the HomerunDerby event type. Every other type hides it.
        _chanceTime.SetShowSubTxt(_state.miniGame.eventMinigameType == EventMinigameType.HomerunDerby);
        _chanceTime.gameObject.SetActive(false);

        var sprite = _shield.gameObject.GetComponent<UISprite>();

        // The screen type of the event decides the shield geometry. For example, a Wide screen
        // gets a sprite height of 1136 and is moved 40 units down. Any other screen gets a height
        // of 464 at the local origin.
        MiniGameScene.Screen screen = Const.GetScreenType(_state.miniGame.eventMinigameType);
        switch (screen)
        {
            case MiniGameScene.Screen.Wide:
                sprite.height = 1136;
                _shield.transform.localPosition = new Vector3(0.0f, -40.0f, 0.0f);
                break;
            default:
                sprite.height = 464;
                _shield.transform.localPosition = Vector3.zero;
                break;
        }

        // The amulet switcher stays hidden until ShowAmuletSwitch. SetupAmuletSwitch only wires
        // its callback.
        _amuletSwitcher.gameObject.SetActive(false);
        SetupAmuletSwitch();
    }

    /// <summary>
    /// The captain atlas is used only when both conditions hold: the player is captain and the game
    /// type is Batting. A captain in another game type, or a non-captain batter, gets the normal
    /// result atlas.
    /// </summary>
    void SetupTextResultAtlas()
    {
        UIAtlas uiAtlas = null;
        var state = MiniGameHelper.GetMiniGameState();
        if (state.miniGame.IsCaptain() && state.miniGame.miniGameType == MinigameType.Batting)
        {
            uiAtlas = _actionCaptainAtlas;
        }
        else
        {
            uiAtlas = _actionResultAtlas;
        }

        _cutin.SetTextResultAtlas(uiAtlas);
    }

    /// <summary>
    /// Only Duel events initialize the switcher. It is keyed by the event id as a string and starts
    /// from state.IsAmuletEnabled. Its callback writes each toggle back into that same state flag,
    /// so the state always follows the switch.
    /// </summary>
    void SetupAmuletSwitch()
    {
        var state = MiniGameHelper.GetMiniGameState();
        switch (state.miniGame.eventMinigameType)
        {
            case EventMinigameType.Duel:
                _amuletSwitcher.Initialize(
                    state.eventId.ToString(),
                    (bool isUseAmulet) => { state.IsAmuletEnabled = isUseAmulet; },
                    state.IsAmuletEnabled);
                break;
            default:
                break;
        }
    }

    // 盾アニメーション
    public void ShowShield()
    {
        // Alpha is reset to 0 before fading to 1 over 0.3 seconds, so the fade starts from
        // transparent even if a previous fade left the shield visible.
        _shield.gameObject.SetActive(true);
        _shield.alpha = 0;
        _shield.ChangeAlpha(1, 0.3f);
    }

    public void HideShield()
    {
        // An already inactive shield is left alone. Otherwise it fades to 0 over 0.3 seconds and
        // is deactivated only when the fade completes.
        if (_shield.gameObject.activeSelf)
        {
            _shield.ChangeAlpha(0, 0.3f, () => { _shield.gameObject.SetActive(false); });
        }
    }

    // スタート＆エンドタイトル演出
    public IEnumerator CoPlayStartEnd(bool isStart)
    {
        // The title part reports completion only through this callback. The coroutine polls the
        // flag at the end of each frame and keeps waiting for as long as the callback has not
        // fired, so the caller must yield on it to block until the title finishes.
        bool isComplete = false;

        // スタート＆エンド演出開始
        if (isStart)
        {
            _txt.StartPlay(() => { isComplete = true; });
        }
        else
        {
            _txt.EndPlay(() => { isComplete = true; });
        }

        // スタート＆エンドが終わるまで待つ
        while (isComplete == false) { yield return new WaitForEndOfFrame(); }
    }
    
    /// <summary>
    /// Start/End演出を非表示にする。
    /// </summary>
    public IEnumerator CoHideStartEnd()
    {
        // Uses the same callback-and-poll wait as CoPlayStartEnd, ending only after the hide
        // animation reports completion.
        bool isComplete = false;

        _txt.StartEndHide(() => { isComplete = true; });
        while (isComplete == false) { yield return new WaitForEndOfFrame(); }
    }

    public void StartEndSkip()
    {
        _txt.StartEndPlaySkip();
    }

    public void SetStartTxt(string spriteName)
    {
        _txt.startSpriteName = spriteName;
    }

    // スコア演出

    /// <summary>
    /// カットインにて使用する得点を表示します。
    /// カットインに被せ表示するため位置・拡大率の調整をした上で得点表示します。
    /// </summary>
    /// <param name="num"></param>
    public void Score(int num)
    {
        // Position and scale come from the cut-in, so the score number overlays the cut-in score
        // slot.
        _score.ScoreNumber(num, _cutin.GetNumberPosition(), _cutin.GetNumberScale());
    }

    public MiniGameScore GetScoreObject()
    {
        return _score;
    }
    
    /// <summary>
    /// コンボ管理用オブジェクトの参照を取得します。
    /// </summary>
    /// <returns>コンボオブジェクトの参照</returns>
    public MiniGameCombo GetComboObject() { return _combo; }
    
    /// <summary>
    /// ボーナス管理用オブジェクトの参照を取得します。
    /// </summary>
    /// <returns>ボーナスオブジェクトの参照</returns>
    public MiniGameBonus GetBonusObject() { return _bonus; }
    
    /// <summary>
    /// カットイン管理用オブジェクトの参照を取得します。
    /// </summary>
    /// <returns>カットインオブジェクトの参照</returns>
    public MiniGameCutin GetCutinObject() { return _cutin; }

    // スコア加算演出は、_hitPointGageに行われている可能性があるため、_scoreのActiveを変更しない
    public void HideScore() { }

    // フレーム演出
    // (稲妻やブラックホールなど) 

    // 枠表示
    public void ShowFrame()
    {
        _frame.gameObject.SetActive(true);
    }

    // 枠非表示
    public void HideFrame()
    {
        _frame.gameObject.SetActive(false);
    }

    // 稲妻表示
    public void ShowThunder()
    {
        _frame.isThunder = true;
    }

    // 稲妻非表示
    public void HideThunder()
    {
        _frame.isThunder = false;
    }

    // ボスフレーム
    public void SetBossFrame(bool isEnable)
    {
        _frame.SetBossMode(isEnable);
    }

    /// <summary>
    /// カットインを表示する
    /// </summary>
    /// <param name="resultType">winなのか1試合リザルトで表示するのか</param>
    /// <param name="actionResultType">全力アクション結果</param>
    /// <param name="score">カットインに表示するスコア</param>
    /// <param name="additionalValue">加算値スコア</param>
    /// <param name="doubleValue">乗算値(赤色バー)</param>
    /// <param name="isChargePointUse">チャージ使用中か</param>
    /// <param name="isShowText">カットインのテキストを表示するか</param>
    public void ShowCutin(MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType, int score, int additionalValue, float doubleValue, bool isChargePointUse, bool isShowText = true)
    {
        _cutin.Show(resultType, actionResultType, score, additionalValue, doubleValue, isChargePointUse, isShowText);
    }

    /// <summary>
    /// アイテム加算を表示する
    /// 運命イベント・RAID試合中のみ対応
    /// </summary>
    /// <returns>さばき表示コルーチン</returns>
    public Coroutine ShowAdditionalBonusCutin()
    {
        // Only balloons that carry an event bonus produce a coroutine. Otherwise null is returned,
        // which a caller can still yield on.
        if (_bonusBalloon.eventBonus != null)
        {
            return _cutin.ShowAdditionalBonusCutin(_bonusBalloon.eventBonus.transform);
        }

        return null;
    }
    
    public void ShowScoreHardModeIcon()
    {
        _cutin.ShowScoreHardModeIcon();
    }
    
    // カットイン演出を非表示にする
    public void HideCutin()
    {
        _cutin.Hide();
    }

    // カットイン表示部を更新する
    public void ChangeCutinScore(int num)
    {
        _cutin.ChangeScore(num);
    }

    // カットイン数字位置取得
    public Vector3 GetCutinNumberPosition()
    {
        return _cutin.GetNumberPosition();
    }

    // カットイン数字拡大率取得
    public Vector3 GetCutinNumberScale()
    {
        return _cutin.GetNumberScale();
    }

    // ボタンの登録解除
    public void DisableTapButton()
    {
        // Both tap parts are switched together. The optional charge-point tap is skipped when it
        // is absent.
        _tap.DisableButtonMessage();
        if (_tapPointUseTap != null)
            _tapPointUseTap.DisableButtonMessage();
    }

    // ボタンの登録
    public void EnableTapButton()
    {
        _tap.EnableButtonMessage();
        if (_tapPointUseTap != null)
            _tapPointUseTap.EnableButtonMessage();
    }

    // RECTの登録解除
    public void DisableTapRect()
    {
        _tap.DisableRectMessage();
    }

    // RECTの登録
    public void EnableTapRect()
    {
        _tap.EnableRectMessage();
    }

    // ボタン表示
    public void ShowTapButton()
    {
        _tap.ShowButton();
    }

    // ボタン非表示
    public void HideTapButton()
    {
        _tap.HideButton();
    }

    // ボタンを点滅させず、見た目だけタップ済みの状態にする
    // 公式大会の時の対応
    public void DeactivateTapButton()
    {
        _tap.DeactivateButton();
    }

    // タップボタンの横に表示するテキストを表示する
    public void ShowTapText(MiniGameTap.TapText txt, Vector3 offset = default(Vector3))
    {
        _tap.ShowTapText(txt, offset);
    }

    // タップボタンの横に表示するテキストを非表示にする
    public void HideTapText()
    {
        _tap.HideTapText();
    }

    // チャンスタイム表示
    public void ShowChanceTime()
    {
        // The object is reactivated first because Setup deactivated it.
        _chanceTime.gameObject.SetActive(true);
        _chanceTime.Show();
    }

    public void HideChanceTime()
    {
        _chanceTime.Hide();
    }

    // ボーナスバルーン表示
    public void SetBonusBalloon(MiniGameBonusBalloon bonusBalloonH)
    {
        // The old balloon is deactivated before the reference is replaced. The new balloon is set
        // up only when the cached state allows balloons, and the cheer and item-effect caches are
        // then re-read from it.
        _bonusBalloon.gameObject.SetActive(false);
        _bonusBalloon = bonusBalloonH;

        if (_state.IsToShowBonusBalloon())
        {
            bonusBalloonH.Setup();
        }

        _cheer = _bonusBalloon.cheer;
        _itemEffect = _bonusBalloon.itemEffect;
    }

    public void ShowBonusBalloon()
    {
        _bonusBalloon.gameObject.SetActive(true);
        _bonusBalloon.Show();
    }

    public void HideBonusBalloon()
    {
        _bonusBalloon.Hide();
    }

    // ボーナスバルーン演出
    // 決められた位置に数字を表示して、コールバック
    // 現在の実装では、加算にかかわらず数字表示をしている点に注意
    public void ShootCheerDouble(MiniGameBonusItemBase.OnCompleteDelegate callback)
    {
        // The cheer numbers fly to the cut-in number position and the callback runs when they
        // arrive.
        _cheer.ShootDouble(_cutin.GetNumberPosition(), callback);
    }

    // コンボアバタ-位置変更初期化
    public void SetupComboUpCallback(MiniGameCombo.OnUpDelegate onUp)
    {
        _onComboUp = onUp;
    }

    // チームワークゲージ設定用のパブリツクメソッド
    public void SetupTeamworkBonus(int score, bool isFeverMax)
    {
        // 現状チームワークゲージの設定に特殊な処理は必要なく、そのまま設定しています。
        _teamworkBonus.Show(score, isFeverMax);
    }

    // チームワークゲージボーナスを表示して数値を加算する表現
    public void ShootTeamworkBonus(MiniGameCombo.OnCompleteDelegate callback)
    {
        _teamworkBonus.ShootBonus(_cutin.GetNumberPosition(), callback);
    }

    // チャージポイントボーナスゲージ設定用パブリックメソッド
    public void SetupChargePointBonus(int score)
    {
        _chargePointBonus.Show(score);
    }

    // チャージポイントボーナスゲージボーナスを表示して数値を加算する表現
    public void ShootChargePointBonus(MiniGameCombo.OnCompleteDelegate callback)
    {
        _chargePointBonus.ShootBonus(_cutin.GetNumberPosition(), callback);
    }

    // イベント特有のボーナスを表示して数値を加算する表現
    public void ShootEventBonus(MiniGameBonusItemBase.OnCompleteDelegate callback)
    {
        // Targets the current balloon's event bonus, so it follows any balloon passed to
        // SetBonusBalloon.
        _bonusBalloon.eventBonus.ShootDouble(_cutin.GetNumberPosition(), callback);
    }

    // アバタ-位置変更初期化
    public void ResetComboUpCallback()
    {
        _onComboUp = null;
    }

    // 激闘ボーナス溜め込み演出
    // 決められた位置に数字を表示して、コールバック
    // 現在の実装では、加算にかかわらず数字表示をしている点に注意
    public void ShootFierceFightingDouble(MiniGameBonusItemBase.OnCompleteDelegate callback)
    {
        _bonusBalloon.fierceFightingBonus.ShootDouble(_cutin.GetNumberPosition(), callback);
    }

    // アウト演出
    public Coroutine ShowOut(MiniGameCombo.OnCompleteDelegate callback)
    {
        // Runs the coroutine on this component, so the out sequence stops if this object is
        // deactivated.
        return StartCoroutine(CoShowOut(callback));
    }

    /// <summary>
    /// Activating the object is expected to start playback. The coroutine then waits one frame at a
    /// time while the animation plays. If it is not playing at the first check, or no animation is
    /// assigned, the callback runs at once, and it runs in every case where it is non-null.
    /// </summary>
    public IEnumerator CoShowOut(MiniGameCombo.OnCompleteDelegate callback)
    {
        if (_outAnimation != null)
        {
            _outAnimation.gameObject.SetActive(true);
            while (_outAnimation.isPlaying)
            {
                yield return 0;
            }
        }

        if (callback != null)
            callback();
    }

    public void HideOut()
    {
        if (_outAnimation != null)
            _outAnimation.gameObject.SetActive(false);
    }

    // ボーナス表示
    public void UpdateBonusNumber(long point, MiniGameCombo.OnCompleteDelegate callback)
    {
        // The bonus is activated and shown before the number update, so the counting is visible.
        // The callback is handed to UpdateNumber.
        _bonus.gameObject.SetActive(true);
        _bonus.Show();
        _bonus.UpdateNumber(point, callback);
    }

    /// <summary>
    /// コンボの終了時に呼ばれるコールバックの設定
    /// </summary>
    /// <param name="onComplete"></param>
    public void SetupCompleteCallback(MiniGameCombo.OnCompleteDelegate onComplete)
    {
        _onComboComplete = onComplete;
    }

    /// <summary>
    /// コンボ演出終了時、呼ばれるコールバックを実行
    /// </summary>
    public void PlayCompleteCallback()
    {
        // Does nothing when no callback is set, including after ResetCompleteCallback.
        if (_onComboComplete != null)
            _onComboComplete();
    }

    /// <summary>
    /// コールバックのリセット
    /// </summary>
    public void ResetCompleteCallback()
    {
        _onComboComplete = null;
    }

    // コンボにアバタ-をセットアップ
    public void SetUpComboAvatarList(List<PlayerAvatarAnimation> avatarList)
    {
        _combo.Setup(avatarList);
    }

    // コンボ演出
    public void UpComboDouble(
        MiniGameCombo.OnCompleteDelegate callback,
        MiniGameCutin.ResultType resultType,
        int plusPoint)
    {
        _combo.gameObject.SetActive(true);
        // Unlike the other shoot methods, the target position depends on the result type. The
        // stored up callback, which may be null, goes along with the completion callback.
        _combo.UpDouble(_cutin.GetNumberPosition(resultType), _onComboUp, callback, plusPoint);
    }

    // アイテムエフェクト演出
    public void ShootItemEffectDouble(MiniGameItemEffect.OnCompleteDelegate callback)
    {
        _itemEffect.ShootDouble(_cutin.GetNumberPosition(), callback);
    }

    // リザルト表示
    public void SetupResult(EventMinigameType eventType, bool isTalk, bool isWin)
    {
        // The amulet switcher is hidden whenever the result is set up, so IsAmuletSwitchOn returns
        // false from here on until ShowAmuletSwitch runs again.
        _result.Setup(eventType, isTalk, isWin);
        _amuletSwitcher.gameObject.SetActive(false);
    }

    /// <summary>
    /// The optional callback is wrapped in a null-checking lambda, so the result panel always
    /// receives a non-null delegate.
    /// </summary>
    public void ShowResult(MiniGameResultController.OnCompleteDelegate onComplete = null)
    {
        _result.Show(() =>
        {
            if (onComplete != null) onComplete();
        });
    }

    public void HideResult()
    {
        _result.Hide();
        _amuletSwitcher.gameObject.SetActive(false);
    }

    /// <summary>
    /// コンプリートボタンのセットアップ
    /// </summary>
    /// <param name="onPlayAgain"></param>
    /// <param name="onQuitGame"></param>
    public void SetupResultCompleteButtions(
        MiniGameResultController.OnCompleteDelegate onPlayAgain = null,
        MiniGameResultController.OnCompleteDelegate onQuitGame = null)
    {
        _result.SetupCompleteButtons(onPlayAgain, onQuitGame);
    }

    public void SetupAllItemsGrewUpNotification(MiniGameResultController.OnCompleteDelegate onAllItemsGrewUp)
    {
        _result.SetupAllItemsGrewUpNotification(onAllItemsGrewUp);
    }

    /// <summary>
    /// コンプリートボタンを表示
    /// </summary>
    /// <param name="isRivalLevelUp"></param>
    /// <param name="canPlayAgain"></param>
    /// <param name="isKeepLevel">trueならキープレベルリトライが表示される</param>
    public void ShowResultCompleteButtons(bool isRivalLevelUp, bool canPlayAgain, bool isKeepLevel, int needPhysical, DateTime? expiredAt)
    {
        _result.ShowCompleteButtons(isRivalLevelUp, canPlayAgain, isKeepLevel, needPhysical, expiredAt);
    }

    public void DisableCompleteButtons()
    {
        _result.DisableCompleteButtons();
    }

    public void EnableCompleteButtons()
    {
        _result.EnableCompleteButtons();
    }

    // コンボパネル表示
    public void ShowCombo()
    {
        _combo.gameObject.SetActive(true);
        _combo.Show();
    }

    /// <summary>
    /// Mirrors SetupAmuletSwitch: the switch is shown only for Duel events and hidden for every
    /// other type.
    /// </summary>
    public void ShowAmuletSwitch()
    {
        bool isEnable;
        switch (_state.miniGame.eventMinigameType)
        {
            case EventMinigameType.Duel:
                isEnable = true;
                break;
            default:
                isEnable = false;
                break;
        }

        _amuletSwitcher.gameObject.SetActive(isEnable);
    }

    /// <summary>
    /// カットイン起動アニメーション
    /// </summary>
    public void OpenWideCutin()
    {
        _wideCutin.gameObject.SetActive(true);
        _wideCutin.Open();
    }

    /// <summary>
    /// カットイン終了アニメーション
    /// </summary>
    public void CloseWideCutin()
    {
        _wideCutin.Close();
    }

    /// <summary>
    /// フルカットイン起動アニメーション
    /// </summary>
    public void OpenFullCutin()
    {
        _fullCutin.gameObject.SetActive(true);
        _fullCutin.Open();
    }

    public void OpenFullCutinFadeIn()
    {
        _fullCutin.gameObject.SetActive(true);
        _fullCutin.OpenFadeIn();
    }

    public void CloseFullCutin()
    {
        _fullCutin.Close();
    }

    public void CloseFullCutinFadeOut()
    {
        _fullCutin.CloseFadeOut();
    }

    public void AttachObjectWideCutin(Transform target)
    {
        _wideCutin.AttachObject(target);
    }

    public void ReleaseObjectWideCutin()
    {
        _wideCutin.ReleaseObject();
    }

    /// <summary>
    /// カットインのスコア部分の位置を変更する
    /// </summary>
    /// <param name="position">位置</param>
    /// <param name="resultType">カットインのタイプ</param>
    public void SetCutinScorePosition(Vector3 position, MiniGameCutin.ResultType resultType)
    {
        _cutin.SetScorePosition(position, resultType);
    }

    /// <summary>
    /// カットインのスコア部分のマージンとスケールを変更します
    /// </summary>
    /// <param name="marginY">Y方向のマージン</param>
    /// <param name="scale">スケール</param>
    /// <param name="resultType">カットインのタイプ</param>
    public void SetCutinScoreMarginAndScale(float marginY, float scale, MiniGameCutin.ResultType resultType)
    {
        _cutin.SetScoreMarginAndScale(marginY, scale, resultType);
    }

    /// <summary>
    /// アミュレットON/OFFスイッチがONの状態か
    /// </summary>
    /// <returns>ON/OFF</returns>
    public bool IsAmuletSwitchOn()
    {
        // Reports true only while the switcher object is active and enabled and its state is on. A
        // Duel switch that is on but hidden by SetupResult or HideResult therefore counts as off.
        return _amuletSwitcher.isActiveAndEnabled && _amuletSwitcher.isOn;
    }

    /// <summary>
    /// タッチモードの切り替え
    /// </summary>
    /// <param name="mode">switch先のバッティングモード</param>
    public void SwitchBattingMode(MinigameBattingMode mode)
    {
        // The frame, the tap area and the switch button are all given the same mode, so the three
        // stay in agreement.
        _frame.SwitchBattingMode(mode);
        _tap.SwitchBattingMode(mode);
        _battingModeSwitchButton.SwitchMode(mode);
    }

    /// <summary>
    /// CallBackの仕込み
    /// </summary>
    /// <param name="onClick"></param>
    public void SetSwitchButtonCallBack(MiniGameBattingModeSwitchButton.OnClick onClick)
    {
        _battingModeSwitchButton.onClickButton = onClick;
    }

    /// <summary>
    /// バッティングモード切り替えボタン表示
    /// </summary>
    public void ShowBattingModeSwitchButton()
    {
        _battingModeSwitchButton.ShowButton();
    }

    /// <summary>
    /// バッティングモード切り替えボタン非表示
    /// </summary>
    public void HideBattingModeSwitchButton(bool hideImmediate = false)
    {
        _battingModeSwitchButton.HideButton(hideImmediate);
    }

    /// <summary>
    /// チャージPt使用可能回数をセット＆表示
    /// </summary>
    /// <param name="hasItem">アイテムを持っているかどうか</param>
    /// <param name="count">使用回数</param>
    public void SetTapPointUseCount(bool hasItem, int count)
    {
        _tapPointUseTap.SetUp(hasItem, count);
    }

    /// <summary>
    /// タップポイント使用ボタンを押された時のコールバックを設定する
    /// </summary>
    /// <param name="onClick"></param>
    public void SetTapPointUseCallBack(MiniGameTap.OnClick onClick)
    {
        _tapPointUseTap.onClickButton = onClick;
    }

    /// <summary>
    /// タップポイント使用ボタン表示
    /// </summary>
    public void ShowTapPointUseButton()
    {
        _tapPointUseTap.ShowButton();
    }

    /// <summary>
    /// タップポイント使用ボタン非表示
    /// </summary>
    public void HideTapPointUseButton()
    {
        _tapPointUseTap.HideButton();
    }

    /// <summary>
    /// タップポイント使用の見た目だけタップ済みの状態にする
    /// </summary>
    public void DeactivateTapPointUseButton()
    {
        _tapPointUseTap.DeactivateButton();
    }

    /// <summary>
    /// バットモードの切り替え表示を削除する
    /// </summary>
    public void HideBattingModeLine()
    {
        _frame.HideBattingMode();
    }

    /// <summary>
    /// ミニゲーム中の歓声を表示する
    /// </summary>
    public void ShowUserEventCheer()
    {
        // Shows the cheer cached in the mini-game state, so it needs Setup to have run.
        _userCheerViewer.Setup(_state.GetCacheUserEventCheer());
    }

    public void HideUserEventCheer()
    {
        _userCheerViewer.Hide();
    }

    /// <summary>
    /// スキップ用
    /// </summary>
    public void CompleteResult()
    {
        _result.ShowComplete();
    }

    /// <summary>
    /// Clearing the cached state means the state-reading methods need another Setup call before
    /// use.
    /// </summary>
    public override void Format()
    {
        _state = null;
        base.Format();
    }
}
