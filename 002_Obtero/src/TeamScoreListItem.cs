/*
 * Renders one season's team score row. The nested parameter wraps a season score, its block and
 * league, and a flag for which scene built it, and passes values through read-only properties.
 * SetUp picks the rank titles and the block label format depending on whether the season was
 * interleague. It chooses a plain or "none" background sprite for each rank and fills the number
 * images, showing dashes for every count when no games were played.
 */
using UnityEngine;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Common;

public class TeamScoreListItem : ListItemBase {

	/// <summary>
	/// Every property reads the wrapped objects when it is accessed, so the score, block and league
	/// objects must be non-null by the time SetUp reads them.
	/// </summary>
	public class TeamScoreListItemParam : ListItemParam
	{
		private TeamSeasonScoreDetailData _teamScoreData;
		private BlockMinimumData _blockData;
		private LeagueMinimumData _leagueData;
		/// <summary>
		/// val and onSelect go to the base list parameter; both callers shown pass neither and set
		/// val to the parameter afterwards.
		/// </summary>
		public TeamScoreListItemParam(TeamSeasonScoreDetailData teamScoreData, BlockMinimumData blockData, LeagueMinimumData leagueData, bool isTeamScoreScene, object val = null, System.Action<object> onSelect = null): base (val, onSelect)
		{
			_teamScoreData = teamScoreData;
			_blockData = blockData;
			_leagueData = leagueData;
			this.isTeamScoreScene = isTeamScoreScene;
		}

		public long previsionRank
		{
			get
			{
				return _teamScoreData.rank;
			}
		}

		public string koshienRank
		{
			get
			{
				return _teamScoreData.koshienRank;
			}
		}

		public string battingAverage
		{
			get
			{
				return _teamScoreData.battingAverage;
			}
		}

		public string earnedRunAverage
		{
			get
			{
				return _teamScoreData.earnedRunAverage;
			}
		}

		public string winAverage
		{
			get
			{
				return _teamScoreData.winAverage;
			}
		}

		public int win
		{
			get
			{
				return _teamScoreData.win;
			}
		}

		public int lose
		{
			get
			{
				return _teamScoreData.lose;
			}
		}

		public int run
		{
			get
			{
				return _teamScoreData.run;
			}
		}

		public int earnedRun
		{
			get
			{
				return _teamScoreData.earnedRun;
			}
		}

		public int game
		{
			get
			{
				return _teamScoreData.game;
			}
		}

		public int seasonId
		{
			get
			{
				return _teamScoreData.seasonId;
			}
		}

		public string blockName
		{
			get
			{
				return _blockData.name;
			}
		}

		public string leagueName
		{
			get
			{
				return _leagueData.name;
			}
		}

		public bool canPlayAtKoshien
		{
			get
			{
				return _teamScoreData.canPlayAtKoshien; 
			}
		}

		public bool isInterleague
		{
			get
			{
				return _teamScoreData.isInterleague; 
			}
		}

		public System.Nullable<int> blockRank
		{
			get
			{
				return _teamScoreData.blockRank; 
			}
		}

		/// <summary>
		/// True only when built by the single-row team score scene and false from the history list;
		/// SetUp uses it to choose between the two localized block-name formats.
		/// </summary>
		public bool isTeamScoreScene
		{
			get;
			private set;
		}

	}

	[SerializeField]
	private UILabel _block;

	[SerializeField]
	private UILabel _seasonIdAndLeagueName;

	[SerializeField]
	private UILabel _leftRankTitle;

	[SerializeField]
	private UILabel _rightRankTitle;
	
	[SerializeField]
	private UILabel _previsionRank;

	[SerializeField]
	private UISprite _previsionRankBackground;

	[SerializeField]
	private UILabel _finalRank;
	
	[SerializeField]
	private UISprite _finalRankBackground;

	[SerializeField]
	private NumberImage _winAverage;
	
	[SerializeField]
	private NumberImage _winCount;
	
	[SerializeField]
	private NumberImage _loseCount;
	
	[SerializeField]
	private NumberImage _ribbyCount;
	
	[SerializeField]
	private NumberImage _earnedRunCount;
	
	[SerializeField]
	private NumberImage _battingAverage;
	
	[SerializeField]
	private NumberImage _earnedRunAverage;

	[SerializeField]
	private NumberImage _gameCount;
	
	public override void SetUp (ListItemParam listItemParam)
	{
		base.SetUp (listItemParam);
		TeamScoreListItemParam param = (TeamScoreListItemParam)listItemParam;

		// The season id is turned into a season number through master data and fills the first
		// placeholder; the league name fills the second.
		_seasonIdAndLeagueName.text = string.Format(Localization.instance.Get("team_score_season_and_league_name"),MasterDataManager.GetSeasonNumber(param.seasonId), param.leagueName);

		// Interleague seasons show the block rank on the right side; other seasons show the
		// koshien rank string there.
		if(param.isInterleague)
		{

			_leftRankTitle.text = Localization.instance.Get("team_interleague_team_rank_title");
			_rightRankTitle.text = Localization.instance.Get("team_interleague_block_rank_title");
			_block.text = string.Format(param.isTeamScoreScene ? Localization.instance.Get("team_score_interleague_block_name_team_score") : Localization.instance.Get("team_score_interleague_block_name"), param.blockName);

			// A missing or non-positive block rank, such as null or 0, shows the out-of-ranking
			// text on the none background; a rank of 3 is formatted with the same rank format as
			// the prevision rank.
			if( !param.blockRank.HasValue || param.blockRank.Value <= 0)
			{
				_finalRankBackground.spriteName = "record_ranking_l_none_bg";
				_finalRankBackground.MakePixelPerfect ();
				_finalRank.text = Localization.instance.Get("out_of_ranking");
			}
			else
			{
				_finalRankBackground.spriteName = "record_ranking_l_bg";
				_finalRankBackground.MakePixelPerfect ();
				_finalRank.text = string.Format(Localization.instance.Get("team_score_prevision_rank"), param.blockRank.Value);
			}
		}
		else
		{
			_leftRankTitle.text = Localization.instance.Get("team_prevision_rank_title");
			_rightRankTitle.text = Localization.instance.Get("team_koshien_rank_title");
			_block.text = string.Format(param.isTeamScoreScene ? Localization.instance.Get("team_score_koshien_block_name_team_score") : Localization.instance.Get("team_score_koshien_block_name"), param.blockName);

			// A null or empty koshien rank is treated as not having played at koshien and shows
			// the localized not-played text.
			if(string.IsNullOrEmpty(param.koshienRank) == true)
			{
				_finalRankBackground.spriteName = "record_ranking_l_none_bg";
				_finalRankBackground.MakePixelPerfect ();
				_finalRank.text = Localization.instance.Get("team_score_not_play_koshien");
			}
			else
			{
				// The rank string is compared with the localized not-played text; on a match the
				// text is still shown as given, but on the none background.
				if(param.koshienRank == Localization.instance.Get("team_score_not_play_koshien"))
				{
					_finalRankBackground.spriteName = "record_ranking_l_none_bg";
					_finalRankBackground.MakePixelPerfect ();
				}
				else
				{
					_finalRankBackground.spriteName = "record_ranking_l_bg";
					_finalRankBackground.MakePixelPerfect ();
				}

				_finalRank.text = param.koshienRank;
			}
		}

		// A prevision rank of 0 or below counts as unranked; 5 would be shown through the
		// localized rank format.
		if(param.previsionRank <= 0) {
			_previsionRankBackground.spriteName = "record_ranking_l_none_bg";
			_previsionRankBackground.MakePixelPerfect ();
			_previsionRank.text = Localization.instance.Get("out_of_ranking");
		} else {
			_previsionRankBackground.spriteName = "record_ranking_l_bg";
			_previsionRankBackground.MakePixelPerfect ();
			_previsionRank.text = string.Format(Localization.instance.Get("team_score_prevision_rank"), param.previsionRank);
		}

		// The three averages arrive as strings and are passed through unchanged, even when no
		// games were played.
		_winAverage.SetNumberFormat(param.winAverage);
		_battingAverage.SetNumberFormat(param.battingAverage);
		_earnedRunAverage.SetNumberFormat(param.earnedRunAverage);

		// With zero games each count shows a dash instead of 0.
		if (param.game > 0)
		{
			_winCount.SetNumberFormat (param.win.ToString());
			_loseCount.SetNumberFormat (param.lose.ToString());
			_ribbyCount.SetNumberFormat (param.run.ToString());
			_earnedRunCount.SetNumberFormat (param.earnedRun.ToString());
			_gameCount.SetNumberFormat (param.game.ToString());
		}
		else
		{
			_winCount.SetNumberFormat ("-");
			_loseCount.SetNumberFormat ("-");
			_ribbyCount.SetNumberFormat ("-");
			_earnedRunCount.SetNumberFormat ("-");
			_gameCount.SetNumberFormat ("-");
		}
	}
}
