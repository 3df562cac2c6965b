using UnityEngine;

/// <summary>
/// One part of the skill use effect with a look for each skill level: Play shows the look of the
/// level index given (the highest there is beyond that) and plays the part's animation from the
/// start.
/// </summary>
public class UseSkillLevelEffectController : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _levelObjects = new GameObject[0];

	[SerializeField]
	private Animation _animation;

	public virtual void Play(int index)
	{
		gameObject.SetActive(true);
		int shown = Mathf.Clamp(index, 0, _levelObjects.Length - 1);
		for (int i = 0; i < _levelObjects.Length; ++i)
		{
			_levelObjects[i].SetActive(i == shown);
		}
		if (_animation != null)
		{
			_animation.Stop();
			_animation.Play();
		}
	}
}
