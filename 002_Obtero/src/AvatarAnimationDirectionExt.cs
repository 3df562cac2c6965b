public static class AvatarAnimationDirectionExt
{
	public static bool IsLeft(this BaseAvatarAnimation.Direction direction)
	{
		return (direction == BaseAvatarAnimation.Direction.FrontLeft) ||
			(direction == BaseAvatarAnimation.Direction.BackLeft);
	}

	public static bool IsFront(this BaseAvatarAnimation.Direction direction)
	{
		return (direction == BaseAvatarAnimation.Direction.FrontLeft) ||
			(direction == BaseAvatarAnimation.Direction.FrontRight);
	}

	/// <summary>
	/// Maps each of the four directions to its mirror, so applying Flip twice restores the input.
	/// </summary>
	public static BaseAvatarAnimation.Direction Flip(this BaseAvatarAnimation.Direction direction)
	{
		// FrontLeft flips to FrontRight.
		if (direction == BaseAvatarAnimation.Direction.FrontLeft)
		{
			return BaseAvatarAnimation.Direction.FrontRight;
		}
		else if (direction == BaseAvatarAnimation.Direction.FrontRight)
		{
			return BaseAvatarAnimation.Direction.FrontLeft;
		}
		else if (direction == BaseAvatarAnimation.Direction.BackLeft)
		{
			return BaseAvatarAnimation.Direction.BackRight;
		}
		else if (direction == BaseAvatarAnimation.Direction.BackRight)
		{
			return BaseAvatarAnimation.Direction.BackLeft;
		}

		return direction;
	}
}	// AvatarAnimationDirectionExt
