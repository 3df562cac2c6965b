/*
 * Pages a list of mission awards onto a fixed pool of item icons, twenty per page in a four-column
 * grid, and slides each shown icon in from the right. Each ShowNextPage call fills the next page
 * and advances the counter, and hasNextPage reports whether any awards remain.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Obtero.Models.Data;
using DG.Tweening;

public class MissionBulkAwardIconManager : IDisposable
{
	private ItemIcon[] _itemIcons;
	private List<MissionAwardLargeData> _missionAwardDatas;
	private int _currentPage;

	public MissionBulkAwardIconManager(List<MissionAwardLargeData> missionAwardDatas, ItemIcon[] itemIcons)
	{
		_missionAwardDatas = missionAwardDatas;
		_itemIcons = itemIcons;
	}

	/// <summary>
	/// With 45 awards the pages hold 20, 20 and 5; after the third call 60 &lt; 45 fails.
	/// </summary>
	public bool hasNextPage { get { return (_currentPage * 20) < _missionAwardDatas.Count; } }

	public void Dispose()
	{
		_itemIcons = null;
		_missionAwardDatas = null;
	}

	public void ShowNextPage()
	{
		if (!this.hasNextPage) return;

		var current = _currentPage * 20;
		var end = current + 20 > _missionAwardDatas.Count ? _missionAwardDatas.Count : current + (20);

		// All twenty pooled icons are hidden first, so the pool must hold at least twenty.
		for (int i = 0; i < 20; i++)
		{
			var icon = _itemIcons[i];
			icon.gameObject.SetActive(false);
		}

		for (int i = 0; current + i < end; i++)
		{
			var icon = _itemIcons[i];
			var itemColumn = i % 4;
			var itemRow = i / 4;
			// Slot 5 is column 1, row 1: x = -160 + 106 = -54, y = 210 - 104 = 106.
			icon.transform.localPosition = new Vector3(-160 + itemColumn * 106, 210 - itemRow * 104, 0);
			icon.transform.localScale = new Vector3(0.54f, 0.54f, 0.54f);
			icon.gameObject.SetActive(true);
			var tmpX = icon.transform.localPosition.x;
			var missionAwardData = _missionAwardDatas[current + i];
			icon.SetData(missionAwardData);
			// Each icon starts 940 units right of its slot and tweens back in 0.24 s, each slot
			// 0.04 s after the one before, so slot 19 starts at 0.86 s.
			icon.transform.localPosition = new Vector3(icon.transform.localPosition.x + 940, icon.transform.localPosition.y, icon.transform.localPosition.z);
			icon.transform.DOLocalMoveX(tmpX, 0.24f).SetEase(Ease.InOutCubic).SetDelay(i * 0.04f + 0.1f);
		}

		_currentPage++;
	}
}
