/*
 * MenuSubListScene.Awake adds this script to the other-menu table and points button messages at
 * it, so these private handlers run by name when their entries are tapped. Each handler either
 * changes scene through the SceneManager singleton or starts an asynchronous GalleTec.API call
 * whose callback reads the matching result info and opens a dialog. A successful account transfer
 * or switch ends in GalleTec.API.RestartApp once OK is pressed.
 */
using Beltelio;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;

/// <summary>
/// Tap handlers for the "other" menu entries, mostly calls to the GalleTec publisher API and the
/// callbacks that handle their results.
/// </summary>
public class MenuSubOther : Beltelio.Scene.BaseScript
{
    private void OnTapGoldInformation()
    {
        Singleton<SceneManager>.Instance.ChangeScene<MenuGoldInformationScene>();
    }

    private void OnTapCoinInformation()
    {
        Singleton<SceneManager>.Instance.ChangeScene<MenuCoinInformationScene>();
    }

    /// <summary>
    /// Name and rank become strings by concatenation, so a null name does not throw here.
    /// </summary>
    private void OnTapTransfer()
    {
        string pName = MyUserData.Instance.mainPlayer.name + "";
        string lv = MyUserData.Instance.mainPlayer.rank + "";
        GalleTec.API.TransferAccount(pName, lv, OnTransferCallBack);
    }

    private void OnTapCredit()
    {
        ChangeLongTextScene("header_menu_credit", Obtero.Assets.AssetInfo.GetCreditText());
    }

    private void OnTapCopyright()
    {
        ChangeLongTextScene("header_menu_copyright", Obtero.Assets.AssetInfo.GetCopyrightText());
    }

    /// <summary>
    /// Looks up the loaded MenuSubListScene and passes it with the localized header, used for both
    /// title arguments, and the bundle and asset names of the text to show.
    /// </summary>
    private void ChangeLongTextScene(string titleKey, Obtero.Assets.AssetInfo assetInfo)
    {
        var scene = Singleton<SceneManager>
            .Instance
            .GetScene<MenuSubListScene>();

        var header = Localization.instance.Get(titleKey);
        Singleton<SceneManager>
            .Instance
            .ChangeScene<LongTextScene>(new LongTextScene.Param(scene, header, header, assetInfo.AssetBundleName, assetInfo.AssetName));
    }

    /// <summary>
    /// The common campaign wins when both serial functions are enabled; isSlideOut is cleared on
    /// the list scene only on that path and only when that scene is loaded.
    /// </summary>
    private void OnTapSerialCode()
    {
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Common_Serial_Campaign))
        {
            var scene = Singleton<SceneManager>.Instance.GetScene<MenuSubListScene>();
            if (scene != null)
            {
                scene.isSlideOut = false;
            }

            Singleton<SceneManager>
                .Instance
                .ChangeScene<CommonSerialCampaignScene>();
        }
        else if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Serial_Campaign))
        {
            Singleton<SceneManager>
                .Instance
                .ChangeScene<SerialCampaignScene>();
        }
        else
        {
            DialogWindow.Open(
                Localization.instance.Get("error_title"),
                Localization.instance.Get("change_scene_validate_error_message"),
                new Button.ButtonParams(Button.CommonButtonSpriteName.Close, null, SeId.Cancel)
            );
        }
    }

    private void OnTapPrivacyProlicy()
    {
        Singleton<SceneManager>
            .Instance
            .ChangeScene<MenuPrivacyProlicyScene>();
    }

    private void OnTapStarRating()
    {
        string uid = GalleTec.API.GetUserInfo().uid;
        // The last underscore-separated part of the uid is sent; a uid of a_b_c gives c, and a uid
        // with no underscore is sent whole.
        string[] uidParts = uid.Split('_');
        GalleTec.API.NewStarRating(1, "0", uidParts[uidParts.Length - 1], OnNewRatingCallback);
    }

    private void OnTapSupport()
    {
        string uid = GalleTec.API.GetUserInfo().uid + "";

        GalleTec.API.Support("0", uid);
    }

    private void OnTapWebLogin()
    {
        GalleTec.API.WebLogin(OnWebLoginCallBack);
    }

    /// <summary>
    /// On success the dialog's only button restarts the app; on failure a dialog opens and the
    /// failure is logged, with no retry.
    /// </summary>
    private void OnTransferCallBack(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            DialogWindow.Open(
                Localization.instance.Get("tip_title"),
                Localization.instance.Get("transfer_succes_massage"),

                new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, () =>
                {
                    GalleTec.API.RestartApp();
                })
            );
        }
        else
        {
            DialogWindow.Open(
                Localization.instance.Get("tip_title"),
                Localization.instance.Get("transfer_fail_massage")
            );

            GalleTec.Utilities.DebugLog("galletec Transfer fail");
        }
    }

    private void OnRatingCallback(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            var starRatingInfo = GalleTec.API.GetStarRatingInfo();

            GalleTec.Utilities.DebugLog("StarRating status :" + starRatingInfo.status);
            if (starRatingInfo.status == 1)
            {
                GalleTec.Utilities.DebugLog("StarRating success");
                // The RatingEventLog preference is written once, on the first successful rating;
                // later successes leave it at 1.
                if (StickyPlayerPrefs.GetInt("RatingEventLog", 0) == 0)
                {
                    StickyPlayerPrefs.SetInt("RatingEventLog", 1);
                }
            }
            else
            {
                GalleTec.Utilities.DebugLog("StarRating fail");
            }
        }
        else
        {
            var starRatingInfo = GalleTec.API.GetStarRatingInfo();
            // A dialog opens only for the error text Unknown Error; other failures are just
            // logged.
            if (starRatingInfo.error == "Unknown Error")
            {
                DialogWindow.Open(
                    Localization.instance.Get("tip_title"),
                    "請前去確認帳號是否綁定"
                );
            }
            GalleTec.Utilities.DebugLog("StarRating fail");
        }
    }

    private void OnWebLoginCallBack(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            var webLoginInfo = GalleTec.API.GetWebLoginInfo();

            GalleTec.Utilities.DebugLog("WebLogin success");
            GalleTec.Utilities.DebugLog("WebLogin account :" + webLoginInfo.account);

            // The localized template receives account, password and tip as arguments 0, 1 and 2;
            // only the account is written to the log.
            var message = string.Format(Localization.instance.Get("web_login_message"), webLoginInfo.account, webLoginInfo.password, Localization.instance.Get("web_login_tip"));
            WebInfoWindow.Open("帳號資訊", message);
        }
        else
        {
            DialogWindow.Open(
                Localization.instance.Get("tip_title"),
                Localization.instance.Get("web_login_fail")
            );

            GalleTec.Utilities.DebugLog("WebLogin fail");
        }
    }

    //switch
    public void OnTapSwitch()
    {
        GalleTec.API.AccountSwitchAndBind(OnSwitchCallback);
    }

    private void OnSwitchCallback(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            var message = string.Empty;
            var type = GalleTec.API.GetSwitchAndBindInfo().type;
            // Binding and Switch pick the message; any other type leaves it unset, yet the dialog
            // still opens and OK still restarts the app.
            if (type == "Binding")
            {
                message = Localization.instance.Get("binding_success_message");
            }
            else if (type == "Switch")
            {
                message = Localization.instance.Get("switch_success_message");
            }

            DialogWindow.Open(
                Localization.instance.Get("tip_title"),
                message,
                new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, () =>
                {
                    GalleTec.API.RestartApp();
                })
            );
        }
        else
        {
            GalleTec.Utilities.DebugLog("galletec Switch fail");

            // On failure a dialog opens only when the info reports the operation as cancelled;
            // otherwise the failure is only logged.
            if (GalleTec.API.GetSwitchAndBindInfo().isCancelled)
            {
                DialogWindow.Open(
                    Localization.instance.Get("tip_title"),
                    Localization.instance.Get("switch_fail_message")
                );
            }
        }
    }

    private void OnNewRatingCallback(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            var newStarRatingInfo = GalleTec.API.GetNewStarRatingInfo();

            GalleTec.Utilities.DebugLog("Status :" + newStarRatingInfo.status + ", Selection :" +
                newStarRatingInfo.selection + ", Message :" + newStarRatingInfo.message);

            // Status 1 sends the reward request, status -1 shows the rating failure, and any other
            // status does nothing beyond the log line.
            if (newStarRatingInfo.status == 1)
            {
                // リワード配布
                AdService
                    .New()
                    .SendReward(
                        8,
                        OnSuccessSendReward,
                        meta =>
                        {
                            DialogWindow.Open(
                                Localization.instance.Get("reward_fail_title"),
                                Localization.instance.Get("reward_fail_message")
                            );
                        }
                    );
            }

            else if (newStarRatingInfo.status == -1)
            {
                DialogWindow.Open(
                    Localization.instance.Get("tip_title"),
                    Localization.instance.Get("star_rating_fail"));
            }
        }
        else
        {
            GalleTec.Utilities.DebugLog("New StarRating fail");
        }
    }

    /// <summary>
    /// Shows the message from the reward response; the remaining count is not used here.
    /// </summary>
    private void OnSuccessSendReward(string message, int todayRemainingTimes)
    {
        DialogWindow.Open(
            Localization.instance.Get("tip_title"),
            message
        );
    }
}
