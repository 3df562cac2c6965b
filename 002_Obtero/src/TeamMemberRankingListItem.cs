/*
 * A ranking list row for one team member, showing the player column, weather icon, rank, score,
 * farm mark and colored backgrounds. SetUp reads the ranking data out of a RankingParam and raises
 * any rank below 1 to 1. Top ranks then show as a single sprite, and lower ranks as digit images
 * sized by digit count. The rank backgrounds use one color pair for ranks within the position's
 * starting member count and another pair below it. The main background marks the user's own row.
 */
using Beltelio;
using Obtero;
using Obtero.Models.Data;
using UnityEngine;

[RequireComponent(typeof(BoxCollider), typeof(UIDragScrollView), typeof(TapEffect))]
public class TeamMemberRankingListItem : ListItemBase
{
    [SerializeField] private ListPlayerColumn _playerDetail;
    [SerializeField] private UISprite _rankNoBackground1;
    [SerializeField] private UISprite _rankNoBackground2;
    [SerializeField] private UISprite _rankNoImage;
    [SerializeField] private NumberImage _rankNoNumber;
    [SerializeField] private NumberImage _score;
    [SerializeField] private UISprite _background;
    [SerializeField] private GameObject _farmMark;
    [SerializeField] private UISprite _weatherIcon;
    /// <summary>
    /// Ranks up to this value (default 3, inspector range 1 to 10) use a rank sprite instead of
    /// digits.
    /// </summary>
    [SerializeField, Range( 1, 10 )] private int _topRankerBorder = 3;
    /// <summary>
    /// Format string that is filled with the rank to name the top-rank sprite.
    /// </summary>
    [SerializeField] private string _topRankImageNameFormat = string.Empty;

    /// <summary>
    /// These colors are looked up when each row instance is created, not on every SetUp.
    /// </summary>
    private Color _colorWhenOthers = ColorSelector.GetColorByName("bg_team_member_ranking_others");
    private Color _colorWhenOwn = ColorSelector.GetColorByName("bg_team_member_ranking_own");

    private Colors2 _colorInStartingMembers =
        new Colors2(
            ColorSelector.GetColorByName("bg_team_member_ranking_in_starting_bg1"),
            ColorSelector.GetColorByName("bg_team_member_ranking_in_starting_bg2"));

    private Colors2 _colorOutStartingMembers =
    new Colors2(
        ColorSelector.GetColorByName("bg_team_member_ranking_out_starting_bg1"),
        ColorSelector.GetColorByName("bg_team_member_ranking_out_starting_bg2"));

    public class RankingParam : ListItemParam
    {
        public RankingParam( System.Action<object> onSelect, TeamMemberRankingDetailData rank )
            : base( rank, onSelect, null ) {}

        /// <summary>
        /// Casts val back, so it holds only for params built with this constructor.
        /// </summary>
        public TeamMemberRankingDetailData rankingData { get { return (TeamMemberRankingDetailData)val; } }
    }

    public override void SetUp( ListItemParam listItemParam )
    {
        base.SetUp( listItemParam );

        // The param must be a RankingParam; any other type gives null from the as-cast, and the
        // property access then throws.
        TeamMemberRankingDetailData data = ( listItemParam as RankingParam ).rankingData;

        // 順位0はありえないけど、無かった時の対化
        long rank = data.rank <=0 ? 1 : data.rank ;

        // Number of starting slots for the player's position; ranks at or under it get the
        // starting color pair.
        int numInTopRating = ConstFieldingPositionTypeExt.GetNumStartingMember(data.player.fieldingPositionType);

        _playerDetail.Setup( data.player.avatarId, data.player.stamina, data.player.maxStamina, data.player.name );
        Colors2 colors;

        //天気属性
        var weather = data.player.playerWeatherAttribute;
        Weather.SetWeatherIcon( _weatherIcon, weather, Weather.IconSize.Little );

        // 3位以上は背景に1000の位がぶち込まれているので、別で処理してます。
        if ( rank <= _topRankerBorder )
        {
            _rankNoImage.enabled = true;
            _rankNoNumber.gameObject.SetActive( false );

            _rankNoImage.spriteName = string.Format(_topRankImageNameFormat, rank);
            _rankNoImage.MakePixelPerfect();
        }
        else
        {
            _rankNoImage.enabled = false;
            _rankNoNumber.gameObject.SetActive( true );

            // Longer numbers get smaller digit images: rank 57 uses the 50pt set, 250 the 36pt
            // set, 1500 the 28pt set.
            if ( rank < 100 )
            {
                _rankNoNumber.numberPrefixName = "num_50pt_";
            }
            else if ( rank < 1000 )
            {
                _rankNoNumber.numberPrefixName = "num_36pt_";
            }
            else
            {
                _rankNoNumber.numberPrefixName = "num_28pt_";
            }

            _rankNoNumber.SetNumber( rank );
        }


        // For example, if the count is 9, rank 9 gets the starting pair and rank 10 the other
        // pair.
        if ( rank <= numInTopRating )
        {
            colors = _colorInStartingMembers;
        }
        else
        {
            colors = _colorOutStartingMembers;
        }

        _score.SetNumber( (long)data.score );

        if ( data.player.userId == MyUserData.Instance.id )
        {
            _background.color = _colorWhenOwn;
        }
        else
        {
            _background.color = _colorWhenOthers;
        }

        // A null farm league id counts as 0, so the mark shows only for a positive id.
        _farmMark.SetActive( ( data.farmLeagueId ?? 0 ) > 0 );

        _rankNoBackground1.color = colors.a;
        _rankNoBackground2.color = colors.b;
    }
}
