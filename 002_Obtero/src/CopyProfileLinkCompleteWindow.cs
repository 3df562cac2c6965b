/*
 * Window that offers share buttons: Facebook receives the site URL, while Twitter, LINE and Lobi
 * receive a localized message built around the user's profile URL. TryClose always closes the
 * window and accepts.
 */
using Obtero.Models.Data;
using UnityEngine;

public class CopyProfileLinkCompleteWindow : WindowSceneRoot
{
    public override void Awake()
    {
        base.Awake();
        WireTaps("OnTapFacebook", "OnTapTwitter", "OnTapLine", "OnTapLobi"); // as the prefab wired
    }

    private void OnTapFacebook()
    {
        SocialShare.ShareFacebook(Obtero.Config.SITE_URL);
    }

    private void OnTapTwitter()
    {
        SocialShare.ShareTwitter(GetShareText());
    }

    private void OnTapLine()
    {
        SocialShare.ShareLine(GetShareText());
    }

    private void OnTapLobi()
    {
        SocialShare.ShareLobi(GetShareText());
    }

    public override bool TryClose()
    {
        Close();
        return true;
    }

    /// <summary>
    /// The localized template is filled with the profile URL as its only format argument.
    /// </summary>
    private string GetShareText()
    {
        return string.Format(Localization.instance.Get("profile_link_sharing"),
            MyUserData.Instance.GetProfileUrl());
    }

    /// <summary>
    /// Only the result code "-1" opens an error dialog with the localized Facebook-not-supported
    /// message; any other code is ignored.
    /// </summary>
    private void OnShareFacebookResult(string resultCode)
    {
        if (resultCode == "-1")
        {
            SystemMessageManager.Instance.OpenDialog(
                Localization.instance.Get("error_title"),
                Localization.instance.Get("facebook_not_supported_ios_error_message"),
                SystemMessageManager.DialogButtonType.Ok, null, SeId.Button);
        }
    }
}
