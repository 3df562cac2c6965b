/*
 * Stages the result cut of a meet-type ability-up scene: it moves the other avatars to their hide
 * positions, poses the player, and plays a shared intro clip on one Animation component. It then
 * branches on the result type to a bad or good follow-up clip with matching effects and sound.
 * Each wait polls isPlaying once per frame, so the next step starts only after the current clip
 * has ended. After a 0.2 second pause it runs the base class's CoResultAnimation and passes both
 * callbacks through unchanged.
 */
using System.Collections;
using UnityEngine;

public class AbilityUpSceneMeetResultAnimation : AbilityUpSceneBase
{
	[SerializeField]
	private AirBurstEffect _airBurstEffect;

	[SerializeField]
	private GameObject _ball;

	[SerializeField]
	private UISprite _ballSprite;

	[SerializeField]
	private Animation _animationContainer;

	[SerializeField]
	private GameObject _avatarContainer;

	private Holoville.HOTween.Tweener _tweener;

	public override IEnumerator CoResultAnimation(AbilityUpSceneBase.ResultType type, AbilityUpSceneBase.OnShowResultDelegate onShowResultCallback, AbilityUpSceneBase.OnShowScoreDelegate onShowScoreCallback)
	{
		// The line effect and the looping sound from the earlier phase are stopped first, so
		// neither carries into the result cut.
		this.line.Stop();
		Beltelio.Singleton<SoundManager>.Instance.StopLoopSE();
		this.MoveToHidePosition(this.anotherContainer);
		this.MoveToHidePosition(this.mobContainer);
		this._ball.gameObject.SetActive(true);
		this.bg.Switch(AbilityUpBgController.BgType.Straight);
		this.bg.transform.localScale = new UnityEngine.Vector3(1f, 2f, 1f);
		this.bg.transform.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0f, 0f, 330f));
		this._avatarContainer.transform.localScale = UnityEngine.Vector3.one;
		this.player.direction = BaseAvatarAnimation.Direction.FrontLeft;
		this.player.Play(PlayerAvatarAnimation.AnimationName.BattingOverLook);
		this.player.face = BaseAvatarAnimation.Face.Angry;
		this.playerContainer.transform.localPosition = new UnityEngine.Vector3(223f, -122f, 0f);
		this.playerContainer.transform.localScale = UnityEngine.Vector3.one * 2f;
		// Both the intro and the branch clips play through this one component, so the second
		// polling loop waits on whichever branch clip was started.
		UnityEngine.Animation animationContainerAnimation = this._animationContainer.GetComponent<UnityEngine.Animation>();
		animationContainerAnimation.Play("MeetResultAnimation");
		while (animationContainerAnimation.isPlaying)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		// Any result other than Bad takes the good branch.
		if (type == AbilityUpSceneBase.ResultType.Bad)
		{
			animationContainerAnimation.Play("MeetResultBadAnimation");
			this._airBurstEffect.Play();
			this.player.face = BaseAvatarAnimation.Face.Sad;
			Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GameBatterHit, 0);
		}
		else
		{
			// Only the good branch repositions the burst effect; the bad branch plays it wherever
			// it already sits.
			this._airBurstEffect.transform.localPosition = new UnityEngine.Vector3(0f, -42f, 0f);
			animationContainerAnimation.Play("MeetResultGoodAnimation");
			this._airBurstEffect.Play();
			this.player.face = BaseAvatarAnimation.Face.Angry;
			this.bg.Switch(AbilityUpBgController.BgType.Radiation);
			this.bg.transform.localScale = UnityEngine.Vector3.one * 1.8f;
			// The background center (-183, -57) and the line position (-187, -52) are a few units
			// apart, so both radiate from about the same spot.
			this.bg.transform.localPosition = new UnityEngine.Vector3(-183f, -57f, 0f);
			this.line.gameObject.SetActive(true);
			this.line.Play(AbilityUpLineController.LineType.Radiation);
			this.line.transform.localPosition = new UnityEngine.Vector3(-187f, -52f, 0f);
			Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GameBatterHomerun, 0);
		}
		while (animationContainerAnimation.isPlaying)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		// The ball is hidden only after the branch clip has finished.
		this._ball.gameObject.SetActive(false);
		yield return new UnityEngine.WaitForSeconds(0.2f);
		yield return base.StartCoroutine(base.CoResultAnimation(type, onShowResultCallback, onShowScoreCallback));
		yield break;
	}
}
