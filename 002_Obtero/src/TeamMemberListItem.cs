/*
 * Fills one row of the batting-order list from a player record. SetUp casts the generic parameter
 * to TeamMemberListItemParam and passes avatar, stamina, yell and recovery counts to the player
 * column. It sets the weather icon and the leader and farm marks, and shows pitching figures for
 * pitchers or batting figures for everyone else, with zero placeholders when a season score is
 * missing. The nested parameter class wraps the player data and exposes its fields as read-only
 * properties.
 */
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using System;
using UnityEngine;

/// <summary>
/// 打順登録画面用リストアイテム
/// </summary>
public class TeamMemberListItem : FilterableListItem
{
    [SerializeField]
    private ListPlayerColumn _listPlayerColumn;
    [SerializeField]
    private GameObject _battingScoreLabels;
    [SerializeField]
    private NumberImage _battingAverageNumber;
    [SerializeField]
    private NumberImage _runBattledInNumber;
    [SerializeField]
    private NumberImage _homeRunNumber;
    [SerializeField]
    private GameObject _pitchingScoreLabels;
    [SerializeField]
    private NumberImage _earnedRunAverageNumber;
    [SerializeField]
    private NumberImage _winNumber;
    [SerializeField]
    private NumberImage _strikeOutNumber;
    [SerializeField]
    private UISpriteAnimation _leader;
    [SerializeField]
    private GameObject _farm;
    [SerializeField]
    private UISprite _weatherIcon;

    /// <summary>
    /// リストアイテムパラメータ
    /// </summary>
    public class TeamMemberListItemParam: FilterableListItemParam
    {
        /// <summary>
        /// Stays null after the dummy constructor, so the pass-through properties below must not be
        /// read for such a parameter.
        /// </summary>
        private TeamPlayerWithYellStaminaRecoveryData _playerData;

        public TeamMemberListItemParam(
            TeamPlayerWithYellStaminaRecoveryData playerData,
            Action<object> onSelect,
            object val = null,
            TeamLargeData teamData = null) : base(onSelect, val)
        {
            _playerData = playerData;
            this.teamData = teamData;
            // Converted once at construction from the player's stored position, so SetUp reads the
            // cached value; the dummy constructor leaves it at the enum's zero value.
            fieldingPositionType = (FieldingPositionType)positionType;
        }

        /// <summary>
        /// ダミー用選手情報初期化
        /// </summary>
        public TeamMemberListItemParam( Action<object> onSelect, object val = null) : base(onSelect, val)
        {
        }

        public long userID { get { return _playerData.userId; } }

        public long playerID { get { return _playerData.id; } }

        public int avatarID { get { return _playerData.avatarId; } }

        public string name { get { return _playerData.name; } }

        public DefencePosition positionType { get { return (DefencePosition)_playerData.positionType; } }

        public FieldingPositionType fieldingPositionType { get; private set; }

        public int stamina { get { return _playerData.stamina; } }

        public int maxStamina { get { return _playerData.maxStamina; } }

        public WeatherAttribute weatherAttribute { get { return _playerData.playerWeatherAttribute; } }

        /// <summary>
        /// 打撃成績
        /// </summary>
        public SeasonBattingScoreMinimumData battingScoreData { get { return _playerData.seasonBattingScore; } }

        /// <summary>
        /// 投手成績
        /// </summary>
        public SeasonPitchingScoreMinimumData pitchingScoreData { get { return _playerData.seasonPitchingScore; } }

        /// <summary>
        /// 体力回復リストで表示するための回数
        /// </summary>
        public int remainStaminaRecoveryCount { get { return _playerData.remainStaminaRecoveryCount; } }

        /// <summary>
        /// エールで表示するための回数
        /// </summary>
        public int remainYellCount { get { return _playerData.remainYellCount; } }

        /// <summary>
        /// ファーム選手かどうか。nullなら不明
        /// </summary>
        public int? farmLeageId { get { return _playerData.farmLeagueId; } }

        /// <summary>
        /// チーム情報
        /// </summary>
        public TeamLargeData teamData { get; set; }

        public EquippedItemData equippedItem { get { return _playerData.equippedItem; } }
    }

    /// <summary>
    /// リストアイテム更新
    /// </summary>
    /// <param name="listItemParam"></param>
    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        // Direct cast: a container that passes another parameter type makes this throw
        // InvalidCastException.
        var param = (TeamMemberListItemParam)listItemParam;

        if (_listPlayerColumn != null)
        {
            bool isYellButtonActive = false;

            // The yell button is active only for rows listed under the viewer's own team; a null
            // teamData leaves it inactive.
            if (param.teamData != null && param.teamData.id == MyUserData.Instance.teamId)
            {
                isYellButtonActive = true;
            }
            _listPlayerColumn.Setup(param.avatarID, param.stamina, param.maxStamina, param.remainYellCount, param.remainStaminaRecoveryCount, param.fieldingPositionType, param.name, isYellButtonActive);
        }

        Weather.SetWeatherIcon(_weatherIcon, param.weatherAttribute, Weather.IconSize.Little);

        if (param.teamData != null)
        {
            // The leader mark shows only on private teams, on the row whose userID equals the
            // team's admin user id.
            if (param.teamData.isPrivate && param.teamData.adminUserId == param.userID)
            {
                _leader.gameObject.SetActive(true);
            }
            else
            {
                _leader.gameObject.SetActive(false);
            }
        }
        else
        {
            _leader.gameObject.SetActive(false);
        }

        // The farm mark shows for a positive league id; a null, 0 or negative id hides it.
        if (param.farmLeageId.HasValue)
        {
            _farm.SetActive(param.farmLeageId.Value > 0);
        }
        else
        {
            _farm.SetActive(false);
        }

        // Pitchers show ERA, wins and strikeouts, and every other position shows average, RBI and
        // home runs; the two label groups swap so only one set is visible.
        if (param.fieldingPositionType == FieldingPositionType.Pitcher)
        {
            _battingScoreLabels.SetActive(false);
            _pitchingScoreLabels.SetActive(true);

            if (param.pitchingScoreData != null)
            {
                SeasonPitchingScoreMinimumData data = param.pitchingScoreData;
                // ERA is passed as the string from the data; wins and strikeouts are converted
                // from numbers.
                _earnedRunAverageNumber.SetNumberFormat(data.earnedRunAverage);
                _winNumber.SetNumberFormat(data.win.ToString());
                _strikeOutNumber.SetNumberFormat(data.strikeout.ToString());
            }
            else
            {
                // Placeholders for a pitcher with no season record.
                _earnedRunAverageNumber.SetNumberFormat("0.00");
                _winNumber.SetNumberFormat("0");
                _strikeOutNumber.SetNumberFormat("0");
            }
        }
        else
        {
            _battingScoreLabels.SetActive(true);
            _pitchingScoreLabels.SetActive(false);

            if (param.battingScoreData != null)
            {
                SeasonBattingScoreMinimumData data = param.battingScoreData;
                if (data != null)
                {
                    _battingAverageNumber.SetNumberFormat(data.battingAverage);
                    _runBattledInNumber.SetNumberFormat(data.ribby.ToString());
                    _homeRunNumber.SetNumberFormat(data.homerun.ToString());
                }
            }
            else
            {
                // Placeholders for a batter with no season record.
                _battingAverageNumber.SetNumberFormat(".000");
                _runBattledInNumber.SetNumberFormat("0");
                _homeRunNumber.SetNumberFormat("0");
            }
        }
    }
}
