/*
 * Prepares and runs the screen shown between the top and bottom halves of an inning. InitAsync
 * loads a weather background from an asset bundle and clones it under the sky root, or shows the
 * built-in sky if the load returns nothing. Only after that does it report initialization as done.
 * StartScene reads the selected game's detail to pick the phase frame, set up the ad video banner
 * and its reward amount, and decide whether the airplane is shown. Tapping the banner opens a
 * confirm dialog whose Yes button plays the ad, and the success callback turns the banner off and
 * offers a move to the gacha screen.
 */
using Beltelio;
using Obtero;
using Obtero.Models.Data;
using System;
using UnityEngine;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.State;
using Obtero.Service;
using Obtero.Common;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero.Assets;
using Object = UnityEngine.Object;
using Shader = UnityEngine.Shader;

/// <summary>
/// 表裏の間待機シーン
/// </summary>
public class GameWaitingInningScene : SceneRoot
{
	[SerializeField] private UISprite[] _phaseFrames;
	[SerializeField] private GameObject _adVideoBannerOn;
	[SerializeField] private GameObject _adVideoBannerOff;
	[SerializeField] private Transform _skyRoot;
	[SerializeField] private GameObject _defaultSky;
	[SerializeField] private GameObject _airPlaneRoot;

	/// <summary>
	/// Clone of the loaded weather background; stays null when the load returns nothing and the
	/// default sky is used instead.
	/// </summary>
	private GameObject _sky;

	/// <summary>
	/// Reward count shown in the confirm and received dialogs; set in StartScene only while ad
	/// video is enabled, otherwise it keeps its default of 0.
	/// </summary>
	private int _adVideoRewardAmount;

	public override void InitAsync(Action onComplete)
	{
		LoadAssetBundleView(onComplete);
	}

	private void LoadAssetBundleView(Action onComplete)
	{
		// Weather stays None unless the weather feature is on, so the None background is requested
		// when the feature is off.
		var weatherType = WeatherAttribute.None;
		if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
		{
			weatherType = GameServiceGenerated.New().GetSelectedGameDetail().data.weatherAttribute;
		}
		var weatherInfo = AssetInfo.GetGameWaitingInningBg(weatherType);
		this.GetContext().BeginLoad<GameObject>(weatherInfo.AssetBundleName, weatherInfo.AssetName)
			.ContinueWith(op =>
			{
				var assetObj = op.Result;
				if (assetObj != null)
				{
					_defaultSky.SetActive(false);
					_sky = ObjectUtil.CloneGameObject(assetObj, _skyRoot);
					_sky.transform.localPosition = Vector3.zero;
					_sky.transform.localScale = Vector3.one;
					// Walks the loaded asset, not the clone, and gives a mobile additive particle
					// shader to any shared material whose shader is missing, unnamed or the
					// internal error shader.
					var particles = assetObj.GetComponentsInChildren<ParticleSystemRenderer>();
					foreach (var particleRenderer in particles)
					{
						var materials = particleRenderer.sharedMaterials;

						if (materials != null && materials.Length > 0)
						{
							foreach (var material in materials)
							{
								if (material != null)
								{
									var shader = material.shader;
									if (shader == null || string.IsNullOrEmpty(shader.name) || shader.name.Equals("Hidden/InternalErrorShader"))
									{
										Debug.Log("Reassign Particle Renderer's Shader: " + particleRenderer.name);
										material.shader = Shader.Find("Mobile/Particles/Additive");
									}
								}
							}
						}
					}
					UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(_sky.gameObject);
					ComponentSetupper.FindAndAddComponentInChildren(_sky.gameObject);
					ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(_sky.gameObject);
				}
				else
				{
					_defaultSky.SetActive(true);
				}

				// Initialization completes inside the load callback, in both branches, so the
				// scene cannot start before the background is settled.
				base.InitAsync(onComplete);
			});
	}

	/// <summary>
	/// シーン開始
	/// </summary>
	public override void StartScene()
	{
		base.StartScene();
		var gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
		// A missing game detail is treated as inning 0 when deriving the phase.
		var phase = GameState.GetPhase(gameDetail?.playEndInning ?? 0);

		// アニメーション設定
		for (int i = 0; i < _phaseFrames.Length; i++)
		{
			var frame = _phaseFrames[i];

			if (frame != null && !BaseScript.IsDestroiedObject(frame))
			{
				// Only the frame whose one-based position equals the phase is active: phase 2
				// shows index 1 and hides the rest, and a phase outside 1..Length shows none.
				frame.gameObject.SetActive(i + 1 == phase); // フレームアニメーション再生(ようにみせる)
			}
		}

		// 動画広告ボタンはプレイ中のみ表示
		if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Ad_Video))
		{
			// 広告が再生可能かどうか
			var available = gameDetail != null && gameDetail.isAdVideoAvailable;
			_adVideoBannerOn.SetActive(available);
			_adVideoBannerOff.SetActive(!available);

			// 再生報酬量
			var reward = MasterDataManager.GetAdVideoRewardByType(AdVideoRewardType.BlueTicket);
			// Missing master data gives 0 as the reward.
			_adVideoRewardAmount = reward?.amount ?? 0;
		}
		else
		{
			_adVideoBannerOn.SetActive(false);
			_adVideoBannerOff.SetActive(false);
		}
		// With weather off the airplane always shows; with it on, only None and Sunny weather show
		// it.
		if (!ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
		{
			_airPlaneRoot.SetActive(true);
		}
		else
		{
			switch (gameDetail.data.weatherAttribute)
			{
				case WeatherAttribute.None:
				case WeatherAttribute.Sunny:
					_airPlaneRoot.SetActive(true);
					break;
				default:
					_airPlaneRoot.SetActive(false);
					break;
			}
		}
	}

	// -> 広告バナーをタッチ
	private void OnAdVideoBannerClick()
	{
		// Availability is read again at tap time instead of being taken from the banner state set
		// in StartScene; in the dialog No closes with no action and Yes runs PlayAdVideo.
		var available = GameServiceGenerated.New().GetSelectedGameDetail().isAdVideoAvailable;
		if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Ad_Video) && available)
		{
			// 広告再生
			DialogWindow.Open(
				Localization.instance.Get("ad_video_play_confirm_title"),
				string.Format(Localization.instance.Get("ad_video_blue_ticket_confirm_message"), _adVideoRewardAmount),
				new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, PlayAdVideo, SeId.OK, true),
				null,
				true,
				string.Format(Localization.instance.Get("ad_video_blue_ticket_confirm_note"), MyUserData.Instance.gachaVoucher)
			);
		}
	}

	// -> 広告再生
	private void PlayAdVideo()
	{
		// Success and failure come back through OnAdVideoFinished and OnAdVideoFailed; the failure
		// path only logs and leaves the banners as they are.
		AdVideoServiceGenerated.New().PlayForGame(OnAdVideoFinished, OnAdVideoFailed);
	}

	// -> 広告再生成功
	private void OnAdVideoFinished()
	{
		// Null checks cover the banners being gone by the time the ad finishes; switching to the
		// off banner stops a second play from this screen.
		if (_adVideoBannerOn != null)
		{
			_adVideoBannerOn.SetActive(false);
		}
		if (_adVideoBannerOff != null)
		{
			_adVideoBannerOff.SetActive(true);
		}

		var title = Localization.instance.Get("ad_video_received_reward_title");
		var message = string.Format(Localization.instance.Get("ad_video_blue_ticket_reveived_message"), _adVideoRewardAmount);
		var p1 = new Button.ButtonParams(Button.CommonButtonSpriteName.Back);
		var p2 = new Button.ButtonParams(Button.CommonButtonSpriteName.Garapon, () =>
		{
			// The Garapon button leaves for the gacha top screen with the voucher gacha type
			// selected.
			SceneManager.Instance.ChangeScene<GachaTopScene>(GachaGroupData.GachaType.GachaVoucher, true);
		});
		var note = string.Format(Localization.instance.Get("ad_video_blue_ticket_received_note"), MyUserData.Instance.gachaVoucher);
		DialogWindow.Open(title, message, p1, p2, null, false, note);
	}
	// -> 広告再生失敗
	private void OnAdVideoFailed(bool isClientError)
	{
		// 動画再生失敗アプローチ
		Debug.LogFormat("播放失敗 isClientError: {0}", isClientError);
	}
}
