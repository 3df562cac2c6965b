using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// The list of help pages in their order; choosing one opens its first section.
/// </summary>
public class HelpTopScene : SceneRoot
{
	[SerializeField]
	private ListContainer _helpList;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file's list held a TextListItem prefab.
		_helpList.SetListItemPrefab(Resources.Load<TextListItem>("TextListItem"));
		base.Awake();
	}

	public override void InitAsync(System.Action onComplete)
	{
		var helps = new List<HelpLargeData>(MasterDataManager.helps);
		helps.Sort((a, b) => (a.sortOrder ?? 0).CompareTo(b.sortOrder ?? 0));
		var items = new List<ListItemParam>();
		foreach (HelpLargeData help in helps)
		{
			items.Add(new TextListItem.TextListItemParam(help.title, OnSelectHelp, help));
		}
		_helpList.Clear();
		_helpList.Set<TextListItem>(items, true);
		base.InitAsync(onComplete);
	}

	private void OnSelectHelp(object val)
	{
		var help = val as HelpLargeData;
		if (help == null)
		{
			return;
		}
		List<HelpSectionLargeData> sections = help.GetHelpSections();
		if (sections == null || sections.Count == 0)
		{
			return;
		}
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<HelpDetailScene>(sections[0], true);
	}

	public override void Format()
	{
		_helpList.Clear();
		base.Format();
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_help");
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override void OnGlobalNaviBack()
	{
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}
}
