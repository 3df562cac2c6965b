using UnityEngine;

/// <summary>
/// Beside a PlayerAvatarSetting: the animation the avatar plays, which way it faces, and a fixed
/// face (NoneFace keeps the animation's own).
/// </summary>
public class PlayAvatarAnimationSetting : MonoBehaviour
{
	public string animationName = PlayerAvatarAnimation.AnimationName.Stand.ToString();
	public bool isDirectionRight;
	public bool isDirectionBack;
	public PlayerAvatarAnimation.FaceComponent face = PlayerAvatarAnimation.FaceComponent.NoneFace;
}
