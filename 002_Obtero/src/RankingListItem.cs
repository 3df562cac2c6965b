/*
 * List row for the ranking screen that shows either a team ranking entry or a block ranking entry,
 * depending on which data its Param carries. SetUp fills the rank (a sprite for top ranks, text
 * otherwise), the name, the win, loss, draw and run-difference columns and the background tint,
 * which marks the user's own team or block. Each stat column is a LabelAndBorderPair that shows a
 * team-styled or block-styled variant and hides the other. SetUp also copies the Param's callbacks
 * into the row's events and points the param's onSelect at OnSelect, which forwards the selected
 * data to those events.
 */
using System;
using Obtero;
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

/// <summary>
/// ランキングリストアイテム.
/// </summary>
[RequireComponent(typeof(BoxCollider), typeof(TapEffect))]
[RequireComponent(typeof(UIDragScrollView))]
public class RankingListItem : FilterableListItem
{
    /// <summary>
    /// Each constructor stores one kind of ranking data and sets the other to null. It stores only
    /// the matching callback and leaves the other delegate null. The data object is also passed to
    /// the base param as its second argument.
    /// </summary>
    public class Param : FilterableListItemParam
    {
        public OnSelectTeamDelegate OnSelectTeam;
        public OnSelectBlockDelegate OnSelectBlock;

        public TeamRankingData teamRankingData
        {
            get;
            set;
        }

        public BlockRankingData blockRankingData
        {
            get;
            set;
        }

        public Param(TeamRankingData rank, OnSelectTeamDelegate onSelect) : base(null, rank)
        {
            teamRankingData = rank;
            blockRankingData = null;
            OnSelectTeam = onSelect;
        }

        public Param(BlockRankingData rank, OnSelectBlockDelegate onSelect) : base(null, rank)
        {
            teamRankingData = null;
            blockRankingData = rank;
            OnSelectBlock = onSelect;
        }
    }

    public delegate void OnSelectTeamDelegate(TeamRankingData selectedTeamData);
    public delegate void OnSelectBlockDelegate(BlockRankingData selectedBlockData);
    public event OnSelectTeamDelegate onSelectTeam;
    public event OnSelectBlockDelegate onSelectBlock;

    [SerializeField]
    private UILabel _rankNo = null;

    [SerializeField]
    private UISprite _topRankNoSprite = null;

    /// <summary>
    /// Passed to string.Format with the rank as its only argument, so a {0} placeholder receives
    /// the rank number.
    /// </summary>
    [SerializeField]
    private string _topRankNoSpriteNameFormat = string.Empty;

    /// <summary>
    /// Ranks at or below this value show a sprite instead of a number. With the default of 3, ranks
    /// 1, 2 and 3 use sprites and rank 4 shows the text "4".
    /// </summary>
    [SerializeField]
    [Range(1, 10)]
    private int _topRankBorder = 3;

    [SerializeField]
    private UILabel _teamName = null;

    [SerializeField]
    private UILabel _cityName = null;

    /// <summary>
    /// Holds a team variant and a block variant of one column. SetText shows one variant and hides
    /// the other. Unassigned references are skipped instead of being used, so either variant can be
    /// left empty.
    /// </summary>
    [Serializable]
    class LabelAndBorderPair
    {
        public enum Type { Team, Block }

        [SerializeField]
        LabelAndBorder _team = null;

        [SerializeField]
        LabelAndBorder _block = null;

        public void SetText(Type t, string text)
        {
            switch (t)
            {
                case Type.Team:
                    // The text is set only when both root and label are assigned. The other
                    // variant is still hidden even if this one is incomplete.
                    if (_team != null && _team.root != null && _team.label != null)
                    {
                        _team.root.SetActive(true);
                        _team.label.text = text;
                    }
                    if (_block != null && _block.root != null)
                    {
                        _block.root.SetActive(false);
                    }
                    break;
                case Type.Block:
                    if (_block != null && _block.root != null && _block.label != null)
                    {
                        _block.root.SetActive(true);
                        _block.label.text = text;
                    }
                    if (_team != null && _team.root != null)
                    {
                        _team.root.SetActive(false);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// One root object to toggle, plus the label inside it that receives the text.
    /// </summary>
    [Serializable]
    class LabelAndBorder
    {
        [SerializeField]
        GameObject _root = null;
        public GameObject root { get { return _root; } }

        [SerializeField]
        UILabel _label = null;
        public UILabel label { get { return _label; } }
    }

    [SerializeField]
    private LabelAndBorderPair _wins = null;

    [SerializeField]
    private LabelAndBorderPair _losses = null;

    [SerializeField]
    private LabelAndBorderPair _draws = null;

    [SerializeField]
    private LabelAndBorderPair _points = null;

    [SerializeField]
    private LabelAndBorderPair _getLimit = null;

    [SerializeField]
    private UISprite _background = null;

    /// <summary>
    /// Both names are resolved through ColorSelector.GetColorByName. The own color is used when the
    /// row's team id, or its block id, matches the user's team.
    /// </summary>
    [SerializeField]
    private string _colorNameWhenOthers = string.Empty;

    [SerializeField]
    private string _colorNameWhenOwn = string.Empty;

    /// <summary>
    /// Any param that is not a RankingListItem.Param is ignored, and the row keeps its earlier
    /// contents. Null also fails this test, so the null branch below is reached only by calling the
    /// Param overload directly.
    /// </summary>
    public override void SetUp(ListItemParam listItemParam)
    {
        if (listItemParam is Param)
        {
            SetUp(listItemParam as Param);
        }
    }

    public void SetUp(Param param)
    {
        base.SetUp((ListItemParam)param);
        // A null param blanks every text, hides the top rank sprite, switches all stat columns to
        // their team variant and uses the background color for others.
        if (param == null)
        {
            _rankNo.enabled = true;
            _rankNo.text = string.Empty;

            _topRankNoSprite.enabled = false;

            _teamName.text = string.Empty;

            _cityName.text = string.Empty;

            _wins.SetText(LabelAndBorderPair.Type.Team, string.Empty);
            _losses.SetText(LabelAndBorderPair.Type.Team, string.Empty);
            _draws.SetText(LabelAndBorderPair.Type.Team, string.Empty);
            _points.SetText(LabelAndBorderPair.Type.Team, string.Empty);
            _getLimit.SetText(LabelAndBorderPair.Type.Team, string.Empty);

            _background.color = ColorSelector.GetColorByName(_colorNameWhenOthers);
        }
        else
        {
            // Team data is checked first. If neither kind of data is set, no visible field changes
            // and only the callbacks below are assigned.
            if (param.teamRankingData != null)
            {
                TeamRankingNormalData teamRanking = param.teamRankingData.teamRanking;

                if (teamRanking.rank <= _topRankBorder)
                {
                    _rankNo.enabled = false;

                    _topRankNoSprite.enabled = true;
                    _topRankNoSprite.spriteName = string.Format(_topRankNoSpriteNameFormat, teamRanking.rank);
                    // Resizes the sprite to match the sprite name just assigned.
                    _topRankNoSprite.MakePixelPerfect();
                }
                else
                {
                    _rankNo.enabled = true;
                    _rankNo.text = teamRanking.rank.ToString();

                    _topRankNoSprite.enabled = false;
                }

                _teamName.text = param.teamRankingData.team.name;

                // This second label shows the team's block name for team rows and is cleared for
                // block rows.
                _cityName.text = param.teamRankingData.team.blockName;

                _wins.SetText(LabelAndBorderPair.Type.Team, teamRanking.win.ToString());
                _losses.SetText(LabelAndBorderPair.Type.Team, teamRanking.lose.ToString());
                _draws.SetText(LabelAndBorderPair.Type.Team, teamRanking.draw.ToString());
                // The points column shows run difference for both kinds of row.
                _points.SetText(LabelAndBorderPair.Type.Team, teamRanking.runDifference.ToString());

                // The limit column stays blank for team rows; only block rows put a value in it.
                _getLimit.SetText(LabelAndBorderPair.Type.Team, string.Empty);

                // Compares the row's team id with the logged-in user's team id to pick the
                // background color.
                if (param.teamRankingData.team.id == MyUserData.Instance.team.id)
                {
                    _background.color = ColorSelector.GetColorByName(_colorNameWhenOwn);
                }
                else
                {
                    _background.color = ColorSelector.GetColorByName(_colorNameWhenOthers);
                }
            }
            else if (param.blockRankingData != null)
            {
                BlockRankingNormalData blockRanking = param.blockRankingData.blockRanking;

                if (blockRanking.rank <= _topRankBorder)
                {
                    _rankNo.enabled = false;

                    _topRankNoSprite.enabled = true;
                    _topRankNoSprite.spriteName = string.Format(_topRankNoSpriteNameFormat, blockRanking.rank);
                    _topRankNoSprite.MakePixelPerfect();
                }
                else
                {
                    _rankNo.enabled = true;
                    _rankNo.text = blockRanking.rank.ToString();

                    _topRankNoSprite.enabled = false;
                }

                _teamName.text = param.blockRankingData.block.GetShortName();

                _cityName.text = string.Empty;

                _wins.SetText(LabelAndBorderPair.Type.Block, blockRanking.win.ToString());
                _losses.SetText(LabelAndBorderPair.Type.Block, blockRanking.lose.ToString());
                _draws.SetText(LabelAndBorderPair.Type.Block, blockRanking.draw.ToString());
                _points.SetText(LabelAndBorderPair.Type.Block, blockRanking.runDifference.ToString());

                // 高校野球.
                var serviceState = GameServiceGenerated.New().GetState();
                // Shows the count that the service state returns for this block rank, prefixed
                // with a plus sign. For example, a return of 2 displays "+2".
                _getLimit.SetText(LabelAndBorderPair.Type.Block, "+" + serviceState.GetAdditionalKoshienSpotNum(blockRanking.rank));

                // A block row is highlighted when its block id equals the block id of the user's
                // team.
                if (param.blockRankingData.block.id == MyUserData.Instance.team.blockId)
                {
                    _background.color = ColorSelector.GetColorByName(_colorNameWhenOwn);
                }
                else
                {
                    _background.color = ColorSelector.GetColorByName(_colorNameWhenOthers);
                }
            }
            // The events are replaced rather than added to, so a reused row drops the callbacks of
            // its earlier param. With params built by the constructors, only one of the two events
            // is non-null.
            onSelectTeam = param.OnSelectTeam;
            onSelectBlock = param.OnSelectBlock;
            // Stores OnSelect in the param's onSelect field; whatever invokes that field supplies
            // the selected data object.
            param.onSelect = OnSelect;
        }
    }

    /// <summary>
    /// Calls each non-null event with the data cast through as. Data of the other type therefore
    /// arrives as null.
    /// </summary>
    private void OnSelect(object data)
    {
        if (onSelectTeam != null)
        {
            onSelectTeam(data as TeamRankingData);
        }
        if (onSelectBlock != null)
        {
            onSelectBlock(data as BlockRankingData);
        }
    }
}
