/*
 * Collects a user code and password and passes them, with a close callback, to the delegate in
 * WindowParam. The delegate decides when the window closes. It calls the given WindowClose with an
 * action, which DialogClose stores and OnClose runs. The No button and the back key close without
 * running anything.
 */
using UnityEngine;

public class PlayerTransferDialogWindow : WindowSceneRoot
{
    private WindowParam _param;
    private System.Action _onCloseAction;
    [SerializeField]
    private UILabel _userCode;
    [SerializeField]
    private UILabel _password;

    public delegate void PlayerTransfer(string userCode, string password, WindowClose close);
    public delegate void WindowClose(System.Action completeClose);

    public class WindowParam
    {
        private PlayerTransfer _playerTransfer;

        public WindowParam(PlayerTransfer playerTransfer)
        {
            this.playerTransfer = playerTransfer;
        }

        public PlayerTransfer playerTransfer
        {
            get { return _playerTransfer; }
            private set { _playerTransfer = value; }
        }

        /// <summary>
        /// Forwards to the delegate once and then drops it, so any Yes tap after the first does
        /// nothing.
        /// </summary>
        public void OnTransfer(string userCode, string password, WindowClose close)
        {
            if (_playerTransfer != null)
            {
                _playerTransfer(userCode, password, close);
                _playerTransfer = null;
            }
        }
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        _param = sceneParam as WindowParam;
    }

    private void OnYesButtonClick()
    {
        if (_param != null)
        {
            _param.OnTransfer(_userCode.text, _password.text, DialogClose);
        }
    }

    /// <summary>
    /// Given to the delegate as its close callback; the action it receives runs from OnClose.
    /// </summary>
    private void DialogClose(System.Action onCloseAction)
    {
        _onCloseAction = onCloseAction;
        Close();
    }

    private void OnNoButtonClick()
    {
        Close();
    }

    protected override void OnClose()
    {
        if (_onCloseAction != null)
        {
            _onCloseAction.Invoke();
            _onCloseAction = null;
        }

        base.OnClose();
    }

    public override bool TryClose()
    {
        OnNoButtonClick();
        return true;
    }
}
