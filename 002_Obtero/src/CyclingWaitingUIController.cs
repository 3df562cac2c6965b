/*
 * Runs the waiting screen shown before play. Setup pulls the shared CyclingState and fills the
 * ranking board, start cost, stamina, amulet and card counts, bonus timers and amulet switcher.
 * StartShow and RestartShow both start a once-per-second stamina refresh and run CoStartShow.
 * CoStartShow shows the header and footer, may play the restart clip, then enables the start
 * button, resets the game state and calls back. ExitStatus stops the refresh, plays the exit clip,
 * hides the parts and fires onExitActionComplete once.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;
using System;
using Obtero.Models.State;
using Obtero.Logic;
using static Obtero.Const;
using Obtero.Models.Data;

public class CyclingWaitingUIController : CyclingUIControllerBase
{
    /// <summary>
    /// プレイ開始前の画面の上の表示ルート
    /// </summary>
    [SerializeField]
    private GameObject _headerRoot;

    /// <summary>
    /// ユーザハートの残量と順位の表示
    /// </summary>
    [SerializeField]
    private CyclingLoveBoard _loveBoard;
    /// <summary>
    /// プレイ開始前の画面のフッター
    /// </summary>
    [SerializeField]
    private GameObject _normalFooter;
    /// <summary>
    /// スタートボタンのオブジェクト
    /// </summary>
    [SerializeField]
    private CyclingStartButton _startButton;
    /// <summary>
    /// スタミナバー
    /// </summary>
    [SerializeField]
    private PhysicalBar _physicalGauge;
    /// <summary>
    /// ゴールドハートの各種情報の表示
    /// </summary>
    [SerializeField]
    private RemainingTimeViewer _goldHeartStageViwer;
    /// <summary>
    /// ラブカの数と残り時間の表示
    /// </summary>
    [SerializeField]
    private CyclingLoveCardViewer _loveCardViewer;
    /// <summary>
    /// ゲームオーバー時にもらえるアミュレットの数の表示
    /// </summary>
    [SerializeField]
    private NumberImage _chanceAmuletNumber;
    /// <summary>
    /// 捧げられるラブカの枚数の表示
    /// </summary>
    [SerializeField]
    private NumberImage _cardAmount;

    /// <summary>
    /// アミュレットのオンオフスイッチャー
    /// </summary>
    [SerializeField]
    private AmuletSwitcher _amuleSwitcher;

    /// <summary>
    /// はじめるボタンを押したときのアニメーション
    /// </summary>
    [SerializeField]
    private Animation _startAnimation;

    /// <summary>
    /// 取行透和ハウス内の菜々美の顔表示
    /// </summary>
    [SerializeField]
    private CutieFaceIcon _cutieFace;

    private CyclingState _state;

    /// <summary>
    /// 情報を設定し表示させます
    /// </summary>
    public override void Setup()
    {
        Debug.Log("setup wait");

        // Setup has to come before StartShow and the Update methods, because they read _state.
        _state = CyclingLogic.GetState();

        _loveBoard.Setup(_state.cyclingInfo.userRanking, _state.cyclingInfo.userEventPointWithIncentiveLevel, _state.cyclingInfo.userEventCutiePoint, _state.cyclingInfo.cutieUserRanking);
        _startButton.Setup(_state.needPhysical);

        //表示時にスタミナバーとアミュレットの数を更新

        UpdatePhysical();
        UpdateChanceAmuletAmount();

        UpdateLPCardAmount();

        // true makes an inactive bonus panel hide at once on first setup instead of animating.
        UpdateGoldHeartStageViwer(true);
        UpdateLoveCardTimer();
        SetupAmuletSwitcher();
    }

    /// <summary>
    /// 楽屋バッグの表情のセット
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // as the prefab carried: the start animation's default clip, the restart one
        _startAnimation.clip = _startAnimation.GetClip("CyclingRestartAnimation");
    }

    public void SetupCutieFace()
    {
        var state = CyclingLogic.GetState();
        _cutieFace.Setup(state.cutieId, CutieFaceIcon.Face.Normal);
    }

    /// <summary>
    /// 最初の表示の時呼んでください
    /// </summary>
    public override void StartShow(OnActionComplete onComplete)
    {
        // Calls UpdateInfo every second after a 0.1 s delay; ExitStatus and Format cancel it.
        InvokeRepeating("UpdateInfo", 0.1f, 1);
        StartCoroutine(CoStartShow(false, onComplete));
    }
    /// <summary>
    /// リスタートの表示の時呼んでください
    /// </summary>
    public void RestartShow(OnActionComplete onComplete)
    {
        InvokeRepeating("UpdateInfo", 0.1f, 1);
        StartCoroutine(CoStartShow(true, onComplete));
    }

    IEnumerator CoStartShow(bool isRestart, OnActionComplete onComplete)
    {
        _headerRoot.SetActive(true);
        _normalFooter.SetActive(true);
        // The start button stays untappable until the show ends, so a tap cannot start play during
        // the restart animation.
        _startButton.CanTap(false);
        _loveBoard.gameObject.SetActive(true);

        UpdatePhysical();

        //リトライした場合　アニメーションを再生
        if (isRestart == true)
        {
            _startAnimation.Play("CyclingRestartAnimation");
            // The default clip was set to the restart clip in Awake, so this wait lasts as long as
            // the animation just played.
            yield return new WaitForSeconds(_startAnimation.clip.length);
        }

        _loveCardViewer.gameObject.SetActive(true);

        UpdateGoldHeartStageViwer(false);
        _startButton.CanTap(true);

        // The shared game state is set to None before the callback runs.
        _state.gameState = EventStageState.GameState.None;

        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// 終了する時に呼ばれます
    /// </summary>
    public override void ExitStatus()
    {
        CancelInvoke("UpdateInfo");
        StartCoroutine(CoExitStatus());
    }
    IEnumerator CoExitStatus()
    {
        //ヘッダーなどを非表示
        _goldHeartStageViwer.Hide(true);
        _startAnimation.Play("CyclingStartUIAnimation");
        yield return new WaitForSeconds(_startAnimation.clip.length);
        // Header, footer and boards are hidden only after the wait, so they stay visible while the
        // exit animation plays.
        _headerRoot.SetActive(false);
        _normalFooter.SetActive(false);
        _loveBoard.gameObject.SetActive(false);
        _loveCardViewer.gameObject.SetActive(false);
        
        if (onExitActionComplete != null)
        {
            // シーン閉じた！
			onExitActionComplete();
            // Cleared after the call, so a later ExitStatus does not fire the same callback again.
            onExitActionComplete = null;
        }
    }

    /// <summary>
    /// 情報の更新
    /// </summary>
    public void UpdateInfo()
    {
        UpdatePhysical();        
    }

    public void PauseGame()
    {
        _startButton.Pause();
    }

    public void ResumeGame()
    {
        _startButton.Resume();
    }

    /// <summary>
    /// 体力の描画更新
    /// </summary>
    void UpdatePhysical()
    {
        if (_physicalGauge != null)
        {
            var userModel = MyUserData.Instance;

            _physicalGauge.Set(userModel.physical, userModel.maxPhysical);
        }
    }

    private void UpdateChanceAmuletAmount()
    {
        if (_chanceAmuletNumber != null)
        {
            // Reads the state fresh from CyclingLogic instead of the cached _state.
            _chanceAmuletNumber.SetNumber(CyclingLogic.GetState().GetChanceAmuletAmount());
        }
    }

    /// <summary>
    /// ラブカの数を更新
    /// </summary>
    public void UpdateLPCardAmount()
    {
        if (_cardAmount != null)
        {
            // Shows how many LoveCard event items are held.
            _cardAmount.number = _state.GetEventItemAmount(EventItemLargeData.Type.LoveCard);
        }
    }

    public void UpdateLoveCardTimer()
    {
        // The viewer gets the cheer time on every call. It is shown only when the bonus is active
        // and not already showing; this method never hides it.
        _loveCardViewer.Setup(_state.GetUserCheerTime());

        if (_state.IsEnableLoveCardBonus() == true && _loveCardViewer.isShow == false)
        {
            _loveCardViewer.Show(false);
        }

    }

    /// <summary>
    /// 各種情報の更新
    /// </summary>
    /// <param name="hideImmediate"></param>
    public void UpdateGoldHeartStageViwer(bool hideImmediate = false)
    {
        // Unlike the love card viewer, this panel is hidden whenever the team cheer bonus is off;
        // hideImmediate chooses an instant or an animated hide.
        _goldHeartStageViwer.Setup(_state.TeamTimeExpiredAt());

        if (_state.IsEnableTeamCheerBonus() == true)
        {
            if (_goldHeartStageViwer.isShow == false)
            {
                _goldHeartStageViwer.Show(false);
            }
        }
        else
        {
            _goldHeartStageViwer.Hide(hideImmediate);
        }
    }

    /// <summary>
    /// アミュレットのオンオフの切り替えボタンをセットアップ
    /// </summary>
    private void SetupAmuletSwitcher()
    {
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Amulet_Switch_Cycling))
        {
            _amuleSwitcher.gameObject.SetActive(true);
            // Uses the same key rule as the result screen, so both screens pass the same key to
            // Initialize.
            string saveKey = _state.eventId.HasValue ? _state.eventId.Value.ToString() : "cycling";
            _amuleSwitcher.Initialize(saveKey, (bool isAmuletEnabled) =>
            {
                _state.IsAmuletEnabled = isAmuletEnabled;
            });
        }
        else
        {
            _amuleSwitcher.gameObject.SetActive(false);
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
        return _amuleSwitcher.isOn;
    }

    /// <summary>
    /// アミュレット使うかどうかの切り替え
    /// </summary>
    public void SwitchAmulet()
    {
        _amuleSwitcher.Switch();
    }

}
