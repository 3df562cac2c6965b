using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cheer in a game: the cheering player's avatar cheers, the balloon with the cheered player's
/// name and the stamina gained pops up, then the cheered player takes it in. Played in, it reports
/// when the stamina may count up; played out, when the cut-in has gone. The stamina effects are one
/// per stamina icon number.
/// </summary>
public class YellAnimation : BaseGameAnimation
{
	[SerializeField]
	private List<GameObject> _effect = new List<GameObject>();

	[SerializeField]
	private Transform _yellBalloon;

	[SerializeField]
	private UILabel _label;

	[SerializeField]
	private UILabel _staminaRecoverPoint;

	[SerializeField]
	private RenderQueueAdjuster _frontRenderQueueAdjuster;

	[SerializeField]
	private RenderQueueAdjuster _backRenderQueueAdjuster;

	[SerializeField]
	private float _cheerTime = 1.0f;

	[SerializeField]
	private float _popTime = 0.2f;

	public List<GameObject> effect { get { return _effect; } }
	public Transform yellBalloon { get { return _yellBalloon; } }
	public UILabel label { get { return _label; } }
	public UILabel staminaRecoverPoint { get { return _staminaRecoverPoint; } }
	public PlayerAvatarAnimation playerAvatar { get; set; }
	public PlayerAvatarAnimation targetAvatar { get; set; }

	public override void SetUp(params object[] args)
	{
		StopAllCoroutines();
		_yellBalloon.localScale = Vector3.zero;
		SetStaminaEffect(-1);
	}

	/// <summary>Draws the effects in front of the one widget and behind the other.</summary>
	public void SetRenderTarget(UIWidget front, UIWidget back)
	{
		_frontRenderQueueAdjuster.targetWidget = front;
		_backRenderQueueAdjuster.targetWidget = back;
	}

	/// <summary>Shows the stamina effect of the given icon number only (none for another number).</summary>
	public void SetStaminaEffect(int number)
	{
		for (int i = 0; i < _effect.Count; ++i)
		{
			if (_effect[i] != null)
			{
				_effect[i].SetActive(i == number);
			}
		}
	}

	public void PlayAnimation(Action onComplete, bool isIn = true)
	{
		gameObject.SetActive(true);
		StartCoroutine(isIn ? CoPlayIn(onComplete) : CoPlayOut(onComplete));
	}

	private IEnumerator CoPlayIn(Action onComplete)
	{
		if (playerAvatar != null)
		{
			playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Cheer);
		}
		_yellBalloon.gameObject.SetActive(true);
		yield return StartCoroutine(CoScale(_yellBalloon, Vector3.zero, Vector3.one, _popTime));
		yield return new WaitForSeconds(_cheerTime);
		if (targetAvatar != null)
		{
			targetAvatar.Play(PlayerAvatarAnimation.AnimationName.Delight);
		}
		if (onComplete != null)
		{
			onComplete();
		}
	}

	private IEnumerator CoPlayOut(Action onComplete)
	{
		yield return StartCoroutine(CoScale(_yellBalloon, _yellBalloon.localScale, Vector3.zero, _popTime));
		_yellBalloon.gameObject.SetActive(false);
		if (onComplete != null)
		{
			onComplete();
		}
	}

	private static IEnumerator CoScale(Transform target, Vector3 from, Vector3 to, float time)
	{
		float elapsed = 0f;
		while (elapsed < time)
		{
			target.localScale = Vector3.Lerp(from, to, elapsed / time);
			yield return null;
			elapsed += Time.deltaTime;
		}
		target.localScale = to;
	}
}
