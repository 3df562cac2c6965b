/*
 * Shows the boss-fight result popup. InitAsync loads the window's asset-bundle atlas, then reads
 * the fishing state and fills the damage label from the mini-game action point. It hides the tap
 * button and both pop objects so they appear only through the popup sequence. When the popup
 * completes, it waits 0.3 seconds, plays the score board animation and then starts the looping tap
 * button. A tap runs onCloseStart, pops the second object down and calls the base close after
 * _delayPopup, and Format finally runs onCloseComplete and drops the parameters.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class FishingResultBossWindow : WindowSceneRoot
{
    /// <summary>
    /// 裁切ウィンドウのポップアップ対象
    /// </summary>
    [SerializeField]
    private PopObject _secondPopObject;

    /// <summary>
    /// ダメージのラベルとボードのポップアップまでの遅延時間
    /// </summary>
    [SerializeField]
    private float _delayPopup;

    /// <summary>
    /// ダメージを表示するためのラベル
    /// </summary>
    [SerializeField]
    private UILabel _damage;

    [SerializeField]
    private GameObject _bpNumberObject;
    /// <summary>
    /// Read-only access to the serialized BP number object for other scripts; nothing in this class
    /// uses it.
    /// </summary>
    public GameObject bpNumberObject { get { return _bpNumberObject;} }

    /// <summary>
    /// スコアのボード
    /// </summary>
    [SerializeField]
    private FishingResultBoard _boardAnimation;

    /// <summary>
    /// タップして戻るボタンのアニメーション
    /// </summary>
    [SerializeField]
    private ColorObjectLoop _tapToResetButton;

    /// <summary>
    /// Set in InitWithParam and cleared in Format; while it is null, OnPopupCompleted skips the
    /// result animation and no close callback runs.
    /// </summary>
    private Param _param;

    public class Param
    {
        public CompleteDelegate onCloseStart;
        public CompleteDelegate onCloseComplete;
    }

    public delegate void CompleteDelegate();

    #region Open

    /// <summary>
    /// Packs both callbacks into a Param and adds this window as a scene with it, which
    /// InitWithParam later casts back.
    /// </summary>
    public static void Open(
        CompleteDelegate onCloseStart,
        CompleteDelegate onCloseComplete
    )
    {
        var param = new Param();
        param.onCloseStart = onCloseStart;
        param.onCloseComplete = onCloseComplete;

        var sceneManager = Singleton<SceneManager>.Instance;
        sceneManager.AddScene<FishingResultBossWindow>(sceneParam: param);
    }

    #endregion


    public override void Awake()
    {
        base.Awake();
        // as the scene file wired
        WireTaps(new GameObject[] { _tapToResetButton.gameObject }, new string[] { "OnCloseButtonClick" });
    }

    #region InitWithParam

    public override void InitWithParam(object sceneParam)
    {
        // A scene parameter of any other type throws InvalidCastException here, while a null
        // parameter stays null.
        _param = (Param)sceneParam;

        base.InitWithParam(sceneParam);
    }

    #endregion


    #region InitAsync

    public override void InitAsync(System.Action onComplete)
    {
        // On a failed load the error is reported, but base.InitAsync still runs, so onComplete is
        // reached either way and the window opens unfilled.
        LoadAssetBundleAtlas((bool success) =>
        {
            if (success)
            {
                InitAfterLoadAtlas(onComplete);
            }
            else
            {
                var errorData = Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle);
                var systemMsgMgr = Singleton<SystemMessageManager>.Instance;
                systemMsgMgr.HandleError(errorData);
                base.InitAsync(onComplete);
            }
        });
    }

    private void InitAfterLoadAtlas(System.Action onComplete)
    {
        var state = FishingServiceGenerated.New().GetState();
        // Without an event id the labels, board and hidden objects are left untouched, but
        // initialization still completes.
        if (state.eventId.HasValue == false)
        {
            Debug.LogError("找不到state.eventId");
            base.InitAsync(onComplete);
            return;
        }

        var msgFormat = Localization.instance.Get("fishing_result_attack_damage");
        _damage.text = string.Format(msgFormat, state.miniGame.actionPoint);
        _boardAnimation.Setup();

        _tapToResetButton.gameObject.SetActive(false);
        popObject.gameObject.SetActive(false);
        _secondPopObject.gameObject.SetActive(false);

        base.InitAsync(onComplete);
    }

    #endregion

    #region PopUp animation

    protected override void StartPopUp()
    {
        base.StartPopUp();
        Singleton<SoundManager>.Instance.PlaySE(SeId.FacilityLvlupShort);
        // Invoke looks the method up by its name string, so renaming PopSecondObject stops the
        // second pop without any compile error.
        Invoke("PopSecondObject", _delayPopup);
    }

    /// <summary>
    /// ポップアニメーション第二弾 → 文字情報
    /// </summary>
    private void PopSecondObject()
    {
        _secondPopObject.PopUp();
    }

    protected override void OnPopupCompleted()
    {
        base.OnPopupCompleted();
        // The board animation, and with it the tap button, depends on _param having been set;
        // otherwise the window stays without a way to close.
        if (_param != null)
        {
            Invoke("PlayResultAnimation", 0.3f);
        }
        else
        {
            Debug.LogError("_param is null");
        }
    }
    #endregion

    /// <summary>
    /// リザルトアニメーション
    /// </summary>
    private void PlayResultAnimation()
    {
        _boardAnimation.Play(OnAnimationComplete);
    }

    /// <summary>
    /// リザルトアニメーションが終了した
    /// </summary>
    private void OnAnimationComplete()
    {
        _tapToResetButton.gameObject.SetActive(true);
        _tapToResetButton.StartLoop();
    }

    #region 押した時

    /// <summary>
    /// ウィンドウの裏の部分を押した時
    /// </summary>
    private void OnCloseButtonClick()
    {
        _tapToResetButton.StopLoop();

        if (_param != null && _param.onCloseStart != null)
            _param.onCloseStart();

        Close();
    }
    #endregion

    #region 終了する

    public override void Close()
    {
        var shield = Singleton<ShieldManager>.Instance;
        // The clear shield blocks further taps during the closing animation and is hidden again in
        // Format.
        shield.DisplayClearShield();

        _secondPopObject.PopDown();
        // _delayPopup is reused here, giving the second object's pop-down that long before the
        // base close begins.
        Invoke("BaseClose", _delayPopup);
    }

    private void BaseClose()
    {
        base.Close();
    }

    #endregion

    public override void Format()
    {
        // Runs onCloseComplete before _param is cleared, so the callback can still be reached
        // here.
        if (_param != null && _param.onCloseComplete != null)
            _param.onCloseComplete();

        _param = null;

        var shieldMgr = Beltelio.Singleton<ShieldManager>.Instance;
        shieldMgr.HideClearShield();

        base.Format();
    }
}
