/*
 * Shows one row of a user daily ranking: the player column, the rank as a top-rank sprite or a
 * number image, the point formatted with the row's own format string, and a background tint that
 * marks the signed-in user. Data arrives as the nested RankingData, a flat copy built by the
 * scene, wrapped in the nested Param.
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
public class EventUserDailyRankingListItem : ListItemBase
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
    UISprite _background;

    /// <summary>
    /// Ranks up to this value use a sprite; with the default 3, rank 3 gets a sprite and rank 4
    /// gets digits.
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

    public RankingData rankingData
    {
        // Null unless the stored param is this type's Param.
        get { return (listItemParam != null && listItemParam is Param) ? (listItemParam as Param).rankingData : null; }
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        // Other param types are skipped, and the row keeps what it showed before.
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
            // A rank of 0 or below also enters here and is shown with the rank-1 sprite.
            rankingNo = rankingNo <= 0 ? 1 : rankingNo;

            _rankNoImage.enabled = true;
            _rankNoNumber.gameObject.SetActive(false);
            // The format receives the rank as its first argument to build the sprite name.
            _rankNoImage.spriteName = string.Format(_topRankImageNameFormat, rankingNo);
            _rankNoImage.MakePixelPerfect();
        }
        else
        {
            _rankNoImage.enabled = false;
            _rankNoNumber.gameObject.SetActive(true);

            // The prefix is chosen by size: rank 42 uses the first prefix, 420 the second, 4200
            // the third.
            if (rankingNo < 100)
                _rankNoNumber.numberPrefixName = "num_50pt_";
            else if (rankingNo < 1000)
                _rankNoNumber.numberPrefixName = "num_36pt_";
            else
                _rankNoNumber.numberPrefixName = "num_28pt_";


            _rankNoNumber.SetNumber(rankingNo);
        }

        // ポイント
        _point.SetNumber(data.point, data.format);

        // ユーザー
        if (data.player.userId == Obtero.Models.Data.MyUserData.Instance.id)
        {
            // The own row is found by comparing the player's user id with the signed-in user's id.
            _background.color = ColorUtil.HexToColor(_colorWhenOwn);
        }
        else
        {
            _background.color = ColorUtil.HexToColor(_colorWhenOthers);
        }
    }

    public class Param : ListItemParam
    {
        public Param(System.Action<object> onSelect, RankingData rank)
            : base(rank, onSelect)
        {
        }

        /// <summary>
        /// Hides the base member and casts the stored value back to this row's RankingData.
        /// </summary>
        public new RankingData rankingData
        {
            get { return (RankingData)this.val; }
        }
    }

    /// <summary>
    /// Flat row data: sortOrder is the value the scene reads back per row, and format is handed to
    /// the point's number image.
    /// </summary>
    public class RankingData
    {
        public PlayerNormalData player;
        public int sortOrder;
        public long rank;
        public float point;
        /// <summary>
        /// The four-argument constructor leaves this empty, so callers that want a unit must set it
        /// afterwards.
        /// </summary>
        public string format = string.Empty;


        public RankingData() { }

        public RankingData(PlayerNormalData player, int sortOrder, long rank, float point)
        {
            this.player = player;
            this.sortOrder = sortOrder;
            this.rank = rank;
            this.point = point;
        }
    }
}
