/*
 * Keeps an ordered list of up to 20 selected game item ids, where the list position gives each
 * item's priority starting at 1. Load restores the list from a JSON file only when the event id
 * matches the one stored in PlayerPrefs; otherwise it deletes the file. It then drops ids whose
 * items are missing, deleted or maxed. Save writes the event id to PlayerPrefs and the list to
 * JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Service;

public class PracticeGameItemMultiSelectionController
{
	public static readonly int MaxCount = 20;

	private List<long> _selections = new List<long>();
	public List<long> selections
	{
		get { return _selections; }
	}

	// _selections[0]ではなく、Firstにあるのかどうかで確認したい
	public long? firstItem
	{
		get
		{
			if (_selections.Count == 0)
			{
				return null;
			}
			return _selections[0];
		}
	}

	public void Load(string eventId = null)
	{
		// Preferences保存とJson保存がずれていることを想定
		if (string.IsNullOrEmpty(eventId) || PlayerPrefs.GetString("garvatro_game_item_multi_selection_event", string.Empty) != eventId)
		{
			JsonExporter.DeleteJsonFile("practiceGameItemMultiSelection");
			return;
		}

		Data multiSelectionData = null;
		try
		{
			multiSelectionData = JsonExporter.ImportJsonFile<Data>("practiceGameItemMultiSelection");
		}
		catch (Exception e)
		{
			Debug.LogError(e);
			multiSelectionData = new Data() { selections = new List<long>() };
		}
		// Replaces the list, then removes stale ids while walking backward, so RemoveAt does not
		// shift entries still to be checked.
		_selections = multiSelectionData.selections;

		// 削除管理
		for (var i = _selections.Count - 1; i >= 0; i--)
		{
			var id = _selections[i];
			var item = MyUserData.Instance.userGameItems.Find((UserGameItemLargeData x) => { return x.id == id; });
			// 経験値満タン、存在しない、削除された
			if (item == null || item.isMaxExperiencePoint || item.isDeleted)
			{
				_selections.RemoveAt(i);
			}
		}
	}

	public void Save(string eventId = null)
	{
		// Preferences保存とJson保存がずれていることを想定
		PlayerPrefs.SetString("garvatro_game_item_multi_selection_event", eventId);
		try
		{
			JsonExporter.ExportJsonFile("practiceGameItemMultiSelection", new Data() { selections = _selections });
		}
		catch (Exception e)
		{
			// アプリをバックグラウンドからフォアグラウンドして、確定ボタンを押事もExport例外が出た
			Debug.LogError(e);
		}
	}

	public bool Remove(long id)
	{
		return _selections.Remove(id);
	}

	// 選択状態の場合、falseを返す
	public bool Toggle(long id)
	{
		// A new id is appended and returns true only while the list holds fewer than MaxCount ids.
		// Removing an id and hitting a full list both return false.
		var index = _selections.IndexOf(id);
		if (index == -1)
		{
			if (_selections.Count < MaxCount)
			{
				_selections.Add(id);
				return true;
			}
			return false;
		}
		_selections.RemoveAt(index);
		return false;
	}

	/// <summary>
	/// Example: for selections [7, 3, 9], id 3 gives 2 and an absent id gives null.
	/// </summary>
	public int? GetPriority(long id)
	{
		var index = _selections.IndexOf(id);
		return index != -1 ? index + 1 : (int?)null;
	}

	class Data : IExportable
	{
		public List<long> selections;
	}
}
