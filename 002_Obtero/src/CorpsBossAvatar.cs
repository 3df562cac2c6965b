/*
 * Boss version of the corps enemy avatar, with a two-stage lifecycle. Setup puts it in the
 * pre-fight state: boss info hidden at its usual position, enemy info hidden, aura stopped and the
 * speech balloon hidden at full scale. ShowTime reveals the boss info. StartFighting moves the
 * info to the fighting position, shrinks the balloon and starts the aura. The aura's active state
 * then serves as the fighting flag. The balloon runs as a named coroutine guarded by
 * _isFukidashiShowing, and idle, action and tap behaviour branch on the shared CorpsLogic state.
 */
using System.Collections;
using UnityEngine;

public class CorpsBossAvatar : CorpsEnemyAvatar
{
	[SerializeField]
	private GameObject _bossInfo;
	[SerializeField]
	private NumberImage _remainTime;
	[SerializeField]
	private ParticleSystem _auraEffect;
	[SerializeField]
	private ColorObject _fukidashiRoot;
	[SerializeField]
	private MotionObject _fukidashiMotion;
	[SerializeField]
	private UILabel _text;
	[SerializeField]
	private Transform _bossInfoUsuallyRoot;
	[SerializeField]
	private Transform _bossInfoFightingRoot;

	/// <summary>
	/// True for the whole run of CoShowFukidashi, about 2.2 s. While it is set, ShowFukidashi drops
	/// new text unless stopLast is passed.
	/// </summary>
	private bool _isFukidashiShowing;

	public override void Setup(Obtero.Models.Data.TeamCorpsRaidEnemyData enemy, CorpsAvatarPosition avatarPosition, EnemyAvatarDelegate onTapAvatar, EnemyAvatarDelegate onItemDrop)
	{
		base.Setup(enemy, avatarPosition, onTapAvatar, onItemDrop);

		_cacheTransform.localScale = Vector3.one;

		_bossInfo.transform.localPosition = _bossInfoUsuallyRoot.localPosition;
		_bossInfo.SetActive(false);

		_enemyInfo.gameObject.SetActive(false);

		_auraEffect.gameObject.SetActive(false);
		_auraEffect.Clear();

		_fukidashiMotion.Setup();
		_isFukidashiShowing = false;
		_fukidashiRoot.gameObject.SetActive(false);
		_fukidashiRoot.transform.localScale = Vector3.one;

		// Fills the timer right away rather than waiting for the next external UpdateRemainTime
		// call.
		UpdateRemainTime();
	}

	public void ShowTime()
	{
		_bossInfo.SetActive(true);
	}

	public void StartFighting()
	{
		_bossInfo.transform.localPosition = _bossInfoFightingRoot.localPosition;

		_enemyInfo.gameObject.SetActive(true);

		// The balloon is shown at 0.7 scale while fighting; Setup restores it to 1.
		_fukidashiRoot.transform.localScale = Vector3.one * 0.7f;

		_auraEffect.gameObject.SetActive(true);
		_auraEffect.Play();

		Idle();
	}

	public bool IsStartFighting()
	{
		// Setup, Leave and RunAway deactivate the aura and StartFighting activates it, so its
		// active state tracks whether the fight has begun.
		return _auraEffect.gameObject.activeSelf;
	}

	public void UpdateRemainTime()
	{
		_remainTime.SetNumberFormat(enemyData.GetRemainTimeText());
	}

	public void ShowFukidashi(string text, bool stopLast = false)
	{
		if (stopLast)
		{
			// Unity's string-named StopCoroutine only stops coroutines started by name, which is
			// why StartCoroutine below also uses the string form. The balloon left visible is
			// reset by the next run.
			StopCoroutine("CoShowFukidashi");
			_isFukidashiShowing = false;
		}

		if (!_isFukidashiShowing)
		{
			StartCoroutine("CoShowFukidashi", text);
		}
	}

	private IEnumerator CoShowFukidashi(string text)
	{
		_isFukidashiShowing = true;

		_text.text = text;
		_fukidashiRoot.alpha = 1f;
		_fukidashiRoot.gameObject.SetActive(true);

		// Starts at half scale and tweens to 1 over 0.3 s with an overshooting ease, on top of a
		// short shake.
		_fukidashiMotion.transform.localScale = Vector3.one * 0.5f;

		_fukidashiMotion.Shake(40f, null, 0.1f);
		Holoville.HOTween.HOTween.To(_fukidashiMotion.transform, 0.3f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one * 1f).Ease(Holoville.HOTween.EaseType.EaseOutBack));

		// Timeline: fully visible for 2 s, a 0.2 s fade to alpha 0, then deactivated.
		yield return new WaitForSeconds(2f);

		_fukidashiRoot.ChangeAlpha(0f, 0.2f);

		yield return new WaitForSeconds(0.2f);
		
		_fukidashiRoot.gameObject.SetActive(false);

		_isFukidashiShowing = false;
	}

	public override void Leave(CompleteDelegate onComplete = null)
	{
		_bossInfo.SetActive(false);

		_auraEffect.gameObject.SetActive(false);

		// The shield stays displayed while the base leave animation runs. It is hidden in the
		// wrapped callback before the caller's onComplete fires.
		ShieldManager.Instance.DisplayClearShield();

		base.Leave(()=>
		{
			ShieldManager.Instance.HideClearShield();

			if (onComplete != null)
			{
				onComplete();
			}
		});
	}

	public override void RunAway(CompleteDelegate onComplete = null)
	{
		_bossInfo.SetActive(false);

		_auraEffect.gameObject.SetActive(false);

		ShieldManager.Instance.DisplayClearShield();

		base.RunAway(()=>
			{
				ShieldManager.Instance.HideClearShield();

				if (onComplete != null) onComplete();
			});
	}

	protected override void ReleasePoolingObject()
	{
		// Returns the animation object and then this avatar to the pool.
		PoolingManager.Instance.ReleasePoolingObject(_npcAvatarAnimation);

		PoolingManager.Instance.ReleasePoolingObject(this);
	}

	protected override void IdleAnimation()
	{
		var state = CorpsLogic.GetState();
		if (state.isFightingBoss)
		{
			Play(NpcAvatarAnimation.AnimationName.PitchingWait);
		}
		else
		{
			Play(NpcAvatarAnimation.AnimationName.BossyStand);
		}
	}

	public override void WaitActionAnimation()
	{
		var state = CorpsLogic.GetState();
		if (state.isFightingBoss)
		{
			Play(NpcAvatarAnimation.AnimationName.PitchingWaitAction);
		}
		else
		{
			Play(NpcAvatarAnimation.AnimationName.BossyStandAction);
			// Only the non-fighting action shakes the camera, 0.2 s after the animation starts.
			StartCoroutine(ShakeCamera());
		}
	}

	private IEnumerator ShakeCamera()
	{
		yield return new WaitForSeconds(0.2f);

		// The camera singleton may be absent, in which case the shake is skipped.
		if (CorpsCamera.Instance != null)
		{
			CorpsCamera.Instance.Shake();
		}
	}

	protected override void OnTap()
	{
		var state = CorpsLogic.GetState();

		// Neither boss-only nor fighting shows the waiting line; both set passes the tap to the
		// base. The two mixed combinations ignore the tap.
		if (!state.isBossOnly && !state.isFightingBoss)
		{
			ShowFukidashi(enemyData.waitSerif);

			return;
		}

		if (state.isBossOnly && state.isFightingBoss)
		{
			base.OnTap();
		}
	}
}
