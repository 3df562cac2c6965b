/*
 * Shows the episode titles of one theme as a sliding list, and tapping a title opens that episode.
 * InitWithParam accepts either theme data or an int id, which it resolves through master data. It
 * keeps the theme name for the header and fills the rows. StartScene slides the rows in from the
 * left. Going back plays a right slide only when the user came from the theme list.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Common;

public class FriendshipEpisodeListScene : SceneRoot
{
	/// <summary>
	/// This is the row count passed to StartSlide when the scene starts.
	/// </summary>
	private const int _listSlideCount = 9;

	[SerializeField] private ListContainer _listContainer;

	/// <summary>
	/// Set in InitWithParam and read only by GetHeader, which formats it into the localized header.
	/// </summary>
	private string _theme;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file's list held a TextListItem prefab.
		_listContainer.SetListItemPrefab(Resources.Load<TextListItem>("TextListItem"));
		base.Awake();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		
		FriendshipEpisodeThemeData theme = null;
		if(sceneParam is FriendshipEpisodeThemeData)
		{
			theme = (FriendshipEpisodeThemeData)sceneParam;
		}
		else if(sceneParam is int)
		{
			theme = MasterDataManager.GetFriendshipEpisodeTheme((int)sceneParam);
		}
		// An unknown id or an unexpected param type ends up here. The error is logged and loading
		// is cancelled before any rows are built, so the list stays empty.
		if(theme == null)
		{
			Debug.LogError("not found episode theme for " + sceneParam.ToString());
			Singleton<SceneManager>.Instance.CancelLoading();
			return;
		}
		_theme = theme.name;
		
		List<ListItemParam> list = new List<ListItemParam>();
		foreach(var data in theme.GetFriendshipEpisodes())
		{
			// Each row shows the episode title and carries the episode data, which OnMoveToDetail
			// casts back.
			list.Add(new TextListItem.TextListItemParam(data.title, OnMoveToDetail, data));
		}
		_listContainer.Set<TextListItem>(list);
	}

	public override void StartScene()
	{
		base.StartScene();

		_listContainer.StartSlide(SlideObject.SlideDirection.Left, _listSlideCount);
	}

	public override void Format()
	{
		_listContainer.Clear();
		
		base.Format();
	}
	
	public override string GetHeader()
	{
		return string.Format(Localization.instance.Get("header_friendship_episode"), _theme);
	}
	
	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.TitleWithBackground;
	}
	
	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}
	
	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Town;
	}
	
	public override void OnGlobalNaviBack()
	{
		// The right-slide direction is readied only when the previous main scene was the theme
		// list, so returning there animates the opposite way to the way it came in.
		if(Singleton<SceneManager>.Instance.previousMainScene == typeof(FriendshipEpisodeThemeListScene))
		{
			SlideObject.Ready(SlideObject.SlideDirection.Right);
		}
		
		if(!Singleton<SceneManager>.Instance.BackScene())
		{
			Singleton<SceneManager>.Instance.ChangeScene<TownScene>();
		}
	}
	
	void OnMoveToDetail(object val)
	{
		// This cast holds because every row built in InitWithParam carries a
		// FriendshipEpisodeData.
		Singleton<SceneManager>.Instance.ChangeScene<FriendshipEpisodeScene>((FriendshipEpisodeData)val);
	}
}
