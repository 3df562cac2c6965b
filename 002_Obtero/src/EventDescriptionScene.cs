/*
 * Shows an event explanation as an XML text panel. InitWithParam resolves the explanation either
 * from a link string whose first parameter is an explanation id, or from an int event id, taking
 * the first Description explanation. When one is found, the base receives that explanation's event
 * id. InitAsync shows an error dialog if nothing was resolved; otherwise it builds the panel under
 * a loading indicator and finishes base initialisation whether building succeeded or not.
 */
using Beltelio;
using System.Collections.Generic;
using System;
using static Obtero.Const;
using Obtero.Util;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Common;
using UnityEngine;

public class EventDescriptionScene : EventSceneBase {

	[SerializeField]
	private XMLTextPanel _xmlTextPanel;

	private EventExplanationLargeData _eventExplanationData;

	public EventDescriptionScene() : base() {}

	public override string GetHeader() {
		return _eventExplanationData != null ? _eventExplanationData.title : string.Empty;
	}

	protected override CommonScene.NaviType GetNaviType() {
		return CommonScene.NaviType.NaviWithBack;
	}

	protected override SceneRoot.FooterParam GetFooterParam() {
		return new SceneRoot.FooterParam(CommonScene.FooterType.Empty, false);
	}

	public override void Init()
	{
		base.Init ();
		// Reset so that GetHeader and InitAsync see null until InitWithParam resolves an
		// explanation.
		_eventExplanationData = null;
	}

	public override void InitWithParam(object sceneParam)
	{
		if (sceneParam is string) {
			string[] eventParams = Obtero.Models.Data.LinkData.GetLinkSceneParams((string)sceneParam);
			// The first link parameter must be a decimal integer, or int.Parse throws.
			int eventExplanationId = int.Parse(eventParams[0]);
			_eventExplanationData = MasterDataManager.GetEventExplanation(eventExplanationId);
		} else {
			// Any parameter that is not a string must be a boxed int, or the cast throws.
			int eventId = (int)sceneParam;
			List<EventExplanationLargeData> explanations = MasterDataManager.GetEventExplanations(eventId, EventExplanationLargeData.ExplanationType.Description);
			if (0 < explanations.Count)
			{
				_eventExplanationData = explanations[0];
			}
		}
		
		if (_eventExplanationData == null) {
			base.InitWithParam (sceneParam);
		} else {
			// The base receives the explanation's own event id, not the raw link parameter.
			base.InitWithParam (_eventExplanationData.eventId);
		}
	}

	public override void InitAsync (Action onComplete)
	{
		if (_eventExplanationData == null) {
			OpenNonEventDataErrorDialog(() =>
			                            {
				SceneManager.Instance.CancelLoading();
				base.InitAsync (onComplete);
			});
			return;
		}
		
		LoadingManager.Instance.DisplayLoading ();
		
		_xmlTextPanel.CreateXmlPanel( _eventExplanationData.explanation, OpenLink, delegate ( bool isSuccess) {
			if (!isSuccess) {
				// A failed build cancels loading, yet the indicator is hidden and base InitAsync
				// runs in both cases.
				SceneManager.Instance.CancelLoading();
			}
			LoadingManager.Instance.HideLoading();
			base.InitAsync (onComplete);
		});
	}
}
