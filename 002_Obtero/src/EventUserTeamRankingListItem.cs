/*
 * Renders one row of the in-team ranking from a UserEventDailyPointTeamData: the player column, a
 * rank sprite or rank number, the point with its unit, and a background tinted for the local
 * player's own row. Ranks up to _topRankerBorder use a sprite named by formatting
 * _topRankImageNameFormat with the rank. Other ranks use a number image whose glyph size gets
 * smaller as the rank gains digits.
 */
using Beltelio.Util;
using Obtero.Models.Data;
using UnityEngine;

public class EventUserTeamRankingListItem : ListItemBase
{
    [SerializeField]
    private ListPlayerColumn _playerDetail;
    [SerializeField]
    private UISprite _rankNoImage;
    [SerializeField]
    private NumberImage _rankNoNumber;
    [SerializeField]
    private UISprite _rankBackground;
    /// <summary>
    /// Dark red tint applied to the rank background for ranks past fifth.
    /// </summary>
    private static readonly Color _underFifthColor = new Color(0.32941177f, 0f, 0f, 1f);

    [SerializeField]
    private NumberImage _point;
    [SerializeField]
    private UISprite _background;
    [SerializeField]
    private UILabel _pointUnit;

    /// <summary>
    /// Ranks at or below this value use the sprite instead of digits; it can be set from 1 to 10 in
    /// the inspector.
    /// </summary>
    [SerializeField]
    [Range(1, 10)]
    private int _topRankerBorder = 3;

    /// <summary>
    /// Format string in which {0} is replaced by the rank to name the top-rank sprite.
    /// </summary>
    [SerializeField]
    private string _topRankImageNameFormat = string.Empty;

    /// <summary>
    /// Hex colour strings, converted with ColorUtil.HexToColor when the row is set up.
    /// </summary>
    [SerializeField]
    private string _colorWhenOwn = "ffffcc";
    [SerializeField]
    private string _colorWhenOthers = "ffffff";

    /// <summary>
    /// Set per row from the entry's point type. Types other than the two handled keep the previous
    /// format and unit text.
    /// </summary>
    private string _pointFormat = "F0";

    public class EventUserTeamRankingListItemParam : ListItemParam
    {
        public EventUserTeamRankingListItemParam(object val, System.Action<object> onSelect)
            : base(val, onSelect) { }

        public UserEventDailyPointTeamData userPhasePoint
        {
            get{ return (UserEventDailyPointTeamData)val; }
        }
    }

    public override void SetUp(ListItemParam param)
    {
        base.SetUp(param);
        // param must be an EventUserTeamRankingListItemParam; any other type gives null, and the
        // next line throws.
        var eventParam = param as EventUserTeamRankingListItemParam;
        var userPhasePoint = eventParam.userPhasePoint;
        _playerDetail.Setup(
            userPhasePoint.player.avatarId,
            userPhasePoint.player.stamina,
            userPhasePoint.player.maxStamina,
            userPhasePoint.player.fieldingPositionType,
            userPhasePoint.player.name);

        var rank = userPhasePoint.memberRank;
        switch (userPhasePoint.type)
        {
        case Obtero.Const.EventPointType.FishSize:
            _pointFormat = "F";
            _pointUnit.text = "m";
            break;
        case Obtero.Const.EventPointType.SuccessCount:
            _pointFormat = "F0";
            _pointUnit.text = Localization.instance.Get("catch_count_unit");
            break;
        }

        // Ranks of 0 or below also take this branch, so they are shown with the rank-1 sprite.
        if (rank <= _topRankerBorder)
        {
            rank = rank <= 0 ? 1 : rank;   // 暫定処理 ランキング0位の表示をする
            _rankNoImage.enabled = true;
            _rankNoNumber.gameObject.SetActive(false);
            _rankNoImage.spriteName = string.Format(_topRankImageNameFormat, rank);
            _rankNoImage.MakePixelPerfect();
        }
        else
        {
            _rankNoImage.enabled = false;
            _rankNoNumber.gameObject.SetActive(true);
            // The glyph set depends on the digit count, e.g. 57 uses num_50pt_, 245 uses num_36pt_
            // and 1203 uses num_28pt_.
            if (rank < 100)
            {
                _rankNoNumber.numberPrefixName = "num_50pt_";
            }
            else if (rank < 1000)
            {
                _rankNoNumber.numberPrefixName = "num_36pt_";
            }
            else
            {
                _rankNoNumber.numberPrefixName = "num_28pt_";
            }
            _rankNoNumber.SetNumber(rank);
        }
        // Only ranks 6 and above set the tint; for lower ranks the background keeps whatever
        // colour it already had.
        if (rank > 5)
        {
            _rankBackground.color = _underFifthColor;
        }

        // The point uses the format chosen above, e.g. 3.2 is shown as "3" for success count.
        _point.SetNumberFormat(userPhasePoint.point.ToString(_pointFormat));

        // 自分のスコアは色を変えて表示
        if (userPhasePoint.player.userId == MyUserData.Instance.id)
        {
            _background.color = ColorUtil.HexToColor(_colorWhenOwn);
        }
        else
        {
            _background.color = ColorUtil.HexToColor(_colorWhenOthers);
        }
    }
}
