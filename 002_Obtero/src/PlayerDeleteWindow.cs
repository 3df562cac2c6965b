/*
 * Confirms a player deletion by asking the user to retype a random code. Open adds the window and
 * passes both callbacks in a private Param. InitAsync builds an 8-letter code, shows it, clears
 * the input and disables OK. Each input change enables OK only when the text matches the code. OK
 * or Escape closes the window. Format then calls onDelete with the shown and typed codes when OK
 * was used, or otherwise onCancel.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class PlayerDeleteWindow : WindowSceneRoot {
    private class Param {
        public DeleteDelegate onDelete;
        public CancelDelegate onCancel;
    }

    public delegate void CancelDelegate();
    public delegate void DeleteDelegate(string rawVerificationCode, string verificationCode);

    [SerializeField] private UILabel _rawVerificationCodeLabel = null;
    [SerializeField] private UIInput _input = null;
    [SerializeField] private Button _okButton = null;

    /// <summary>
    /// The code alphabet has 23 lowercase letters and leaves out i, l and o.
    /// </summary>
    private static readonly string codeChar = "abcdefghjkmnpqrstuvwxyz";
    private static readonly int codeLength = 8;
    private bool _isDelete = false;
    private Param _param = null;
    private string _rawVerificationCode = string.Empty;

    /// <summary>本人による削除用のウィンドウを開く</summary>
    public static void Open(DeleteDelegate onDelete, CancelDelegate onCancel) {
        var param = new Param();
        param.onDelete = onDelete;
        param.onCancel = onCancel;
        // The Param arrives through InitWithParam.
        Singleton<SceneManager>.Instance.AddScene<PlayerDeleteWindow>(null, param);
    }
        
    public override void Awake() {
        base.Awake();
        // as the prefab wired: the OK button
        WireTaps(new GameObject[] { _okButton.gameObject }, new string[] { "OnOKButtonClick" });
    }

    public override void InitWithParam(object sceneParam) {
        // The cast throws if any other parameter type is passed.
        _param = (Param)sceneParam;
        base.InitWithParam(sceneParam);
    }

    public override void InitAsync(System.Action onComplete) {
        // Without a Param the window completes initialisation with no code, and Format then calls
        // neither callback.
        if (_param == null) {
            Debug.LogError("_param is null");
            base.InitAsync(onComplete);
            return;
        }
        // ランダムでコードを作成
        _rawVerificationCode = string.Empty;
        for (int i = 0; i < codeLength; ++i) {
            // Unity's integer Random.Range excludes its maximum, so each index is from 0 to 22.
            int rand = Random.Range(0, codeChar.Length);
            _rawVerificationCode += codeChar[rand];
        }
        // The input length is capped at the code length, 8 characters.
        _input.characterLimit = codeLength;

        // ランダム文字列
        _rawVerificationCodeLabel.text = _rawVerificationCode;
        // 入力欄は空に
        _input.value = string.Empty;
        // OK stays disabled until onValueChange sees a match.
        _okButton.IsEnabled = false;
        base.InitAsync(onComplete);
    }

    private void OnOKButtonClick() {
        _isDelete = true;
        Close();
    }

    private void OnCancelButtonClick() {
        _isDelete = false;
        Close();
    }

    public override void Init() {
        base.Init();
        // The change handler is registered here and removed in Format.
        EventDelegate.Add(_input.onChange, onValueChange);
    }        
        
    public override void Format() {
        if (_param != null) {
            // onDelete receives both strings. OK was only enabled when they matched.
            if (_isDelete && _param.onDelete != null) {
                _param.onDelete(this._rawVerificationCode, this._input.value);
            } else if(_param.onCancel != null) {
                _param.onCancel();
            }
        }

        // Clearing the Param keeps a second Format from calling either callback again.
        _param = null;
        base.Format();
        EventDelegate.Remove(_input.onChange, onValueChange);
    }

    public void onValueChange() {
        // Only an exact match enables OK. For example, with the code "abcdefgh", the input
        // "abcdefg" keeps OK disabled.
        _okButton.IsEnabled = _input.value.CompareTo(_rawVerificationCode) == 0;
    }

    private void Update() {
        // The Escape key, which is also Android's back button, closes the window as a cancel.
        if(Input.GetKeyDown(KeyCode.Escape)) {
            OnCancelButtonClick();
        }
    }    
}
