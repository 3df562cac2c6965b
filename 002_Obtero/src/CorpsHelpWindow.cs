/*
 * Shows the corps help window with either a row of action buttons or a blinking tap-to-return
 * text, chosen by the flag given to Open. InitWithParam applies that choice, fades the text in and
 * then starts CoLoopTapText. A shared click flag lets only the first close or event detail tap
 * take effect.
 */
using System.Collections;
using UnityEngine;
using Beltelio;
using Holoville.HOTween;
using Obtero.Service;

public class CorpsHelpWindow : BaseHelpWindow
{
    private class Param
    {
        public CompleteDelegate onClose;
        public bool isShowButton;
    }

    [SerializeField]
    private GameObject _buttonsRoot;

    [SerializeField]
    private ColorObject _tapTextColorObject;

    private bool _isButtonClicked;

    public override void Awake()
    {
        // The event detail button is moved under _buttonsRoot, so hiding that root hides the
        // button too.
        base.Awake();
        // as the scene file wired: the event detail button, among the buttons
        WireTaps("OnTapEventDetailButton"); transform.Find("OnTapEventDetailButton").parent = _buttonsRoot.transform;
    }

    /// <summary>
    /// Open window
    /// </summary>
    public static void Open(bool isShowButton, CompleteDelegate onClose = null)
    {
        var param = new Param();
        param.onClose = onClose;
        param.isShowButton = isShowButton;

        SceneManager.Instance.AddScene<CorpsHelpWindow>(null, param);
    }

    /// <summary>
    /// Initialize the scene with the given parameter
    /// </summary>
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        var param = sceneParam as Param;
        if (param == null)
        {
            Debug.LogError("param is null");
            return;
        }
        _onCloseAction = param.onClose;

        // Only one of the button row and the tap text is shown at a time.
        _buttonsRoot.SetActive(param.isShowButton);
        _tapTextColorObject.gameObject.SetActive(!param.isShowButton);

        if (!param.isShowButton)
        {
            _tapTextColorObject.alpha = 0f;
            // Fades the text in over 0.3 seconds, then starts the blink loop by name so that
            // TryClose can stop it by name.
            _tapTextColorObject.ChangeAlpha(1f, 0.3f, () => StartCoroutine("CoLoopTapText"));
        }

        _isButtonClicked = false;
    }

    /// <summary>
    /// 閉じるボタン押下時のアクション
    /// </summary>
    protected override void OnTapCloseButton()
    {
        if (_isButtonClicked)
        {
            return;
        }
        // The flag blocks further taps until InitWithParam resets it on the next opening.
        _isButtonClicked = true;
        Close();
    }

    /// <summary>
    /// イベント詳細へのボタン押下時のアクション
    /// </summary>
    private void OnTapEventDetailButton()
    {
        if (_isButtonClicked)
        {
            return;
        }
        _isButtonClicked = true;

        // Reads the event id from the corps state and changes to EventMainScene with it.
        int eventId = CorpsLogic.GetState().eventId.Value;
        SceneManager.Instance.ChangeScene<EventMainScene>(eventId);
    }

    /// <summary>
    /// Tries to close the scene
    /// </summary>
    public override bool TryClose()
    {
        StopCoroutine("CoLoopTapText");
        Close();
        return true;
    }

    /// <summary>
    /// "画面をタップすると戻る"コントロラーの点滅制御
    /// </summary>
    private IEnumerator CoLoopTapText()
    {
        bool isComplete = false;
        float alpha = 0f;

        while (true)
        {
            _tapTextColorObject.ChangeAlpha(alpha, 0.6f, () =>
            {
                isComplete = true;
            });

            // Checks once each frame, at the end of the frame, until the fade callback sets
            // isComplete.
            while (!isComplete)
            {
                yield return new WaitForEndOfFrame();
            }

            // Switches the target between 0 and 1. The first pass fades out to 0 after the
            // fade-in, and each later 0.6-second fade goes the other way.
            alpha = (alpha > 0f) ? 0 : 1;
            isComplete = false;
        }
    }
}
