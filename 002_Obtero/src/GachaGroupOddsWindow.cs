/*
 * A popup that lists gacha odds for one equipment tab at a time. InitWithParam sorts and stores
 * the group odds passed in. StartScene and each tab selection start CoShowGachaOddsDetail, which
 * clears the rows, waits a frame and rebuilds _paramList. Three SetupList overloads do the rebuild
 * by walking group, then odds set, then grade, then item. The coroutine then hands the rows to the
 * list and slides them in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;

public class GachaGroupOddsWindow : WindowSceneRoot
{
	public enum TabType
	{
		Bat,
		Glove,
		Spike,
	}

	[SerializeField] private TabController _tabController;
	[SerializeField] private ListContainer _listContainer;

	/// <summary>
	/// Flat row list in display order, shared by the SetupList overloads and the coroutine, and
	/// cleared before every rebuild.
	/// </summary>
	private List<GachaGroupOddsItem.Param> _paramList = new List<GachaGroupOddsItem.Param>();
	private List<GachaGroupOddsDetailData> _gachaGroupOddsList;

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the close button; and as it filled: the list's row prefab
		WireTaps("OnTapClose");
		_listContainer.SetListItemPrefab(Resources.Load<GachaGroupOddsItem>("GachaGroupOddsItem"));
	}

	public static void Open(object param)
	{
		Singleton<SceneManager>.Instance.AddScene<GachaGroupOddsWindow>(null, param);
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		_tabController.ChangeTabView((int)TabType.Bat);
		// Any param other than this list type leaves the field null, and SetupList then adds no
		// rows.
		_gachaGroupOddsList = sceneParam as List<GachaGroupOddsDetailData>;
		if (_gachaGroupOddsList != null)
		{
			_gachaGroupOddsList.ExecuteSortByOrder();
		}
	}

	public override void StartScene()
	{
		base.StartScene();

		// デフォルトはバット
		StartCoroutine(CoShowGachaOddsDetail(TabType.Bat));
	}

	public override void Format()
	{
		_tabController.ChangeTabView((int)TabType.Bat);
		_listContainer.Clear();
		_paramList.Clear();

		base.Format();
	}

	void OnTapClose()
	{
		Close();
	}

	void OnTabSelected(int tabIndex)
	{
		// Ignores tab indices outside TabType; for example, 3 does nothing.
		if(!System.Enum.IsDefined(typeof(TabType), tabIndex))
		{
			return;
		}
		
		StartCoroutine(CoShowGachaOddsDetail((TabType)tabIndex));
	}
	
	IEnumerator CoShowGachaOddsDetail(TabType tabType)
	{
		_listContainer.Clear();
		_paramList.Clear();

		// IF文字列の表示位置がZ設定されてるため、超極小のウェイトを入れる。
		yield return new WaitForEndOfFrame();

		SetupList(_gachaGroupOddsList, tabType);
		// わざとここで仮非表示にすることで幅取る様にしておく。
		_listContainer.table.hideInactive = true;
		_listContainer.Set<GachaGroupOddsItem, GachaGroupOddsItem.Param>(_paramList);

		// 再描画。
		_listContainer.Reposition();

		// Ten rows take part in the slide-in.
		_listContainer.StartSlide(SlideObject.SlideDirection.Left, 10);
	}

	void SetupList(List<GachaGroupOddsDetailData> gachaGroupOddsList, TabType tabType)
	{
		if(gachaGroupOddsList == null)
		{
			return;
		}

		// Each group adds its category heading even when none of its odds sets match the tab.
		foreach (var i in gachaGroupOddsList)
		{
			// カテゴリ情報をセットアップ。
			_paramList.Add(new GachaGroupOddsItem.Param(i.drawCategoryName));
			
			// リストをソート
			i.gachaOddsList.ExecuteSortByOrder();
			foreach (var j in i.gachaOddsList)
			{
				// タブに含まれないデータはスキップ
				if(!j.name.Contains(GetTabName(tabType)) )
				{
					continue;
				}
				// The rows go in this order: the group heading, the matching set's grades and
				// items, then each optional sub-list under its own heading.
				SetupList(j.oddsList);

				if(j.optionalOddsList != null)
				{
					// リストをソート
					j.optionalOddsList.ExecuteSortByOrder();
					foreach (var k in j.optionalOddsList)
					{
						// カテゴリ情報をセットアップ。
						_paramList.Add(new GachaGroupOddsItem.Param(k.name));
						SetupList(k.oddsList);
					}
				}
			}
		}
	}

	void SetupList(List<GachaOddsDetailData> oddsList)
	{
		if(oddsList == null)
		{
			return;
		}

		// This sorts in place with the highest grade first, so grades 5, 3, 4 become 5, 4, 3.
		oddsList.Sort(delegate(GachaOddsDetailData a, GachaOddsDetailData b)
		{
			return b.gameItemGrade - a.gameItemGrade;
		});

		foreach(var j in oddsList)
		{
			float dummy = 0.0f;
			// The percent string is parsed culture-invariant, so "0.5" reads the same under any
			// device locale. A grade whose rate fails to parse or is at most zero is skipped
			// together with all of its items.
			if (!float.TryParse(j.percent, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dummy) || dummy <= 0)
			{
				// アイテムグレード抽選確率が存在しない、もしくは0以下の場合。
				continue;
			}
			_paramList.Add(new GachaGroupOddsItem.Param(j.gameItemGrade, j.percent));
			SetupList(j.gameItemOddsList);
		}
	}

	void SetupList(List<GachaGameItemOddsData> gameItemOddsList)
	{
		if(gameItemOddsList == null)
		{
			return;
		}

		foreach (var j in gameItemOddsList)
		{
			float dummy = 0.0f;
			if(!float.TryParse(j.percent, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dummy) || dummy <= 0)
			{
				// アイテム抽選確率が存在しない、もしくは0以下の場合。
				continue;
			}
			// The item looked up by id goes straight into the row, which reads its name.
			_paramList.Add(new GachaGroupOddsItem.Param(MasterDataManager.GetGameItem(j.gameItemId), j.percent));
		}
	}

	string GetTabName(TabType tabType)
	{
		switch(tabType)
		{
		case TabType.Bat:
			return "球棒";
		case TabType.Glove:
			return "手套";
		case TabType.Spike:
			return "釘鞋";
		}
		// An empty string matches every name with Contains. It is reached only for values outside
		// TabType, which OnTabSelected already filters out.
		return string.Empty;
	}
}
