/*
 * Beginner-league questionnaire for a player looking for a team. On load it fetches the player's
 * earlier answers and prefills the questionnaire with them at start. On confirm it searches by the
 * chosen answers, saves them into the appeal board state and moves to the appeal board list.
 */
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamFarmBeginnerEnqueteScene : TeamFarmSceneBase
{
    [SerializeField]
    private UILabel _fukidashiName;
    [SerializeField]
    private UILabel _fukidashiSerif;
    [SerializeField]
    private TeamFarmEnquete _enquete;

    /// <summary>
    /// Answers fetched from the server; this stays null when there are none, which makes every
    /// question start at choice 0.
    /// </summary>
    private List<int> _oldChoices;

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired
        WireTaps("OnTapConfirm");
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_team_farm_transfer");
    }

    public override void StartScene()
    {
        _enquete.SetQuestions(1, _oldChoices, false);//1 = 初心者, 2 = 一般
        base.StartScene();
    }

    public override void InitAsync(System.Action onComplete)
    {
        // Both callbacks call base.InitAsync, so a failed fetch is ignored and the questionnaire
        // simply starts without earlier answers.
        FarmServiceGenerated.New().FarmUserAnswerInfo(
            (answers) =>
            {
                if (answers != null)
                {
                    _oldChoices = answers;
                }
                base.InitAsync(onComplete);
            },
            (meta) =>
            {
                base.InitAsync(onComplete);
            });

        // クエスト板の説明役名初期化(ボスではないので、別途初期化が必要)
        var npc = MasterDataManager.GetNpc(116); // ✾ 固定値
        _fukidashiSerif.text = Localization.instance.Get("team_farm_beginner_enquete_serif");
        _fukidashiName.text = npc.name;
    }

    private void OnTapConfirm()
    {
        Obtero.Service.FarmServiceGenerated.New().FarmSearchByQuestionnaire(
            1,
            _enquete.choices,
            0,
            () =>
            {
                // ステート初期化
                TeamAppealBoardState state = TeamAppealBoardServiceGenerated.New().GetState();
                // Stores the same list instance the questionnaire edits, not a copy.
                state.beginnerAnswers = _enquete.choices;

                Singleton<SceneManager>.Instance.ChangeScene<TeamFarmAppealBoardListScene>(1, true);
            },
            (meta) =>
            {
                Singleton<SystemMessageManager>.Instance.HandleError(meta);
            });
    }
}
