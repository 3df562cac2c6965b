/*
 * Applies a user event-cheer card drawn in a team showdown, in the same Setup-then-Execute order
 * as the team cheer card. Setup parses the JSON result, records the user event cheer in the
 * showdown state and saves resume data, without touching the user data. Execute plays the default
 * card animation and then asks the UI controller to check the user's exp-up card.
 */
using Obtero.Models.Data;
using Obtero.Models.State;
using Newtonsoft.Json;

public class CardExpUpShowdown : CardBase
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
		CardUserEventCheerResultData cardUserEventCheerResultData = JsonConvert.DeserializeObject<CardUserEventCheerResultData>(cardResult.ToString());
		result = cardUserEventCheerResultData;
		TeamShowdownState state = TeamShowdownLogic.GetState();
		state.AddOrUpdateUserEventCheer(cardUserEventCheerResultData.userEventCheer);
		state.SaveResumeData();
	}

	protected override void Execute()
	{
		DefaultAnimation(delegate
		{
			_showdownControler.uiController.CheckUserExpUpCard();
			OnFinish();
		});
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_showdownControler = null;
	}
}
