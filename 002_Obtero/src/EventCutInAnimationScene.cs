/*
 * Plays a cut-in animation prefab and then reports completion through a callback. InitWithParam
 * takes the bundle name and finish callback from an EventCutInAnimParam. InitAsync loads and
 * clones the prefab, or uses a same-named child of _animationRoot, then wires its children and
 * leaves it inactive. StartScene waits through WaitForFPS, then PlayCutInAnimation starts three
 * coroutines timed by EventCutInAnimationSetting: one shows the animation, one plays the sound,
 * and one either auto-closes or shows the tap prompt. FinishPlaying is reached from auto-close or
 * from a tap on the clear shield, whose handler Format unsubscribes.
 */
using Beltelio;
using Beltelio.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using Obtero.Assets;
using Obtero.Service;
using UnityEngine;

public class EventCutInAnimationScene : SceneRoot
{
	public struct EventCutInAnimParam
	{
		public string							assetbundleName;
		public PlayFinishDelegate 				onPlayFinish;

		public EventCutInAnimParam(string abName, PlayFinishDelegate onFinish)
		{
			assetbundleName = abName;
			onPlayFinish = onFinish;
		}
	}

	public delegate void PlayFinishDelegate(); // カットインアニメが終わったら呼ばれる

	[SerializeField]
	private Transform _animationRoot;
	private string _assetbundleName;
	private GameObject _animObject;
	private PlayFinishDelegate _onPlayFinish;
	private EventCutInAnimationSetting _animationSetting;

	public EventCutInAnimationScene() : base() {}

	public override void InitWithParam(object sceneParam)
	{
		// Parameters of any other type are ignored, so the bundle name stays unset and InitAsync
		// loads nothing.
		if (sceneParam is EventCutInAnimParam) {
			EventCutInAnimParam param = (EventCutInAnimParam)sceneParam;
			_assetbundleName = param.assetbundleName;
			_onPlayFinish = param.onPlayFinish;
		}
		
		base.InitWithParam (sceneParam);
	}

	public override void InitAsync (Action onComplete)
	{
		// With no bundle name the scene completes initialisation without loading an animation.
		if (string.IsNullOrEmpty(_assetbundleName)) {
			base.InitAsync (onComplete);
			return;
		}
		
		var assetInfo = AssetInfo.FromCutInAnimation (_assetbundleName);

		this.GetContext().BeginLoad<GameObject> (assetInfo.AssetBundleName, assetInfo.AssetName)
		.OnCompleted( (op) => {
			var go = op.Result;

			if (go == null) {
				var animationTransform = _animationRoot.Find(assetInfo.AssetBundleName);
				if (animationTransform == null) {
					// A missing animation only logs a warning; initialisation still completes
					// without a dialog.
					Debug.LogWarning(_assetbundleName + "未找到");
					base.InitAsync (onComplete);
					return;
				} else {
					_animObject = animationTransform.gameObject;
				}
			} else {
				_animObject = ObjectUtil.CloneGameObject (go, _animationRoot);
				_animObject.transform.localPosition = Vector3.zero;
				_animObject.transform.localScale = Vector3.one;
			}

			UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(_animObject);
			ComponentSetupper.FindAndAddComponentInChildren(_animObject);
			ComponentSetupper.FindAndSetupButtonInChildren(_animObject, gameObject);
			ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(_animObject);
			_animationSetting = _animObject.transform.GetComponentInChildren<EventCutInAnimationSetting> ();
			// The object stays inactive until CoPlayCutinAnimation enables it after
			// animationDelay.
			_animObject.SetActive(false);

			base.InitAsync (onComplete);
		});
	}

	public override void StartScene ()
	{
		base.StartScene ();

		// Playback starts from WaitForFPS's callback; without a setting component the finish
		// callback fires at once.
		if (_animationSetting != null) {
			WaitForFPS(20, 5, 1, PlayCutInAnimation);
		} else {
			FinishPlaying();
		}
	}

	private void PlayCutInAnimation()
	{
		// The shield is shown first so that taps during playback already reach OnTapShield.
		DisplayClearSheild();
		_animationSetting.ShowTabToNext (false);
		// The three delays are each measured from this call, not chained. With animationDelay 0.5,
		// soundDelay 0.2 and tapToNextDelay 1.0, the sound plays at 0.2s, the animation appears at
		// 0.5s and the close or prompt happens at 1.0s.
		StartCoroutine (CoPlayCutinAnimation());
		StartCoroutine (CoPlaySound());
		StartCoroutine(CoShowTapToNext());
	}

	private IEnumerator CoPlayCutinAnimation()
	{
		yield return new WaitForSeconds(_animationSetting.animationDelay);
		_animObject.SetActive (true);
	}
	
	private IEnumerator CoPlaySound()
	{
		yield return new WaitForSeconds(_animationSetting.soundDelay);
		PlayAudioClip (_animationSetting.soundClip);
	}

	private IEnumerator CoShowTapToNext()
	{
		yield return new WaitForSeconds (_animationSetting.tapToNextDelay);

		// With autoClose the shield is hidden and the scene finishes on its own; otherwise the
		// prompt appears and finishing waits for a shield tap.
		if (_animationSetting.autoClose) {
			ShieldManager.Instance.HideClearShield ();
			FinishPlaying ();
		} else {
			_animationSetting.ShowTabToNext (true);
		}
	}

	private void FinishPlaying()
	{
		if( _onPlayFinish != null )
		{
			_onPlayFinish();
		}
	}

	private void DisplayClearSheild()
	{
		// Subscribed with +=, and Format removes the handler with -=.
		ShieldManager.Instance.clearShield.onTapShield += OnTapShield;
		ShieldManager.Instance.DisplayClearShield ();
	}

	private void OnTapShield()
	{
		// A tap at any time after the shield appears, even before the prompt shows, plays the tap
		// sound and finishes.
		PlayAudioClip (_animationSetting.tapSoundClip);
		ShieldManager.Instance.HideClearShield ();
		FinishPlaying ();
	}

	private void PlayAudioClip( AudioClip clip )
	{
		if( clip != null )
		{
			SoundManager.Instance.PlaySE( clip );
		}
	}

	public override void Format ()
	{
		// Clearing the callback and unsubscribing stops a later shield tap from calling into this
		// scene.
		_onPlayFinish = null;
		ShieldManager.Instance.clearShield.onTapShield -= OnTapShield;
		base.Format ();
	}
}
