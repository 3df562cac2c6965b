using UnityEngine;

/// <summary>
/// Static page with common background music and only a back button that returns to the previous
/// scene.
/// </summary>
public class MenuPrivacyProlicyScene : SceneRoot
{
	public override BgmId bgmId
	{
		get{ return BgmId.Common; }
	}

	public override void Awake ()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake ();
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.HeaderType GetHeaderType ()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader ()
	{
		return Localization.instance.Get( "header_menu_privacy_prolicy" );
	}

	public override void OnGlobalNaviBack ()
	{
		// メニュー画面に戻る
		SceneManager.Instance.BackScene();
	}
}
