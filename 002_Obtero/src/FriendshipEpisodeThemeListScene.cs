/*
 * Lists every friendship-episode theme that has at least one episode. Tapping a theme slides left
 * into FriendshipEpisodeListScene with that theme. A contribution button opens
 * FriendshipEpisodeContributionScene. Init builds the rows, StartScene slides them in, and Format
 * clears them.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;

public class FriendshipEpisodeThemeListScene : SceneRoot
{
	private const int _listSlideCount = 9;

	[SerializeField] private ListContainer _listContainer;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file's list held a TextListItem prefab, and it wired the contribution button.
		_listContainer.SetListItemPrefab(Resources.Load<TextListItem>("TextListItem"));
		// The contribution tap arrives through UIButtonMessage, which calls "OnTapContribution" on
		// this object by name. Renaming that method would silently break the button.
		UIButtonMessage m = new GameObject("_contributionButton").AddComponent<UIButtonMessage>(); m.transform.parent = transform; m.target = gameObject; m.functionName = "OnTapContribution";
		base.Awake();
	}

	public override void Init()
	{
		base.Init();

		List<ListItemParam> list = new List<ListItemParam>();
		foreach (var data in MasterDataManager.friendshipEpisodeThemes)
		{
            // Themes with no episodes are left out, so a tap never opens an empty episode list.
            if(data.HasEpisode())
            {
                list.Add(new TextListItem.TextListItemParam(data.name, OnMoveToList, data));
            }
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
		return Localization.instance.Get("header_friendship_episode_theme_list");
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
		if(!Singleton<SceneManager>.Instance.BackScene())
		{
			Singleton<SceneManager>.Instance.ChangeScene<TownScene>();
		}
	}

	private void OnMoveToList(object val)
	{
		// Passes the theme data itself, which is the first of the two param forms that
		// FriendshipEpisodeListScene.InitWithParam accepts.
		this.SlideToScene<FriendshipEpisodeListScene>(SlideObject.SlideDirection.Left, (FriendshipEpisodeThemeData)val);
	}

	void OnTapContribution()
	{
		// This opens the contribution scene with a plain scene change, not the left slide used for
		// themes.
		Singleton<SceneManager>.Instance.ChangeScene<FriendshipEpisodeContributionScene>();
	}
}
