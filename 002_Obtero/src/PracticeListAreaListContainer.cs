/*
 * Builds a scrolling practice list whose rows are copied from one of several row prefabs, chosen
 * by each parameter's area type. Awake replaces every serialized row reference with a prefab
 * loaded from Resources before the base setup runs. Set numbers the parameters and creates one row
 * each through SetListItem, then lays the table out once. The refresh and face methods later walk
 * the created items and act only on rows of the matching type.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PracticeListAreaListContainer
/// プラクティスで使用するリストコンテナ
/// </summary>
public class PracticeListAreaListContainer : ToggleListContainer
{
	// 各エリアの内容表示に使用するListItemのPrefab
	[SerializeField] private PracticeTeamMultiRaidListItem _teamMultiRaidListItemPrefab;
	[SerializeField] private PracticeTeamFishingListItem _teamFishingListItemPrefab;
	[SerializeField] private PracticeTeamShowdownListItem _teamShowdownListItemPrefab;
	[SerializeField] private PracticeTeamCorpsListItem _teamCorpsListItemPrefab;
	[SerializeField] private PracticeDuelListItem _duelListItemPrefab;
	[SerializeField] private PracticeMeteorListItem _meteorListItemPrefab;
	[SerializeField] private PracticeDungeonListItem _dungeonListItemPrefab;
	[SerializeField] protected int _preloadAvatarNumber;

	public override void Awake()
	{
		// The scene file pointed these at prefabs, not at live children of the list.
		_teamMultiRaidListItemPrefab = Prefab(_teamMultiRaidListItemPrefab);
		_teamFishingListItemPrefab = Prefab(_teamFishingListItemPrefab);
		_teamShowdownListItemPrefab = Prefab(_teamShowdownListItemPrefab);
		_teamCorpsListItemPrefab = Prefab(_teamCorpsListItemPrefab);
		_duelListItemPrefab = Prefab(_duelListItemPrefab);
		_meteorListItemPrefab = Prefab(_meteorListItemPrefab);
		_dungeonListItemPrefab = Prefab(_dungeonListItemPrefab);
		base.Awake();
	}

	/// <summary>
	/// Destroys the object the field referenced at once, then loads a resource named after the
	/// component type, e.g. PracticeDuelListItem from a resource named "PracticeDuelListItem"; if
	/// none exists, Resources.Load returns null and the field becomes null.
	/// </summary>
	static T Prefab<T>(T placeholder) where T : ListItemBase
	{
		Object.DestroyImmediate(placeholder.gameObject);
		return Resources.Load<T>(typeof(T).Name);
	}

    protected override void OnDragFinishedInternal()
    {
        base.OnDragFinishedInternal();

        LoadAvatarFace();
    }

	/// <summary>
	/// The caller's list is changed in place: each parameter's index becomes its position (three
	/// parameters get 0, 1, 2), and every parameter gets OnItemClicked as its selection callback.
	/// </summary>
	public virtual void Set( List<PracticeListAreaItemBase.AreaItemParam> itemParams, bool reposition = true )
	{

		for( int i = 0; i < itemParams.Count; i++ )
		{
			itemParams[i].index = i;
			itemParams[i].onSelect = OnItemClicked;
			SetListItem( itemParams[i] );
		}

		// Layout and the scroll reset run once after every row exists, not once per row; with
		// reposition false, both are left to the caller.
		if( reposition )
		{
			table.Reposition();
			scrollView.ResetPosition();
		}
	}

	/// <summary>
	/// リストアイテム生成実装
	/// </summary>
	public override void SetListItem( ToggleListItem.ToggleItemParam toggleItemParam )
	{
		// The cast throws InvalidCastException unless the parameter is an AreaItemParam or a
		// subtype of it.
		var areaParam = (PracticeListAreaItemBase.AreaItemParam)toggleItemParam;

		PracticeListAreaItemBase listItem = null;
		switch( areaParam.areaItemType )
		{
		case PracticeListAreaItemBase.AreaItemType.TeamFishing:
			listItem = GenerateListItemObject( _teamFishingListItemPrefab );
			break;
		case PracticeListAreaItemBase.AreaItemType.TeamRaid:
			listItem = GenerateListItemObject( _teamMultiRaidListItemPrefab );
			break;
		case PracticeListAreaItemBase.AreaItemType.TeamShowdown:
			listItem = GenerateListItemObject( _teamShowdownListItemPrefab );
			break;
		case PracticeListAreaItemBase.AreaItemType.TeamCorps:
			listItem = GenerateListItemObject( _teamCorpsListItemPrefab );
			break;
		case PracticeListAreaItemBase.AreaItemType.Duel:
			listItem = GenerateListItemObject( _duelListItemPrefab );
			break;
		case PracticeListAreaItemBase.AreaItemType.Meteor:
			listItem = GenerateListItemObject( _meteorListItemPrefab );
			break;
		case PracticeListAreaItemBase.AreaItemType.Dungeon:
			listItem = GenerateListItemObject( _dungeonListItemPrefab );
			break;
		// Area types not listed above use the base class's listItemPrefab, which must be a
		// PracticeListAreaItem or this cast throws.
		default:
			var defaultListItemPrefab = (PracticeListAreaItem)listItemPrefab;
			listItem = GenerateListItemObject( defaultListItemPrefab );
			break;
		}
		CreateListItem( listItem, false);
		listItem.SetUp(areaParam);
	}

	private T GenerateListItemObject<T>( T listItemPrefab ) where T : ListItemBase
	{
		// AddChild puts the copy under the item table; GetComponent then returns the copy's
		// component, not the prefab's.
		var itemObject = NGUITools.AddChild(itemContainerTable.gameObject, listItemPrefab.gameObject);
		var listItem = itemObject.GetComponent<T>();
		return listItem;
	}

	protected void LoadAvatarFace()
	{
	}

	/// <summary>
	/// リスト内のバンドルのリロード
	/// </summary>
	public void RefreshAssetBundleImages()
	{
		foreach( var item in items )
		{
			if( item != null && item is PracticeListAreaItemBase )
			{
				( (PracticeListAreaItemBase)item ).RefreshAssetBundleImages();
			}
		}
	}

	/// <summary>
	/// 表示されている分のアバター顔を生成する
	/// </summary>
	public void RenderAvatarFaces( UIAtlas faceAtlas )
	{
		foreach( var item in items )
		{
			// Only PracticeListAreaItem rows get the atlas; null entries and other row types are
			// skipped.
			if( item != null && item is PracticeListAreaItem )
			{
				( (PracticeListAreaItem)item ).ShowFace( faceAtlas );
			}
		}
	}
}
