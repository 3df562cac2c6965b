/*
 * Holds general, Android and iOS build settings as plain properties over backing fields, with no
 * validation. Three settings, the scene skip count, the Android bundle version code and the APK
 * expansion flag, have public setters. The rest can be assigned only by a derived class.
 */
namespace Beltelio.Build
{
    public abstract class AbstractBuildPreference : IBuildPreference
    {
        string _bundleVersion;
        string _buildSignature;
        ApiCompatibilityLevel _apiCompativilityLevel;
        int _skipScenesCount;

        // android
        string _androidBundleVersionCode;
        string _androidKeystoreName;
        string _androidKeystorePass;
        string _androidKayaliasName;
        string _androidKeyaliasPass;
        bool _androidUseAPKExpansionFiles;
        bool _androidUseObbCheckScene;

        //ios
        string _iOSTargetOSVersionString;
        iOSSdkVersion _iOSSdkVersion;
        
        public string bundleVersion
        {
            get { return _bundleVersion; }
            protected set { _bundleVersion = value; }
        }

        public string buildSignature
        {
            get { return _buildSignature; }
            protected set { _buildSignature = value; }
        }

        public ApiCompatibilityLevel apiCompatibilityLevel {
            get { return _apiCompativilityLevel; }
            protected set { _apiCompativilityLevel = value; }
        }

        /// <summary>
        /// Stored as given; there is no range check, so zero or negative values are kept.
        /// </summary>
        public int skipScenesCount {
            get { return _skipScenesCount; }
            set { _skipScenesCount = value; }
        }

        #region Android Properties
        /// <summary>
        /// Kept as a string, so any text is accepted without parsing.
        /// </summary>
        public string androidBundleVersionCode {
            get { return _androidBundleVersionCode; }
            set { _androidBundleVersionCode = value; }
        }

        public bool androidUseAPKExpansionFiles {
            get { return _androidUseAPKExpansionFiles; }
            set {
                if (_androidUseAPKExpansionFiles != value) {
                    _androidUseAPKExpansionFiles = value;
                }
            }
        }
        
        /// <summary>
        /// Only a derived class can set this, unlike androidUseAPKExpansionFiles.
        /// </summary>
        public bool androidUseObbCheckScene {
            get { return _androidUseObbCheckScene; }
            protected set {
                if (_androidUseObbCheckScene != value) {
                    _androidUseObbCheckScene = value;
                }
            }
        }
        #endregion

        #region iOS Properties
        /// <summary>
        /// Kept as a string; the value is not parsed or checked here.
        /// </summary>
        public string iOSTargetOSVersionString {
            get { return _iOSTargetOSVersionString; }
            protected set { _iOSTargetOSVersionString = value; }
        }

        public iOSSdkVersion iOSSdkVersion {
            get { return _iOSSdkVersion; }
            protected set { _iOSSdkVersion = value; }
        }
        #endregion
    }
}
