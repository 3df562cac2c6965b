/*
 * Confirms a move that the league check flagged as syncing to an upper league. InitWithParam takes
 * the target league id from the scene param and sets the info panel up with the main player and
 * that league; OK starts the team search for it and Cancel goes back, while Format releases the
 * panel before the base cleanup.
 */
using UnityEngine;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;

public class LeagueChangeSelectLeagueSyncScene : LeagueChangeSceneBase
{
    [SerializeField] LeagueChangeLeagueSyncInfo _leagueSyncInfo;

    int _leagueId;

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired
        WireTaps("OnTapOkButton", "OnTapCancelButton");
    }

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader() {
		return Localization.instance.Get("header_league_change");
	}

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        // The param must be a boxed int, as LeagueChangeSelectLeagueScene passes it; anything else
        // throws InvalidCastException.
        _leagueId = (int)sceneParam;

        _leagueSyncInfo.SetUp(MyUserData.Instance.mainPlayer, MasterDataManager.GetLeagueData(_leagueId));
    }

    public override void StartScene()
    {
        base.StartScene();
        LeagueChangeScene.instance.PlayCharacterMessage(Localization.instance.Get("league_change_league_select_league_sync_serif"));
    }

    public override void Format()
    {
        _leagueSyncInfo.Release();
        base.Format();
    }

    private void OnTapOkButton() 
    {
        //異動先のスクールを検索して選択画面へ
        LeagueChangeSelectTeamScene.TryChangeScene(this, _leagueId);
    }

    private void OnTapCancelButton() 
    {
        // Cancel and the header back button share one path.
        OnTapBackButton();
    }

    protected override void OnTapBackButton()
    {
        Singleton<SceneManager>.Instance.BackScene();
    }
}
