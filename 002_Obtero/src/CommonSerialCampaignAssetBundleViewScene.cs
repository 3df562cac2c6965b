/*
 * Shows one common serial campaign whose id arrives as the scene parameter. InitWithParam stores
 * the id, and InitAsync fetches the campaign detail and saves it into the service state.
 * LoadAssetBundle then builds the view from an asset bundle, or from a same-named child under the
 * view root, and wires its helper components before handing onComplete to the base class.
 */
using Beltelio;
using Obtero.Assets;
using Obtero.Models.Data;
using Obtero.Service;
using System;
using UnityEngine;

public class CommonSerialCampaignAssetBundleViewScene : SceneRoot
{
	[SerializeField]
	private Transform _viewRoot;

	private GameObject _view;
	/// <summary>
	/// Set only by InitWithParam and stays 0 when the parameter is not an int; it keys both the
	/// detail request and the asset bundle lookup.
	/// </summary>
	private int _commonSerialCampaignId;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		if(sceneParam is int)
		{
			_commonSerialCampaignId = (int)sceneParam;
		}else
		{
			// A parameter that is not an int leaves the id at 0, and the pending load is cancelled
			// here.
			SceneManager.Instance.CancelLoading(null);
		}
	}

	public override void InitAsync(Action onComplete)
	{
		// Only the success callback continues to LoadAssetBundle; the error callback reports the
		// metadata and does not call onComplete.
		Obtero.Service.CommonSerialCampaignServiceGenerated.New().Detail(_commonSerialCampaignId, delegate(CommonSerialCampaignData commonSerialCampaignData)
		{
			CommonSerialCampaignServiceGenerated.New().GetState().SetCommonSerialCampaignData(commonSerialCampaignData);
			LoadAssetBundle(onComplete);
		}, delegate(Metadata metadata)
		{
			SystemMessageManager.Instance.HandleError(metadata);
		});
	}

	public void LoadAssetBundle( Action onComplete )
	{
		var assetInfo = AssetInfo.FromCommonSerialCampaignId(_commonSerialCampaignId);
		this.GetContext().BeginLoad<GameObject>(assetInfo.AssetBundleName, assetInfo.AssetName).ContinueWith(op =>
		{
			var asset = op.Result;
			if (asset == null)
			{
				// アセットバンドルが読めなければビュールート配下のバンドル名と同名のオブジェクトを使う
				var viewTransform = _viewRoot.Find(assetInfo.AssetBundleName);
				if (viewTransform == null)
				{
					Debug.LogError(assetInfo.AssetBundleName + "沒找到");
					SystemMessageManager.Instance.OpenDialog(
						Localization.instance.Get("error_title"),
						Localization.instance.Get("event_asset_bundle_view_can_not_load_message"),
						SystemMessageManager.DialogButtonType.Ok, null, SeId.Button,
						SystemMessageManager.DialogButtonType.None, null, SeId.Button,
						delegate
						{
							SceneManager.Instance.CancelLoading(null);
							// Both the dialog's close and the normal path end in base.InitAsync,
							// so onComplete is still reached after the user dismisses the error.
							base.InitAsync(onComplete);
						},
						null
					);
					return;
				}
				_view = viewTransform.gameObject;
			}
			else
			{
				_view = Beltelio.Util.ObjectUtil.CloneGameObject(asset, _viewRoot);
				// The clone is given zero position and unit scale so it sits on _viewRoot whatever
				// transform the prefab was saved with.
				_view.transform.localPosition = Vector3.zero;
				_view.transform.localScale = Vector3.one;
			}

			// 値の置き換え処理を設定する
			UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(_view.gameObject, true, null);

			// 追加スクリプトを入れる
			ComponentSetupper.FindAndAddComponentInChildren(_view.gameObject);

			// 画面切り替えボタンはボタンが押された時点のそのイベントのシーンに遷移させる
			ComponentSetupper.FindAndSetupButtonInChildren(_view.gameObject, this.gameObject);

			// アクティブ状態の切り替えのためのスクリプトを入れる
			ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(_view.gameObject, true, null);

			// Called last so the scene completes only after the view exists and every helper
			// component is attached.
			base.InitAsync(onComplete);
		});
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.MyPage;
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override void OnGlobalNaviBack()
	{
		SceneManager.Instance.BackScene();
	}
}
