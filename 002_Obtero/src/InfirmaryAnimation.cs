/*
 * Plays the stamina-recovery effect over a borrowed player avatar. Assigning playerAvatar saves
 * the avatar's parent, local pose and render-queue target widget, then moves it into this object's
 * container. PlayerAvatarRestore puts all of those back. Play resets the particles, light, blurs
 * and letter objects to their start state and runs CoPlay, a timed sequence of particles, a sound,
 * tweens and a letter-by-letter reveal. When that sequence ends, or when Stop runs (a click also
 * calls it), the avatar is restored and the caller's callback fires; isPlaying keeps the two paths
 * from both firing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

/// <summary>
/// 残りスタミナ回復演出
/// </summary>
public class InfirmaryAnimation : BaseGameAnimation
{
		/// <summary>
		/// 選手アバター
		/// </summary>
		private PlayerAvatarAnimation _playerAvatar;

		public PlayerAvatarAnimation playerAvatar
		{
				get
				{
						return _playerAvatar;
				}
				set
				{
						_playerAvatar = value;
						// The setter dereferences value, so it needs a non-null avatar and an
						// assigned container and depth widget. It first saves the avatar's parent,
						// local pose and render-queue target widget into the fields below, which
						// PlayerAvatarRestore reads back. It then seats the avatar at the
						// container's origin with unit scale and no rotation.
						_avatarOriginalParent = _playerAvatar.transform.parent;
						_avatarOriginalLocalPosition = _playerAvatar.transform.localPosition;
						_avatarOriginalLocalScale = _playerAvatar.transform.localScale;
						_avatarOriginalLocalEulerAngles = _playerAvatar.transform.localEulerAngles;
						_avatarOriginalTargetWidget = _playerAvatar.renderQueueAdjuster.targetWidget;
						_playerAvatar.transform.parent = _playerAvatarContainer.transform;
						_playerAvatar.transform.localPosition = Vector3.zero;
						_playerAvatar.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						_playerAvatar.transform.localEulerAngles = Vector3.zero;
						_playerAvatar.renderQueueAdjuster.targetWidget = _playerAvatarDepth;
				}
		}

		/// <summary>
		/// Holds the pose saved by the last playerAvatar assignment, and each assignment overwrites
		/// it. Reassigning an avatar that already sits in the container would therefore save the
		/// container as the parent to return to; Play reassigns only when the parent differs.
		/// </summary>
		private Transform _avatarOriginalParent;
		private Vector3 _avatarOriginalLocalPosition;
		private Vector3 _avatarOriginalLocalScale;
		private Vector3 _avatarOriginalLocalEulerAngles;
		private UIWidget _avatarOriginalTargetWidget;

		[SerializeField]
		private GameObject _playerAvatarContainer;
		[SerializeField]
		private UIWidget _playerAvatarDepth;

		[SerializeField]
		private ParticleSystem _yellHealShineCharaEffect;
		[SerializeField]
		private ParticleSystem _yellHealShineGaugeEffect;
		[SerializeField]
		private List<GameObject> _text;

		public override void Awake()
		{
				// The scene file gave the light, the text and the blurs each a MotionObject of its own (not the scene's).
				if (_textAnimAll == _lightAnimation) { _textBlur = NGUITools.AddChild<MotionObject>(gameObject); _textAnimAll = NGUITools.AddChild<MotionObject>(gameObject); _lightAnimation = NGUITools.AddChild<MotionObject>(gameObject); _circleBlur = NGUITools.AddChild<MotionObject>(gameObject); }
				// The scene file held the seven letters of the healing text.
				if (_text.Count == 0) for (int i = 0; i < 7; i++) { GameObject letter = new GameObject("_text" + i); letter.transform.parent = _textAnimAll.transform; _text.Add(letter); }
				base.Awake();
		}
		[SerializeField]
		private GameObject _animationRoot;
		[SerializeField]
		private MotionObject _textBlur;
		[SerializeField]
		private MotionObject _textAnimAll;
		[SerializeField]
		private MotionObject _lightAnimation;
		[SerializeField]
		private MotionObject _circleBlur;

		private OnBaseGameAnimationComplete _callback;
		public bool isPlaying { get; protected set; }

		public void Play(OnBaseGameAnimationComplete callback, int prevStamina, int maxStamina)
		{
				base.Play(callback);
				if (isPlaying)
				{
						// A run still in progress is stopped with its callback cleared first. Stop
						// then restores the avatar without firing the old run's callback, and the
						// new callback is stored only further down.
						_callback = null;
						Stop();
				}
				isPlaying = true;
				// With no avatar yet, the main player's avatar is borrowed. An avatar that has
				// been restored to its own parent is reassigned through the setter, which saves
				// its current pose again and moves it back into the container.
				if (playerAvatar == null) {
						playerAvatar = Singleton<AvatarManager>.Instance.mainPlayerAvatar;
				} else if (playerAvatar.transform.parent != _playerAvatarContainer.transform) {
						playerAvatar = playerAvatar;
				}
				playerAvatar.Play(PlayerAvatarAnimation.AnimationName.YellJoy);
				playerAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
				// Indexes 0 to 6 directly, so _text needs at least seven entries; Awake adds seven
				// when the list is empty.
				for (int i = 0; i < 7; i++) {
						_text[i].SetActive(false);
				}

				// Particles left from an earlier run are cleared, and the effects stay inactive
				// until CoPlay turns them on a frame later.
				_yellHealShineCharaEffect.Clear();
				_yellHealShineGaugeEffect.Clear();
				_yellHealShineCharaEffect.gameObject.SetActive(false);
				_yellHealShineGaugeEffect.gameObject.SetActive(false);

				// The light starts at scale 0.1, and CoPlay tweens it to 0.5 in 0.2 seconds. The
				// blurs start inactive and transparent, ready for their later flash.
				_lightAnimation.gameObject.transform.localScale = new Vector3(0.1f, 0.1f , 1f);
				_lightAnimation.gameObject.transform.localPosition = new Vector3(-120f, -200f, 0f);
				_textAnimAll.alpha = 1;
				_textBlur.alpha = 0;
				_textAnimAll.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				_lightAnimation.gameObject.SetActive(false);
				_lightAnimation.alpha = 1;
				_circleBlur.gameObject.SetActive(false);
				_circleBlur.alpha = 0;
				
				_textBlur.gameObject.SetActive(false);
				_animationRoot.SetActive(true);
				_callback = callback;
				StartCoroutine(CoPlay());
		}

		public IEnumerator CoPlay()
		{
				// Timeline after this one frame: letters appear 0.06 seconds apart (0.42 seconds
				// for seven), then a 0.5 second wait. The blurs fade in over 0.1 seconds and,
				// after a 0.2 second wait, fade out over 0.2. After 0.8 seconds more the text
				// grows to 1.5 while it and the light fade, about 1.9 seconds in all.
				yield return null;
				_yellHealShineCharaEffect.gameObject.SetActive(true);
				_yellHealShineGaugeEffect.gameObject.SetActive(true);
				_yellHealShineCharaEffect.Play();
				_yellHealShineGaugeEffect.Play();
				Singleton<SoundManager>.Instance.PlaySE(SeId.StaminaRecovery);
				_lightAnimation.gameObject.SetActive(true);
				Holoville.HOTween.HOTween.To(_lightAnimation.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(0.5f, 0.5f, 1f)).Ease(Holoville.HOTween.EaseType.EaseOutCubic));
				for (int i = 0; i < _text.Count; i++) {
						_text[i].SetActive(true);

						yield return new WaitForSeconds(0.06f);
				}
				yield return new WaitForSeconds(0.5f);
				_circleBlur.gameObject.SetActive(true);
				_circleBlur.ChangeAlpha(1f, 0.1f, null, Holoville.HOTween.EaseType.Linear);
				_textBlur.gameObject.SetActive(true);
				_textBlur.ChangeAlpha(1f, 0.1f, null, Holoville.HOTween.EaseType.Linear);
				yield return new WaitForSeconds(0.2f);
				_circleBlur.ChangeAlpha(0f, 0.2f, null, Holoville.HOTween.EaseType.Linear);
				_textBlur.ChangeAlpha(0f, 0.2f, null, Holoville.HOTween.EaseType.Linear);
				yield return new WaitForSeconds(0.8f);
				Holoville.HOTween.HOTween.To(_textAnimAll.transform, 0.3f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1f)).Ease(Holoville.HOTween.EaseType.EaseInOutBack));
				_lightAnimation.ChangeAlpha(0f, 0.5f, null, Holoville.HOTween.EaseType.Linear);
				_textAnimAll.ChangeAlpha(0f, 0.2f, null, Holoville.HOTween.EaseType.Linear);
				// The avatar is restored and the callback fires while the fade tweens are still
				// running. isPlaying is cleared first, so a later click does not run Stop and fire
				// the callback again.
				isPlaying = false;
				PlayerAvatarRestore();
				if (_callback != null) {
						_callback();
				}
		}

		/// <summary>
		/// A click on this object ends the effect early through Stop.
		/// </summary>
		void OnClick()
		{
				Stop();
		}

		public void Stop()
		{
				// The isPlaying check makes Stop do nothing once CoPlay has finished or Stop has
				// already run, so the callback fires at most once per run from these two paths.
				if (isPlaying) {
						isPlaying = false;
						// This ends CoPlay wherever it is, but the tweens it has already started
						// are not stopped here.
						StopAllCoroutines();
						PlayerAvatarRestore();
						if (_callback != null) {
								_callback();
						}
				}
		}

		public void PlayerAvatarRestore()
		{
				 // Needs the setter to have run, because it reads _playerAvatar and the saved
				 // fields.
				 _playerAvatar.transform.parent = _avatarOriginalParent;
				 _playerAvatar.transform.localPosition = _avatarOriginalLocalPosition;
				 _playerAvatar.transform.localScale = _avatarOriginalLocalScale;
				 _playerAvatar.transform.localEulerAngles = _avatarOriginalLocalEulerAngles;
				 _playerAvatar.renderQueueAdjuster.targetWidget = _avatarOriginalTargetWidget;
		}
}
