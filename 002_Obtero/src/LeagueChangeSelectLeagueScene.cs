/*
 * Lets the player pick a league to move to. Awake makes one button per master league; InitAsync
 * fills them with each league except the current one and hides spare slots, then shows the current
 * league's icon and name and the player's rank. A tap runs the league change check and, by its
 * status, searches teams, opens the sync warning scene or shows an error dialog.
 */
using UnityEngine;
using Beltelio;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Logic;

public class LeagueChangeSelectLeagueScene : LeagueChangeSceneBase
{
    [SerializeField] UILabel _currentLeague;
    [SerializeField] UISprite _leagueIcon;
    [SerializeField] NumberImage _currentRank;
    [SerializeField] LeagueSelectInfo[] _selectItems = new LeagueSelectInfo[0];

	public override void Awake()
	{
		base.Awake();
		// The scene file placed a league button for each league.
		_selectItems = new LeagueSelectInfo[MasterDataManager.leagues.Count];
		for (int i = 0; i < _selectItems.Length; i++)
		{
			// Buttons are made from the LeagueSelectInfo prefab as children of this scene, one
			// slot per league.
			_selectItems[i] = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("LeagueSelectInfo")).GetComponent<LeagueSelectInfo>();
			_selectItems[i].name = "_selectItem" + i;
		}
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader() {
		return Localization.instance.Get("header_league_change");
	}

	public override void InitAsync(System.Action onComplete)
	{
        var league = MyUserData.Instance.league;
        var player = MyUserData.Instance.mainPlayer;

        int playerRank = player.rank;
        int playerTotalAbility = player.GetLeagueSyncTotalAbility();

        int index = 0;
        foreach (var item in MasterDataManager.leagues)
        {
            // Stops once every slot is filled.
            if (index >= _selectItems.Length)
                break;

            if (item.id == league.id)  // 現在入っているリーグは表示しない
                continue;

            // The button looks enabled when rank >= minRank and total ability <= maxTotalAbility;
            // e.g. rank 5, minRank 3, ability 900, max 1000 passes, ability 1100 does not. The
            // look is visual only: the tap still reaches OnTapLeagueButton.
            _selectItems[index].SetUp(item.id, item.minRank, OnTapLeagueButton, playerRank >= item.minRank && !(playerTotalAbility > item.maxTotalAbility), false);

            index++;
        }

        // When the current league is in the list one slot stays unused; leagueId -1 makes
        // LeagueSelectInfo.SetUp hide it.
        if (index < _selectItems.Length)
        {
            for (int i = index; i < _selectItems.Length; ++i)
            {
                _selectItems[i].SetUp(-1, 0, null, false);
            }
        }

        _leagueIcon.spriteName = SpriteNameUtil.GetLeagueIcon(league.id);
		_leagueIcon.MakePixelPerfect();

        _currentLeague.text = league.name;
        _currentRank.SetNumber(player.rank);

        base.InitAsync(onComplete);
	}

    public override void StartScene()
    {
        base.StartScene();
        LeagueChangeScene.instance.PlayCharacterMessage(Localization.instance.Get("league_change_league_select_serif"));
    }

    public override void Format()
    {
        base.Format();
    }

    private void OpenErrorDialog(string title, string message) 
    {
        DialogWindow.Open(title, message, new Button.ButtonParams("btn_txt_close"));
    }

    private void OnTapLeagueButton(int leagueId) 
    {
        var player = MyUserData.Instance.mainPlayer;
        var league = MasterDataManager.GetLeagueData(leagueId);

        //異動可能かチェック
        var status = LeagueSyncLogic.Instance.GetLeagueChangeStatus(player, league);

        // The status, not the button look, decides what happens; a status not handled here leads
        // to no action.
        switch (status)
        {
            // TryChangeScene loads the league's teams and moves on only if there are any.
            case LeagueSyncLogic.LeagueChangeStatus.Success:
                //異動先のスクールを検索して選択画面へ
                LeagueChangeSelectTeamScene.TryChangeScene(this, leagueId);
                break;
            case LeagueSyncLogic.LeagueChangeStatus.WarningSyncUpperLeague:
                // The league id is passed as the scene param, which
                // LeagueChangeSelectLeagueSyncScene casts back to int.
                SlideToScene<LeagueChangeSelectLeagueSyncScene>(SlideObject.SlideDirection.Left, leagueId);
                break;
            case LeagueSyncLogic.LeagueChangeStatus.ErrorMinRank:
                OpenErrorDialog(Localization.instance.Get("league_change_rank_error_title"), Localization.instance.Get("league_change_rank_error_under"));
                break;
            case LeagueSyncLogic.LeagueChangeStatus.ErrorSyncedUpperLeague:
                // The league name fills the placeholder of the localized message.
                string errorMessage = string.Format(Localization.instance.Get("league_change_league_sync_error"), league.name);
                OpenErrorDialog(Localization.instance.Get("league_change_rank_error_title"), errorMessage);
                break;
        }
    }

    protected override void OnTapBackButton()
    {
        Singleton<SceneManager>.Instance.BackScene();
    }
}
