using UnityEngine;

/// <summary>
/// Passes the background prefab and its parent from the spawner's serialized fields to the
/// LoveGaugeAnimation it creates.
/// </summary>
public class LoveGaugeAnimationPrefab : AnimationPrefab
{
	[SerializeField]
	private GameObject _loveGaugeBgPrefab;

	[SerializeField]
	private GameObject _loveGaugeBgParent;

	protected override void CreateAnimation()
	{
		base.CreateAnimation();
		// The cast assumes that the animation created by the base is a LoveGaugeAnimation.
		LoveGaugeAnimation loveGaugeAnimation = (LoveGaugeAnimation)this._animation;
		loveGaugeAnimation.loveGaugeBgPrefab = this._loveGaugeBgPrefab;
		loveGaugeAnimation.loveGaugeBgParent = this._loveGaugeBgParent;
	}
}
