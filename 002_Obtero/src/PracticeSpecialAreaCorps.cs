/*
 * Registers the team corps area in the practice list. When the area is selected, it prepares the
 * corps logic for the practice event and switches to the corps scene behind a transition.
 * AddAreaItem pairs a list parameter carrying the state's corps data with a handler in the
 * special-area map.
 */
using System;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Service;

public class PracticeSpecialAreaCorps : PracticeSpecialAreaItemBase
{
	public static void AddAreaItem(List<PracticeListAreaItemBase.AreaItemParam> areaItemParams, Dictionary<PracticeListAreaItemBase.AreaItemType, PracticeSpecialAreaItemBase> specialAreas)
	{
		Obtero.Models.State.PracticeState state = PracticeServiceGenerated.New().GetState();
		PracticeListAreaItemBase.AreaItemParam item = new PracticeListAreaItemBase.AreaItemParam(PracticeListAreaItemBase.AreaItemType.TeamCorps, state.corpsPracticeData);
		areaItemParams.Add(item);
		// Dictionary.Add throws if a TeamCorps entry is already present, so this can run only once
		// per map.
		specialAreas.Add(PracticeListAreaItemBase.AreaItemType.TeamCorps, new PracticeSpecialAreaCorps());
	}

	public override void OnSelectArea(ToggleListItem.ToggleItemParam toggleParam, SuccessDelegate onSuccess, Action reloadCurrentAreaList)
	{
		onSuccess?.Invoke(PracticeListScene.NextSceneType.None);
		Obtero.Models.State.PracticeState state = PracticeServiceGenerated.New().GetState();
		// The scene change runs inside the transition callback, after CorpsLogic has been set up
		// with the event id and the practice player.
		int practiceEventId = state.corpsPracticeData.eventId;
		CorpsLogic.Setup(practiceEventId, MyUserData.Instance.practicePlayer);

		CommonScene commonScene = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<CommonScene>();
		commonScene.StartTransition(delegate
		{
			Beltelio.Singleton<SceneManager>.Instance.ChangeScene<CorpsScene>();
		});
	}
}
