/*
 * Holds a serialized viewport reference; Awake only forwards to the base script.
 */
using UnityEngine;
using Beltelio.Scene;

public class GameCutinAnimationManager : Beltelio.Scene.BaseScript
{
	[SerializeField] private UIViewport _viewPort;

	public override void Awake()
	{
		base.Awake();
	}
}
