/*
 * Plays a member-substitution cutscene. Play takes two player avatars and one NPC avatar from the
 * shared pool when they are not already set, hides every overlay piece, sets starting scales and
 * starts CoPlayAnimation. That coroutine drives the whole sequence. It waits on HOTween tweens,
 * legacy Animation clips and fixed delays, so each stage begins only after the one before it ends.
 * Counters lowered in tween OnComplete callbacks let it wait for several moves that run at the
 * same time. The stored callback runs as the last step.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

public class MemberChangeAnimation : BaseGameAnimation
{
	[SerializeField]
	private PlayerAvatarAnimation avatarPrefab;

	[SerializeField]
	private PlayerAvatarAnimation targetPrefab;

	[SerializeField]
	private NpcAvatarAnimation npcAvatarPrefab;

    private PlayerAvatarAnimation _playerAvatar;

    private PlayerAvatarAnimation _targetAvatar;

    private NpcAvatarAnimation _npcAvatar;

	[SerializeField]
	private MotionObject _fukidashi;

	[SerializeField]
	private MotionObject _kiaifukidashi;

	[SerializeField]
	private GameObject _onomatope;

	[SerializeField]
	private MotionObject _bg;

	[SerializeField]
	private GameObject _mobAvatars;

	[SerializeField]
	private MotionObject _changePlate;

	[SerializeField]
	private GameObject _highFiveEffect;

	[SerializeField]
	private UILabel _playerName1;

	[SerializeField]
	private UILabel _playerName2;

	[SerializeField]
	private UILabel _targetName1;

	[SerializeField]
	private UILabel _targetName2;

	/// <summary>
	/// Invoked by CoPlayAnimation as its final step.
	/// </summary>
	private OnBaseGameAnimationComplete _callback;

	public PlayerAvatarAnimation playerAvatar
	{
		get
		{
			return _playerAvatar;
		}
		set
		{
			_playerAvatar = value;
		}
	}

	public PlayerAvatarAnimation targetAvatar
	{
		get
		{
			return _targetAvatar;
		}
		set
		{
			_targetAvatar = value;
		}
	}

	public NpcAvatarAnimation npcAvatar
	{
		get
		{
			return _npcAvatar;
		}
		set
		{
			_npcAvatar = value;
		}
	}

	/// <summary>
	/// Write-only; the same value goes to _playerName2 first, and the result of that assignment
	/// goes to _playerName1.
	/// </summary>
	public string playerName
	{
		set
		{
			_playerName1.text = (_playerName2.text = value);
		}
	}

	public string targetName
	{
		set
		{
			_targetName1.text = (_targetName2.text = value);
		}
	}

	public override void Awake()
	{
		base.Awake();
		// The plate, the high five and the mob carried their animations in the prefab.
		foreach (GameObject animated in new GameObject[] { _changePlate.gameObject, _highFiveEffect, _mobAvatars }) if (animated.GetComponent<Animation>() == null) animated.AddComponent<Animation>();
	}

	public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);
		// Both player avatars are pulled only when playerAvatar is unset. A caller that assigns
		// playerAvatar beforehand must also assign targetAvatar, or the target stays null when it
		// is scaled below.
		if (playerAvatar == null)
		{
			// The pool is registered with one object and ShortageBehaviour.Add, and then two
			// objects are requested from it.
			if (!Singleton<PoolingManager>.Instance.IsPooling<PlayerAvatarAnimation>())
			{
				Singleton<PoolingManager>.Instance.AddPoolingObject(avatarPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
			}
			playerAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
			targetAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}
		if (npcAvatar == null)
		{
			if (!Singleton<PoolingManager>.Instance.IsPooling<NpcAvatarAnimation>())
			{
				Singleton<PoolingManager>.Instance.AddPoolingObject(npcAvatarPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
			}
			npcAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
		}
		// Every overlay starts hidden so each run begins from the same state; the coroutine turns
		// them on one by one.
		_fukidashi.gameObject.SetActive(false);
		_kiaifukidashi.gameObject.SetActive(false);
		_onomatope.SetActive(false);
		_bg.gameObject.SetActive(false);
		_mobAvatars.SetActive(false);
		_highFiveEffect.SetActive(false);
		_changePlate.gameObject.SetActive(false);
		// Bubbles start above scale 1 and later tween down to 1 with EaseOutBack, which gives a
		// pop. The target starts at 1 and grows to the player's 1.5 during its run in.
		_fukidashi.gameObject.transform.localScale = new Vector3(2f, 2f, 1f);
		_kiaifukidashi.gameObject.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
		playerAvatar.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		targetAvatar.transform.localScale = new Vector3(1f, 1f, 1f);
		_callback = callback;
		StartCoroutine(CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		yield return 0;
		npcAvatar.Play(NpcAvatarAnimation.AnimationName.MemberChange);
		Singleton<SoundManager>.Instance.PlaySEByEffect(SeId.ExperiencePointUP, 0, EffectSESourceIndex.Index3, 2f);
		yield return new WaitForSeconds(0.2f);
		_fukidashi.gameObject.SetActive(true);
		// Shrinks the bubble from the scale 2 set in Play down to 1 over 0.1 seconds; the loop
		// polls isComplete at each frame end.
		Tweener fukidashiTweener = HOTween.To(_fukidashi.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
		while (!fukidashiTweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		_fukidashi.Shake(20f, null, 0.1f);
		yield return new WaitForSeconds(0.5f);
		_fukidashi.gameObject.SetActive(false);
		playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
		targetAvatar.Play(PlayerAvatarAnimation.AnimationName.HighFiveRun);
		playerAvatar.direction = BaseAvatarAnimation.Direction.FrontLeft;
		targetAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
		// Three tweens start together and each OnComplete lowers the counter shared by the
		// lambdas. The wait loop ends when all three finish, about 0.3 seconds later.
		int playingCount = 3;
		playingCount = 3;
		HOTween.To(playerAvatar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(255f, -100f, 3f)).Ease(EaseType.Linear).OnComplete(delegate
		{
			playingCount--;
		}));
		// The target moves and grows from scale 1 to 1.5 in the same tween.
		HOTween.To(targetAvatar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(40f, -100f, 0f)).Prop("localScale", new Vector3(1.5f, 1.5f, 1f)).Ease(EaseType.Linear).OnComplete(delegate
		{
			playingCount--;
		}));
		HOTween.To(npcAvatar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(105f, -400f, 0f)).Ease(EaseType.Linear).OnComplete(delegate
		{
			playingCount--;
		}));
		while (playingCount > 0)
		{
			yield return 0;
		}
		yield return new WaitForSeconds(0.1f);
		playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
		targetAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
		// The plate's in-clip starts only once all three avatars have stopped; isPlaying is true
		// while any clip on the component runs.
		_changePlate.gameObject.SetActive(true);
		Animation changePlateAnimation = _changePlate.GetComponent<Animation>();
		changePlateAnimation.Play("ChangePlateInAnimation");
		while (changePlateAnimation.isPlaying)
		{
			yield return 0;
		}
		playerAvatar.Play(PlayerAvatarAnimation.AnimationName.HighFiveTarget);
		targetAvatar.Play(PlayerAvatarAnimation.AnimationName.HighFiveTo);
		// The effect and its sound fire 0.4 seconds after both high-five poses start.
		yield return new WaitForSeconds(0.4f);
		_highFiveEffect.SetActive(true);
        Singleton<SoundManager>.Instance.PlaySE(SeId.GameHighFive, 0);
		Animation highFiveEffectAnimation = _highFiveEffect.GetComponent<Animation>();
		while (highFiveEffectAnimation.IsPlaying("HighFiveEffect"))
		{
			yield return 0;
		}
		_highFiveEffect.SetActive(false);
		yield return new WaitForSeconds(0.65f);
		playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Run);
		targetAvatar.Play(PlayerAvatarAnimation.AnimationName.Run);
		// The counter is reset to 2 for the two tweens below. The player runs out to the upper
		// left, and the target moves to (140, -110).
		playingCount = 2;
		HOTween.To(playerAvatar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-430f, 120f, 5f)).Ease(EaseType.Linear).OnComplete(delegate
		{
			playingCount--;
		}));
		HOTween.To(targetAvatar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(140f, -110f, 0f)).Ease(EaseType.Linear).OnComplete(delegate
		{
			playingCount--;
		}));
		while (playingCount > 0)
		{
			yield return 0;
		}
		targetAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
		// This waits on the named clip only; the shake and score sound follow once it ends.
		changePlateAnimation.Play("ChangePlateAnimation");
		while (changePlateAnimation.IsPlaying("ChangePlateAnimation"))
		{
			yield return 0;
		}
		_changePlate.Shake(20f, null, 0.1f);
		Singleton<SoundManager>.Instance.PlaySEByEffect(SeId.GameAddScore, 0, EffectSESourceIndex.Index3, 1f);
		yield return new WaitForSeconds(0.2f);
		// The crowd, background, sound effect and onomatope all appear together; the target's
		// shout comes 0.2 seconds later.
		_mobAvatars.SetActive(true);
		Animation mobAvatarsAnimation = _mobAvatars.GetComponent<Animation>();
		mobAvatarsAnimation.Play("YellMobIn");
		_bg.gameObject.SetActive(true);
		_bg.alpha = 1f;
		_onomatope.SetActive(true);
		Singleton<SoundManager>.Instance.PlaySE(SeId.GameAudienceGetScore, 0);
		yield return new WaitForSeconds(0.2f);
		targetAvatar.Play(PlayerAvatarAnimation.AnimationName.ShoutWin);
		yield return new WaitForSeconds(0.3f);
		_kiaifukidashi.gameObject.SetActive(true);
		Tweener kiaiFukidashiTweener = HOTween.To(_kiaifukidashi.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));
		while (!kiaiFukidashiTweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		_kiaifukidashi.Shake(20f, null, 0.1f);
		yield return new WaitForSeconds(1f);
		_kiaifukidashi.gameObject.SetActive(false);
		_onomatope.SetActive(false);
		// The background fade is not awaited. The coroutine waits on YellMobOut instead, and that
		// clip runs alongside the 0.3 second fade.
		_bg.ChangeAlpha(0f, 0.3f, null, EaseType.Linear);
		mobAvatarsAnimation.Play("YellMobOut");
		while (mobAvatarsAnimation.IsPlaying("YellMobOut"))
		{
			yield return 0;
		}
		_mobAvatars.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		_changePlate.gameObject.SetActive(false);
		// This tween is not awaited, so the callback below runs while the target is still sliding
		// down to y = -450.
		HOTween.To(targetAvatar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(140f, -450f, 0f)));
		playerAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
		targetAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
		if (_callback != null)
		{
			_callback();
		}
	}
}
