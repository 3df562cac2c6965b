using UnityEngine;

/// <summary>
/// The avatar part of AvatarSquare: subclasses make the avatar that suits their data and give it
/// back to its pool.
/// </summary>
public partial class AvatarSquare
{
	/// <summary>
	/// Makes the square's avatar from the animation data, under _avatarRoot, and keeps it in
	/// _avatar. A plain square has no kind of avatar, so it makes none.
	/// </summary>
	protected virtual void CreateAndSetupAvatar(object animationData)
	{
	}

	/// <summary>
	/// Lets go of the square's avatar.
	/// </summary>
	protected virtual void ReleaseAvatar()
	{
		if (_avatar == null)
		{
			return;
		}

		_avatar.Release();
		_avatar = null;
	}
}
