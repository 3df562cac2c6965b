/*
 * A help window added on top of the current scene, showing either a row of buttons or a blinking
 * tap prompt. Open packs the close callback and mode into a Param that InitWithParam applies. The
 * prompt fades in over 0.3 s, then CoLoopTapText fades it between 0 and 1 every 0.6 s until
 * TryClose stops the loop.
 */
using Holoville.HOTween;
using Beltelio;
using System.Collections;
using UnityEngine;

public class CyclingHelpWindow : BaseHelpWindow
{
	protected class Param
	{
		public BaseHelpWindow.CompleteDelegate onClose;

		public bool isShowButton;
	}

	[SerializeField]
	private GameObject _buttonsRoot;

	[SerializeField]
	private ColorObject _tapTextColorObject;

	/// <summary>
	/// Lets repeated taps on the close button call Close only once; reset on each InitWithParam.
	/// </summary>
	private bool _isButtonClicked;

	public static void Open(bool isShowButton, BaseHelpWindow.CompleteDelegate onClose = null)
	{
		Param param = new Param();
		param.onClose = onClose;
		param.isShowButton = isShowButton;
		Singleton<SceneManager>.Instance.AddScene<CyclingHelpWindow>(null, param);
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		Param param = sceneParam as Param;
		if (param == null)
		{
			Debug.LogError("param is null");
			return;
		}
		_onCloseAction = param.onClose;
		_buttonsRoot.SetActive(param.isShowButton);
		_tapTextColorObject.gameObject.SetActive(!param.isShowButton);
		if (!param.isShowButton)
		{
			_tapTextColorObject.alpha = 0f;
			_tapTextColorObject.ChangeAlpha(1f, 0.3f, delegate
			{
				StartCoroutine("CoLoopTapText");
			}, EaseType.Linear);
		}
		_isButtonClicked = false;
	}

	protected override void OnTapCloseButton()
	{
		if (!_isButtonClicked)
		{
			_isButtonClicked = true;
			Close();
		}
	}

	public override bool TryClose()
	{
		StopCoroutine("CoLoopTapText");
		Close();
		return true;
	}

	private IEnumerator CoLoopTapText()
	{
		bool isComplete = false;
		float alpha = 0f;
		while (true)
		{
			_tapTextColorObject.ChangeAlpha(alpha, 0.6f, delegate
			{
				isComplete = true;
			}, EaseType.Linear);
			while (!isComplete)
			{
				yield return new WaitForEndOfFrame();
			}
			// Flips the target after each fade: 0, then 1, then 0, so the prompt keeps blinking.
			alpha = ((alpha > 0f) ? 0 : 1);
			isComplete = false;
		}
	}
}
