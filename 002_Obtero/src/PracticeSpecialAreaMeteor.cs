/*
 * Adds the single meteor entry to the practice area list and handles its selection. Selecting it
 * prepares the meteor logic for the current event, then changes to the meteor scene inside a
 * transition.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;


public class PracticeSpecialAreaMeteor : PracticeSpecialAreaItemBase
{
	public static void AddAreaItem(List<PracticeListAreaItemBase.AreaItemParam> areaItemParams, Dictionary<PracticeListAreaItemBase.AreaItemType, PracticeSpecialAreaItemBase> specialAreas)
	{
		PracticeState state = PracticeService.New ().GetState();
		PracticeListAreaItemBase.AreaItemParam areaItemParam = new PracticeListAreaItemBase.AreaItemParam (PracticeListAreaItemBase.AreaItemType.Meteor, state.meteorPracticeData);
		areaItemParams.Add (areaItemParam);

		// Dictionary.Add throws if a Meteor handler is already registered, so this can run only
		// once per dictionary.
		specialAreas.Add(PracticeListAreaItemBase.AreaItemType.Meteor, new PracticeSpecialAreaMeteor());
	}


	public override void OnSelectArea(ToggleListItem.ToggleItemParam toggleParam, SuccessDelegate onSuccess, System.Action reloadCurrentAreaList)
	{
		if (onSuccess != null)
		{
			// The caller is told there is no next scene to open, because this handler starts the
			// meteor scene change itself.
			onSuccess (PracticeListScene.NextSceneType.None);
		}

		PracticeState practiceState = PracticeService.New ().GetState ();
		int eventId = practiceState.meteorPracticeData.eventId;
		MeteorLogic.Setup (eventId, MyUserData.Instance.practicePlayer);

		CommonScene commonScene = SceneManager.Instance.GetActiveScene<CommonScene> ();
		commonScene.StartTransition (() => 
		{
				// Resume data is deleted inside the transition callback, just before the scene
				// change, and only when the practice data flags it.
				if (practiceState.meteorPracticeData.isResumeDelete)
				{
					Debug.Log ("Delete Resume Data");
					MeteorLogic.DeleteResumeData (null);
				}
				SceneManager.Instance.ChangeScene<MeteorScene>(null, true);
		});
	}
}
