/*
 * Offers ways to transfer a player and routes each one to its next step. The code transfer closes
 * this menu and then opens the confirm window, wrapping the code-transfer delegate from
 * WindowParam. CoLobiTransfer first bootstraps when no world is loaded, then opens the world's
 * auth URI and waits for the app to resume. OnPause reads the returned URL, switches world and
 * host, and hands the token to the SNS-transfer delegate. Each path ends through Close or
 * DialogClose, and the follow-up action runs from OnClose.
 */
using System.Collections;
using System.Collections.Generic;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using UnityEngine;

public class PlayerTransferMenuDialogWindow : WindowSceneRoot
{
    private System.Action _onCloseAction;
    private WindowParam _param;
    /// <summary>
    /// Checked by the tap handlers; DialogClose resets it to false.
    /// </summary>
    private bool _isRequesting;
    [SerializeField]
    List<RelativeScale> _relativeScales;

    /// <summary>
    /// Callbacks supplied by the caller: the code and SNS transfers, the bootstrapper, and the
    /// follow-ups for bootstrap success and failure.
    /// </summary>
    public class WindowParam
    {
        private PlayerTransferDialogWindow.PlayerTransfer _playerTransfer;
        private PlayerSnsTransfer _playerSnsTransfer;
        private BootStrapper _bootStrapper;
        private OnSuccessBootstrap _onSuccessBootstrap;
        private OnFailureBootstrap _onFailedBootstrap;

        public WindowParam(
            PlayerTransferDialogWindow.PlayerTransfer playerTransfer,
            PlayerSnsTransfer playerSnsTransfer,
            BootStrapper bootStrapper,
            OnSuccessBootstrap onSuccessBootstrap,
            OnFailureBootstrap onFailedBootstrap
            )
        {
            this.playerTransfer = playerTransfer;
            this.playerSnsTransfer = playerSnsTransfer;
            this.bootStrapper = bootStrapper;
            this.onSuccessBootstrap = onSuccessBootstrap;
            this.onFailedBootstrap = onFailedBootstrap;
        }

        public PlayerTransferDialogWindow.PlayerTransfer playerTransfer
        {
            get { return _playerTransfer; }
            private set { _playerTransfer = value; }
        }

        public PlayerSnsTransfer playerSnsTransfer
        {
            get { return _playerSnsTransfer; }
            private set { _playerSnsTransfer = value; }
        }

        public BootStrapper bootStrapper
        {
            get { return _bootStrapper; }
            private set { _bootStrapper = value; }
        }

        public OnSuccessBootstrap onSuccessBootstrap
        {
            get { return _onSuccessBootstrap; }
            private set { _onSuccessBootstrap = value; }
        }

        public OnFailureBootstrap onFailedBootstrap
        {
            get { return _onFailedBootstrap; }
            private set { _onFailedBootstrap = value; }
        }
    }
    /// <summary>
    /// The transfer delegate gets a WindowClose so it can close this window and choose what runs
    /// afterwards.
    /// </summary>
    public delegate void PlayerSnsTransfer(SnsType snsType, string token, string oldToken, WindowClose close);
    public delegate void WindowClose(System.Action completeColose);
    /// <summary>
    /// Receives continuations that the receiver must call to end the wait in CoLobiTransfer.
    /// </summary>
    public delegate void OnSuccessBootstrap(BootStrapper.OnSuccessBootStrap onSuccess, BootStrapper.OnFailureBootStrap onFailure);
    public delegate void OnFailureBootstrap(Metadata metadata);

    public override void InitWithParam(object sceneParam)
    {
        foreach (RelativeScale relativeScale in _relativeScales)
        {
            relativeScale.enabled = true;
            relativeScale.CalculateScale();
        }
        base.InitWithParam(sceneParam);
        _param = sceneParam as WindowParam;
    }

    private void OnTapPlayerCodeTransferButton()
    {
        _onCloseAction = () =>
        {
            // Runs from OnClose, so the confirm window opens after this menu has closed.
            SceneManager.Instance.AddScene<PlayerTransferConfirmDialogWindow>(null, new PlayerTransferDialogWindow.WindowParam(_param.playerTransfer));
        };
        Close();
    }

    private void OnTapLineTransferButton()
    {
        if (_isRequesting || IsResuming())
        {
            return;
        }
    }

    /// <summary>
    /// Ignored while a request, a resume task or a load is in progress.
    /// </summary>
    private void OnTapLobiTransferButton()
    {
        if (_isRequesting || IsResuming())
        {
            return;
        }
        StartCoroutine(CoLobiTransfer());
    }

    private IEnumerator CoLobiTransfer()
    {
        // With no current world, the bootstrap runs first. The coroutine checks every frame until
        // a callback clears isBootStrapping.
        if (MyUserData.Instance.currentWorld == null)
        {
            Metadata errorMetaData = null;
            bool isBootStrapping = true;

            _param.bootStrapper.BootStrap(
                () =>
                {
                    // A successful bootstrap hands over to onSuccessBootstrap, and its success or
                    // failure ends the wait. A failure at either step records its metadata.
                    _param.onSuccessBootstrap(
                        () => { isBootStrapping = false; },
                        (meta) =>
                        {
                            errorMetaData = meta;
                            isBootStrapping = false;
                        }
                        );
                },
                (meta) =>
                {
                    errorMetaData = meta;
                    isBootStrapping = false;
                }
            );

            while (isBootStrapping)
            {
                yield return 0;
            }

            if (errorMetaData != null)
            {
                // On an error the menu closes, and the failure callback runs from OnClose.
                DialogClose(() => { _param.onFailedBootstrap(errorMetaData); });
                yield break;
            }
        }

        WorldData world = MyUserData.Instance.currentWorld;

        // When the game function is disabled, the menu closes and a notice dialog opens after it.
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Lobi_Auth))
        {
            Application.OpenURL(world.lobiOauthUri);
            // OnPause catches the app's return from the auth page.
            ApplicationManager.Instance.onPause += OnPause;
        }
        else
        {
            _onCloseAction = () =>
            {
                DialogWindow.Open(
                    Localization.instance.Get("disable_function_access_title"),
                    Localization.instance.Get("disable_function_access_message"),
                    new Button.ButtonParams("btn_txt_close", null, SeId.Button), null, null, false);
            };
            Close();
        }
    }

    /// <summary>
    /// Only a resume acts. A return URL with the expected marker supplies the token and the world
    /// id. The world and host are switched to that world, and the token goes to the SNS-transfer
    /// delegate with DialogClose. The handler unsubscribes on every resume, whether the URL matched
    /// or not.
    /// </summary>
    void OnPause(bool isPause)
    {
        if (!isPause)
        {
            string urlScheme = UrlSchemeReader.ReadUrlScheme();

            if (!string.IsNullOrEmpty(urlScheme) && urlScheme.Contains("lobi.com.beltelio.koshien-pocket"))
            {
                Dictionary<string, string> parameters = UrlUtil.GetParametersFromUrl(urlScheme, UrlUtil.lobiParameters);
                string lobiToken = parameters["token"];
                int worldId = int.Parse(parameters["world"]);

                MyUserData.Instance.worldId = worldId;
                WorldData world = MasterDataManager.GetWorld(worldId);
                MasterDataManager.ChangeHost(world);

                _param.playerSnsTransfer(SnsType.Lobi, lobiToken, string.Empty, DialogClose);
            }
            ApplicationManager.Instance.onPause -= OnPause;
        }
    }

    /// <summary>
    /// Clears the busy flag and stores the action that OnClose will run.
    /// </summary>
    private void DialogClose(System.Action onCloseAction)
    {
        _isRequesting = false;
        _onCloseAction = onCloseAction;
        Close();
    }

    private void OnTapCloseButton()
    {
        if (_isRequesting || IsResuming())
        {
            return;
        }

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

    /// <summary>
    /// The back key follows the close button's rules and always reports that it was handled.
    /// </summary>
    public override bool TryClose()
    {
        OnTapCloseButton();
        return true;
    }

    /// <summary>
    /// True while a resume task, a scene load or a loading display is active.
    /// </summary>
    private bool IsResuming()
    {
        return ApplicationManager.Instance.isWorkingResumeTask || SceneManager.Instance.isLoading || LoadingManager.Instance.IsDisplayingLoadings();
    }
}
