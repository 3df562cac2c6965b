/*
 * Shows an event page built from a prefab that is loaded from an asset bundle for the current
 * event. InitAsync checks that event data exists and hands it to the event service state.
 * LoadAssetBundleView then loads and clones the prefab, or falls back to a same-named child
 * already under _viewRoot. It parks the view at _hidePosition, wires up its child components and
 * repairs broken particle shaders. Each failure shows a dialog whose close cancels loading and
 * finishes base initialisation, while success finishes it directly. StartScene depends on _view
 * having been set by that load: it moves the view to _originPosition and starts any BGM component
 * found during setup.
 */
using Beltelio;
using Beltelio.Util;
using System;
using System.Collections.Generic;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Assets;
using Obtero.Common;
using UnityEngine;

public class EventAssetBundleViewScene : EventSceneBase {
	[SerializeField]
	private Transform _viewRoot;

	private Vector3 _originPosition = Vector3.zero;
	/// <summary>
	/// Local position the cloned view sits at between loading and StartScene, which moves it back
	/// to _originPosition.
	/// </summary>
	private Vector3 _hidePosition = new Vector3(5000.0f, 5000.0f, 0.0f);

	private GameObject _view;

	/// <summary>
	/// Filled by FindBgmComponent while the view is set up; it stays null when the view has none,
	/// which StartScene checks before playing.
	/// </summary>
	private EventPageBgmComponent _bgmComponent;

	public EventAssetBundleViewScene () : base ()
	{}

	//***********************PreCheck*********************//
	public override void InitAsync (Action onComplete)
	{
		var eventData = GetEventData();
		// Without event data nothing is loaded, but the dialog's close callback still runs base
		// InitAsync so the init chain is not left hanging.
		if (eventData == null) {
			string title = Localization.instance.Get ("event_data_error_title");
			string message = Localization.instance.Get ("event_data_error_body");
			SystemMessageManager.Instance.OpenDialog(title, message, 
			                                         SystemMessageManager.DialogButtonType.Ok, () => { }, SeId.Button, 
			                                         SystemMessageManager.DialogButtonType.None, () => { }, SeId.Button, () => {
				SceneManager.Instance.CancelLoading();
				base.InitAsync (onComplete);
			});
			return;
		}

		var svc = EventServiceGenerated.New();
		// The event data is stored on the service state before the view is loaded and its children
		// are wired up.
		svc.GetState().SetEventDataForSourceReplacer(eventData);

		LoadAssetBundleView(onComplete);
	}

	//********************Init Object********************//
	private void LoadAssetBundleView(Action onComplete = null) {
		var assetInfo = AssetInfo.FormEventAssetBundleView (_eventId);

		this.GetContext().BeginLoad<GameObject> (assetInfo.AssetBundleName, assetInfo.AssetName)
		.ContinueWith( (op) => {
			var go = op.Result;
			// A null result means the bundle gave no prefab; a child of _viewRoot named after the
			// bundle is then used instead of a clone.
			if (go == null) {
				var viewTransform = _viewRoot.Find(assetInfo.AssetBundleName);
				if (viewTransform == null) {
					Debug.LogError (assetInfo.AssetBundleName + "沒找到");
					string title = Localization.instance.Get ("error_title");
					string message = Localization.instance.Get ("event_asset_bundle_view_can_not_load_message");
					SystemMessageManager.Instance.OpenDialog(title, message, 
					                                         SystemMessageManager.DialogButtonType.Ok, () => { }, SeId.Button, 
					                                         SystemMessageManager.DialogButtonType.None, () => { }, SeId.Button, () => {
						SceneManager.Instance.CancelLoading();
						if (onComplete != null) {
							base.InitAsync (onComplete);
						}
					});
					return;
				} else {
					_view = viewTransform.gameObject;
				}
			} else {
				// A fresh clone is placed under _viewRoot at the hidden position with unit scale;
				// a pre-placed child is used as it stands.
				_view = ObjectUtil.CloneGameObject (go, _viewRoot);
				_view.transform.localPosition = _hidePosition;
				_view.transform.localScale = Vector3.one;
			}

			// The first UISprite found in the view must have an atlas; otherwise the master error
			// message 15021 is shown and setup stops before any components are wired.
			var sprite = _view.GetComponentInChildren<UISprite> ();

			if (sprite.atlas == null)
			{
				string title = Localization.instance.Get("error_title");
				string message = MasterDataManager.GetErrorData(15021).message; // 未登録のアトラス名が指定されました。
				SystemMessageManager.Instance.OpenDialog(title, message, 
				                                         SystemMessageManager.DialogButtonType.Ok, () => { }, SeId.Button, 
				                                         SystemMessageManager.DialogButtonType.None, () => { }, SeId.Button, () => {
					SceneManager.Instance.CancelLoading();
					if (onComplete != null) {
						base.InitAsync (onComplete);
					}
				});
				return;
			}

			// Every setup pass walks the whole view hierarchy, and buttons are bound to this
			// scene's gameObject.
			UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(_view.gameObject);
			ComponentSetupper.FindAndAddComponentInChildren(_view.gameObject);
			ComponentSetupper.FindAndSetupButtonInChildren(_view.gameObject, gameObject);
			ComponentSetupper.FindBgmComponent(_view.gameObject, out _bgmComponent);
			ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(_view.gameObject);
			// FindObjectsOfTypeAll returns every loaded ParticleSystemRenderer, including inactive
			// ones and ones outside this view. Any material whose shader is missing, unnamed or
			// the internal error shader is switched to Mobile/Particles/Additive.
			ParticleSystemRenderer[] particleRenders = Resources.FindObjectsOfTypeAll<ParticleSystemRenderer>();
			foreach (ParticleSystemRenderer renderer in particleRenders)
			{
				Material[] materials = renderer.sharedMaterials;
				if(null != materials && materials.Length > 0)
				{
					foreach(Material material in materials)
					{
						if(material != null)
						{
							Shader s = material.shader;
							if(s == null || string.IsNullOrEmpty(s.name) || s.name.Equals("Hidden/InternalErrorShader"))
							{
								Debug.Log("Reassign Particle Renderer's Shader: " + renderer.name);
								material.shader = Shader.Find("Mobile/Particles/Additive");
							}
						}
					}
				}
			}

			// Success path: base initialisation runs only after the view is fully set up.
			if (onComplete != null) {
				base.InitAsync (onComplete);
			}
		});
	}

	//***********************After Init Object*********************//
	public override void StartScene ()
	{
		base.StartScene ();
		// Reveals the view that was parked at _hidePosition during loading.
		_view.transform.localPosition = _originPosition;
		if (_bgmComponent != null) {
			_bgmComponent.PlayBgm ();
		}
	}

	private EventExplanationLargeData GetExplanation()
	{
		// Picks the AssetBundleView explanation with the smallest id, returning null when there is
		// none. For example, ids 7 and 3 sort to 3, 7, and id 3 is returned.
		List<EventExplanationLargeData> eventExplanations = GetEventExplanations (EventExplanationLargeData.ExplanationType.AssetBundleView);
		if (eventExplanations == null || eventExplanations.Count == 0){
			return null;
		}

		eventExplanations.Sort (delegate(EventExplanationLargeData a, EventExplanationLargeData b) {
			return a.id - b.id;
		});

		return eventExplanations[0];
	}

	public override string GetHeader ()
	{
		EventExplanationLargeData eventExplanation = GetExplanation ();
		// The header is empty when the event has no AssetBundleView explanation.
		return eventExplanation == null ? string.Empty : eventExplanation.title;
	}

	public override CommonScene.HeaderType GetHeaderType ()
	{
		return CommonScene.HeaderType.Title;
	}

	public override CommonScene.NaviTab GetNaviTab ()
	{
		return CommonScene.NaviTab.MyPage;
	}

	protected override CommonScene.NaviType GetNaviType ()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override void Format ()
	{
		base.Format ();
	}
}
