/*
 * Base for mob controllers: an inspector-set, read-only auto-play flag and an abstract start hook.
 */
using UnityEngine;

public abstract class MobCharaControllerBase : MonoBehaviour
{
	public bool isAutoPlay
	{
		get
		{
			return _isAutoPlay;
		}
	}

	[SerializeField]
	private bool _isAutoPlay = true;

	public abstract void StartAnimationPlay();
}
