/*
 * Shows the result of a normal catch. After the window's atlas loads, it fills the rank title
 * sprite, fish image, name and size from the fishing state's resultUserFishing, then sets up the
 * BP-and-board animation. The tap button and both pop objects are hidden during setup. Popping up
 * plays a sound and pops the second object after _delayPopup, and popup completion starts the
 * board animation at once. Its end reveals the looping tap button, which runs onCloseStart and
 * closes with the same delay. Format runs onCloseComplete, clears the parameters and hides the
 * shield.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class FishingResultWindow : WindowSceneRoot
{
    /// <summary>
    /// 裁切ウィンドウのポップアップ対象
    /// </summary>
    [SerializeField]
    private PopObject _secondPopObject;

    /// <summary>
    /// ボードのポップアップまでの遅延時間
    /// </summary>
    [SerializeField]
    private float _delayPopup;

    /// <summary>
    /// 『Rankタイトル』を表示するためのラべル
    /// </summary>
    [SerializeField]
    private UISprite _titleText;

    /// <summary>
    /// ランクに差別の光のアニメーション
    /// </summary>
    [SerializeField]
    private RotationObject _lightAnimation;

    /// <summary>
    /// 魚の画像
    /// </summary>
    [SerializeField]
    private UISprite _fishImage;

    /// <summary>
    /// 魚画像を配置するための <see cref="AlignUISprite"/>
    /// </summary>
    [SerializeField]
    private AlignUISprite _fishImageAligner;

    /// <summary>
    /// 魚の名前
    /// </summary>
    [SerializeField]
    private UILabel _fishName;

    /// <summary>
    /// 魚の大きさ
    /// </summary>
    [SerializeField]
    private UILabel _fishSize;

    /// <summary>
    /// BPとボードの表裏アニメーション
    /// </summary>
    [SerializeField]
    private FishingResultBpAndBoard _bpAndBoardAnimation;

    /// <summary>
    /// タップして戻るボタンのアニメーション
    /// </summary>
    [SerializeField]
    private ColorObjectLoop _tapToResetButton;

    private Param _param;

    /// <summary>
    /// Forwards to the BP-and-board animation's own object rather than a field of this window.
    /// </summary>
    public GameObject bpNumberObject { get { return _bpAndBoardAnimation.bpNumberObject; } }

    public class Param
    {
        public CompleteDelegate onCloseStart;
        public CompleteDelegate onCloseComplete;
    }

    public delegate void CompleteDelegate();

    #region Open

    public static void Open(
        CompleteDelegate onCloseStart,
        CompleteDelegate onCloseComplete
        )
    {
        var param = new Param();
        param.onCloseStart = onCloseStart;
        param.onCloseComplete = onCloseComplete;

        var sceneManager = Singleton<SceneManager>.Instance;
        sceneManager.AddScene<FishingResultWindow>(sceneParam: param);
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
        // Throws InvalidCastException for a parameter of any other type; a null parameter leaves
        // _param null, and then no close callback runs.
        _param = (Param)sceneParam;

        base.InitWithParam(sceneParam);
    }

    #endregion

    #region InitAsync

    public override void InitAsync(System.Action onComplete)
    {
        // A failed atlas load still ends in base.InitAsync, so onComplete is called and the window
        // opens with nothing filled in.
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
        // Each missing piece of state is logged and initialization still completes, leaving the
        // fields as they are in the scene.
        if (state.eventId.HasValue == false)
        {
            Debug.LogError("找不到state.eventId");
            base.InitAsync(onComplete);
            return;
        }

        var result = state.resultUserFishing;
        if (result == null)
        {
            Debug.LogError("state.resultUserFishing is null");
            base.InitAsync(onComplete);
            return;
        }

        // The sprite name is "result_ttl_" followed by the rank's string form, so the atlas must
        // contain a sprite with that exact name for every rank.
        _titleText.spriteName = "result_ttl_" + result.fishData.rank.ToString();
        _fishName.text = result.fishData.name;
        _fishImage.Show(result.fishData);
        // Repositioned after Show so the aligner works from the sprite that was just assigned.
        _fishImageAligner.Reposition();

        var msgFormat = Localization.instance.Get("fishing_size_with_unit");
        // The localized format receives result.size as its only argument.
        var sizeStr = string.Format(msgFormat, result.size);
        _fishSize.text = sizeStr;
        _bpAndBoardAnimation.Setup();

        // Hidden here so they only appear through the popup sequence and OnAnimationComplete.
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
        // Invoke finds PopSecondObject by its name string; renaming the method silently stops the
        // second pop.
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
        // Unlike the boss window, the board animation starts right away, with no extra delay and
        // no check on _param.
        _bpAndBoardAnimation.Play(OnAnimationComplete);
    }
    #endregion

    /// <summary>
    /// リザルトアニメーションが終了した
    /// </summary>
    private void OnAnimationComplete()
    {
        _tapToResetButton.gameObject.SetActive(true);
        _tapToResetButton.StartLoop();
    }

    /// <summary>
    /// BPの表示状態を変更する
    /// </summary>
    /// <param name="isActive">真ならBPの表示、偽ならリザルトボードの表示</param>
    public void SetActiveBpNumber(bool isActive)
    {
        // Forwards directly to the BP-and-board animation, so calling it before that component is
        // set up depends on its own handling.
        _bpAndBoardAnimation.SetActiveBpNumber(isActive);
    }

    #region 押した時

    /// <summary>
    /// ウィンドウの裏の部分を押した時
    /// </summary>
    private void OnCloseButtonClick()
    {
        _tapToResetButton.StopLoop();

        // Guarded separately, so a window opened with null callbacks still closes.
        if (_param != null && _param.onCloseStart != null)
            _param.onCloseStart();

        Close();
    }
    #endregion

    #region 終了する

    public override void Close()
    {
        var shield = Singleton<ShieldManager>.Instance;
        // The clear shield blocks input while the closing animation runs; Format hides it again.
        shield.DisplayClearShield();

        _secondPopObject.PopDown();
        // Waits _delayPopup, the same delay used on opening, before the base close starts.
        Invoke("BaseClose", _delayPopup);
    }

    private void BaseClose()
    {
        base.Close();
    }

    #endregion

    public override void Format()
    {
        // Called before _param is cleared, which is why the null check and the clearing come in
        // this order.
        if (_param != null && _param.onCloseComplete != null)
            _param.onCloseComplete();

        _param = null;

        var shieldMgr = Beltelio.Singleton<ShieldManager>.Instance;
        shieldMgr.HideClearShield();

        base.Format();
    }
}
