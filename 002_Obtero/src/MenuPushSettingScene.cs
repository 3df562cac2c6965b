using UnityEngine;


using Obtero.Models.Data;

using Beltelio;

/// <summary>
/// Push-notification settings page opened from MenuSubListScene. InitAsync finds that list scene if
/// it is active and waits for the notification settings to load before completing. StartScene makes
/// the list scene's back handler point here. Leaving, by back or by Format, unhooks that handler so
/// the list scene stops calling into this one.
/// </summary>
public class MenuPushSettingScene : SceneRoot
{	
	[SerializeField]
	private MenuSubPushNotification   _pushNotificationRoot;

	[SerializeField]
	private GameObject _pushSettingCutieButton;

	/// <summary>
	/// Null when no MenuSubListScene is active; every use checks for that.
	/// </summary>
	private MenuSubListScene				_menuSubScene;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
	}

	public override CommonScene.HeaderType			GetHeaderType ()
	{
		return CommonScene.HeaderType.Title;
	}

	protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_menu_push_setting");
    }

    public override void InitAsync(System.Action onComplete)
    {
		_menuSubScene				= SceneManager.Instance.GetActiveScene<MenuSubListScene>();

		_pushNotificationRoot.InitializeSettings( () =>
		{
			base.InitAsync(onComplete);
		});
    }

	public override void StartScene()
	{
		base.StartScene();

		if ( _menuSubScene != null )
		{
			// Redirects the sub-list scene's back button to this scene while it is shown.
			_menuSubScene.SetGlobalNaviBack(this.OnGlobalNaviBack);
		}
	}

	public override void OnGlobalNaviBack()
	{
		if(_menuSubScene != null)
		{
			// The list scene is prepared to slide in from the right before the transition below
			// starts.
			_menuSubScene.ReadySlide(MenuSubListScene.SlideType.SlideIn, SlideObject.SlideDirection.Right);
		}
		ClearBackButtonEvent();
		this.SlideToScene<MenuSubListScene>(SlideObject.SlideDirection.Right, null, false, true);
	}
	
	/// <summary>
	/// Removes the redirected back handler and drops the reference, so a second call, from back and
	/// then Format, does nothing.
	/// </summary>
	private void ClearBackButtonEvent()
	{
		if ( _menuSubScene != null )
		{
			_menuSubScene.SetGlobalNaviBack(null);
			_menuSubScene = null;
		}
	}

	public override void Format()
	{
		// Unhooked before the base reset so the list scene is not left calling into a reset scene.
		ClearBackButtonEvent();
		base.Format();
	}
}
