/*
 * Fills a sliding panel with the rival's name and team name. Setup reads team showdown state for
 * that mini-game type and practice team battle state for every other type. Show activates the
 * panel before sliding it in, and Hide deactivates it only after the slide out finishes.
 */
using UnityEngine;
using static Obtero.Const;
using Obtero.Models.State;
using Obtero.Service;
using Beltelio.Scene;

public class MiniGameRivalStatus : BaseScript
{
    [SerializeField]
    private UILabel _nameLabel;
    [SerializeField]
    private UILabel _schoolLabel;
    [SerializeField]
    private SlideInOutObject _slide;

    public override void Awake()
    {
        base.Awake();

        _slide.SlideOut(true);
    }

    public void Setup()
    {
        MiniGameState miniGameState = MiniGameHelper.GetMiniGameState();
        EventMinigameType type = miniGameState.miniGame.eventMinigameType;
        switch (type)
        {
            case EventMinigameType.TeamShowdown:
                {
                    TeamShowdownState status = TeamShowdownLogic.GetState();
                    // The player rival is used when present, otherwise the NPC rival.
                    _nameLabel.text = status.teamShowdownInfo.rivalData != null ? status.teamShowdownInfo.rivalData.name : status.teamShowdownInfo.npcIdRivaldata.name;
                    _schoolLabel.text = status.opponentGroupData.opponentTeam.fullName;
                }
                break;

            default:
                {
                    PracticeState practiceState = PracticeServiceGenerated.New().GetState();
                    _nameLabel.text = practiceState.teamBattle.rivalData.name;
                    _schoolLabel.text = practiceState.teamBattle.rivalTeam.fullName;
                }
                break;
        }
    }

    public void Show()
    {
        _slide.gameObject.SetActive(true);
        _slide.SlideIn();
    }

    public void Hide()
    {
        _slide.SlideOut(false, () =>
        {
            _slide.gameObject.SetActive(false);
        });
    }
}
