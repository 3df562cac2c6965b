using System.Collections;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;

public class CollectionView : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private NumberImage _currentRequestNumber;

	[SerializeField]
	private Button _filterButton;

	[SerializeField]
	private UISprite _filterButtonBgImage;

	[SerializeField]
	private CollectionListContainer _collectionListContainer;

	[SerializeField]
	private GameObject _noCollectionRoot;

	public enum ShowMode
	{
		All,
		Requesting
	}

	public delegate void OnCollectionItemClick(Obtero.Models.Data.CollectionItemData collectionItem);

	public delegate void OnCollectionSelect(Obtero.Models.Data.CollectionData collection);

	public CollectionListContainer collectionListContainer
	{ 
		get
		{
			return _collectionListContainer; 
		}
	}

	public OnCollectionSelect _onSelect;

	public OnCollectionItemClick _onCollectionItemClick;

	private ShowMode _showMode;

	public override void Awake()
	{
		base.Awake();
		// The scene file wired these: the list's item prefab and the filter button's tap.
		_collectionListContainer.SetListItemPrefab(Resources.Load<CollectionListItem>("CollectionListItem"));
		_filterButton.onClicked = OnFilterButtonClick;
	}


	public void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
		_collectionListContainer.gameObject.SetActive(isActive);
	}

	public void Setup(OnCollectionSelect onSelect, OnCollectionItemClick onCollectionItemClick)
	{
		_onSelect = onSelect;
		_onCollectionItemClick = onCollectionItemClick;
	}

	private void SetList(List<ListItemParam> listParams, bool isReposition)
	{
		UpdateHeader(listParams);

		_collectionListContainer.Set<CollectionListItem>(listParams, isReposition);
	}

	public void RefreshList()
	{
		var beforeCount = _collectionListContainer.items.Count;
		var listParams = GetListParams();

		UpdateHeader(listParams);

		if (beforeCount != listParams.Count)
		{
			StartCoroutine(CoSetListThenSlide(listParams));
		}
		else
		{
			_collectionListContainer.Refresh(listParams);
		}
	}

	public void SetListThenSlide()
	{
		var listParams = GetListParams();
		StartCoroutine(CoSetListThenSlide(listParams));
	}

	private IEnumerator CoSetListThenSlide(List<ListItemParam> listParams)
	{
		_collectionListContainer.Clear();

		yield return null;

		SetList(listParams, false);
		_collectionListContainer.SetScrollValue(Vector2.zero);
		_collectionListContainer.StartSlide(SlideObject.SlideDirection.Left, 10, false);

		yield break;
	}

	private void UpdateHeader(List<ListItemParam> listParams)
	{
		SetFilterButtonImage();

		_noCollectionRoot.SetActive(listParams.Count <= 0);

		var collectionState = Obtero.Service.CollectionServiceGenerated.New().GetState();
		_currentRequestNumber.SetNumberFormat(string.Format("{0}/{1}", collectionState.userCollectionWishlists.Count, 3));
	}

	private List<ListItemParam> GetListParams()
	{
		var collectionDatas = new List<Obtero.Models.Data.CollectionData>();

		if (Obtero.Models.Data.MyUserData.Instance.IsInFirstTutorial())
		{
			var firstTutorialState = Obtero.Service.TutorialServiceGenerated.New().GetFirstTutorialState();

			collectionDatas.Add(firstTutorialState.collection);
		}
		else
		{
			if (_showMode == ShowMode.Requesting)
			{
				var collectionState = Obtero.Service.CollectionServiceGenerated.New().GetState();

				foreach (var collection in Obtero.Common.MasterDataManager.GetCollections())
				{
					var collectionItems = collection.GetCollectionItemList();
					foreach (var item in collectionItems)
					{
						if (collectionState.IsWishlist(item.itemId))
						{
							collectionDatas.Add(collection);
							break;
						}
					}
				}
			}
			else
			{
				collectionDatas = Obtero.Common.MasterDataManager.GetCollections();
			}
		}

		collectionDatas.Sort(SortCollection);

		var listParams = new List<ListItemParam>();

		foreach (var collectionData in collectionDatas)
		{
			var param = new CollectionListItem.Param(collectionData
				, new CollectionListItem.Param.DetailDelegate(OnDetail)
				, new CollectionListItem.Param.OnItemCellClick(OnItemCellClick));
			listParams.Add(param);
		}

		return listParams;
	}

	private int SortCollection(Obtero.Models.Data.CollectionData a, Obtero.Models.Data.CollectionData b)
	{
		if (a.type != b.type)
		{
			return b.type.CompareTo(a.type);
		}

		if (a.type == Obtero.Models.Data.CollectionData.CollectionType.Term ||
		    a.type == Obtero.Models.Data.CollectionData.CollectionType.Beginner)
		{
			return a.endAt.CompareTo(b.endAt);
		}

		return a.id.CompareTo(b.id);
	}

	private void OnDetail(Obtero.Models.Data.CollectionData collection)
	{
		if (_onSelect != null)
		{
			_onSelect(collection);
		}
	}

	private void OnItemCellClick(Obtero.Models.Data.CollectionItemData collectionItem)
	{
		if (_onCollectionItemClick != null)
		{
			_onCollectionItemClick(collectionItem);
		}
	}

	private void OnFilterButtonClick()
	{
		_showMode = _showMode == ShowMode.All ? ShowMode.Requesting : ShowMode.All;

		SetFilterButtonImage();

		SetListThenSlide();
	}

	public void SetFilterButtonImage()
	{
		var collectionState = Obtero.Service.CollectionServiceGenerated.New().GetState();

		if (_showMode == ShowMode.All)
		{
			_filterButtonBgImage.spriteName = "btn_filter";
			_filterButtonBgImage.MakePixelPerfect();

			_filterButton.IsEnabled = collectionState.userCollectionWishlists.Count > 0;
		}
		else
		{
			_filterButtonBgImage.spriteName = "btn_offfilter";
			_filterButtonBgImage.MakePixelPerfect();

			_filterButton.IsEnabled = true;
		}

		_filterButtonBgImage.MakePixelPerfect();
	}
}
