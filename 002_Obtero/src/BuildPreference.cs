/*
 * Supplies per-project build settings through the base class and its preference interfaces. The
 * constructor reads the Android bundle version from a GProjectSet resource and fills the remaining
 * values with fixed defaults.
 */
using UnityEngine;
using Beltelio.Build;
using Gene;

/// <summary>
/// ビルド時に各プロジェクトで必ず変更する設定を記述する
/// </summary>
public class BuildPreference : Beltelio.Build.AbstractBuildPreference
	, CommonPreference
	, URLSchemePreference	
	, AndroidGCMNotificationPreference
	, AndroidLocalNotificationPreference
	, GooglePlayServicesPreference
	, GooglePlayGameServicesPreference
	, AndroidIDReaderPreference
	, AdvertisingIdPreference
	, AndroidGooglePlayStorePreference
	, ISuitePreference
{
    /// <summary>
    /// Field initializers run before the constructor body, so this path is set when the constructor
    /// loads it. A GProjectSet asset must exist under this Resources path for the bundle version to
    /// be read.
    /// </summary>
    public string SettingPath = "GProjectSettings";
    public string bundleCheck = string.Empty;

	public BuildPreference()
	{
        GProjectSet projSet = Resources.Load(SettingPath) as GProjectSet;
        bundleVersion = projSet.Andriod.BundleVersion;
        bundleCheck = "0";
		buildSignature = string.Empty;
		apiCompatibilityLevel = ApiCompatibilityLevel.NET_2_0_Subset;
		androidUseAPKExpansionFiles = false;
		androidUseObbCheckScene = false;
		iOSTargetOSVersionString = "7.0"; // ビルド前にprojをオーバーライドしてしまわないデフォルトのOSバージョンを優先設定するため、ここの値は適当で良い
		iOSSdkVersion = iOSSdkVersion.DeviceSDK;
		lobiCommunityId = "000000"; // サンドボックスサーバー用
		googlePlayGameServicesAppId = "0000000000"; // サンドボックスサーバー用
		useIMEI = false;
	}
	/// <summary>
	/// Always returns false and has no setter, so no instance can change it.
	/// </summary>
	public bool iOSAllowHTTPDownload
	{
		get { return false; }
	}
	public string lobiCommunityId { get; set; }
	public string googlePlayGameServicesAppId { get; set; }
	public bool useIMEI { get; set; }
}
