/*
 * Drives two smoke emitters from the avatar's "SpikeL" and "SpikeR" bones. Setup attaches one
 * target object to each bone, 20 units below it, and Play starts both emitters at those targets
 * for a result grade. Format detaches the targets and returns them to _targetContainer. It calls
 * DetachObjectToBone only if Setup ran, but the reparenting always happens.
 */
using UnityEngine;
using Beltelio.Scene;

public class AbilityUpSmokeEffect : BaseScript
{
	[SerializeField] private AbilityUpSmokeEffectItem _leftSmokes = default (AbilityUpSmokeEffectItem);
	[SerializeField] private AbilityUpSmokeEffectItem _rightSmokes = default (AbilityUpSmokeEffectItem);

	[SerializeField] private GameObject _targetContainer = default (GameObject);
	[SerializeField] private GameObject _leftTarget = default (GameObject);
	[SerializeField] private GameObject _rightTarget = default (GameObject);

	private BaseAvatarAnimation _avatar = null;

	public void Setup(BaseAvatarAnimation avatar)
	{
		_avatar = avatar;

		_avatar.AttachObjectToBone("SpikeL", _leftTarget, true);
		_avatar.AttachObjectToBone("SpikeR", _rightTarget, true);
		_leftTarget.transform.localPosition = new Vector3(0f, -20f, 0f);
		_rightTarget.transform.localPosition = new Vector3(0f, -20f, 0f);
	}

	public void Play(AbilityUpSceneBase.ResultType type)
	{
		_leftSmokes.Play(type, _leftTarget.transform);
		_rightSmokes.Play(type, _rightTarget.transform);
	}

	public override void Format()
	{
		base.Format ();

		if (_avatar != null) {
			_avatar.DetachObjectToBone(_leftTarget);
			_avatar.DetachObjectToBone(_rightTarget);
		}

		_leftTarget.transform.parent = _targetContainer.transform;
		_rightTarget.transform.parent = _targetContainer.transform;
	}
}
