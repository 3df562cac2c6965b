/*
 * Renders one row of an event ranking list from a Param that holds an EventUserRankingDetailData.
 * The row shows the player column, the rank as either a top-rank sprite or a number image, the
 * points with a unit label, and a background tint for the signed-in user. SetUp fills every
 * widget. Repositioning the point group is only done while the row is active in the hierarchy, so
 * an inactive row sets _pointRepositionRequired and the next Init call does the reposition
 * instead.
 */
using Beltelio.Util;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// イベントランキングの汎用リストアイテム
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIDragScrollView))]
[RequireComponent(typeof(TapEffect))]
public class EventRankingListItem : ListItemBase
{
    [SerializeField]
    ListPlayerColumn _playerDetail;

    [SerializeField]
    UISprite _rankNoImage;

    [SerializeField]
    NumberImage _rankNoNumber;

    [SerializeField]
    NumberImage _point;

    [SerializeField]
    UILabel _pointUnit;

    [SerializeField]
    AlignObject _pointAlign;

    [SerializeField]
    UISprite _background;

    /// <summary>
    /// Set by SetUp when the row was inactive and the point alignment was skipped; cleared as soon
    /// as Reposition has run.
    /// </summary>
    bool _pointRepositionRequired = false;

    /// <summary>
    /// Ranks at or below this value get a sprite instead of digits; with the default 3, ranks 1 to
    /// 3 use sprites and rank 4 uses the number image.
    /// </summary>
    [SerializeField]
    [Range(1, 10)]
    int _topRankerBorder = 3;

    [SerializeField]
    string _topRankImageNameFormat = string.Empty;

    [SerializeField]
    string _colorWhenOwn = "ffffcc";

    [SerializeField]
    string _colorWhenOthers = "ffffff";

    public Obtero.Models.Data.EventUserRankingDetailData rankingData
    {
        // Null when no param is set or when it is not this row's Param type, so callers must check
        // before reading fields.
        get { return (listItemParam != null && listItemParam is Param) ? (listItemParam as Param).rankingData : null; }
    }

    public override void Init()
    {
        base.Init();
        // Runs the alignment that SetUp deferred because the row was inactive at that time;
        // base.Init runs first.
        if (_pointRepositionRequired)
        {
            _pointAlign.Reposition();
            _pointRepositionRequired = false;
        }
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        // Params of any other type are ignored and the row keeps whatever it showed before.
        if (listItemParam is Param)
        {
            SetUp(listItemParam as Param);
        }
    }

    public void SetUp(Param param)
    {
        base.SetUp(param);

        var data = param.rankingData;

        // プレイヤー情報
        _playerDetail.Setup(data.player.avatarId, data.player.stamina, data.player.maxStamina, data.player.fieldingPositionType, data.player.name);

        // ランキングNo.
        long rankingNo = data.rank;
        if (rankingNo <= _topRankerBorder)
        {
            // A rank of zero or below also enters this branch and is shown with the rank-1 sprite.
            rankingNo = rankingNo <= 0 ? 1 : rankingNo;

            _rankNoImage.enabled = true;
            _rankNoNumber.gameObject.SetActive(false);
            // The format receives the rank as its first argument, so each top rank gets its own
            // sprite name.
            _rankNoImage.spriteName = string.Format(_topRankImageNameFormat, rankingNo);
            _rankNoImage.MakePixelPerfect();
        }
        else
        {
            _rankNoImage.enabled = false;
            _rankNoNumber.gameObject.SetActive(true);

            // The prefix is chosen by magnitude: rank 57 takes the first prefix, 250 the second,
            // 1500 the third.
            if (rankingNo < 100)
                _rankNoNumber.numberPrefixName = "num_50pt_";
            else if (rankingNo < 1000)
                _rankNoNumber.numberPrefixName = "num_36pt_";
            else
                _rankNoNumber.numberPrefixName = "num_28pt_";


            _rankNoNumber.SetNumber(rankingNo);
        }

        // ポイント
        _point.SetNumber(data.point);
        _pointUnit.text = param.pointUnit;
        // Reposition is only called while the row is active; otherwise the flag carries the work
        // over to Init.
        if (gameObject.activeInHierarchy)
        {
            _pointAlign.Reposition();
            _pointRepositionRequired = false;
        }
        else
        {
            _pointRepositionRequired = true;
        }

        // ユーザー
        if (data.player.userId == Obtero.Models.Data.MyUserData.Instance.id)
        {
            // The own row is found by comparing the player's user id with the signed-in user's id;
            // both colour fields are hex strings turned into colours by ColorUtil.HexToColor.
            _background.color = ColorUtil.HexToColor(_colorWhenOwn);
        }
        else
        {
            _background.color = ColorUtil.HexToColor(_colorWhenOthers);
        }
    }

    public class Param : ListItemParam
    {
        public string pointUnit;

        /// <summary>
        /// The ranking data is stored as the base param value and read back through rankingData;
        /// pointUnit may be left null and is copied straight into the unit label.
        /// </summary>
        public Param(System.Action<object> onSelect, Obtero.Models.Data.EventUserRankingDetailData rank, string pointUnit = null)
            : base(rank, onSelect)
        {
            this.pointUnit = pointUnit;
        }

        /// <summary>
        /// Hides the base member and casts the stored value back to the detail type passed to the
        /// constructor.
        /// </summary>
        public new Obtero.Models.Data.EventUserRankingDetailData rankingData
        {
            get { return (Obtero.Models.Data.EventUserRankingDetailData)this.val; }
        }
    }
}
