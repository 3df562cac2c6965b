/*
 * Plays the own team's substitution as a high five. For each entry set by SetUp, the outgoing
 * avatar stands on the left, and the incoming avatar runs in from the right and meets it. Both
 * avatars then play high-five clips, followed by an effect, a sound, an onomatope pop and the
 * name-plate change clip. Both avatar containers are filled from an entry only while empty, and
 * both are restored after each entry along with its bone animation. From the second entry on, an
 * extra intro slides the fainting outgoing avatar up first. After all entries, isPlaying is
 * cleared and the completion callback runs.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Obtero;
using Beltelio;

public class SwitchMyTeamAnimation : SwitchBaseAnimation
{
	[SerializeField]
	private RestoreableAvatarContainer _fromAvatar;
	[SerializeField]
	private RestoreableAvatarContainer _toAvatar;
	[SerializeField]
	private UILabel _teamName;
	[SerializeField]
	private UILabel _position;
	[SerializeField]
	private UILabel _fromPlayerName;
	[SerializeField]
	private UILabel _toPlayerName;
	
	[SerializeField]
	private MotionObject _base;
	
	[SerializeField]
	private GameObject _highFiveEffect;
	[SerializeField]
	private MotionObject _onomatope;
	
	[SerializeField]
	private GameObject _namePlate;
	[SerializeField]
	private UnityEngine.Animation _namePlateAnim;
	[SerializeField]
	private GameObject _toNamePlate;
	[SerializeField]
	private GameObject _fromNamePlate;
	
	#region implemented abstract members of BaseAnimation

	/// <summary>
	/// args[0] must exist; a value that is not SwitchBaseAnimation.Params leaves _params null. The
	/// onomatope starts small (0.1) and opaque so its pop tween has room to grow.
	/// </summary>
	public override void SetUp (params object[] args)
	{
		base.SetUp (args);
		
		_params = args[0] as SwitchBaseAnimation.Params;
		
		_base.gameObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		
		_onomatope.gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		_onomatope.alpha = 1f;
	}
	
	protected override IEnumerator CoPlay ()
	{
		if(_params != null) {
			// isFirstPlay gates the faint intro, so it runs only between consecutive
			// substitutions.
			bool isFirstPlay = true;
			foreach(var param in _params.param) {
				if(_fromAvatar.playerAvatar == null && param.fromPlayer != null) {
					_fromAvatar.playerAvatar = param.fromPlayer;
				}

				if(_toAvatar.playerAvatar == null && param.toPlayer != null) {
					_toAvatar.playerAvatar = param.toPlayer;
				}

				Debug.Log(string.Format("我方隊伍:「{0}」交代為「{1}」",param.fromName, param.toName));
				// Scale, position and alpha are reset for each entry because the previous entry
				// grew the onomatope to 0.7, moved it to y 40 and called ChangeAlpha toward 0.
				_onomatope.gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
				_onomatope.gameObject.transform.localPosition = new Vector3(0, 23f, 1f);
				_onomatope.alpha = 1f;

				_teamName.text = param.teamName;
				_fromPlayerName.text = param.fromName;
				_toPlayerName.text = param.toName;
				
				_position.text = param.defencePosition.GetPositionName();
				

				// For later entries, the outgoing avatar starts at y -260 playing Faint and is
				// tweened up to y -150 over 0.2 s, while the incoming avatar waits off to the
				// right at x 700.
				if(!isFirstPlay) {
					_namePlate.SetActive(true);
					_namePlateAnim.GetComponent<Animation>().Play("NamePlateInAnimation");

					_fromAvatar.playerAvatar.gameObject.SetActive(true);
					_fromAvatar.playerAvatar.gameObject.transform.localPosition = new Vector3(-100f, -260f, 0f);
					_fromAvatar.playerAvatar.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
					_fromAvatar.playerAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
					_fromAvatar.playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Faint);

					_toAvatar.playerAvatar.gameObject.SetActive(true);
					_toAvatar.playerAvatar.gameObject.transform.localPosition = new Vector3(700f, -150f, 0f);
					_toAvatar.playerAvatar.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);

					HOTween.To(_fromAvatar.playerAvatar.transform, 0.2f, new TweenParms()
					           .Prop("localPosition", new Vector3(-100f, -150f, 0f))
					           .Ease(EaseType.EaseOutBack));

					yield return new WaitForSeconds(0.2f);
				}

				_namePlate.SetActive(true);
				_toNamePlate.SetActive(false);
				_fromNamePlate.SetActive(true);
				
				// The outgoing plate is shown at full scale, and the incoming plate is hidden with
				// zero height (y scale 0).
				_toNamePlate.transform.localScale = new Vector3(1f, 0f, 1f);
				_fromNamePlate.transform.localScale = new Vector3(1f, 1f, 1f);
				

				_highFiveEffect.SetActive(false);
				_onomatope.gameObject.SetActive(false);
				
				// Places the outgoing avatar at (-100, -150), the same point where the faint
				// intro's tween ends.
				_fromAvatar.playerAvatar.gameObject.transform.localPosition = new Vector3(-100f, -150f, 0f);
				_fromAvatar.playerAvatar.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				_fromAvatar.playerAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
				_fromAvatar.playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
				
				HOTween.To(_base.transform, 0.2f, new TweenParms()
				           .Prop("localScale", new Vector3(1f, 1f, 1f))
				           .Ease(EaseType.EaseOutBack));
				
				
				// After 0.12 s, the incoming avatar is placed at x 180 and runs 80 units to x 100
				// in 0.15 s.
				yield return new WaitForSeconds(0.12f);
				
				
				_toAvatar.playerAvatar.gameObject.transform.localPosition = new Vector3(180f, -150f, 0f);
				_toAvatar.playerAvatar.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				
				_toAvatar.playerAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
				_toAvatar.playerAvatar.Play(PlayerAvatarAnimation.AnimationName.HighFiveRun);
				
				Tweener avatarRun = HOTween.To(_toAvatar.playerAvatar.transform, 0.15f, new TweenParms()
				                               .Prop("localPosition", new Vector3(100f, -150f, 0f))
				                               .Ease(EaseType.Linear));
				
				// Polls once per frame until the run tween completes, so the high-five clips start
				// when the avatars meet rather than after a fixed delay.
				while(!avatarRun.isComplete) {
					yield return new WaitForEndOfFrame();
				}

				_fromAvatar.playerAvatar.Play(PlayerAvatarAnimation.AnimationName.HighFiveTarget);
				_toAvatar.playerAvatar.Play(PlayerAvatarAnimation.AnimationName.HighFiveTo);
				
				// After the run the waits are 0.45 s to the effect and sound, 0.05 s to the plate
				// change and pop, 0.2 s to the fade, 0.65 s to the out clip and 0.1 s to hiding
				// the plate: 1.45 s in total.
				yield return new WaitForSeconds(0.45f);
				
				_highFiveEffect.SetActive(true);
				
				Singleton<SoundManager>.Instance.PlaySE(SeId.GameHighFive);
				
				yield return new WaitForSeconds(0.05f);
				_namePlateAnim.GetComponent<Animation>().Play("NamePlateChangeAnimation");
				_onomatope.gameObject.SetActive(true);
				// The pop grows to 0.7 in 0.2 s while rising to y 40 over 0.4 s; the two tweens
				// overlap.
				HOTween.To(_onomatope.gameObject.transform, 0.2f, new TweenParms()
				           .Prop("localScale", new Vector3(0.7f, 0.7f, 1f))
				           .Ease(EaseType.EaseOutBack));
				
				HOTween.To(_onomatope.gameObject.transform, 0.4f, new TweenParms()
				           .Prop("localPosition", new Vector3(0, 40f, 1f))
				           .Ease(EaseType.EaseOutExpo));
				
				yield return new WaitForSeconds(0.2f);
				
				_onomatope.ChangeAlpha(0f, 0.1f);

				yield return new WaitForSeconds(0.65f);

				_namePlateAnim.GetComponent<Animation>().Play("NamePlateOutAnimation");

				_onomatope.gameObject.SetActive(false);

				// Both avatars are hidden before they are switched back to Stand, so the reset is
				// not seen.
				_fromAvatar.playerAvatar.gameObject.SetActive(false);
				_toAvatar.playerAvatar.gameObject.SetActive(false);

				yield return new WaitForSeconds(0.1f);
				_namePlate.SetActive(false);

				_fromAvatar.playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
				_toAvatar.playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);

				_highFiveEffect.SetActive(false);

				_fromAvatar.PlayerAvatarRestore();
				_toAvatar.PlayerAvatarRestore();
				isFirstPlay = false;

				param.ReleaseBoneAnimation();
			}
		}
		
		// As with the enemy version, the flag is cleared before the callback, including when
		// _params is null.
		isPlaying = false;
		
		if(_callback != null) {
			_callback();
		}
	}
	#endregion
}
