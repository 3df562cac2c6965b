/*
 * Base for meteor effects. Setup, Play, Stop and Reset are virtual and do nothing, and Play
 * returns null.
 */
using Beltelio.Scene;
using Obtero.Models.Data;
using UnityEngine;

public class MeteorEffectBase : BaseScript
{
	public virtual void Setup(UIAtlas atlas, MeteorBrickData meteorData, bool isInFever) { }
	public virtual Coroutine Play()
	{
		return null;
	}

	public virtual void Stop() { }

	public virtual void Reset() { }
}
