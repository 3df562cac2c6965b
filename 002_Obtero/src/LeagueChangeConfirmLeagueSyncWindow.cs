/*
 * Confirmation window that compares the main player's league sync figures for a chosen league and
 * reports whether OK was tapped. Open keeps the window shield up and adds the window with a param
 * holding the league id and the callback. InitWithParam resets the OK flag and fills the sync
 * panel. Closing by any route ends in OnClose, which passes the flag to the callback.
 */
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;

public class LeagueChangeConfirmLeagueSyncWindow : WindowSceneRoot
{
    [UnityEngine.SerializeField]
    LeagueChangeLeagueSyncInfo _leagueSyncInfo;

    public class WindowParam
    {
        public int leagueId;

        public OnCloseComplete onCloseComplete;
    }

    WindowParam _windowParam;
    /// <summary>
    /// Starts false on each open, so cancel, the back button and TryClose all report false. Only
    /// the OK button sets it.
    /// </summary>
    bool _tapOk;

    public delegate void OnCloseComplete(bool tapOk);

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired
        WireTaps("OnTapOkButton", "OnTapCancelButton");
    }

    public static void Open(int leagueId, OnCloseComplete onCloseComplete)
    {
        Singleton<ShieldManager>.Instance.PersistWindowShield();
        WindowParam windowParam = new WindowParam();
        windowParam.leagueId = leagueId;
        windowParam.onCloseComplete = onCloseComplete;
        Singleton<SceneManager>.Instance.AddScene<LeagueChangeConfirmLeagueSyncWindow>(null, windowParam);
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        this._tapOk = false;

        this._windowParam = (WindowParam)sceneParam;
        // The panel takes the current main player and the master data for the chosen league.
        this._leagueSyncInfo.SetUp(MyUserData.Instance.mainPlayer, MasterDataManager.GetLeagueData(this._windowParam.leagueId));

        this._windowParam = sceneParam as WindowParam;

    }

    public override void Format()
    {
        // Returns the pooled avatar that the panel borrowed in SetUp.
        this._leagueSyncInfo.Release();
        base.Format();
    }

    private void OnTapOkButton()
    {
        this._tapOk = true;
        this.Close();
    }

    private void OnTapCancelButton()
    {
        this.Close();
    }

    /// <summary>
    /// A system close request is treated as a cancel. The window closes and reports that it handled
    /// the request.
    /// </summary>
    public override bool TryClose()
    {
        this.Close();
        return true;
    }

    protected override void OnClose()
    {
        // The callback is optional. Without one the window simply closes.
        if (this._windowParam != null && this._windowParam.onCloseComplete != null)
        {
            this._windowParam.onCloseComplete(this._tapOk);
        }

        base.OnClose();
    }

}
