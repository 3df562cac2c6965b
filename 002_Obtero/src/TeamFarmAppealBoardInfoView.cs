/*
 * Fills the detail panel from one FarmTeamAppealLargeData in a single call to ShowTeamAppealBoard.
 * The team's block supplies the league icon and block name. The league id picks both the
 * member-count format and the questionnaire. Questionnaire rows are matched by position to the
 * league's questions and the appeal's answer ids.
 */
using UnityEngine;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Logic;

/// <summary>
/// Detail panel for one recruiting appeal: leader, league, team, member counts, questionnaire
/// answers and appeal text.
/// </summary>
// The register screen slides this panel with the SlideObject its prefab carried.
[RequireComponent(typeof(SlideObject))]
public class TeamFarmAppealBoardInfoView : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private ScoutProfilePlayerAvatar _avatar;
    [SerializeField]
    private GameObject _leaderRibbonObj;
    [SerializeField]
    private GameObject _ownerRibbonObj;
    [SerializeField]
    private UILabel _userNameLabel;
    [SerializeField]
    private UISprite _leagueIconSprite;
    [SerializeField]
    private UILabel _teamNameLabel;
    [SerializeField]
    private UILabel _blockLabel;
    [SerializeField]
    private UILabel _memberNumLabel;
    /// <summary>
    /// Replaced in Awake by the rows found under this object, so row order follows
    /// TeamFarmQuestionItem.Rows.
    /// </summary>
    [SerializeField]
    private TeamFarmQuestionItem[] _questions;
    [SerializeField]
    private UILabel _appealLabel;

    public override void Awake()
    {
        base.Awake();
        // as the scene file filled: the question rows
        _questions = TeamFarmQuestionItem.Rows(gameObject);
    }

    public void ShowTeamAppealBoard(FarmTeamAppealLargeData appeal)
    {
        var animationData = PlayerAvatarAnimationData.Create(appeal.player);
        _avatar.Setup(animationData);

        // Exactly one ribbon shows: the leader ribbon when the team is private and the player is
        // its admin, otherwise the owner ribbon.
        bool isLeader = appeal.team.isPrivate && appeal.team.adminUserId == appeal.player.userId;
        _leaderRibbonObj.SetActive(isLeader);
        _ownerRibbonObj.SetActive(!isLeader);

        _userNameLabel.text = appeal.player.name;

        var block = MasterDataManager.GetBlockData(appeal.team.blockId);
        _leagueIconSprite.spriteName = SpriteNameUtil.GetLeagueIcon(block.leagueId);
        // Resizes the sprite to the native size of the newly set icon.
        _leagueIconSprite.MakePixelPerfect();
        _teamNameLabel.text = appeal.team.fullName;
        _blockLabel.text = block.name;

        // In league 1 with the beginner farm function on, the format takes a third value, the farm
        // user count, with null counted as 0.
        bool isFarmEnableBeginner = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Farm_Beginner) && (appeal.team.GetLeagueId() == 1);
        if (!isFarmEnableBeginner)
        {
            string teamMemberNum = Localization.instance.Get("scout_invite_list_team_member_num");
            _memberNumLabel.text = string.Format(teamMemberNum, appeal.team.pitcherNum, appeal.team.fielderNum);
        }
        else
        {
            string teamMemberNum = Localization.instance.Get("scout_invite_list_team_member_num_farm_include");
            _memberNumLabel.text = string.Format(teamMemberNum, appeal.team.pitcherNum, appeal.team.fielderNum, appeal.team.farmUserNum ?? 0);
        }


        var questions = MasterDataManager.GetFarmQuestions(appeal.team.GetLeagueId());
        // Row i shows question i. Rows past the question count are hidden, and questions past the
        // answer count show with no answer id. With 5 rows, 4 questions and 2 answers: rows 0–1
        // show answers, rows 2–3 show unanswered questions, and row 4 is hidden.
        for (int i = 0; i < _questions.Length; i++)
        {
            if (i >= questions.Count)
            {
                _questions[i].gameObject.SetActive(false);
                continue;
            }

            if(i >= appeal.answerIds.Count)
            {
                _questions[i].SetQuestion(questions[i], null, true);
                _questions[i].gameObject.SetActive(true);
                continue;
            }

            _questions[i].SetQuestion(questions[i], null, true, appeal.answerIds[i]);
            _questions[i].gameObject.SetActive(true);
        }

        _appealLabel.text = appeal.appeal;
    }
}
