namespace Beltelio.Assets
{
    /// <summary>
    /// Called once when a load job ends, with the job (its Status tells how), the bundle and the
    /// asset it got; both are null when it failed or was canceled.
    /// </summary>
    internal delegate void AssetLoadCallback(LoadWorkItem workItem, UnityEngine.AssetBundle assetBundle, UnityEngine.Object asset);
}
