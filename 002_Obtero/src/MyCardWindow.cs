/*
 * Dialog window that offers two purchase buttons. The static Open packs its arguments into
 * DialogWindowParams and adds a MyCardWindow scene with them. InitWithParam fills the Dialog,
 * stores the color type, and recolors both buttons for Blue. Both click handlers send a purchase
 * request with a type string, the current user id and server id "2", and share OnMyCardCallback,
 * which on failure opens a localized tip dialog in the same color. Update sets the close button's
 * visibility from isOpen every frame.
 */
using UnityEngine;

public class MyCardWindow : DialogWindowBase {
    private System.Action _onButton1Clicked;
    private System.Action _onButton2Clicked;

    [SerializeField] private UISprite _serialNumberSprite;
    [SerializeField] private UISprite _smallPayentSprite;
    [SerializeField] private UILabel _serialNumberLabel;
    [SerializeField] private UILabel _smallPayentLabel;

    [SerializeField] private GameObject _closeButton;

    private bool isOpen = false;

    private string svrID;

    private SpriteNameUtil.ColorType colorType;

    [SerializeField]
    private Dialog _dialog;

    public Dialog dialog{
        get{ return _dialog; }
    }

    public override void InitWithParam(object sceneParams) {
        base.InitWithParam(sceneParams);

        // The cast throws InvalidCastException if anything other than a DialogWindowParams
        // arrives; Open always passes one.
        var param = (DialogWindowParams)sceneParams;

        _dialog.SetUp(param.title, param.body, _buttonParams, param.note, param.colorType);

        svrID = "2";

        colorType = param.colorType;

        if( param.title != string.Empty || param.title != null ){
            isOpen = true;
        }

        if( param.colorType == SpriteNameUtil.ColorType.Blue ){
            _serialNumberSprite.spriteName = "btn_l_blue";
            _smallPayentSprite.spriteName = "btn_l_blue";

            // RGBA components run from 0 to 1, so this gives an opaque dark blue label color to go
            // with the blue button sprite.
            _serialNumberLabel.color = new Vector4(0.0f, 0.13f, 0.2f, 1f);
            _smallPayentLabel.color = new Vector4(0.0f, 0.13f, 0.2f, 1f);
        }
    }

    /// <summary>
    /// ダイアログ表示
    /// </summary>
    /// <param name="title">タイトル</param>
    /// <param name="body">本文</param>
    /// <param name="buttonParams1">ボタンパラメータ1. nullの場合は、何もしない</param>
    /// <param name="buttonParams2">ボタンパラメータ2. nullの場合は表示無し</param>
    /// <param name="onCloseComplete">ダイアログを閉じた後のコールバック</param>
    /// <param name="note">注意書き、表示しない場合はnullを指定</param>
    public static void Open(string title, string body, Button.ButtonParams buttonParams1 = null, Button.ButtonParams buttonParams2 = null,
                             DialogWindowParamsBase.OnCloseComplete onCloseComplete = null, bool isDelayButtonEvent = false, string note = null,
                             SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default) {
        // These are the parameters handed to AddScene, which InitWithParam later casts back and
        // reads.
        var _param = new DialogWindowParams();
        _param.title = title;
        _param.body = body;
        _param.buttonParams1 = buttonParams1;
        _param.buttonParams2 = buttonParams2;
        _param.onCloseComplete = onCloseComplete;
        _param.isDelayButtonEvent = isDelayButtonEvent;
        _param.note = note;
        _param.colorType = colorType;

        Beltelio.Singleton<SceneManager>.Instance.AddScene<MyCardWindow>(null, _param);
    }

    /// <summary>
    /// The two purchase handlers differ only in the type string they send; both use the same server
    /// id and callback.
    /// </summary>
    void OnSerialNumberClick(){
        GalleTec.Utilities.DebugLog("OnSerialNumberClick, Server ID = " + svrID);
        GalleTec.MYCARDAPI.PurchaseMyCard("type_serial_Number", GalleTec.API.GetUserInfo().uid, svrID, OnMyCardCallback);
    }

    void OnSmallPaymentClick () {
        GalleTec.Utilities.DebugLog("OnSmallPaymentClick, Server ID = " + svrID);
        GalleTec.MYCARDAPI.PurchaseMyCard("type_small_Payment", GalleTec.API.GetUserInfo().uid, svrID, OnMyCardCallback);
    }

    void OnMyCardCallback (bool isSuccess, object userData) {
        if( isSuccess ){
        }else{
            GalleTec.Utilities.DebugLog("GalleTecMyCard Code  = " + GalleTec.MYCARDAPI.GetMyCardInfo().code + ", Message = 此帳號未綁定Google Play帳號，麻煩玩家前去綁定");
            string tipTitle = Localization.instance.Get("tip_title");
            string noBindingMessage = Localization.instance.Get("no_binding_message");
            // The error dialog reuses the color type stored in InitWithParam so it matches this
            // window, and it offers a single OK button.
            DialogWindow.Open(tipTitle, noBindingMessage, DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Ok, colorType), null, null, false, null, colorType);
        }
    }

    void OnCloseButtonClick(){
        Close ();
    }

    void Update () {
        svrID = "2";
        // The close button is visible only while isOpen is false.
        _closeButton.SetActive (!isOpen);
    }
}
