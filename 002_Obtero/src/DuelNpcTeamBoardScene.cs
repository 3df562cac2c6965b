/*
 * Scene showing an NPC duel team's board. The timeline is fetched first, and only when that
 * finishes, successfully or not, does the scene fill in the team name and background and report
 * itself initialised. The back button and the Android back button both go back one scene.
 */
using UnityEngine;
using System;
using Obtero.Models.State;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Assets;


public class DuelNpcTeamBoardScene : SceneRoot
{
	[SerializeField]
	private UISprite _background;

	[SerializeField]
	private DuelNpcTeamTimelineRoot _timelineRoot;

	[SerializeField]
	private UILabel _teamName;

	public override void Awake()
	{
		base.Awake();
		// as the scene file wired: the back button
		WireTaps("OnBackClick");
	}

	public override void InitAsync(Action onComplete)
	{
		//初回のタイムラインの取得が終わったらルートの初期化完了
		_timelineRoot.UpdateNewTimeline(false, () => {
			SetTeamInfo();
			base.InitAsync(onComplete);
		});
	}

	private void SetTeamInfo()
	{
		var state = DuelServiceGenerated.New().GetState();
		if(state.npcTeamData != null)
		{
			_teamName.text = state.npcTeamData.name;
		}
		else
		{
			_teamName.text = string.Empty;
		}

		// The background is looked up by the state's board background id and loaded from its asset
		// bundle.
		var boardBgInfo = AssetInfo.GetDuelNpcTeamboardBackground(state.npcTeamBoardBackgroundId);
		UIAssetBundleExtensions.Show(_background, boardBgInfo.AssetBundleName, boardBgInfo.AssetName, boardBgInfo.AssetBundleName);
	}

	private void OnBackClick()
	{
		SceneManager.Instance.BackScene();
	}

	public override void OnAndroidBackButton()
	{
		OnBackClick();
	}
}
