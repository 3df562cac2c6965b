/*
 * Plays the result cut of the power-type scene: it places the batter and the other avatar, fires
 * an enlarged air burst, and then branches on the result type. A Bad result runs the ball's bad
 * animation with shake strength 20, switches the standing avatar to a catch pose, and fires a
 * second burst at the ball's final world position. Every other result adds a radiation background
 * and line, uses strength 60, and runs the ball's good animation followed by its star coroutine.
 * Both paths end with a 0.2 second pause and the base class's CoResultAnimation.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class AbilityUpScenePowerResultAnimation : AbilityUpSceneBase
{
	[SerializeField]
	private MotionObject _shakeContainerMotion;

	[SerializeField]
	private AirBurstEffect _airBurstEffect;

	[SerializeField]
	private AbilityUpBallLineController _ball;

	private Holoville.HOTween.Tweener _tweener;

	public override IEnumerator CoResultAnimation(AbilityUpSceneBase.ResultType type, AbilityUpSceneBase.OnShowResultDelegate onShowResultCallback, AbilityUpSceneBase.OnShowScoreDelegate onShowScoreCallback)
	{
		Beltelio.Singleton<SoundManager>.Instance.StopLoopSE();
		Beltelio.Singleton<SoundManager>.Instance.StopLoopSE();
		this.MoveToHidePosition(this.mobContainer);
		this.line.gameObject.SetActive(false);
		this._ball.gameObject.SetActive(true);
		// The ball controller is prepared here, before either branch calls AnimationPlay on it.
		this._ball.BreakingBallResultSetting();
		this.playerContainer.transform.localScale = UnityEngine.Vector3.one * 2f;
		this.playerContainer.transform.localPosition = new UnityEngine.Vector3(-124f, -237f, -2f);
		this.anotherContainer.transform.localScale = UnityEngine.Vector3.one * 0.6f;
		this.anotherContainer.transform.localPosition = new UnityEngine.Vector3(99f, -189f, 0f);
		this.another.Play(PlayerAvatarAnimation.AnimationName.Stand);
		this.another.direction = BaseAvatarAnimation.Direction.FrontLeft;
		this.player.direction = BaseAvatarAnimation.Direction.BackRight;
		this.player.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);
		this._airBurstEffect.gameObject.SetActive(true);
		this._airBurstEffect.transform.localScale = UnityEngine.Vector3.one * 3f;
		this._airBurstEffect.transform.localPosition = new UnityEngine.Vector3(59f, -107f, 0f);
		this._airBurstEffect.Play();
		if (type == AbilityUpSceneBase.ResultType.Bad)
		{
			Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GameBatterHomerun, 0);
			// Each branch zeroes the shake container and calls Setup before ShakeLoop, then after
			// a short delay replaces the loop with a single Shake that takes the same first
			// argument.
			this._shakeContainerMotion.transform.localPosition = UnityEngine.Vector3.zero;
			this._shakeContainerMotion.Setup();
			this._shakeContainerMotion.ShakeLoop(20f, 0.01f);
			this.bg.transform.localPosition = UnityEngine.Vector3.zero;
			this.bg.Switch(AbilityUpBgController.BgType.Normal);
			this._ball.AnimationPlay(AbilityUpBallLineController.AnimationName.BreakingBallBadBallAnimation);
			yield return new UnityEngine.WaitForSeconds(0.2f);
			this._shakeContainerMotion.ShakeStop();
			this._shakeContainerMotion.Shake(20f, null, 0.1f);
			yield return new UnityEngine.WaitForSeconds(0.1f);
			this.another.Play(PlayerAvatarAnimation.AnimationName.FlyCatchPose);
			// This polls the ball controller once per frame, so the second burst fires only after
			// the bad ball animation finishes.
			while (this._ball.isPlaying)
			{
				yield return new UnityEngine.WaitForEndOfFrame();
			}
			this._ball.RotationStop();
			this._airBurstEffect.transform.localScale = UnityEngine.Vector3.one;
			// The burst is placed by world position rather than local position, so it lands on the
			// ball wherever its animation ended, now at scale 1 instead of the earlier 3.
			this._airBurstEffect.transform.position = this._ball.GetBallTransform().position;
			this._airBurstEffect.Play();
		}
		else
		{
			Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GameBatterHit, 0);
			this._shakeContainerMotion.transform.localPosition = UnityEngine.Vector3.zero;
			this._shakeContainerMotion.Setup();
			this._shakeContainerMotion.ShakeLoop(60f, 0.01f);
			this.bg.Switch(AbilityUpBgController.BgType.Radiation);
			this.bg.transform.localPosition = new UnityEngine.Vector3(200f, 100f, 0f);
			this.bg.transform.localScale = UnityEngine.Vector3.one * 1.8f;
			this.line.gameObject.SetActive(true);
			this.line.Play(AbilityUpLineController.LineType.Radiation);
			this.line.transform.localScale = UnityEngine.Vector3.one * 1.8f;
			// The line uses the same (200, 100) offset and 1.8 scale as the background, so the two
			// stay aligned.
			this.line.transform.localPosition = new UnityEngine.Vector3(200f, 100f);
			this._ball.AnimationPlay(AbilityUpBallLineController.AnimationName.BreakingBallGoodBallAnimation);
			yield return new UnityEngine.WaitForSeconds(0.1f);
			this.another.direction = BaseAvatarAnimation.Direction.BackRight;
			yield return new UnityEngine.WaitForSeconds(0.1f);
			this._shakeContainerMotion.ShakeStop();
			this._shakeContainerMotion.Shake(60f, null, 0.1f);
			while (this._ball.isPlaying)
			{
				yield return new UnityEngine.WaitForEndOfFrame();
			}
			// The good path waits for the ball controller's CoStarAnimation, run on this
			// component, before the shared pause.
			yield return base.StartCoroutine(this._ball.CoStarAnimation(type));
		}
		yield return new UnityEngine.WaitForSeconds(0.2f);
		yield return base.StartCoroutine(base.CoResultAnimation(type, onShowResultCallback, onShowScoreCallback));
		yield break;
	}

	public override void Format()
	{
		// The base reset runs first, and then the ball that CoResultAnimation activated is hidden.
		base.Format();
		this._ball.gameObject.SetActive(false);
	}
}
