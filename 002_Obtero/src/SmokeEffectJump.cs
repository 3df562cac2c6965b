using UnityEngine;


/// <summary>
/// Marker type that gets all behaviour from RenderQueueObject.
/// </summary>
public class SmokeEffectJump : RenderQueueObject {
}
