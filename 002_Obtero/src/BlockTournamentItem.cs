/*
 * Shows one tournament slot as either a named team or, when no team is assigned yet, a block label
 * sprite, and routes taps on it. SetUp picks the visible root from teamId, keeps the param for the
 * later click, and then lets TournamentItem color the lines and set clickability. A tap opens the
 * team page when a team is set; otherwise it passes the param to the supplied callback.
 */
using UnityEngine;
using Obtero.Service;

public class BlockTournamentItem : TournamentItem
{
    /// <summary>
    /// Indexed directly by Param.section, so section must lie in 0..8; index 0 holds an empty name.
    /// </summary>
    public static readonly string[] blockNameSpriteName = new string[]{
        string.Empty,
        "label_block_v_a",
        "label_block_v_b",
        "label_block_v_c",
        "label_block_v_d",
        "label_block_v_e"
        ,"label_block_v_f",
        "label_block_v_g",
        "label_block_v_h"
    };

    [SerializeField] protected GameObject _blockRoot;
    [SerializeField] protected GameObject _teamRoot;

    [SerializeField] protected UISprite _blockNameSprite;
    [SerializeField] protected SpacingLabelV _teamName;

    public class Param : TournamentItemParam
    {
        /// <summary>
        /// Both v1 and v2 always get the lose color, and only hColor takes the win color when isWin
        /// is true; isAlive becomes isClickable and the button is always made visible.
        /// </summary>
        public Param(
            bool isWin,
            int section,
            int teamId,
            string teamName,
            bool isAlive,
            OnClickItem onClick
        ) : base(
            ColorSelector.GetColorByName("img_koshien_tournament_line_lose"),
            ColorSelector.GetColorByName("img_koshien_tournament_line_lose"),
            isWin ? ColorSelector.GetColorByName("img_koshien_tournament_line_win"): ColorSelector.GetColorByName("img_koshien_tournament_line_lose"),
            isAlive,
            true
        )
        {
            this.section = section;
            this.teamId = teamId;
            this.teamName = teamName;
            this.onClick = onClick;
        }

        public int section { get; set; }
        public int teamId { get; set; }
        public string teamName { get; set; }
        public OnClickItem onClick { get; set; }
    }

    protected Param _param;

    public override void SetUp (TournamentItemParam param) {
        _param = param as Param;
        if (_param == null) {
            // A missing or differently typed param falls back to a non-clickable block with
            // section 0 and no callback.
            _param = new Param(false, 0, 0, string.Empty, false, null);
        }

        // A positive teamId shows the team name; 0 or below shows the block label for section
        // instead.
        if (_param.teamId > 0) {
            _blockRoot.SetActive(false);
            _teamRoot.SetActive(true);

            _teamName.text = _param.teamName;
        } else {
            _blockRoot.SetActive(true);
            _teamRoot.SetActive(false);

            _blockNameSprite.spriteName = blockNameSpriteName[_param.section];
        }

        base.SetUp(_param);
    }

    protected override void OnClickTournamentItem () {
        base.OnClickTournamentItem ();
        if (_param != null) {
            if (_param.teamId > 0) {
                ProfileServiceGenerated.New().GetState().ChangeSceneToTeamTop(_param.teamId);
            } else if (_param.onClick != null) {
                _param.onClick(_param);
            }
        }
    }
}
