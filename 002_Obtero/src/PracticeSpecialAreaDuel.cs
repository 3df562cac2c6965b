/*
 * Registers the duel area in the practice list. When the area is selected, it prepares the duel
 * logic for the practice event and switches to the duel scene behind a transition. AddAreaItem
 * pairs a list parameter carrying the state's duel data with a handler in the special-area map.
 */
using System;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Service;

public class PracticeSpecialAreaDuel : PracticeSpecialAreaItemBase
{
	public static void AddAreaItem(List<PracticeListAreaItemBase.AreaItemParam> areaItemParams, Dictionary<PracticeListAreaItemBase.AreaItemType, PracticeSpecialAreaItemBase> specialAreas)
	{
		Obtero.Models.State.PracticeState state = PracticeServiceGenerated.New().GetState();
		PracticeListAreaItemBase.AreaItemParam item = new PracticeListAreaItemBase.AreaItemParam(PracticeListAreaItemBase.AreaItemType.Duel, state.duelPracticeData);
		areaItemParams.Add(item);
		// Dictionary.Add throws if a Duel entry is already present, so this can run only once per
		// map.
		specialAreas.Add(PracticeListAreaItemBase.AreaItemType.Duel, new PracticeSpecialAreaDuel());
	}

	public override void OnSelectArea(ToggleListItem.ToggleItemParam toggleParam, SuccessDelegate onSuccess, Action reloadCurrentAreaList)
	{
		onSuccess?.Invoke(PracticeListScene.NextSceneType.None);
		Obtero.Models.State.PracticeState state = PracticeServiceGenerated.New().GetState();
		// The scene change runs inside the transition callback, after DuelLogic has been set up
		// with the event id and the practice player.
		int practiceEventId = state.duelPracticeData.eventId;
		DuelLogic.Setup(practiceEventId, MyUserData.Instance.practicePlayer);

		CommonScene commonScene = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<CommonScene>();
		commonScene.StartTransition(delegate
		{
			Beltelio.Singleton<SceneManager>.Instance.ChangeScene<DuelScene>();
		});
	}
}
