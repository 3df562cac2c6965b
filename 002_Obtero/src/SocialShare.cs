/*
 * Static helpers that hand text or a URL to a sharing app or site. Twitter, LINE and Lobi get the
 * text URL-escaped into a link that Application.OpenURL opens. Facebook sharing goes through the
 * Android share call when its package is installed, and otherwise shows an error dialog.
 */
using System.Text;
using UnityEngine;

public static class SocialShare {

	const string URL_TWITTER = "http://twitter.com/intent/tweet?text={0}";
	const string URL_LINE = "http://line.naver.jp/R/msg/{0}/?{1}";
	const string URL_LOBI = "nakamap://button?text={0}";

	const string URL_LOBI_WEB = "http://lobi.co";

	const string PACKAGE_LOBI = "com.beltelio.nakamap";

	/// <summary>
	/// フェイスブックシェア
	/// </summary>
	/// <param name="url">URL.</param>
		public static void ShareFacebook(string url)
		{
				// Only the installed-package check is made here. Without the package an error
				// dialog opens instead of a share.
				if (AndroidFunctionWrapper.applicationInstalled("com.facebook.katana")) {
						AndroidSocialShare.ShareUrlOnFacebook(url);
				} else {
						var title = Localization.instance.Get("error_title");
						var message = Localization.instance.Get("facebook_not_installed_error_message");
						SystemMessageManager.Instance.OpenDialog(title, message);
				}
		}

	/// <summary>
	/// Twitterで共有
	/// </summary>
	/// <param name="text">Text.</param>
	public static void ShareTwitter(string text){

		string url = string.Format(URL_TWITTER,
			WWW.EscapeURL(text));
		Application.OpenURL(url);
	}

	/// <summary>
	/// LINEで共有
	/// </summary>
	/// <param name="text">Text.</param>
	public static void ShareLine(string text){

		var param = WWW.EscapeURL(text, Encoding.UTF8);

		// The first placeholder gets the literal "text" and the second the UTF-8 escaped text,
		// giving a msg/text path with the text as the query.
		string url = string.Format(URL_LINE,
		                            "text",
		                            param);
		Application.OpenURL(url);
	}

	/// <summary>
	/// Lobiで共有
	/// </summary>
	/// <param name="text">Text.</param>
		public static void ShareLobi(string text)
		{
				var param = WWW.EscapeURL(text, Encoding.UTF8);
	
				string url = string.Format(URL_LOBI, param);

				// On iOS the app link opens only if the app can handle it, and on Android only if
				// the Lobi package is installed. In every other case, and on other platforms, the
				// Lobi web page opens instead.
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
						if (UrlOpenHelper.applicationCanOpenUrl(url)) {
								Application.OpenURL(url);
				} else {
								Application.OpenURL (URL_LOBI_WEB);
				}
		} else if (Application.platform == RuntimePlatform.Android) {
						if (AndroidFunctionWrapper.applicationInstalled(PACKAGE_LOBI)) {
					Application.OpenURL(url);
				} else {
								Application.OpenURL(URL_LOBI_WEB);
				}
		} else {
						Application.OpenURL(URL_LOBI_WEB);
				}
	}
}
