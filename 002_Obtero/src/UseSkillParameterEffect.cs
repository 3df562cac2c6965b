/*
 * Writes the change into the label, with a plus sign only for positive values. A coroutine then
 * moves the label up by riseHeight over showTime while its alpha falls as 1 − t², and afterwards
 * calls the callback. Reset stops the coroutine and puts the label back.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the parameter change a skill gives a player ("+3") over the avatar, lets it rise and
/// fade, then reports the end.
/// </summary>
public class UseSkillParameterEffect : UseSkillAvatarEffect
{
	[SerializeField]
	private UILabel _parameterLabel;

	private const float showTime = 1.0f;
	private const float riseHeight = 40f;

	public override void InitWithParam(object param = null)
	{
		base.InitWithParam(param);
		if (_param == null)
		{
			return;
		}
		// Zero and negative values get no sign: 0 shows "0" and -2 shows "-2".
		_parameterLabel.text = (_param.parameter > 0 ? "+" : string.Empty) + _param.parameter;
		StartCoroutine(CoPlay(_param.callback));
	}

	private IEnumerator CoPlay(OnCompleteDelegate callback)
	{
		Transform labelTransform = _parameterLabel.transform;
		Vector3 start = Vector3.zero;
		float elapsed = 0f;
		while (elapsed < showTime)
		{
			float t = Mathf.Clamp01(elapsed / showTime);
			labelTransform.localPosition = start + Vector3.up * (riseHeight * t);
			// At half time (t = 0.5) the label is 20 units up with alpha 0.75, so the fade is slow
			// at first and quick at the end.
			_parameterLabel.alpha = 1f - t * t;
			elapsed += Time.deltaTime;
			yield return null;
		}
		_parameterLabel.alpha = 0f;
		if (callback != null)
		{
			callback();
		}
	}

	public override void Reset()
	{
		StopAllCoroutines();
		if (_parameterLabel != null)
		{
			_parameterLabel.transform.localPosition = Vector3.zero;
			_parameterLabel.alpha = 1f;
		}
		base.Reset();
	}
}
