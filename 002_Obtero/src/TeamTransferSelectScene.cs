/*
 * Entry step of a team transfer. It shows an offer balloon when the player has a pending farm
 * league offer and plays the selection line through the parent scene. It then sends the player
 * either to the normal transfer top or to the beginner farm questionnaire.
 */
using Beltelio;
using Obtero.Models.Data;
using UnityEngine;

public class TeamTransferSelectScene : TeamFarmSceneBase
{
    [Header("Team Transfer Select")]
    [SerializeField]
    private GameObject _farmOfferBalloon;

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired
        WireTaps("OnTapNormalTransfer", "OnTapFarmTransfer");
    }

    public override void StartScene()
    {
        base.StartScene();

        // Any positive league id counts as an offer.
        if (MyUserData.Instance.farmOfferLeagueId > 0)
        {
            // リーグ参加オファーがあればメッセージ欄にバルーンを出す
            _farmOfferBalloon.SetActive(true);
        }
        else
        {
            _farmOfferBalloon.SetActive(false);
        }

        PlayCharacterMessage(Localization.instance.Get("team_normal_or_farm_select_serif"));
    }

    private void OnTapNormalTransfer()
    {
        Singleton<SceneManager>.Instance.ChangeScene<TeamTransferTopScene>(null, true);
    }

    private void OnTapFarmTransfer()
    {
        Singleton<SceneManager>.Instance.ChangeScene<TeamFarmBeginnerEnqueteScene>(null, true);
    }
}
