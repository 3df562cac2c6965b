/*
 * Applies a team event-cheer card drawn in a team showdown, then plays it. Setup must run first:
 * it stores the controller that provides the smoke animation, card root and image prefab. It also
 * parses the card result and writes the team event cheer into the showdown state, saved for
 * resume, and into the user data. Execute plays the default card animation and then refreshes the
 * event-cheer viewer from that state.
 */
using Obtero.Models.Data;
using Obtero.Models.State;
using Newtonsoft.Json;
using UnityEngine;

public class CardEventCheerShowdown : CardEventCheer
{
	private TeamShowdownController _showdownControler;

	protected override AnimationPrefab cardSmokeAnimation
	{
		get
		{
			return _showdownControler.cardSmokeAnimation;
		}
	}

	public void Setup(TeamShowdownController showdownControler, object cardResult)
	{
		_showdownControler = showdownControler;
		Setup(_showdownControler.cardRoot, _showdownControler.cardImagePrefab);
		// cardResult is read through ToString, so its string form must be the JSON of the result
		// data.
		CardTeamEventCheerResultData cardTeamEventCheerResultData = JsonConvert.DeserializeObject<CardTeamEventCheerResultData>(cardResult.ToString());
		result = cardTeamEventCheerResultData;
		TeamShowdownState state = TeamShowdownLogic.GetState();
		state.AddOrUpdateTeamEventCheer(cardTeamEventCheerResultData.teamEventCheer);
		state.SaveResumeData();
		MyUserData.Instance.AddOrUpdateTeamEventCheer(cardTeamEventCheerResultData.teamEventCheer);
	}

	protected override void Execute()
	{
		DefaultAnimation(delegate
		{
			TeamShowdownState state = TeamShowdownLogic.GetState();
			EventCheerViewer eventCheerViewer = _showdownControler.uiController.eventCheerViewer;
			eventCheerViewer.Setup(state.teamEventCheer);
			// A viewer that is already open only has its remaining time refreshed.
			if (!eventCheerViewer.isShow)
			{
				eventCheerViewer.Show(false, null);
			}
			else
			{
				eventCheerViewer.ChangeRemainingTime();
			}
			OnFinish();
		});
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_showdownControler = null;
	}
}
