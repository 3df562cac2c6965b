/*
 * Lists the friendship-episode themes that are open for submissions and opens a mail link for the
 * theme the user taps. Awake registers the common scene, the row prefab and the help-button tap
 * before calling base.Awake. Init fills the list and Format clears it. The back action falls back
 * to the town scene when there is no earlier scene to return to.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using System;

public class FriendshipEpisodeContributionScene : SceneRoot
{
	[SerializeField] private ListContainer _listContainer;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file's list held a FriendshipEpisodeContributionListItem prefab.
		_listContainer.SetListItemPrefab(Resources.Load<FriendshipEpisodeContributionListItem>("FriendshipEpisodeContributionListItem"));
		// as the scene file wired: the help button
		WireTaps("OnTapHelpButton");
		base.Awake();
	}

	public override void Init()
	{
		base.Init();

		var themes = MasterDataManager.GetInPostedPeriodFriendshipEpisodeThemes();
		// Themes are ordered by submission end time, earliest first, and ties are ordered by
		// GetSortOrder ascending. For example, two themes that end at the same moment with sort
		// orders 3 and 1 come out as 1 then 3. This reads submissionEndAt.Value, so every theme
		// here needs an end time.
		themes.Sort(delegate(FriendshipEpisodeThemeData a, FriendshipEpisodeThemeData b)
		{
			int result = DateTime.Compare(a.submissionEndAt.Value, b.submissionEndAt.Value);
			if(result == 0)
			{
				return a.GetSortOrder() - b.GetSortOrder();
			}
			return result;
		});
		List<ListItemParam> listItemParams = new List<ListItemParam>();
		foreach(var data in themes)
		{
			// Each row carries its theme as data, so OnTapTheme receives that theme back when the
			// row is tapped.
			listItemParams.Add(new ListItemParam(data, OnTapTheme));
		}
		_listContainer.Set<FriendshipEpisodeContributionListItem>(listItemParams, true);
	}

	public override void Format()
	{
		_listContainer.Clear();
		
		base.Format();
	}
	
	public override string GetHeader()
	{
		return Localization.instance.Get("header_friendship_episode_contribution");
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
		// BackScene returns false when there is nothing to go back to, and the town scene is used
		// instead.
		if(!Singleton<SceneManager>.Instance.BackScene())
		{
			Singleton<SceneManager>.Instance.ChangeScene<TownScene>();
		}
	}
	
	private void OnTapTheme(object val)
	{
		if(val == null)
		{
			return;
		}
		var theme = (FriendshipEpisodeThemeData)val;
		// The mail link is built only from the tapped theme's name.
		OpenLink(SourceReplacer.GetInstance().GetFriendshipEpisodeContributionMail(theme.name));
	}
	
	private void OnTapHelpButton()
	{
		Singleton<SceneManager>.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutEpisode);
	}
}
