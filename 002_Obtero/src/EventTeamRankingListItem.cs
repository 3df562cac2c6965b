/*
 * Draws one row of a team ranking. It shows the team column, a rank that is an image for top ranks
 * or digits otherwise, a set of point columns, and a background colour that marks the player's own
 * team. Param carries a RankingData object as the list item value.
 */
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIDragScrollView))]
[RequireComponent(typeof(TapEffect))]
public class EventTeamRankingListItem : ListItemBase
{
	[SerializeField]
	private ListTeamColumn _teamDetail = null;

	[SerializeField]
	private UISprite _rankNoImage = null;

	[SerializeField]
	private NumberImage _rankNoNumber = null;
	
	[SerializeField]
	private NumberImage[] _points = null;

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
		public long[] points;
		public RankingData(TeamMinimumData team, int sortOrder, long rank, long[] points) 
		{
			this.team = team;
			this.sortOrder = sortOrder;
			this.rank = rank;
			this.points = points;
		}
	}

	public RankingData rankingData {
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
			// A rank of 0 or below is drawn as the rank-1 sprite.
			rankValue = rankValue <= 0 ? 1 : rankValue;
			_rankNoImage.gameObject.SetActive(true);
			_rankNoNumber.gameObject.SetActive(false);
			_rankNoImage.spriteName = string.Format(_topRankImageNameFormat, rankValue);
			_rankNoImage.MakePixelPerfect();
		}
		else{
			_rankNoImage.gameObject.SetActive(false);
			_rankNoNumber.gameObject.SetActive(true);
			// With a border of 3, ranks 4–99 use the 50pt digits, 100–999 the 36pt digits, and
			// 1000 or more the 28pt digits.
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

		for (int i = 0; i < _points.Length; i++)
		{
			var point = _points[i];
			// Columns with no matching value show 0. Extra values beyond the column count are
			// ignored. With 3 columns and points {7, 9}, the columns show 7, 9 and 0.
			point.SetNumber(i < rank.points.Length ? rank.points[i] : 0);
		}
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
