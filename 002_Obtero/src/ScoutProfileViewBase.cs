/*
 * Base for profile views that must carry a SlideObject and take untyped data through SetData.
 */
using UnityEngine;

/// <summary>
/// スカウトキャラ紹介画面で使ってるやつ
/// </summary>
[RequireComponent(typeof (SlideObject))]
public abstract class ScoutProfileViewBase : Beltelio.Scene.BaseScript
{
	public abstract SlideObject slide
	{
		get;
	}

	public abstract void SetData(object data);
}
