/*
 * Lets the user assign a pause to each player of the current capture list. SetUp loads the
 * standing pause and fills the list with one item per player, each tagged with its index.
 * OnTapSelectPause picks another pause file. Tapping a player copies the current pause onto that
 * player and rebuilds its item in place. Release clears the label, the chosen pause and the list.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using Beltelio;

/// <summary>
/// 確認玩家的每個姿勢、分配
/// </summary>
public class CaptureAvatarExporterSelectPauseView : CaptureAvatarExporterViewBase
{
    [SerializeField] private ListContainer _listContainer;

    [SerializeField] private UILabel _currentPauseName;

    private CapturePauseData _currentPauseData;
    /// <summary>
    /// Kept in the same order as the current player list, so the index in ListItemData addresses
    /// the entry to replace.
    /// </summary>
    private List<ListItemParam> _listItemParams = new List<ListItemParam>();

    public struct ListItemData
    {
        public int index;
        public CapturePlayerData capturePlayerData;
    }

	public CaptureAvatarExporterSelectPauseView() : base() { }

    public override bool CanShowMenu()
    {
        // Offered only when players have been imported and this view is not already active.
        return (0 < GetCurrentCapturePlayerDataList().Count) && !gameObject.activeSelf;
    }

    public override string GetMenuName()
    {
        return "確認玩家的每個姿勢、\n分配";
    }

    public override void BeforeChangeView(CallbackBeforeChangeView callBack)
    {
        callBack(true);
    }

	public override void SetUp()
	{
        // 表示テキスト
        SelectPause(DEFAULT_PAUSE_NAME_STAND);

        _listItemParams = new List<ListItemParam>();
        var index = 0;
        foreach (var capturePlayerData in GetCurrentCapturePlayerDataList())
        {
            _listItemParams.Add(CreateListItemParam(capturePlayerData, index++));
        }
        _listContainer.Set<TextListItem>(_listItemParams);
        _listContainer.Reposition();
	}

    private ListItemParam CreateListItemParam(CapturePlayerData capturePlayerData, int index)
    {
        // The pause name shows only when pause data is assigned; the bracket tags set the text
        // color and then close it.
        var name = string.Format("[440000]{0}\n姿勢:{1}[-]", capturePlayerData.playerName, capturePlayerData.pauseData != null ? capturePlayerData.pauseName : string.Empty);
        return new TextListItem.TextListItemParam(name, OnSelectPlayer, new ListItemData() { index = index, capturePlayerData = capturePlayerData });
    }

	public override void Release()
	{
        _currentPauseName.text = string.Empty;
        _currentPauseData = null;

        _listItemParams.Clear();
        _listContainer.Clear();
	}

    private void OnTapSelectPause()
    {
        var filePathList = new List<string>();
        var nameList = new List<string>();
        var directoryPath = GetDirectoryPathCapturePauseData();
        foreach (var filePath in Directory.GetFiles(directoryPath))
        {
            // Only .txt files in the pause folder are offered, each shown by its file name.
            if (Path.GetExtension(filePath) != ".txt")
            {
                continue;
            }
            filePathList.Add(filePath);
            nameList.Add(Path.GetFileNameWithoutExtension(filePath));
        }

        OpenPullDownListWindow(nameList, (index) => {
            SelectPause(nameList[index]);
        });
    }

    private void SelectPause(string pauseName)
    {
        var pauseData = ImportCapturePauseData(pauseName);
        // On failure the previous pause data and label stay as they were.
        if (pauseData == null)
        {
            OpenErrorDialog("找不到資料。");
        }
        else
        {
            _currentPauseData = pauseData;
            // 現在ポーズ表示
            _currentPauseName.text = pauseName;
        }
    }

    private void OnSelectPlayer(object val)
    {
        // The label text serves as the pause name, so the name stored on the player is whatever
        // SelectPause last loaded successfully.
        var listItemData = val as ListItemData?;

        // ポーズデータ生成
        listItemData.Value.capturePlayerData.SetCapturePauseData(_currentPauseData, _currentPauseName.text);

        // 表示変更
        _listItemParams[listItemData.Value.index] = CreateListItemParam(listItemData.Value.capturePlayerData, listItemData.Value.index);
        // Resetting the container redraws the changed label; unlike SetUp, no reposition follows.
        _listContainer.Set<TextListItem>(_listItemParams);
    }
}
