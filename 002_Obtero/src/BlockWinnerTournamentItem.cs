/*
 * Game tournament slot that also shows the block winner's name from topName, and opens the
 * winner's team page when that name is tapped and topId is positive.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Logic;
using Obtero.Service;

public class BlockWinnerTournamentItem : GameTournamentItem
{
    [SerializeField] protected SpacingLabel _teamName;

    void Awake() {
        // as the prefab wired: the winner's name opens its team
        UIButtonMessage m = _teamName.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnClickTeamNameButton";
    }

    public override void SetUp(TournamentItem.TournamentItemParam param) {
        base.SetUp(param);

        _teamName.text = _param.topName;
    }

    public void OnClickTeamNameButton() {
        if (_param.topId > 0) {
            ProfileServiceGenerated.New().GetState().ChangeSceneToTeamTop(_param.topId);
        }
    }
}
