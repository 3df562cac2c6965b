/*
 * Composes and sends a mail to one user, and keeps the unsent text in a JSON cache so it can be
 * resumed later. CheckAndOpen asks the profile service for the friend status, and it opens the
 * window through Open and the scene manager only when that status equals FRIEND_STATUS_FRIEND. The
 * scene manager hands the SceneParam to InitWithParam. StartScene then runs a coroutine that may
 * offer to resume the cached draft before showing the input. Each text change refreshes the
 * remaining count and the send button and saves the draft; a successful send shows the complete
 * panel and deletes the cache, and closing with text asks whether to keep it.
 */
using Obtero.Assets;
using Obtero.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SendMailWindow : WindowSceneRoot {
    [SerializeField]
    private GameObject _inputPanel;

    [SerializeField]
    private GameObject _completePanel;

    [SerializeField]
    private UILabel _remainingLabel;

    [SerializeField]
    private UIScrollView _inputScrollView;

    [SerializeField]
    private UIInput _input;

    [SerializeField]
    private Button _sendButton;

    [SerializeField]
    private GameObject _openInputCollider;

    [SerializeField]
    private GameObject _closeInputCollider;

    [SerializeField]
    private UILabel _destinationUserName;

    /// <summary>
    /// Recipient for the send. InitWithParam sets it, resuming a draft replaces it with the cached
    /// recipient, and Format clears it.
    /// </summary>
    private SendMailWindow.SceneParam _sceneParam;

    /// <summary>
    /// Bar size seen on the last Update; a different size means the text height changed, which
    /// triggers a scroll. Init resets it to 1.
    /// </summary>
    private float _lastScrollBarSize = 1f;

    /// <summary>
    /// Character limit. It sets the validator's maxWidth, the cut applied to a resumed draft and
    /// the base of the remaining count.
    /// </summary>
    private readonly int MAX_SYLLABLE_NUM = 512;

    private const int FRIEND_STATUS_FRIEND = 3;

    private InputValidator _inputValidator;

    /// <summary>
    /// Persists a single draft under the key send_mail_cache. It is saved on every text change and
    /// on the keep choice in TryClose, and removed after a send or a discard.
    /// </summary>
    private JsonCacheManager<CacheData> _cacheManager = new JsonCacheManager<CacheData>("send_mail_cache");

    /// <summary>
    /// Draft being edited. It stays null until CoStartScene loads or creates it, so
    /// OnChangeInputSyllable skips saving before then.
    /// </summary>
    private CacheData _cacheData;

    /// <summary>
    /// Passed through AddScene to InitWithParam; the parameterless form leaves targetUserId at 0
    /// and the name empty.
    /// </summary>
    public class SceneParam {
        public long targetUserId;

        public string targetUserName;

        public SceneParam(long targetUserId, string targetUserName) {
            this.targetUserId = targetUserId;
            this.targetUserName = targetUserName;
        }

        public SceneParam() {
            this.targetUserName = string.Empty;
        }
    }

    /// <summary>
    /// Draft record for the cache: the recipient is fixed when it is created, and only text changes
    /// as the user types.
    /// </summary>
    [Serializable]
    public class CacheData : IExportable {
        public readonly long targetUserId;
        public readonly string targetUserName;
        public string text;

        public CacheData(long targetUserId, string targetUserName, string text) {
            this.targetUserId = targetUserId;
            this.targetUserName = targetUserName;
            this.text = text;
        }
    }

    public static void Open(long targetUserId, string targetUserName) {
        var sceneParam = new SceneParam(targetUserId, targetUserName);
        Beltelio.Singleton<SceneManager>.Instance.AddScene<SendMailWindow>(null, sceneParam, false);
    }

    /// <summary>
    /// Static, so it spans all window instances: a second CheckAndOpen while a profile request is
    /// pending does nothing. Both callbacks clear it.
    /// </summary>
    private static bool _inCheck = false;
    public static void CheckAndOpen(long targetUserId) {
        if (_inCheck) {
            return;
        }

        _inCheck = true;
        var profileService = ProfileServiceGenerated.New();
        profileService.Simple(targetUserId, null, OnSuccessCanSendMail, OnFailureCanSendMail);
    }

    /// <summary>
    /// A friendStatus other than FRIEND_STATUS_FRIEND shows an OK-only dialog and leaves the window
    /// closed. Otherwise the window opens with the profile's userId and name.
    /// </summary>
    private static void OnSuccessCanSendMail(Obtero.Models.Data.ProfilePlayerSimpleData player, int friendStatus) {
        _inCheck = false;
        if (friendStatus != FRIEND_STATUS_FRIEND) {
            Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
              Localization.instance.Get("mail_send_not_friend_error_title"),
              Localization.instance.Get("mail_send_not_friend_error_message"),
              SystemMessageManager.DialogButtonType.Ok,
              null,
              SeId.Button,
              SystemMessageManager.DialogButtonType.None,
              null,
              SeId.Button,
              null,
              null
            );
            return;
        }
        Open(player.userId, player.name);
    }

    private static void OnFailureCanSendMail(Obtero.Models.Data.Metadata metadata) {
        _inCheck = false;
        Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
    }

    public override void Awake() {
        // The scene file's input carried an InputValidator, and it wired the send button's tap.
        if (_input.GetComponent<InputValidator>() == null) _input.gameObject.AddComponent<InputValidator>();
        _sendButton.onClicked = OnTapSendMail;
        base.Awake();
        WireTaps("OnTapCancel", "OnTapClose"); // as the prefab wired
    }

    public override void Init() {
        base.Init();

        // Turned off while the window is in use; Format turns it back on.
        KeyboardReturnKeyHacker.returnKeyDone = false;

        this._input.multiline = true;
        this._input.value = string.Empty;
        // Handlers from an earlier Init are dropped before they are added again below. The scroll
        // bar, panel offset and clip region are also reset, so a reopened window starts from the
        // same layout.
        this._input.onChange.Clear();
        this._lastScrollBarSize = 1f;
        this._inputScrollView.verticalScrollBar.value = this._lastScrollBarSize;
        UIPanel panel = this._inputScrollView.GetComponent<UIPanel>();
        panel.transform.localPosition = Vector3.zero;
        panel.clipRange = new Vector4(0.0f, 0f, 520f, 500f);

        this._inputValidator = this._input.GetComponent<InputValidator>();
        this._inputValidator.maxWidth = MAX_SYLLABLE_NUM;
        EventDelegate.Add(this._input.onChange, OnChangeInputSyllable);
        // Keyboard submit and cancel both close the input the same way.
        EventDelegate.Add(this._input.onSubmit, OnCloseInput);
        EventDelegate.Add(this._input.onCancel, OnCloseInput);

        this._inputPanel.SetActive(true);
    }

    public override void Format() {
        // Cleared so a later opening can't reuse this recipient.
        this._sceneParam = null;
        KeyboardReturnKeyHacker.returnKeyDone = true;

        base.Format();
    }

    public override void InitWithParam(object sceneParam) {
        base.InitWithParam(sceneParam);

        // A null parameter keeps the current _sceneParam.
        if (sceneParam != null) {
            this._sceneParam = (SendMailWindow.SceneParam)sceneParam;
        }
    }

    public override void StartScene() {
        StartCoroutine(CoStartScene());
    }

    /// <summary>
    /// Runs as a coroutine so it can wait for the resume dialog before it calls base.StartScene.
    /// </summary>
    private IEnumerator CoStartScene() {
        var hasCache = false;
        var waitFrame = true;
        var shouldResume = false;
        // A cached draft counts only when its text is non-empty; an empty one is treated as no
        // draft.
        if (_cacheManager.TryLoad(out _cacheData)) {
            hasCache = _cacheData.text.Length > 0;
        }

        if (hasCache) {
            Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
              Localization.instance.Get("mail_send_resume_from_cache_title"),
              string.Format(Localization.instance.Get("mail_send_resume_from_cache_body"), _cacheData.targetUserName),
              SystemMessageManager.DialogButtonType.No,
              () => {
                  waitFrame = false;
                  shouldResume = false;
              },
              SeId.Button,
              SystemMessageManager.DialogButtonType.Yes,
              () => {
                  waitFrame = false;
                  shouldResume = true;
              },
              SeId.Button,
              null,
              null
            );

            // Yields one frame at a time until either dialog button clears waitFrame.
            while (waitFrame) {
                yield return null;
            }
        }

        base.StartScene();
        // Resuming swaps in the draft's recipient, so the window can address a different user than
        // the one it was opened for.
        if (shouldResume) {
            string name = this._cacheData.targetUserName;
            long targetUserId = this._cacheData.targetUserId;
            this._sceneParam = new SendMailWindow.SceneParam(targetUserId, name);
            _input.value = _cacheData.text;
        }
        else {
            // Declining, or having no draft, deletes the cache and starts a new draft for the
            // recipient from InitWithParam, so _sceneParam must be set by this point.
            _cacheManager.TryRemove();
            _cacheData = new CacheData(_sceneParam.targetUserId, _sceneParam.targetUserName, string.Empty);
        }
        this._destinationUserName.text = this._sceneParam.targetUserName;
        // A draft longer than the limit is cut: 600 characters keep the first 512.
        if (this._input.value.Length > this.MAX_SYLLABLE_NUM) {
            this._input.value = this._input.value.Substring(0, this.MAX_SYLLABLE_NUM);
        }
        this._remainingLabel.text = this.GetRemainingLabel(this.MAX_SYLLABLE_NUM, this._input.value);
        this._completePanel.SetActive(false);
        // Selects the input right away, so the field is open as the scene starts.
        OnOpenInput();
        yield break;
    }

    /// <summary>
    /// Only one of the two colliders is active at a time: the open collider while the input is
    /// closed, and the close collider while it is open.
    /// </summary>
    private void OnOpenInput() {
        if (!this._input.isSelected) {
            this.Input(true);
        }

        this._openInputCollider.SetActive(false);
        this._closeInputCollider.SetActive(true);
    }

    private void OnCloseInput() {
        if (this._input.isSelected) {
            this.Input(false);
        }

        this._openInputCollider.SetActive(true);
        this._closeInputCollider.SetActive(false);
    }

    /// <summary>
    /// Sends OnSelect to the input so it is selected or deselected as if tapped; no receiver is
    /// required.
    /// </summary>
    private void Input(bool isOpen) {
        this._input.SendMessage("OnSelect", isOpen, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Runs on each text change. It refreshes the count and the button and saves the draft at once,
    /// so unsent text survives an interruption.
    /// </summary>
    private void OnChangeInputSyllable() {
        this._remainingLabel.text = GetRemainingLabel(MAX_SYLLABLE_NUM, this._input.value);
        if (this._cacheData != null) {
            this._cacheData.text = this._input.text;
            this._cacheManager.TrySave(this._cacheData);
        }
    }

    /// <summary>
    /// While the input is selected, a changed bar size means the text grew or shrank. The bar is
    /// then set to value 1 and the view is held within its bounds.
    /// </summary>
    private void Update() {
        if (this._input.isSelected && (double)this._inputScrollView.verticalScrollBar.barSize != (double)this._lastScrollBarSize) {
            this._lastScrollBarSize = this._inputScrollView.verticalScrollBar.barSize;
            this._inputScrollView.verticalScrollBar.value = 1f;
            this._inputScrollView.RestrictWithinBounds(true, false, true);
        }
    }

    /// <summary>
    /// The count is max minus the current length, so 500 characters out of 512 show 12. The send
    /// button is enabled only while the validator reports valid input.
    /// </summary>
    private string GetRemainingLabel(int max, string inputSyllable) {
        int length = max - inputSyllable.Length;
        this._sendButton.IsEnabled = this._inputValidator.isValid;
        return string.Format(Localization.instance.Get("syllable_remaining_label"), length);
    }

    /// <summary>
    /// Sends to the current recipient; a null value is sent as an empty string.
    /// </summary>
    private void OnTapSendMail() {
        MailService mailService = MailServiceGenerated.New();
        string message = this._input.value;
        if (string.IsNullOrEmpty(message)) {
            message = string.Empty;
        }
        mailService.Send(this._sceneParam.targetUserId, message, new MailServiceGenerated.OnSuccessSend(this.OnSuccessSendMail), new AbstractService.OnFailure(this.OnFailureSendMail));
    }

    /// <summary>
    /// Only a successful send deletes the draft. On failure the error goes to the shared handler
    /// and the cached text stays.
    /// </summary>
    private void OnSuccessSendMail() {
        this._inputPanel.SetActive(false);
        this._completePanel.SetActive(true);
        this._cacheManager.TryRemove();
    }

    private void OnFailureSendMail(Obtero.Models.Data.Metadata metadata) {
        Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
    }

    private void OnTapCancel() {
        TryClose();
    }

    private void OnTapClose() {
        Close();
    }

    /// <summary>
    /// Deselects the input before the base close runs.
    /// </summary>
    public override void Close() {
        OnCloseInput();
        base.Close();
    }

    /// <summary>
    /// Handlers are cleared before the value is emptied, so clearing the value doesn't run
    /// OnChangeInputSyllable and save an empty draft.
    /// </summary>
    protected override void OnClose() {
        this._input.onChange.Clear();
        this._input.value = string.Empty;
        base.OnClose();
    }

    /// <summary>
    /// Whitespace-only text, or a hidden input panel as after a send, closes at once and returns
    /// true. Otherwise a confirmation opens and false is returned: its No button deletes the draft
    /// and its Yes button saves the current text, and both then close.
    /// </summary>
    public override bool TryClose() {
        if (this._inputPanel.activeSelf && this._input.value.Trim().Length > 0) {
            Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
              Localization.instance.Get("mail_send_cancel_confirm_title"),
              Localization.instance.Get("mail_send_cancel_confirm_message"),
              SystemMessageManager.DialogButtonType.No,
              () => {
                  this._cacheManager.TryRemove();
                  this.Close();
              },
              SeId.Button,
              SystemMessageManager.DialogButtonType.Yes,
              () => {
                  this._cacheData.text = _input.value;
                  this._cacheManager.TrySave(this._cacheData);
                  this.Close();
              },
              SeId.Button,
              null,
              "sendMailCancelConfirmDialog");
            return false;
        }
        Close();
        return true;
    }
}
