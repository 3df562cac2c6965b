/*
 * One window with two layouts, chosen by the type of parameter it is opened with. An UnlockParam
 * gives the unlock layout, either a confirmation with decide and cancel buttons or a result with
 * an OK button. A CabinetUseParam gives the put-in or take-out layout. InitWithParam sets the
 * title, message and close callback, then builds the chosen layout and switches the other layout's
 * root off. Every button closes the window, and OnClose runs the callback unless the cancel button
 * cleared it first.
 */
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;
using Beltelio.Util;

/// <summary>
/// ポケ置き場を説明するウィンドウ.
/// </summary>
public class CabinetMultipurposeWindow : WindowSceneRoot
{
    #region 内部クラス

    /// <summary>
    /// Callback run from OnClose after the base close handling, unless cancel cleared it.
    /// </summary>
    public delegate void OnCloseDelegate();

    /// <summary>
    /// Paramベースクラス.
    /// </summary>
    public abstract class ParamBase
    {
        /// <summary>
        /// Set only through the constructor. InitWithParam copies the title and message into the
        /// labels and the callback into the window.
        /// </summary>
        public string title { get; private set; }
        public string message { get; private set; }
        public OnCloseDelegate onCloseDelegate { get; private set; }

        public ParamBase(string title, string message, OnCloseDelegate onCloseDelegate = null)
        {
            this.title = title;
            this.message = message;
            this.onCloseDelegate = onCloseDelegate;
        }
    }

    /// <summary>
    /// StorageBox解放確認用のウィンドウ用Paramクラス.
    /// </summary>
    public class UnlockParam : ParamBase
    {
        /// <summary>
        /// isResult picks the result layout over the confirmation layout. beforePokeG is shown only
        /// in the result layout and defaults to 0.
        /// </summary>
        public bool isResult { get; private set; }
        public int currentPokeG { get; private set; }
        public int beforePokeG { get; private set; }

        public UnlockParam(string title, string message, bool isResult,
            int currentPokeG, int beforePokeG = 0, OnCloseDelegate onCloseDelegate = null)
            : base(title, message, onCloseDelegate)
        {
            this.isResult = isResult;
            this.currentPokeG = currentPokeG;
            this.beforePokeG = beforePokeG;
        }
    }

    /// <summary>
    /// StorageBoxへの入出庫解説用ウィンドウ用Paramクラス.
    /// </summary>
    public class CabinetUseParam : ParamBase
    {
        public bool isPutIn { get; private set; }
        /// <summary>
        /// Each cabinet value may be null, and a null one hides its row in the put-in or take-out
        /// layout.
        /// </summary>
        public CabinetScene.CabinetValue batCabinet { get; set; }
        public CabinetScene.CabinetValue gloveCabinet { get; set; }
        public CabinetScene.CabinetValue spikeCabinet { get; set; }

        public CabinetUseParam(string title, string message, bool isPutIn,
            CabinetScene.CabinetValue batCabinet, CabinetScene.CabinetValue gloveCabinet,
            CabinetScene.CabinetValue spikeCabinet, OnCloseDelegate onCloseDelegate)
            : base(title, message, onCloseDelegate)
        {
            this.isPutIn = isPutIn;
            this.batCabinet = batCabinet;
            this.gloveCabinet = gloveCabinet;
            this.spikeCabinet = spikeCabinet;
        }
    }

    #endregion

    #region パブリックプロパティ

    #endregion

    #region 共通インスペクタ変数

    /// <summary>
    /// タイトル
    /// </summary>
    [SerializeField]
    private UILabel _title = null;

    /// <summary>
    /// メッセージ
    /// </summary>
    [SerializeField]
    private UILabel _message = null;

    /// <summary>
    /// 背景用UISprite
    /// </summary>
    [SerializeField]
    private UISprite _background = null;

    #endregion

    #region 解除確認用ウィンドウ用インスペクタ変数

    /// <summary>
    /// 解放UI全体ルート
    /// </summary>
    [SerializeField]
    private GameObject _unlockRoot = null;

    /// <summary>
    /// 所持ポケモンGの表示用ラベル
    /// </summary>
    [SerializeField]
    private NumberImage _currentGold = null;

    /// <summary>
    /// 結果UIルート
    /// </summary>
    [SerializeField]
    private GameObject _resultPokeGRoot = null;

    /// <summary>
    /// 解除前ポケゴールドの表示用ラベル
    /// </summary>
    [SerializeField]
    private NumberImage _beforeGold = null;

    /// <summary>
    /// ボタン達のルートオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject _unlockButtonsRoot = null;

    #endregion

    #region 入出庫確認用ウィンドウ用インスペクタ変数

    /// <summary>
    /// 入出庫UI全体ルート
    /// </summary>
    [SerializeField]
    private GameObject _cabinetUseRoot = null;

    /// <summary>
    /// バットポケ室にあるバットポケの数
    /// </summary>
    [SerializeField]
    private GameObject _batAmountRoot = null;

    /// <summary>
    /// バットポケ室にあるバットポケの数
    /// </summary>
    [SerializeField]
    private NumberImage _batAmount = null;

    /// <summary>
    /// グローブポケ室にあるグローブポケの数
    /// </summary>
    [SerializeField]
    private GameObject _gloveAmountRoot = null;

    /// <summary>
    /// グローブポケ室にあるグローブポケの数
    /// </summary>
    [SerializeField]
    private NumberImage _gloveAmount = null;

    /// <summary>
    /// スパイクポケ室にあるスパイクポケの数
    /// </summary>
    [SerializeField]
    private GameObject _spikeAmountRoot = null;

    /// <summary>
    /// スパイクポケ室にあるスパイクポケの数
    /// </summary>
    [SerializeField]
    private NumberImage _spikeAmount = null;

    /// <summary>
    /// 個数表示用
    /// </summary>
    [SerializeField]
    private UITable _amountTable = null;

    #endregion

    #region 結果表示用ウィンドウ用インスペクタ変数

    /// <summary>
    /// Okボタン用GameObject
    /// </summary>
    [SerializeField]
    private GameObject _okButton = null;

    #endregion

    #region プライベートメンバー

    /// <summary>
    /// ウィンドウ起動時のパラメータ
    /// </summary>
    private ParamBase _param;

    /// <summary>
    /// 閉じられた時に実行するコールバック
    /// </summary>
    private OnCloseDelegate _onCloseDelegate;

    #endregion

    #region 定数

    /// <summary>
    /// Local position of the current-gold number in the result layout; the confirmation layout puts
    /// it at Vector3.zero.
    /// </summary>
    private readonly Vector3 UnlockConfirmPokeGPosition = new Vector3(132, 0, 0);

    #endregion
    public override void Awake()
    {
        // The scene file wired the OK button and, under the unlock buttons' root, the decide and cancel buttons.
        UIButtonMessage m = _okButton.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapResult";
        // Pairs of child name and handler name; the loop steps by two, so the array must keep an
        // even length. Each pair adds a UIButtonMessage child under the unlock buttons' root,
        // which calls the handler by name.
        string[] taps = { "_decideButton", "OnTapDecide", "_cancelButton", "OnTapCancel" };
        for (int i = 0; i < taps.Length; i += 2)
        {
            m = NGUITools.AddChild<UIButtonMessage>(_unlockButtonsRoot); m.name = taps[i]; m.target = gameObject; m.functionName = taps[i + 1];
        }
        base.Awake();
    }

    #region パブリック関数
    /// <summary>
    /// ウィンドウを開く.
    /// </summary>
    /// <param name="param">ウィンドウ起動時のパラメータ.</param>
    public static void Open(object param)
    {
        // Any object is accepted, and one that is not a ParamBase leaves the labels and layout
        // untouched.
        SceneManager.Instance.AddScene<CabinetMultipurposeWindow>(null, param);
    }

    #endregion

    #region プライベート関数

    #region 初期設定用関数

    /// <summary>
    /// 共通引数で初期化処理を呼んだ後に呼ばれる
    /// </summary>
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        _param = sceneParam as ParamBase;
        if (_param != null)
        {
            _title.text = _param.title;
            _message.text = _param.message;
            // Set before Setup so that the confirmation layout can replace it with white; the
            // other layouts keep this color.
            _message.color = ColorUtil.HexToColor("662200");
            // Copied into its own field so that cancel can clear it without changing the
            // parameter.
            _onCloseDelegate = _param.onCloseDelegate;
            Setup();
        }


    }

    /// <summary>
    /// ウィンドウのレイアウト類を設定する.
    /// </summary>
    private void Setup()
    {
        // Any ParamBase that is not an UnlockParam is handled as a CabinetUseParam.
        if (_param is UnlockParam)
        {
            SetupUnlock();
        }
        else
        {
            SetupCabinetUse();
        }
    }

    /// <summary>
    /// ストレージボックスの開錠設定用ウインドウの設定を行う.
    /// </summary>
    private void SetupUnlock()
    {
        // Only reached for an UnlockParam, so the cast gives a value here.
        UnlockParam param = _param as UnlockParam;
        _background.spriteName = "window_bg_panel";

        // UIのルートオブジェクトの有効化.
        _unlockRoot.SetActive(true); // 開錠確認ウィンドウ用UI
        _cabinetUseRoot.SetActive(false); // 入出庫ウィンドウ用UI

        // ポケGゴールドの数字を最新にする
        this._currentGold.SetNumber(param.currentPokeG);

        // The result layout shows the gold before and after the unlock, with the OK button. The
        // confirmation layout shows only the current gold, with decide and cancel buttons.
        if (param.isResult)
        {
            // 解錠結果表示用

            // 予め定義された場所に、移動させる
            _currentGold.transform.localPosition = this.UnlockConfirmPokeGPosition;

            _resultPokeGRoot.SetActive(true); // 解錠結果用ポケG
            this._beforeGold.SetNumber(param.beforePokeG);
            _unlockButtonsRoot.SetActive(false); // 解錠確認ウィンドウ用ボタン群
            _okButton.SetActive(true); // OKボタン群
        }
        else
        {
            // 解錠確認用
            // messageの色を白に
            _message.color = Color.white;

            // 予め定義された場所に、移動させる
            this._currentGold.transform.localPosition = Vector3.zero;
            _resultPokeGRoot.SetActive(false); // 解錠結果用ポケG
            _unlockButtonsRoot.SetActive(true); // 解錠確認ウィンドウ用ボタン群
            _okButton.SetActive(false); // OKボタン群
        }
    }

    /// <summary>
    /// ポケ置き場の預入出設定用ウィンドウ設定を行う.
    /// </summary>
    private void SetupCabinetUse()
    {
        CabinetUseParam param = _param as CabinetUseParam;
        // Put-in uses window_bg_panel, and take-out uses window_bg_panel_yellow.
        this._background.spriteName = string.Format("window_bg_panel{0}", param.isPutIn ? string.Empty : "_yellow");

        _unlockRoot.SetActive(false);
        _cabinetUseRoot.SetActive(true);

        // 画面構成 - 後から有効化
        _batAmountRoot.SetActive(false);
        _gloveAmountRoot.SetActive(false);
        _spikeAmountRoot.SetActive(false);

        // Each row reads amount/capacity, e.g. 3 of 10 slots gives 3/10.
        if (param.batCabinet != null)
        {
            _batAmountRoot.SetActive(true);
            _batAmount.SetNumberFormat(string.Format("{0}/{1}", param.batCabinet.amount, param.batCabinet.capacity));
        }
        if (param.gloveCabinet != null)
        {
            _gloveAmountRoot.SetActive(true);
            _gloveAmount.SetNumberFormat(string.Format("{0}/{1}", param.gloveCabinet.amount, param.gloveCabinet.capacity));
        }
        if (param.spikeCabinet != null)
        {
            _spikeAmountRoot.SetActive(true);
            _spikeAmount.SetNumberFormat(string.Format("{0}/{1}", param.spikeCabinet.amount, param.spikeCabinet.capacity));
        }
        // Asks the table to lay out its rows again after rows were switched on or off.
        _amountTable.repositionNow = true;

        // This layout closes only through the OK button.
        this._unlockButtonsRoot.SetActive(false);
        this._okButton.SetActive(true);
    }

    #endregion

    #region イベントハンドラ

    /// <summary>
    /// 解錠確認において、『解錠する』ボタンが押された時に実行される
    /// </summary>
    private void OnTapDecide()
    {
        // Closing keeps the callback, so OnClose runs it.
        Close();
    }

    /// <summary>
    /// 解錠確認において、『解錠しない』ボタンが押された時に実行される
    /// </summary>
    private void OnTapCancel()
    {
        // Clearing the callback first makes the close that follows run no callback.
        _onCloseDelegate = null;
        Close();
    }

    /// <summary>
    /// 解錠結果で『もどる』ボタンが押された時に実行される
    /// </summary>
    private void OnTapResult()
    {
        // Closes with the callback kept, as with decide.
        Close();
    }

    protected override void OnClose()
    {
        // The callback runs after the base close handling.
        base.OnClose();

        if (_onCloseDelegate != null)
        {
            _onCloseDelegate();
        }
    }

    #endregion

    #endregion
}
