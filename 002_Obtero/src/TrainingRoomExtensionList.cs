/*
 * Builds the scrolling list of extensions that a user can pick in the training room. RefreshList
 * keeps only extensions of the given elemental attribute that are not attached to any game item,
 * sorts them, and starts a coroutine that clears the list, waits one frame and fills it with one
 * row parameter per extension. Picks on a row come back through OnSelectListItem and are raised as
 * the onSelectExtension event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Models.State;
using Obtero.Service;


public class TrainingRoomExtensionList : LoopListContainer {
	public delegate void OnSelectExtension(UserExtensionLargeData extension);

	public event OnSelectExtension onSelectExtension;

	/// <summary>
	/// 一覧を再描画
	/// </summary>
	public void RefreshList(ElementalAttribute elementalAttribute, SortUtil.SortInfo currentSort, SortUtil.SortInfo defaultSort, UserExtensionLargeData selectedExtension, UserGameItemLargeData selectedGameItem)
	{
		// 属性に合致しているユーザーのエクステンションリストを取得
		List<UserExtensionLargeData> extensions = MyUserData.Instance.userExtensions.FindAll(userExtension =>
			userExtension.elementalAttribute == elementalAttribute &&
			(userExtension.attachedUserGameItemId == null || userExtension.attachedUserGameItemId == 0)
		);

		// ソート条件
		switch (currentSort.type) {
		// The two skill sorts use the fixed grade and date sort settings, together with the
		// current sort, instead of the default sort.
		case SortType.SkillActive:
		case SortType.SkillNormal:
			SortUtil.ExecuteSort(extensions, SortUtil.gradeSort, SortUtil.dateSort, currentSort);
			break;
		default:
			SortUtil.ExecuteSort(extensions, currentSort, defaultSort);
			break;
		}

		StartCoroutine(CoRefreshList(extensions, selectedExtension, selectedGameItem));
	}

	private IEnumerator CoRefreshList(List<UserExtensionLargeData> extensions, UserExtensionLargeData selectedExtension, UserGameItemLargeData selectedGameItem)
	{
		Clear ();
		// The one-frame wait after Clear lets the cleared rows go before the new ones are set.
		yield return null;

		List<ListItemParam> paramList = new List<ListItemParam> ();

		foreach(UserExtensionLargeData ext in extensions)
		{
			paramList.Add(
				new TrainingRoomExtensionListItem.Param(
					ext, 
					selectedExtension != null && selectedExtension.id == ext.id, 
					OnSelectListItem,
					selectedGameItem
				)
			);
		}
		
		Set<TrainingRoomExtensionListItem> (paramList);
		StartSlide (SlideObject.SlideDirection.Left, 10);
	}

	/// <summary>
	/// リストから指定のエクステンションオブジェクトを探して取得する
	/// </summary>
	/// <returns>The extension list item.</returns>
	/// <param name="extension">Extension.</param>
	public TrainingRoomExtensionListItem GetExtensionListItem(UserExtensionLargeData extension)
	{
		// Compares row data by extension id; the result is null when no row matches.
		TrainingRoomExtensionListItem itemScript = items.Find(item => (item as TrainingRoomExtensionListItem).EqualData(extension)) as TrainingRoomExtensionListItem;
		return itemScript;
	}

	/// <summary>
	/// 選択状態を解除
	/// </summary>
	public void StopSelect(UserExtensionLargeData extension)
	{
		TrainingRoomExtensionListItem.Param param = _allItemParams.Find(o => (o.val as UserExtensionLargeData).id == extension.id) as TrainingRoomExtensionListItem.Param;
		// Only the stored parameter changes, so the row shows as unselected the next time it is
		// set up from that parameter.
		param.isSelected = false;
	}

	private void OnSelectListItem(System.Object obj)
	{
		if(onSelectExtension != null)
		{
			onSelectExtension(obj as UserExtensionLargeData);
		}
	}
}
