/*
 * Tournament slot for a known team: it shows the team name, takes its hColor from the caller and
 * opens the team page on a tap when teamId is positive. SetUp keeps the param for the click, then
 * lets TournamentItem apply colors and clickability.
 */
using UnityEngine;
using Obtero.Service;

public class TeamTournamentItem : TournamentItem
{
    public class Param : TournamentItemParam
    {
        public Param(
            Color hColor,
            int teamId,
            string teamName,
            bool isAlive
        ) : base(
            ColorSelector.GetColorByName("img_koshien_tournament_line_lose"),
            ColorSelector.GetColorByName("img_koshien_tournament_line_lose"),
            hColor,
            isAlive,
            true
        )
        {
            this.teamId = teamId;
            this.teamName = teamName;
        }

        public int teamId { get; set; }
        public string teamName { get; set; }
    }

    [SerializeField] protected SpacingLabelV _teamName;

    protected Param _param;

    public override void SetUp (TournamentItemParam param) {
        _param = param as Param;
        if (_param == null) {
            // Fallback: an empty name, id 0 and clickable, so a tap reaches the base handler but
            // opens no page.
            _param = new Param(ColorSelector.GetColorByName("img_koshien_tournament_line_lose"), 0, string.Empty, true);
        }

        _teamName.text = _param.teamName;

        base.SetUp(_param);
    }

    protected override void OnClickTournamentItem() {
        base.OnClickTournamentItem();
        
        if (_param.teamId > 0) {
            ProfileServiceGenerated.New().GetState().ChangeSceneToTeamTop(_param.teamId);
        }
    }
}
