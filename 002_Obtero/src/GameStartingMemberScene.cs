/*
 * Shows the starting lineups of both teams for the selected game. InitAsync fetches the game
 * detail, then LoadAvatars renders face images for the phase 0 members of every team into one
 * atlas. Only when that atlas arrives is the batting order activated and scene init completed.
 * StartScene then runs CoShowBattingOrder, which fills the title, team names, blocks and batting
 * order from the same detail and atlas before playing the batting order's own show coroutine.
 */
using System;
using Obtero;
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;

public class GameStartingMemberScene : SceneRoot
{
    [SerializeField]
    private BattingOrder _battingOrder;

    [SerializeField]
    private UIPanel _mainPanel;

    private Obtero.Models.State.GameState.GameDetailData _current;

    private UIAtlas _avatarFaceAtlas;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
    }

    protected override CommonScene.NaviType GetNaviType()
	{
        return CommonScene.NaviType.OnlyBack;
	}

    public override void OnGlobalNaviBack()
    {
        Beltelio.Singleton<SceneManager>.Instance.BackScene();
    }

    public override void InitAsync(Action onComplete)
    {
        _current = GameServiceGenerated.New().GetSelectedGameDetail();
        if (_current == null)
        {
            Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
                Localization.instance.Get("game_start_error_detail_not_found_title"),
                Localization.instance.Get("game_start_error_detail_not_found_message"),
                SystemMessageManager.DialogButtonType.Ok,
                () =>
                {
                    Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>(null);
                },
                SeId.Button
            );
            // Init still completes on the error path so scene loading finishes, and leaving the
            // scene is left to the dialog's Ok callback.
            base.InitAsync(onComplete);
            return;
        }

        LoadAvatars(() =>
        {
            _battingOrder.gameObject.SetActive(true);
            base.InitAsync(onComplete);
        });
    }

    public override void StartScene()
    {
        base.StartScene();
        // バッティングオーダー
        StartCoroutine(CoShowBattingOrder());
    }

    /// <summary>
    /// Clears the atlas reference before the base class resets the scene.
    /// </summary>
    public override void Format()
    {
        _avatarFaceAtlas = null;
        base.Format();
    }

	// スターティングメンバー
	IEnumerator CoShowBattingOrder() {
		Debug.Log("CoShowBattingOrder");
		_mainPanel.alpha = 1;
		yield return new WaitForSeconds(0.2f);
		// タイトル
        _battingOrder.SetGameNumber(_current.data.koshienGame != null ? -1 : _current.data.gameIndex);
		_battingOrder.SetGameTitle(_current.GetTitle());

		// チーム
		foreach(GameInningType inning in Enum.GetValues(typeof(GameInningType))) {
			if (inning == GameInningType.None) {
				continue;
			}
			bool isMyTeam = (inning == _current.identityGameInningType);
			_battingOrder.SetName(isMyTeam, _current.GetTeamShortName(inning));
            var blockName = _current.GetTeamBlockName(inning);
            if (blockName != null)
            {
                // The block name is shown with that fixed text removed, and a null block name
                // leaves the block unset.
                _battingOrder.SetBlock(isMyTeam, blockName.Replace("賽區", string.Empty));
            }
			_battingOrder.SetBattingOrder(_avatarFaceAtlas, isMyTeam, _current.GetPhaseMember(inning, 0));
            _battingOrder.SetRuiName(isMyTeam, inning);
		}
		_battingOrder.gameObject.SetActive(true);
		yield return StartCoroutine(_battingOrder.CoShowBattingOrder(null));
	}

    private void LoadAvatars(Action onComplete)
    {
		List<PlayerAvatarAnimationData> players = new List<PlayerAvatarAnimationData>();
		foreach(GameInningType inning in Enum.GetValues(typeof(GameInningType))) {
			if (inning == GameInningType.None) {
				continue;
			}
			foreach(GamePlayerData player in _current.GetPhaseMember(inning, 0)) {
				players.Add(player.playerAvatarAnimationData);
            }
        }
        // The atlas stays null until RenderAvatarFaces calls back, so CoShowBattingOrder relies on
        // init having completed first.
        _avatarFaceAtlas = null;
        Debug.Log ("■["+Time.time+"]StartupRenderAvatarFaces");

        Singleton<RenderManager>.Instance.RenderAvatarFaces (
            (UIAtlas atlas) => 
        {
            Debug.Log ("■["+Time.time+"]CompleteRenderAvatarFaces");
            _avatarFaceAtlas        = atlas;
            if (onComplete != null) onComplete ();
        },
        players);
    }
}
