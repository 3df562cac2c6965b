using UnityEngine;


/// <summary>
/// Marker type that gets all behaviour from RenderQueueObject.
/// </summary>
// The smoke prefab carried its particle system.
[RequireComponent(typeof(ParticleSystem))]
public class SmokeEffectJump : RenderQueueObject {
}
