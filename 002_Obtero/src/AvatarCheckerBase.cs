/*
 * Declares the paging buttons and the avatar list that each avatar checker scene root provides.
 */
using System.Collections.Generic;

public abstract class AvatarCheckerBase : SceneRoot
{
	public abstract void OnClickNextButton();

	public abstract void OnClickBackButton();

	public abstract List<AvatarCheckerAvatar> GetAvatars();
}
