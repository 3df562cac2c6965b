/*
 * Keeps the scene's transfer buttons and caution marks in step with feature flags and user data,
 * and sends the two transfer requests. Refresh shows or hides the Lobi, LINE and token-removal
 * buttons and sets their warnings, and both request success paths call it again after changing
 * user data. _isRequesting is true only while an SNS token save is in flight, and the scene reads
 * it to ignore sign-in taps. After Dispose most UI references are null, so Refresh must not run
 * again.
 */
using System;
using UnityEngine;
using Obtero.Logic;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Service;
using Beltelio;

public class MenuSubListTransferManager : IDisposable
{
    private UITable _transferButtonTable;
    private GameObject _removeTransferSnsTokenButton;
    private UISprite _passwordTransferWarning;
    private GameObject _lobiTransferButton;
    private UISprite _lobiTransferWarning;
    private GameObject _lineTransferButton;
    private UISprite _lineTransferWarning;
    private GameObject _lineTransferWithBrowserButton;
    private UISprite _lineTransferWithBrowserWarning;

    /// <summary>
    /// Set just before the token save request and cleared in both its success and error callbacks;
    /// the password request does not touch it.
    /// </summary>
    private bool _isRequesting;
    public bool isRequesting { get { return _isRequesting; } }

    public MenuSubListTransferManager(
        UITable transferButtonTable,
        UISprite passwordTransferWarning,
        GameObject lobiTransferButton,
        UISprite lobiTransferWarning,
        GameObject lineTransferButton,
        UISprite lineTransferWarning,
        GameObject lineTransferWithBrowserButton,
        UISprite lineTransferWithBrowserWarning,
        GameObject removeTransferSnsTokenButton 
    )
    {
        _transferButtonTable = transferButtonTable;
        _passwordTransferWarning = passwordTransferWarning;
        _lobiTransferButton = lobiTransferButton;
        _lobiTransferWarning = lobiTransferWarning;
        _lineTransferButton = lineTransferButton;
        _lineTransferWarning = lineTransferWarning;
        _lineTransferWithBrowserButton = lineTransferWithBrowserButton;
        _lineTransferWithBrowserWarning = lineTransferWithBrowserWarning;
        _removeTransferSnsTokenButton = removeTransferSnsTokenButton;
    }

    public void Refresh()
    {
        // The password caution is switched by enabling the sprite, while the SNS cautions below
        // are switched by sprite name.
        _passwordTransferWarning.enabled = MyUserData.Instance.isPasswordPublishWarning;

        var lobiEnabled = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Lobi_Auth);
        // With Lobi disabled the button is hidden and its warning name is cleared, so no caution
        // from an earlier Refresh remains.
        _lobiTransferButton.SetActive(lobiEnabled);
        if (lobiEnabled)
        {
            _lobiTransferWarning.spriteName = MyUserData.Instance.CheckSnsTokenPublishWarning(SnsType.Lobi) ? "menu_label_caution_2" : string.Empty;
        }
        else
        {
            _lobiTransferWarning.spriteName = string.Empty;
        }

        var lineEnabled = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Line_Auth_V2);
        _lineTransferButton.SetActive(lineEnabled);
        // Both LINE buttons follow the single V2 flag and the same LineV2 token check, so they
        // show the same caution.
        _lineTransferWithBrowserButton.SetActive(lineEnabled);
        if (lineEnabled)
        {
            _lineTransferWarning.spriteName = MyUserData.Instance.CheckSnsTokenPublishWarning(SnsType.LineV2) ? "menu_label_caution_2" : string.Empty;
            _lineTransferWithBrowserWarning.spriteName = MyUserData.Instance.CheckSnsTokenPublishWarning(SnsType.LineV2) ? "menu_label_caution_2" : string.Empty;
        }
        else
        {
            _lineTransferWarning.spriteName = string.Empty;
            _lineTransferWithBrowserWarning.spriteName = string.Empty;
        }

        // The removal entry appears when either SNS sign-in is enabled.
        _removeTransferSnsTokenButton.SetActive(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Lobi_Auth) || ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Line_Auth_V2));

        // Repositioned last so the table lays out after every visibility change above.
        _transferButtonTable.Reposition();
    }

    public void PublishTransferPasswordRequest()
    {
        RegisterService.New().Detail(
            () =>
            {
                // パスワードを既に発行している場合は警告を無視するように記録
                if (MyUserData.Instance.isPasswordPublishWarning)
                {
                    MyUserData.Instance.isCachedPublishePassword = true;
                }

                // Runs before the scene change so the buttons reflect the updated user data.
                Refresh();

                Singleton<SceneManager>
                    .Instance
                    .ChangeScene<MenuTransferScene>();
            },
            metadata =>
            {
                // A suspended password gets a plain error dialog with the server's message; every
                // other error goes to the shared error handler.
                if (metadata.error.errorId == ErrorData.ErrorId.UserPasswordSuspended)
                {
                    Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
                            Localization.instance.Get("error_title"),
                            metadata.message,
                            SystemMessageManager.DialogButtonType.Ok);
                }
                else
                {
                    Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
                }
            }
        ); 
    }

    public void SaveTransferSnsTokenRequest(SnsType snsType, string hashedLocalUserId, string oldHashedLocalUserId = "")
    {
        // A missing token opens a failure dialog and returns before _isRequesting is set, so no
        // request starts and sign-in taps stay allowed.
        if (string.IsNullOrEmpty(hashedLocalUserId))
        {
            DialogWindow.Open(
                Localization.instance.Get("sns_transfer_failure_title"),
                Localization.instance.Get("sns_transfer_failure_body"),
                null
            );

            return;
        }

        _isRequesting = true;

        RegisterService.New().SaveSnsToken(
            snsType,
            hashedLocalUserId,
            oldHashedLocalUserId,
            () =>
            {
                _isRequesting = false;

                // SnsType.Line sets the general hasSnsToken flag; every other type updates that
                // type's own publish condition.
                if (snsType == SnsType.Line)
                {
                    MyUserData.Instance.hasSnsToken = true;
                }
                else
                {
                    MyUserData.Instance.ChangeSNSTokenPublishCondition(snsType, true);
                }
                
                // The message key ends in the enum's integer value; a type whose value is 2, for
                // example, reads sns_save_token_message_2.
                DialogWindow.Open(
                    Localization.instance.Get("sns_save_token_title"),
                    Localization.instance.Get("sns_save_token_message_" + (int)snsType),
                    null
                );
                
                Refresh();
            },
            metadata =>
            {
                _isRequesting = false;
                Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
            }
        );
    }

    public void Dispose()
    {
        _transferButtonTable = null;
        _passwordTransferWarning = null;
        _lobiTransferButton = null;
        _lobiTransferWarning = null;
        _lineTransferButton = null;
        _lineTransferWarning = null;
        _lineTransferWithBrowserButton = null;
        _lineTransferWithBrowserWarning = null;
    }
}
