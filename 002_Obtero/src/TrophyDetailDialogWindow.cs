/*
 * Modal dialog that shows the details of one player trophy or one team trophy. Open adds the
 * window with the trophy object as its scene parameter. InitWithParam picks the branch by runtime
 * type, sets the date and the icon, and for the Game parameter type also fills in the name,
 * tournament, league and block. Any other parameter type gets only the date and the icon. TryClose
 * always closes the window.
 */
using System;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;
using Beltelio;

public class TrophyDetailDialogWindow : WindowSceneRoot
{
	#region SerializeField

	[SerializeField] private UISprite _leagueIcon;
	[SerializeField] private UISprite _leagueBackground;
	[SerializeField] private UILabel _leagueName;

	[SerializeField] private UILabel _trophyName;
	[SerializeField] private UILabel _tournamentName;

	[SerializeField] private UISprite _trophyNameBackground;
	[SerializeField] private TrophyIcon _trophyIcon;

	[SerializeField] private GameObject _blockRoot;
	[SerializeField] private UILabel _blockName;
	
	[SerializeField] private UILabel _explanation;
	
	[SerializeField] private UILabel _getDate;

	[SerializeField] private UITable _table;

	#endregion


	public override void Awake()
	{
		base.Awake();
		WireTaps("OnTapCloseButton"); // as the prefab wired
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		// A parameter of neither type leaves every widget as the prefab set it.
		if (sceneParam is PlayerTrophyLargeData)
		{
			var trophy = sceneParam as PlayerTrophyLargeData;
			DateSet(trophy.createdAt);

			_trophyIcon.playerTrophyData = trophy;

			switch (trophy.parameterType)
			{
				case TrophyData.ParameterType.Game:
					var gameTrophy = trophy.GetTypedParameter<GamePlayerTrophyParametersData>();
					GamePlayerTrophyDataSet(trophy.trophyMasterData, gameTrophy);
					break;
			}
		}
		else if (sceneParam is TeamTrophyLargeData)
		{
			var teamTrophy = sceneParam as TeamTrophyLargeData;
			DateSet(teamTrophy.createdAt);

			_trophyIcon.teamTrophyData = teamTrophy;

			switch (teamTrophy.parameterType)
			{
				case TrophyData.ParameterType.Game:
					var gameTrophy = teamTrophy.GetTypedParameter<GameTeamTrophyParametersData>();
					GameTeamTrophyDateSet(teamTrophy.trophyMasterData, gameTrophy);
					break;
			}
		}
	}

	public static void Open(object trophyData)
	{
		SceneManager.Instance.AddScene<TrophyDetailDialogWindow>(null, trophyData, false);
	}


	private void GamePlayerTrophyDataSet(TrophyData trophyData, GamePlayerTrophyParametersData gameTrophy)
	{
		TrophyDataSet(trophyData, gameTrophy.rank);
		_tournamentName.text = string.Format(Localization.instance.Get("trophy_dialog_tournament"),
			MasterDataManager.GetSeasonNumber(gameTrophy.seasonId));
		LeagueDataSet(gameTrophy.leagueId);
		_blockName.text = gameTrophy.blockName;
	}

	private void GameTeamTrophyDateSet(TrophyData trophyData, GameTeamTrophyParametersData gameTeamTrophy)
	{
		TrophyDataSet(trophyData, gameTeamTrophy.rank);
		LeagueDataSet(gameTeamTrophy.leagueId);
		_tournamentName.text = string.Format(Localization.instance.Get("trophy_dialog_tournament"),
			MasterDataManager.GetSeasonNumber(gameTeamTrophy.seasonId));

		// The master trophy id is read as a team trophy type. Both Koshien types hide the block
		// row, and every other type shows it with the block name.
		switch ((TeamTrophyLargeData.TrophyType) trophyData.id)
		{
			case TeamTrophyLargeData.TrophyType.KoshienVictory:
			case TeamTrophyLargeData.TrophyType.KoshienParticipation:
				_blockRoot.SetActive(false);
				break;
			default:
				_blockRoot.SetActive(true);
				_blockName.text = gameTeamTrophy.blockName;
				break;
		}
		// タグを非表示にしたときの再配置
		_table.repositionNow = true;
	}

	private void TrophyDataSet(TrophyData trophyData, long rank)
	{
		// Rank fills any {0} placeholder in the master name and, below, in the explanation.
		_trophyName.text = string.Format(trophyData.name, rank);
		// Rank 1 picks the "top" effect colours, and any other rank picks the "other" ones.
		_trophyName.effectColor = rank == 1 ? ColorSelector.GetColorByName("txt_trophy_detail_trophy_name_effect_top") : ColorSelector.GetColorByName("txt_trophy_detail_trophy_name_effect_other");
		_tournamentName.effectColor = rank == 1 ? ColorSelector.GetColorByName("txt_trophy_detail_tournament_name_effect_top") : ColorSelector.GetColorByName("txt_trophy_detail_tournament_name_effect_other");

		_explanation.text = string.Format(trophyData.explanation, rank);
		_trophyNameBackground.spriteName = SpriteNameUtil.GetTrophyDetailTrophyNameBackground(rank);
	}

	private void LeagueDataSet(int leagueId)
	{
		// A league id of 0 or below leaves the league name, icon and background untouched.
		if (leagueId > 0)
		{
			_leagueName.text = MasterDataManager.GetLeagueData(leagueId).name;
			_leagueIcon.spriteName = SpriteNameUtil.GetLeagueIcon(leagueId);
			_leagueIcon.MakePixelPerfect();
			// After MakePixelPerfect sizes the icon to its sprite, this scale shrinks it to 40% in
			// x and y.
			_leagueIcon.gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
			_leagueBackground.spriteName = SpriteNameUtil.GetTrophyDetailLeagueNameBackground(leagueId);
			_leagueBackground.MakePixelPerfect();
		}
	}

	private void DateSet(DateTime createdAt)
	{
		// In .NET custom date formats, "/" stands for the current culture's date separator.
		_getDate.text = String.Format(Localization.instance.Get("trophy_dialog_date"), createdAt.ToString("yyyy/MM/dd"));
	}

	private void OnTapCloseButton()
	{
		Close();
	}

	public override bool TryClose()
	{
		OnTapCloseButton();
		// Closing cannot be refused, so this always returns true.
		return true;
	}
}
