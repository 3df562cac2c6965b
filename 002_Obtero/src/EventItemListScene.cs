/*
 * Lists the products of one event's explanation from master data, grouped under section titles.
 * InitWithParam accepts a link string or an int event id, loads the explanation, sets the header
 * title, and rebuilds the item list. StartScene then hands that list to the container and slides
 * it in. When the explanation is missing, loading is cancelled and an error dialog opens instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventItemListScene : EventSceneBase
{
	#region Variables

	[SerializeField]
	ListContainer _listContainer;
	#endregion

	#region メンバー変数
	string _headerTitle = string.Empty;
	List<ListItemParam> _list = new List<ListItemParam>();

	#endregion

	#region SceneBase

	public override void Awake()
	{
		// as the scene file filled: the list's item prefab
		_listContainer.SetListItemPrefab(Resources.Load<EventProductListItem>("EventProductListItem"));
		base.Awake();
	}

	/// <summary>
	/// ヘッダー用
	/// </summary>
	public override string GetHeader()
	{
		// Empty until InitWithParam finds the explanation.
		return _headerTitle;
	}

	/// <summary>
	/// ナビのタイプ
	/// </summary>
	/// <returns></returns>
	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	/// <summary>
	/// フッター
	/// </summary>
	protected override SceneRoot.FooterParam GetFooterParam()
	{
		return new SceneRoot.FooterParam(CommonScene.FooterType.Empty, false);
	}
	#endregion

	#region 相互処理

	/// <summary>
	/// 新ページにパラメータを渡す
	/// </summary>
	/// <param name="sceneParam"></param>
	public override void InitWithParam(object sceneParam)
	{
		int eventId = 0;
		if (sceneParam is string)
		{
			string[] sceneParams = Obtero.Models.Data.LinkData.GetLinkSceneParams((string)sceneParam);
			// The first link parameter must be numeric, or int.Parse throws. A non-string param
			// must be a boxed int.
			eventId = int.Parse(sceneParams[0]);
		}
		else
		{
			eventId = (int)sceneParam;
		}

		var eventExplanationLargeData = Obtero.Common.MasterDataManager.GetEventExplanation(eventId);
		if (eventExplanationLargeData == null)
		{
			// タイミングによってイベントが終了してるのでマスターデータが取得できない事があるため
			Beltelio.Singleton<SceneManager>.Instance.CancelLoading();
			OpenNonEventDataErrorDialog();
			// Returns before base.InitWithParam, so the header and list keep their previous
			// contents.
			return;
		}

		// The base receives the explanation's own event id.
		base.InitWithParam(eventExplanationLargeData.eventId);

		_headerTitle = eventExplanationLargeData.title;

		//全クリア
		_list.Clear();

		// Each section adds a title entry followed by one entry per product, in the order the
		// master data returns them.
		var eventExplanationSectionLargeDataList = Obtero.Common.MasterDataManager.GetEventExplanationSections(eventExplanationLargeData.id);
		foreach (var eventExplanationSectionLargeData in eventExplanationSectionLargeDataList)
		{
			_list.Add(new EventProductListItem.EventProductListItemParam(eventExplanationSectionLargeData.title));

			var eventExplanationSectionProductLargeDataList = Obtero.Common.MasterDataManager.GetEventExplanationSectionProducts(eventExplanationSectionLargeData.id);
			foreach (var eventExplanationSectionProductLargeData in eventExplanationSectionProductLargeDataList)
			{
				_list.Add(new EventProductListItem.EventProductListItemParam(eventExplanationSectionProductLargeData, (Obtero.Models.Data.EventExplanationSectionProductLargeData product_data) =>
					{
						OnShowItemDetail(product_data);
					}));
			}
		}
	}
	#endregion

	#region リスト

	/// <summary>
	/// 開始処理
	/// </summary>
	public override void StartScene()
	{
		// The list is handed over before base.StartScene runs.
		SetList();
		base.StartScene();
	}

	/// <summary>
	/// リストを設定
	/// </summary>
	private void SetList()
	{
		_listContainer.table.hideInactive = true; // 非表示で画面外にリストアイテムを出さないようにする
		_listContainer.Set<EventProductListItem>(_list, false);
		_listContainer.StartSlide(SlideObject.SlideDirection.Left, 10, false); // 次の表示
	}

	/// <summary>
	/// 商品の詳細表示
	/// </summary>
	/// <param name="productData"></param>
	private void OnShowItemDetail(Obtero.Models.Data.EventExplanationSectionProductLargeData productData)
	{
		OpenProductDetailWindow(productData);
	}
	#endregion	
}
