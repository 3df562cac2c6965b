/*
 * Draws one row of a daily team ranking. It shows the team column, a rank that is an image for top
 * ranks or digits otherwise, an optional win count, a formatted point value, and a background
 * colour that marks the player's own team. Param carries a RankingData object as the list item
 * value.
 */
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIDragScrollView))]
[RequireComponent(typeof(TapEffect))]
public class EventTeamDailyRankingListItem : ListItemBase
{
	[SerializeField]
	private ListTeamColumn _teamDetail = null;

	[SerializeField]
	private UISprite _rankNoImage = null;

	[SerializeField]
	private NumberImage _rankNoNumber = null;
	
	[SerializeField]
	private GameObject _winRoot = null;

	[SerializeField]
	private NumberImage _win = null;

	[SerializeField]
	private NumberImage _point = null;

	[SerializeField]
	private UISprite _background = null;

	/// <summary>
	/// Ranks up to this value are drawn as sprites instead of digits.
	/// </summary>
	[SerializeField, Range(1, 10)]
	private int _topRankerBorder = 3;

	[SerializeField]
	private string _topRankImageNameFormat = string.Empty;

	[SerializeField]
	private string _colorNameWhenOthers = "bg_ranking_list_item_other";

	[SerializeField]
	private string _colorNameWhenOwn = "bg_ranking_list_item_own";

	public class Param : ListItemParam {
		public Param(System.Action<object> onSelect, RankingData rank) : base(rank, onSelect, null) {}
		public RankingData rankingData {
			get { return (RankingData)val; }
		}
	}

	public class RankingData
	{
		public TeamMinimumData team;
		public int sortOrder;
		public long rank;
		public long? win;
		public float point;
		public string format = string.Empty;
		public RankingData() { }
		/// <summary>
		/// The long point is stored in a float field, and the int? win in a long? field.
		/// </summary>
		public RankingData(TeamMinimumData team, int sortOrder, long rank, int? win, long point) 
		{
			this.team = team;
			this.sortOrder = sortOrder;
			this.rank = rank;
			this.win = win;
			this.point = point;
		}
	}

	public RankingData rankingData {
		// Returns null when the item holds no Param of this class.
		get { return (listItemParam != null && (listItemParam as Param) != null) ? (listItemParam as Param).rankingData : null; }
	}

	public override void SetUp(ListItemParam listItemParam) {
		// Other parameter types are ignored and leave the row as it is.
		if ((listItemParam as Param) != null) {
			SetUp(listItemParam as Param);
		}
	}

	public void SetUp(Param param){
		base.SetUp(param);

		var rank = param.rankingData;
		var team = rank.team;

		_teamDetail.Setup(team.fullName, team.blockName, team.GetLeagueId());

		long rankValue = rank.rank;
		if (rankValue <= _topRankerBorder)
		{
			// A rank of 0 or below is drawn as the rank-1 sprite. Rank 2 fills the format with 2.
			rankValue = rankValue <= 0 ? 1 : rankValue;
			_rankNoImage.gameObject.SetActive(true);
			_rankNoNumber.gameObject.SetActive(false);
			_rankNoImage.spriteName = string.Format(_topRankImageNameFormat, rankValue);
			_rankNoImage.MakePixelPerfect();
		}
		else{
			_rankNoImage.gameObject.SetActive(false);
			_rankNoNumber.gameObject.SetActive(true);
			// Larger ranks get smaller digits. With a border of 3, ranks 4–99 use the 50pt set,
			// 100–999 the 36pt set, and 1000 or more the 28pt set.
			if (rankValue < 100)
			{
				_rankNoNumber.numberPrefixName = "num_50pt_";
			}
			else if(rankValue < 1000)
			{
				_rankNoNumber.numberPrefixName = "num_36pt_";
			}
			else
			{
				_rankNoNumber.numberPrefixName = "num_28pt_";
			}
			_rankNoNumber.SetNumber(rankValue);
		}

		// The win column is hidden when win is null, and only filled when it has a value.
		_winRoot.SetActive(rank.win != null);
		if (rank.win != null) {
			_win.SetNumber (rank.win.Value);
		}

		_point.SetNumber(rank.point, rank.format);
		// Compares by team id with the player's own team to pick the background colour name.
		if (team.id == MyUserData.Instance.team.id )
		{
			_background.color = ColorSelector.GetColorByName(_colorNameWhenOwn);
		}
		else
		{
			_background.color = ColorSelector.GetColorByName(_colorNameWhenOthers);
		}
	}
}
