/*
 * Runs the player name label, which can be shown, hidden or popped in; Play raises it from 80
 * below its start and hides it two seconds later.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class DuelPlayerName : Beltelio.Scene.BaseScript
{
	[SerializeField] private ShirinkWidthLabel	_name;
	private Vector3	_defaultPosition;

	public override void Awake()
	{
		base.Awake();

		// The position set in the scene is kept as the resting point that CoShowName returns to.
		_defaultPosition = transform.localPosition;
	}

	public void SetName(string name)
	{
		_name.text = name;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		// Unity's string StopCoroutine stops only coroutines that were started by name, which is
		// why Play starts CoShowName as a string.
		StopCoroutine("CoShowName");
		gameObject.SetActive(false);
	}

	public void Play()
	{
		gameObject.SetActive(true);

		StopCoroutine("CoShowName");
		StartCoroutine("CoShowName");
	}

	private IEnumerator CoShowName()
	{
		transform.localPosition = _defaultPosition - new Vector3(0, 80, 0);

		HOTween.To(transform, 0.3f, new TweenParms().Prop("localPosition", _defaultPosition).Ease(EaseType.EaseOutBack));
		yield return new WaitForSeconds(2f);

		gameObject.SetActive(false);
	}
}
