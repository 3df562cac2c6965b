/*
 * Shows sixteen avatar instances in a 4-by-4 grid, and each one plays one animation from a shared
 * list, so the list can be paged through sixteen at a time. Init builds the avatars once and lays
 * them out. StartScene looks up the scene's AvatarCheckerUI and fills the first page. The next and
 * back buttons move _animationStartIndex and reapply the animations, and clicking an avatar opens
 * the detail scene for that avatar's animation index. Every page calculation reads the animation
 * count from the first avatar, so _avatars must be filled before StartScene or any button handler
 * runs.
 */
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using System.Collections.Generic;
using UnityEngine;

public class AvatarChecker : AvatarCheckerBase
{
	[SerializeField]
	private UITexture _targetWidget;

	[SerializeField]
	private GameObject _avatarPrefab;

	[SerializeField]
	private UILabel _animationPageLabel;

	private AvatarCheckerUI _avatarCheckerUI;

	private List<AvatarCheckerAvatar> _avatars;

	/// <summary>
	/// Index of the animation shown by the first grid cell; cell i shows animation
	/// _animationStartIndex + i.
	/// </summary>
	private int _animationStartIndex;

	private const int _animationXNum = 4;

	private const int _animationYNum = 4;

	public override void Init()
	{
		Debug.Log("Init");
		base.Init();
		// Avatars are created only on the first Init; later calls only reposition the existing
		// ones.
		if (this._avatars == null)
		{
			int avatarNum = 16;
			this._avatars = this.GetAvatarInstances(avatarNum);
		}
		this.SetAvatarTransforms();
	}

	public override void StartScene()
	{
		base.StartScene();
		if (this._avatarCheckerUI == null)
		{
			// ChangeAnimations calls into this UI, so the lookup must happen before the first page
			// is filled.
			this._avatarCheckerUI = Singleton<SceneManager>.Instance.GetActiveScene<AvatarCheckerUI>();
		}
		this.SetAnimationPageLabel();
		this.ChangeAnimations();
		this._avatarCheckerUI.SetUp(this.GetType());
	}

	public override void OnClickNextButton()
	{
		int pageSize = 16;
		int nextIndex = this._animationStartIndex + pageSize;
		int lastIndex = nextIndex + pageSize - 1;
		int animationCount = this._avatars[0].GetAnimationCount();
		// Clamps so the last page ends on the last animation: with 40 animations and a start of
		// 16, nextIndex is 32 and lastIndex is 47, so the start becomes 24 and the page shows 24
		// to 39, overlapping the previous page.
		if (lastIndex >= animationCount)
		{
			nextIndex = animationCount - pageSize;
		}
		this._animationStartIndex = nextIndex;
		this.ChangeAnimations();
	}

	public override void OnClickBackButton()
	{
		int pageSize = 16;
		int prevIndex = this._animationStartIndex - pageSize;
		// Clamps at zero, so a start of 8 goes back to 0 rather than -8.
		if (prevIndex < 0)
		{
			prevIndex = 0;
		}
		this._animationStartIndex = prevIndex;
		this.ChangeAnimations();
	}

	public void OnClickAvatar(int animationIndex)
	{
		Singleton<SceneManager>.Instance.ChangeScene<AvatarCheckerDetail>(animationIndex, true);
	}

	public override List<AvatarCheckerAvatar> GetAvatars()
	{
		return this._avatars;
	}

	private List<AvatarCheckerAvatar> GetAvatarInstances(int inNum)
	{
		List<AvatarCheckerAvatar> list = new List<AvatarCheckerAvatar>();
		for (int i = 0; i < inNum; i++)
		{
			GameObject gameObject = Object.Instantiate(this._avatarPrefab);
			AvatarCheckerAvatar newAvatar = gameObject.GetComponent<AvatarCheckerAvatar>();
			// The inner avatar gets the name avatar_i and this component's object gets
			// avatarprefab_i, and every avatar's click is routed to OnClickAvatar.
			newAvatar.Init(this._targetWidget, "avatar_" + i);
			newAvatar.name = "avatarprefab_" + i;
			newAvatar.SetOnClick(OnClickAvatar);
			list.Add(newAvatar);
		}
		return list;
	}

	private void ChangeAnimations()
	{
		int animationStartIndex = this._animationStartIndex;
		int animationCount = this._avatars[0].GetAnimationCount();
		// The loop stops at the end of the animation list, so avatars past the last animation keep
		// what they played before.
		for (int i = 0; i < this._avatars.Count && i + animationStartIndex < animationCount; i++)
		{
			this._avatars[i].SetAnimationIndex(i + animationStartIndex);
		}
		this._avatarCheckerUI.OnChangeSliderValue();
		this.SetAnimationPageLabel();
	}

	private void SetAvatarTransforms()
	{
		for (int i = 0; i < this._avatars.Count; i++)
		{
			AvatarCheckerAvatar avatar = this._avatars[i];
			int x = i % 4;
			int y = i / 4;
			this.SetAvatarTransform(avatar, x, y);
		}
	}

	private void SetAvatarTransform(AvatarCheckerAvatar avatar, int inX, int inY)
	{
		// Lays the cells over a 640-by-980 area centred on the widget origin, with cells of 160 by
		// 245. The x positions come out at -240, -80, 80 and 240, and y runs from 325 for row 0
		// down to -410 for row 3, with the +80 lifting the whole grid.
		int width = 640;
		int height = 980;
		int left = -width / 2;
		int top = height / 2;
		int cellWidth = width / 4;
		int cellHeight = height / 4;
		int x = left + cellWidth / 2 + cellWidth * inX;
		int y = top - cellHeight - cellHeight * inY + 80;
		avatar.SetPosition(new Vector3(x, y, 0f));
	}

	private void SetAnimationPageLabel()
	{
		int animationCount = this._avatars[0].GetAnimationCount();
		int first = this._animationStartIndex + 1;
		// The label always spans sixteen entries from the current start, for example "1-16/40" at
		// start 0.
		int last = this._animationStartIndex + 16;
		string text = string.Empty + first + "-" + last + "/" + animationCount;
		this._animationPageLabel.text = text;
	}
}
