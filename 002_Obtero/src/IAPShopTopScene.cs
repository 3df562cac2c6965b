using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

/// <summary>
/// The in-app purchase packages with their price; a package bought earlier gives its contents day
/// by day, and a day whose contents wait (status 2) is received by choosing the package. Otherwise
/// choosing it shows its explanation.
/// </summary>
public class IAPShopTopScene : SceneRoot
{
	// The status of a day whose contents can be received now.
	private const int receivableStatus = 2;

	[SerializeField]
	private ListContainer _shopList;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file's list held a TextListItem prefab.
		_shopList.SetListItemPrefab(Resources.Load<TextListItem>("TextListItem"));
		base.Awake();
	}

	public override void InitAsync(System.Action onComplete)
	{
		// The list and the statuses are fetched afresh; either failing still opens the scene.
		IAPServiceGenerated.New().GetShopList(shopData =>
		{
			MasterDataManager.iapShop = shopData;
			IAPServiceGenerated.New().GetStatusList(statusData =>
			{
				MasterDataManager.ConvertStatusDic(statusData);
				SetShopList();
				base.InitAsync(onComplete);
			},
			metadata =>
			{
				SetShopList();
				base.InitAsync(onComplete);
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
			});
		},
		metadata =>
		{
			SetShopList();
			base.InitAsync(onComplete);
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});
	}

	private void SetShopList()
	{
		_shopList.Clear();
		var items = new List<ListItemParam>();
		if (MasterDataManager.iapShop != null)
		{
			foreach (IAPShopData shop in MasterDataManager.iapShop)
			{
				items.Add(new TextListItem.TextListItemParam(string.Format("{0} {1}", shop.name, shop.price), OnSelectShop, shop));
			}
		}
		_shopList.Set<TextListItem>(items, true);
	}

	/// <summary>The first day of the package whose contents wait, or null.</summary>
	public static int? GetReceivableDay(IAPShopData shop)
	{
		Dictionary<int, int> days;
		if (shop == null || MasterDataManager.iapStatus == null || !MasterDataManager.iapStatus.TryGetValue(shop.id, out days))
		{
			return null;
		}
		int? first = null;
		foreach (var day in days)
		{
			if (day.Value == receivableStatus && (first == null || day.Key < first.Value))
			{
				first = day.Key;
			}
		}
		return first;
	}

	private void OnSelectShop(object val)
	{
		var shop = val as IAPShopData;
		if (shop == null)
		{
			return;
		}
		int? day = GetReceivableDay(shop);
		if (day == null)
		{
			DialogWindow.Open(shop.name, shop.explanation);
			return;
		}
		IAPServiceGenerated.New().receiveIAP(shop.id, day.Value.ToString(), receivedStatus =>
		{
			MasterDataManager.iapStatus[shop.id][day.Value] = receivedStatus;
			DialogWindow.Open(shop.name, shop.shortExplanation);
		},
		metadata => Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata));
	}

	public override void Format()
	{
		_shopList.Clear();
		base.Format();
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
