/*
 * Confirmation window shown after a refill. Open pushes it as a scene with the refill data, and
 * InitWithParam fills in the refilled amount, a localized message built from the stamina spent and
 * the amount, current/max stamina, and the ball count from MeteorLogic state.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Common;

public class MeteorRefillBallCompleteWindow : WindowSceneRoot
{
	public static void Open(MeteorRefillBallData refillBallData)
	{
		Beltelio.Singleton<SceneManager>.Instance.AddScene<MeteorRefillBallCompleteWindow>(null, refillBallData);
	}

	[SerializeField] private NumberImage _refillBallNum;
	[SerializeField] private UILabel _completeMessage;
	[SerializeField] private UILabel _physical;
	[SerializeField] private UILabel _currentBallNum;

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the close button
		WireTaps("OnCloseButtonClick");
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		var refillBallData = sceneParam as MeteorRefillBallData;
		// Any other parameter leaves the labels as the prefab set them.
		if (refillBallData == null)
		{
			return;
		}

		_refillBallNum.SetNumber(refillBallData.amount);
		_completeMessage.text = string.Format(Localization.instance.Get("meteor_refill_ball_complete_message_format"), refillBallData.needPhysical, refillBallData.amount);
		_physical.text = string.Format("{0}/{1}", MyUserData.Instance.physical, MyUserData.Instance.maxPhysical);

		var state = MeteorLogic.GetState();
		_currentBallNum.text = state.meteorInfo.ballCount.ToString();
	}

	void OnCloseButtonClick()
	{
		this.Close();
	}

	/// <summary>
	/// Routes the generic close request to the button handler and reports it as handled.
	/// </summary>
	public override bool TryClose()
	{
		this.OnCloseButtonClick();
		return true;
	}
}
