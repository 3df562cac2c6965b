/*
 * Plays the bonus-time cutscene of a duel as one chain of coroutines started by Play. The duel UI
 * and names are hidden and the ground zooms in. The bonus avatar then sweeps across the screen
 * three times trailing smoke and brakes, and a bonus-time caption grows, snaps and flashes.
 * Finally the UI returns while the rival controller moves into its bonus position. Setup has to
 * come before Play, because every step reaches the duel through _duelController, including the
 * _bonusAvatar property. The smoke root is lent to the avatar during the run and is reparented
 * back, with its alphas and offsets restored, before the completion callback fires.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class DuelBonusTimeAnimation : Beltelio.Scene.BaseScript
{
	private DuelController			_duelController;
	[SerializeField] private UISprite		_mainTxtSprite;
	[SerializeField] private UISprite		_flashTxtSprite;
	[SerializeField] private Transform		_bonusTimeContainer;
	[SerializeField] private Transform		_bonusTimeSubTxt;
	[SerializeField] private Transform		_lineEffect;
	[SerializeField] private Onomatope		_onomatope;
	[SerializeField] private GameObject		_smokeRoot;
	[SerializeField] private ColorObject	_smokeLong;
	[SerializeField] private ColorObject	_smokeBig;

	private MotionObject						_bonusTimeMotion;
	private RotationObject						_bonusTimeRotation;
	private ColorObject							_flashColorObject;

	public delegate void OnComplete();
	private OnComplete		_onComplete;

	/// <summary>
	/// Looked up anew on each access through the controller given to Setup.
	/// </summary>
	private DuelRivalAvatar _bonusAvatar { get { return _duelController.rivalController.bonusAvatar;}}

	public override void Awake()
	{
		base.Awake();

		// Motion and rotation both come from the sub caption's own object, so deactivating
		// _bonusTimeRotation.gameObject later hides that caption as well.
		_bonusTimeMotion	= _bonusTimeSubTxt.gameObject.GetComponent<MotionObject>();
		_bonusTimeRotation	= _bonusTimeSubTxt.gameObject.GetComponent<RotationObject>();
		_flashColorObject	= _flashTxtSprite.gameObject.GetComponent<ColorObject>();
	}

	public void Setup(DuelController duelContoller)
	{
		_duelController = duelContoller;
	}

	public void Play(OnComplete onComplete)
	{
		// Kept in a field so CoPlay can invoke and clear it at the very end; calling Play again
		// before that replaces it.
		_onComplete = onComplete;
		StartCoroutine(CoPlay());
	}

	private IEnumerator CoPlay()
	{
		// Only the callback handed to GoToBonusTimePosition sets this to false; the frame-by-frame
		// loop near the end waits on it.
		bool isPlaying = true;

		_duelController.groundAnimation.StopAll();
		_duelController.groundAnimation.tireRunningAnimaion.ClearAvatar(_bonusAvatar);

		// The bonus avatar is parked under the rival controller at (-500, 280), the start point of
		// the first run pass, and the smoke root is parented to it so the smoke follows the
		// avatar.
		_duelController.AllStand();
		_bonusAvatar.UpdateAvatarDepth(_bonusAvatar.avatarPosition.avatarDepth);
		_bonusAvatar.transform.parent			= _duelController.rivalController.transform;
		_bonusAvatar.transform.localPosition	= new Vector3(-500f, 280f, 280f);
		_smokeRoot.transform.parent				= _bonusAvatar.transform;
		_smokeRoot.transform.localPosition		= Vector3.zero;
		_smokeRoot.transform.localScale			= Vector3.one;

		_duelController.duelPlayerAvatar.ExplanationShow();

		yield return new WaitForSeconds(0.5f);

		_duelController.duelPlayerAvatar.ExplanationHide();

		_duelController.rivalController.currentRival.HideInfo();
		_duelController.duelPlayerAvatar.playerName.Hide();
		_duelController.uiController.Hide(null);

		yield return new WaitForSeconds(0.1f);

		// The ground zooms to 1.2 over 0.7 s, and the matching wait lets the zoom finish before
		// the shaking starts; it is scaled back to one after the caption.
		HOTween.To(_duelController.avatarGround, 0.7f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1f)).Ease(EaseType.EaseOutSine));

		yield return new WaitForSeconds(0.7f);

		_onomatope.gameObject.SetActive(true);

		// This looping shake is stopped inside Run after the third pass, at the same moment the
		// onomatope is hidden.
		Beltelio.Singleton<CameraManager>.Instance.ShakeLoop(20f, 0.01f);

		_duelController.TurnToPositon(_bonusAvatar.transform.position);
		_duelController.rivalController.currentRival.TurnToPositon(_bonusAvatar.transform.position);

		yield return new WaitForSeconds(1f);

		_duelController.rivalController.currentRival.Leave(null, true);

		// Run and CoBonusTime are yielded in turn, so the caption appears 0.3 s after the avatar
		// has finished braking.
		yield return StartCoroutine(Run());

		yield return new WaitForSeconds(0.3f);

		yield return StartCoroutine(CoBonusTime());

		_smokeRoot.SetActive(false);

		_duelController.rivalController.SetPositionUpIcon(Obtero.Const.MinigameType.PitchingDuel);

		isPlaying = true;
		// The rival moves while the UI is restored; the loop below then waits until its callback
		// clears the flag, which may already have happened.
		_duelController.rivalController.GoToBonusTimePosition(()=>{ isPlaying = false; });

		HOTween.To(_duelController.avatarGround, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutSine));

		yield return new WaitForSeconds(0.5f);

		_duelController.uiController.Show(null);
		_duelController.duelPlayerAvatar.playerName.Show();

		yield return new WaitForSeconds(0.5f);

		while(isPlaying)
		{
			yield return 0;
		}

		_duelController.groundAnimation.Play();

		// The smoke returns under this object with full alpha and zero offsets, undoing HideSmoke
		// so the next play starts from the same state.
		_smokeRoot.transform.parent				= transform;
		_smokeBig.alpha							= 1f;
		_smokeLong.alpha						= 1f;
		_smokeLong.transform.localPosition		= Vector3.zero;
		_smokeBig.transform.localPosition		= Vector3.zero;

		// Cleared after the call so the callback runs at most once per Play.
		if(_onComplete != null)
		{
			_onComplete();
			_onComplete = null;
		}
	}

	/// <summary>
	/// Three linear 0.5 s passes alternate direction and come lower and larger each time, with y
	/// going 280, 140, -72 and scale 0.5, 0.6, 0.75. The smoke root is mirrored on x for the
	/// right-to-left passes so the trail stays behind the avatar.
	/// </summary>
	private IEnumerator Run()
	{
		_bonusAvatar.Play("Run");

		float time = 0.5f;
		float waitTime = 0.05f;

		_smokeRoot.SetActive(true);
		_smokeRoot.transform.localScale = Vector3.one;
		yield return StartCoroutine(Run(new Vector3(-500f, 280f, 280f), new Vector3(500f, 280f, 280f), Vector3.one * 0.5f, time));

		yield return new WaitForSeconds(waitTime);

		_smokeRoot.transform.localScale = new Vector3(-1f, 1f, 1f);
		yield return StartCoroutine(Run(new Vector3(500f, 140f, 140f), new Vector3(-500f, 140f, 140f), Vector3.one * 0.6f, time));

		yield return new WaitForSeconds(waitTime);

		_smokeRoot.transform.localScale = Vector3.one;
		yield return StartCoroutine(Run(new Vector3(-500f, -72f, -72f), new Vector3(500f, -72f, -72f), Vector3.one *0.75f, time));

		_onomatope.gameObject.SetActive(false);
		Beltelio.Singleton<CameraManager>.Instance.ShakeStop();

		yield return new WaitForSeconds(waitTime);

		_smokeRoot.transform.localScale = new Vector3(-1f, 1f, 1f);

		// Not yielded, so the smoke fade runs alongside the braking pass.
		StartCoroutine(HideSmoke());

		_bonusAvatar.Play("Braking");

		// The last pass eases out from x=500 to x=170 at the avatar position's own scale, ending
		// on screen as a brake.
		yield return StartCoroutine(Run(new Vector3(500f, -247f, -246f), new Vector3(170f, -247f, -246f), _bonusAvatar.avatarPosition.transform.localScale, 0.5f, EaseType.EaseOutCubic));
	}

	/// <summary>
	/// The big smoke flashes in over 0.2 s, then fades over 1 s while drifting to x=50. The long
	/// smoke, set to 0.8 alpha and shifted 20 to the right, starts its own 1 s fade 0.2 s later.
	/// </summary>
	private IEnumerator HideSmoke()
	{
		_smokeLong.transform.localPosition = new Vector3(20f,0,0);
		_smokeLong.alpha = 0.8f;
		_smokeBig.alpha = 0f;
		_smokeBig.ChangeAlpha(1f, 0.2f, null, EaseType.Linear);

		yield return new WaitForSeconds(0.2f);

		_smokeBig.ChangeAlpha(0f, 1f, null, EaseType.Linear);

		HOTween.To(_smokeBig.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(50, 0f, 0f)).Ease(EaseType.EaseOutCubic));

		yield return new WaitForSeconds(0.2f);

		_smokeLong.ChangeAlpha(0f, 1f, null, EaseType.Linear);
	}

	private IEnumerator Run(Vector3 start, Vector3 end, Vector3 scale, float time, EaseType easeType = EaseType.Linear)
	{
		// Facing follows the sign of the move: a pass from x=500 to x=-500 has start.x > end.x and
		// faces FrontLeft, and equal x counts as right.
		if(start.x > end.x)
		{
			_bonusAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
		}
		else
		{
			_bonusAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
		}

		_bonusAvatar.transform.localScale	= scale;
		_bonusAvatar.transform.localPosition = start;

		// One frame passes after the jump to the start point before the duel turns toward the
		// avatar's new world position.
		yield return 0;

		_duelController.TurnToPositon(_bonusAvatar.transform.position);

		HOTween.To(_bonusAvatar.transform, time, new TweenParms().Prop("localPosition", end).Ease(easeType));

		// Waiting the tween's own duration lets callers yield on this to chain the passes.
		yield return new WaitForSeconds(time);
	}

	/// <summary>
	/// The caption starts at scale 3 and shrinks to 2.5 over 0.5 s while shaking, rotating and
	/// looping a sound. It then tilts to -40° and within 0.1 s settles to scale 1 and no tilt,
	/// handing over to the main sprite with a line effect, a camera shake and a flash. About 1 s
	/// later CoHideTxt runs in parallel, and ResetTxt clears everything 0.3 s after that.
	/// </summary>
	private IEnumerator CoBonusTime()
	{
		// root
		_bonusTimeContainer.gameObject.SetActive(true);
		_bonusTimeSubTxt.gameObject.SetActive(true);
		_bonusTimeSubTxt.transform.localScale = new Vector3(3f,3f,1f);
		_bonusTimeRotation.enabled = true;

		// 振動
		_bonusTimeMotion.Setup();
		_bonusTimeMotion.ShakeLoop(100f, 0.01f);

		// SE
		Beltelio.Singleton<SoundManager>.Instance.PlayLoopSE(SeId.AbilityUpLoop, 0, 1f);

		// 出現
		HOTween.To(_bonusTimeSubTxt.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(2.5f,2.5f,1f)).Ease(EaseType.EaseInSine));

		yield return new WaitForSeconds(0.5f);

		// しぼむ
		_bonusTimeRotation.enabled = false;
		_bonusTimeMotion.ShakeStop();
		// Position is zeroed once the shake stops, so the settle starts from the container's
		// centre.
		_bonusTimeSubTxt.localPosition = Vector3.zero;
		_bonusTimeSubTxt.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -40f));

		HOTween.To(_bonusTimeSubTxt.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Prop("localRotation", Quaternion.Euler(Vector3.zero)));

		// SE
		Beltelio.Singleton<SoundManager>.Instance.StopFadeLoopSE(0.3f);

		yield return new WaitForSeconds(0.1f);

		// SE
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GameAddScore, 0);

		// メインに変更
		_lineEffect.gameObject.SetActive(true);
		Beltelio.Singleton<CameraManager>.Instance.Shake(40f, null, 0.1f);
		_mainTxtSprite.gameObject.SetActive(true);

		// 更新されてから点滅させたいので待つ
		yield return new WaitForEndOfFrame();

		// This is the sub caption's own object, so this hides the sub caption once the main sprite
		// has been drawn.
		_bonusTimeRotation.gameObject.SetActive(false);
		FlashTxt();

		yield return new WaitForSeconds(0.2f);

		// ライン消す
		_lineEffect.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.8f);

		// 終了処理
		StartCoroutine(CoHideTxt());

		yield return new WaitForSeconds(0.3f);

		// 実際に作成されるスプライトが拡大している為、見えなくするため子を動かす
		ResetTxt();

		yield return 0;
	}

	/// <summary>
	/// The flash copy starts opaque and over 0.3 s fades while growing to scale 3; the tween's
	/// completion deactivates it.
	/// </summary>
	private void FlashTxt()
	{
		_flashTxtSprite.gameObject.SetActive(true);

		_flashColorObject.alpha = 1f;
		_flashColorObject.ChangeAlpha(0f,0.3f);

		HOTween.To(_flashTxtSprite.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(3f,3f,1f)).Ease(EaseType.EaseOutCubic).OnComplete(()=>
		{
			_flashTxtSprite.gameObject.SetActive(false);
		}));
	}

	/// <summary>
	/// Flashes once more for the exit. After the frame, the main sprite is hidden and the flash
	/// sprite goes back to scale 1 at the main sprite's position, where the next FlashTxt starts
	/// from.
	/// </summary>
	private IEnumerator CoHideTxt()
	{
		// ライン点滅
		_flashColorObject.alpha = 1f;
		_flashColorObject.ChangeAlpha(0f,0.3f);

		_flashTxtSprite.gameObject.SetActive(true);

		// 更新されてから点滅させたいので待つ
		yield return new WaitForEndOfFrame();

		_mainTxtSprite.gameObject.SetActive(false);

		// 実際に作成されるスプライトが拡大している為、見えなくするため子を動かす
		_flashTxtSprite.transform.localScale = Vector3.one;
		_flashTxtSprite.transform.localPosition = _mainTxtSprite.transform.localPosition;
	}

	/// <summary>
	/// Public, so the caption can also be cleared from outside; it calls StopLoopSE, hides every
	/// caption part and returns the main sprite to the origin.
	/// </summary>
	public void ResetTxt()
	{
		Beltelio.Singleton<SoundManager>.Instance.StopLoopSE();

		_mainTxtSprite.transform.localPosition = Vector3.zero;
		_mainTxtSprite.gameObject.SetActive(false);
		_bonusTimeContainer.gameObject.SetActive(false);
		_bonusTimeRotation.gameObject.SetActive(false);
		_flashTxtSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// Drops the callback and the controller, so Setup is needed again before the next Play.
	/// </summary>
	public override void Format()
	{
		base.Format();

		_onComplete		= null;
		_duelController = null;
	}
}
