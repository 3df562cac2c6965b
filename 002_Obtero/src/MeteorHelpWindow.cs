/*
 * Shows the meteor event help panel, choosing the boss or normal explanation text from the current
 * meteor state. Open passes a private Param through the scene manager; InitWithParam uses it to
 * show either the button row or a "tap to close" label that fades in and then keeps fading in and
 * out. A shared `_isButtonClicked` flag lets only the first tap on the close or event-detail
 * button take effect.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;
using Beltelio;
using Obtero.Models.State;

/// <summary>
/// 隕石のヘルプ表示のウィンドウクラス
/// </summary>
public class MeteorHelpWindow : BaseHelpWindow
{
    /// <summary>
    /// ウィンドウ表示用パラメータ
    /// </summary>
    private class Param
    {
        /// <summary>クローズ完了に呼ばれる処理</summary>
        public BaseHelpWindow.CompleteDelegate onClose;
        /// <summary>ヘルプ画面下部のボタン表示するかどうかを指定</summary>
        public bool isShowButton;
    }

    /// <summary>
    /// ウィンドウを開く
    /// <param name="isShowButton"> ヘルプ画面下部のボタン表示するかどうかを指定</param>
    /// <param name="onClose">クローズ完了に呼ばれる処理</param>
    /// </summary>
    public static void Open(bool isShowButton, CompleteDelegate onClose = null)
    {
        // The options go through the scene manager as the scene parameter and come back in
        // InitWithParam.
        Param param = new Param
        {
            onClose = onClose,
            isShowButton = isShowButton,
        };
        Singleton<SceneManager>.Instance.AddScene<MeteorHelpWindow>(null, param, false);
    }

    /// <summary>シーン初期設定</summary>
    public override void Awake()
    {
        base.Awake();
        // as the scene file wired: the event detail button, among the buttons
        WireTaps("OnTapEventDetailButton"); transform.Find("OnTapEventDetailButton").parent = _buttonsRoot.transform;
    }

    public override void Init()
    {
        // The header key and `_explanationName` depend on whether a boss user record exists, and
        // both are set before base.Init is called.
        var state = MeteorLogic.GetState();
        if (state.meteorInfo.boss.userBoss != null)
        {
            _headerText.text = Localization.instance.Get("explanation_board_event_meteor_boss");
            _explanationName = "event_meteor_boss";
        }
        else
        {
            _headerText.text = Localization.instance.Get("explanation_board_event_meteor");
            _explanationName = "event_meteor";
        }

        base.Init();
    }

    /// <summary>
    /// ウィンドウセットアップ処理
    /// <param name="sceneParam">コンポーネントの実行前に渡されるパラメタ</param>
    /// </summary>
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        Param param = sceneParam as Param;
        // A missing parameter is logged, and setup stops before the buttons or the tap label are
        // configured.
        if (param == null)
        {
            UnityEngine.Debug.LogError("param is null");
            return;
        }

        this._onCloseAction = param.onClose;

        // The button row and the tap label are never shown at the same time.
        _buttonsRoot.SetActive(param.isShowButton);
        _tapTextColorObject.gameObject.SetActive(!param.isShowButton);
        if (!param.isShowButton)
        {
            // The label starts invisible, fades to full over 0.3 s, and then starts the loop. The
            // loop is started by name so that TryClose can stop it by the same name.
            _tapTextColorObject.alpha = 0.0f;
            // タップしてとじるの表示をループさせる
            _tapTextColorObject.ChangeAlpha(1f, 0.3f, () =>
            {
                StartCoroutine("CoLoopTapText");
            });
        }

        // Resets the guard so the first tap in this opening is accepted.
        _isButtonClicked = false;
    }

    /// <summary>
    /// 閉じるボタンが押された
    /// </summary>
    protected override void OnTapCloseButton()
    {
        // Blocks repeated taps once a button has acted.
        if (_isButtonClicked)
        {
            return;
        }
        _isButtonClicked = true;
        Close();
    }
    
    /// <summary>
    /// 隕石のイベント詳細ボタンが押された
    /// </summary>
    private void OnTapEventDetailButton()
    {
        if (_isButtonClicked)
        {
            return;
        }
        _isButtonClicked = true;

        // Switches to the event scene with the current event id. The guard stays set, so later
        // taps do nothing.
        var eventId = MeteorLogic.GetState().eventId.Value;
        Singleton<SceneManager>.Instance.ChangeScene<EventMainScene>(eventId, true);
    }

    /// <summary>
    /// 閉じてもよいタイミングで実行される
    /// </summary>
    /// <returns>閉じる操作を行ったか</returns>
    public override bool TryClose()
    {
        // Stops the label loop before closing so no more fades start.
        StopCoroutine("CoLoopTapText");
        Close();
        return true;
    }

    /// <summary>
    /// Shared by the close and event-detail handlers; whichever button is tapped first blocks the
    /// other.
    /// </summary>
    private bool _isButtonClicked;

    /// <summary>ウィンドウ上部に表示される説明文ラベル。表示をイベントで変更するため</summary>
    [SerializeField]
    private UILabel _headerText;

    /// <summary>イベントボタンや閉じるボタンのルートGameObject</summary>
    [SerializeField]
    private GameObject _buttonsRoot;

    #region auto tap text

    /// <summary>
    /// タップ説明文ループ用のコルーチン
    /// </summary>
    /// <returns>コルーチン用IEnumerator</returns>
    private IEnumerator CoLoopTapText()
    {
        // Set by the fade's completion callback and polled once per frame.
        bool isComplete = false;    // アルファ値変更が終わったかどうか

        // 無限ループ
        float alpha = 0f;
        // Runs until the coroutine is stopped. Because the fade-in left the label at 1, the first
        // pass fades to 0, then to 1, and so on, each fade taking 0.6 s.
        while (true)
        {
            // アルファ値変更実行
            _tapTextColorObject.ChangeAlpha(alpha, 0.6f, () =>
            {
                isComplete = true;
            });
            
            // アルファ値変更完了を待ちます
            while (!isComplete)
            {
                yield return new WaitForEndOfFrame();
            }
            // 次回アルファ値と許可が終わっていないフラグに設定
            alpha = (alpha > 0) ? 0 : 1;
            // Cleared after the next target is chosen, so the next pass waits for its own fade.
            isComplete = false;
        }
    }

    /// <summary>
    /// タッチ文字色オブジェクト
    /// </summary>
    [SerializeField]
    private ColorObject _tapTextColorObject;

    #endregion
}
