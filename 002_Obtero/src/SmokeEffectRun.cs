/*
 * Run smoke whose offsetPosition reads and writes the local position of the inherited
 * _renderQueueAdjuster's transform.
 */
using UnityEngine;
using Beltelio.Scene;

// The smoke prefab carried its particle system.
[RequireComponent(typeof(ParticleSystem))]
public class SmokeEffectRun : RenderQueueObject
{
	public Vector3 offsetPosition
	{
		set
		{
			_renderQueueAdjuster.transform.localPosition = value;
		}
        get
        {
            return _renderQueueAdjuster.transform.localPosition;
        }
	}
}
