/*
 * Plays the opposing team's substitution cut-in. For each substitution entry set by SetUp, it
 * fills the team, position and player-name labels and pops the base panel in. It then runs one of
 * two timed sequences on the incoming player's avatar: a pitching motion when the defence position
 * is Pitcher, and a swing motion otherwise. Each sequence drives the name-plate clips (in, change,
 * out), _flash, _lineEffect, an onomatope object and sound effects in a fixed order. After each
 * entry the avatar container is restored and the entry's bone animation released. When all entries
 * are done, isPlaying is cleared and the completion callback runs.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Obtero;
using Beltelio;

public class SwitchEnemyTeamAnimation : SwitchBaseAnimation
{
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
	private MotionObject _onomatopeBatter;
	[SerializeField]
	private MotionObject _onomatopePitcher;

	[SerializeField]
	private GameObject _flash;
	[SerializeField]
	private GameObject _lineEffect;

	[SerializeField]
	private GameObject _namePlate;
	[SerializeField]
	private UnityEngine.Animation _namePlateAnim;

	[SerializeField]
	private GameObject _fromNamePlate;
	[SerializeField]
	private GameObject _toNamePlate;

	#region implemented abstract members of BaseAnimation
	/// <summary>
	/// args[0] must exist, or indexing throws; a value that is not SwitchBaseAnimation.Params
	/// leaves _params null, so CoPlay only finishes. The base panel starts at 0.2 scale so that
	/// CoPlay's tween can grow it to 1.
	/// </summary>
	public override void SetUp (params object[] args)
	{
		base.SetUp (args);

		_params = args[0] as SwitchBaseAnimation.Params;

		_base.gameObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
	}

	/// <summary>
	/// Entries run one after another, because each one waits out its own sequence. The Pitcher
	/// branch waits 0.4 + 0.45 + 0.05 + 0.7 + 0.1 = 1.7 s; the other branch waits 0.2 + 0.2 + 0.2 +
	/// 0.3 + 0.05 + 0.7 + 0.1 = 1.75 s.
	/// </summary>
	protected override IEnumerator CoPlay ()
	{
		if(_params != null) {
			foreach(var param in _params.param) {
				// The avatar is taken from the entry only while the container holds none, so an
				// avatar already in the container is kept.
				if(_toAvatar.playerAvatar == null && param.toPlayer != null) {
					_toAvatar.playerAvatar = param.toPlayer;
				}

				Debug.Log(string.Format("敵方隊伍:交代為「{0}」",param.toName));

				_teamName.text = param.teamName;
				_fromPlayerName.text = param.fromName;
				_toPlayerName.text = param.toName;

				_position.text = param.defencePosition.GetPositionName();

				// Only SetUp shrinks _base to 0.2, so this 0.2 s overshooting grow is visible for
				// the first entry; later entries tween from 1 to 1.
				HOTween.To(_base.transform, 0.2f, new TweenParms()
				           .Prop("localScale", new Vector3(1f, 1f, 1f))
				           .Ease(EaseType.EaseOutBack));

				if(param.defencePosition == Obtero.Const.DefencePosition.Pitcher) {
					_toAvatar.playerAvatar.gameObject.SetActive(true);
					_namePlate.SetActive(true);
					_namePlateAnim.GetComponent<Animation>().Play("NamePlateInAnimation");

					_onomatopeBatter.gameObject.SetActive(false);
					_onomatopePitcher.gameObject.SetActive(false);
					// Alpha is set back to 1 because the previous pitcher run ended by calling
					// ChangeAlpha toward 0.
					_onomatopePitcher.alpha = 1f;
					_flash.SetActive(false);
					_lineEffect.SetActive(false);
					// The starting pose is 1.3 scale at (90, -140); at the plate change it jumps
					// to 2 scale at (140, -240), together with the flash.
					_toAvatar.playerAvatar.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
					_toAvatar.playerAvatar.transform.localPosition = new Vector3(90, -140f, 0f);

					_toAvatar.playerAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
					_toAvatar.playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Pitching);

					// The 0.4 s wait places the onomatope, throw sound and slide after the
					// Pitching clip has started.
					yield return new WaitForSeconds(0.4f);

					_onomatopePitcher.gameObject.SetActive(true);
					_onomatopePitcher.gameObject.transform.localPosition = new Vector3(-190, 40f, 0f);
					
					Singleton<SoundManager>.Instance.PlaySE(SeId.GamePitcherThrow);
					
					// Slides 30 units left (from -190 to -220) over 0.3 s, while ChangeAlpha
					// targets 0 over the same 0.3 s.
					HOTween.To(_onomatopePitcher.gameObject.transform, 0.3f, new TweenParms()
					           .Prop("localPosition", new Vector3(-220, 40f, 0f))
					           .Ease(EaseType.EaseOutExpo));
					
					_onomatopePitcher.ChangeAlpha(0f, 0.3f);
					
					// 0.45 s is longer than the 0.3 s slide, so the object is hidden only after
					// both tweens have run out.
					yield return new WaitForSeconds(0.45f);
					
					_onomatopePitcher.gameObject.SetActive(false);
					_namePlateAnim.GetComponent<Animation>().Play("NamePlateChangeAnimation");
					// The flash stays on only for the 0.05 s wait below; the line effect stays for
					// a further 0.7 s.
					_flash.SetActive(true);
					_lineEffect.SetActive(true);
					
					Singleton<SoundManager>.Instance.PlaySE(SeId.ExpUpComplete);
					
					_toAvatar.playerAvatar.transform.localScale = new Vector3(2f, 2f, 1f);
					_toAvatar.playerAvatar.transform.localPosition = new Vector3(140f, -240f, 0f);

					yield return new WaitForSeconds(0.05f);
					
					_flash.SetActive(false);
					
					yield return new WaitForSeconds(0.7f);
					_lineEffect.SetActive(false);
					_namePlateAnim.GetComponent<Animation>().Play("NamePlateOutAnimation");

					yield return new WaitForSeconds(0.1f);

					_toAvatar.playerAvatar.gameObject.SetActive(false);
				} else {
					_namePlate.SetActive(true);
					_namePlateAnim.GetComponent<Animation>().Play("NamePlateInAnimation");
					
					// The incoming plate is tweened to full scale over 0.05 s with linear easing.
					HOTween.To(_toNamePlate.transform, 0.05f, new TweenParms()
					           .Prop("localScale", new Vector3(1f, 1f, 1f))
					           .Ease(EaseType.Linear));
					
					_onomatopeBatter.gameObject.SetActive(false);
					_onomatopePitcher.gameObject.SetActive(false);
					// Reset for the same reason as the pitcher branch: the last batter run ended
					// with ChangeAlpha toward 0.
					_onomatopeBatter.alpha = 1f;
					_flash.SetActive(false);
					_lineEffect.SetActive(false);
					_toAvatar.playerAvatar.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
					_toAvatar.playerAvatar.transform.localPosition = new Vector3(20f, -150f, 0f);
					
					_toAvatar.playerAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
					// SwingReady and then Swing are each held for 0.2 s before the batter
					// onomatope appears.
					_toAvatar.playerAvatar.Play(PlayerAvatarAnimation.AnimationName.SwingReady);
					yield return new WaitForSeconds(0.2f);
					
					_toAvatar.playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Swing);
					yield return new WaitForSeconds(0.2f);
					
					_onomatopeBatter.alpha = 1f;
					_onomatopeBatter.gameObject.SetActive(true);
					// Slides 30 units right (from 255 to 285) over 0.3 s, with ChangeAlpha toward
					// 0 over the same time.
					_onomatopeBatter.gameObject.transform.localPosition = new Vector3(255f, 105f, 0f);
					
					Singleton<SoundManager>.Instance.PlaySE(SeId.GameBatterSwing);
					
					HOTween.To(_onomatopeBatter.gameObject.transform, 0.3f, new TweenParms()
					           .Prop("localPosition", new Vector3(285f, 105f, 0f))
					           .Ease(EaseType.EaseOutExpo));
					
					_onomatopeBatter.ChangeAlpha(0f, 0.3f);
					
					yield return new WaitForSeconds(0.2f);
					
					// The object is hidden after 0.2 s, before the 0.3 s slide finishes.
					_onomatopeBatter.gameObject.SetActive(false);
					yield return new WaitForSeconds(0.3f);
					_namePlateAnim.GetComponent<Animation>().Play("NamePlateChangeAnimation");
					_onomatopeBatter.gameObject.SetActive(false);
					_flash.SetActive(true);
					_lineEffect.SetActive(true);
					
					Singleton<SoundManager>.Instance.PlaySE(SeId.ExpUpComplete);
					
					_toAvatar.playerAvatar.transform.localScale = new Vector3(2f, 2f, 1f);
					_toAvatar.playerAvatar.transform.localPosition = new Vector3(30f, -260f, 0f);
					
					yield return new WaitForSeconds(0.05f);
					
					_flash.SetActive(false);
					
					yield return new WaitForSeconds(0.7f);

					_namePlateAnim.GetComponent<Animation>().Play("NamePlateOutAnimation");

					_lineEffect.SetActive(false);
					yield return new WaitForSeconds(0.1f);
					_toAvatar.playerAvatar.gameObject.SetActive(false);
				}

				// Restore and release run after the avatar is hidden, so the next entry starts
				// from the container's restored state.
				_toAvatar.PlayerAvatarRestore();

				param.ReleaseBoneAnimation();
			}
		}

		// isPlaying is cleared before the callback, so the callback sees the animation as
		// finished; this also happens when _params is null.
		isPlaying = false;
		
		if(_callback != null) {
			_callback();
		}
	}
	#endregion
}
