/*
 * Builds the capture player list from a tab-separated file the user picks. BeforeChangeView lists
 * the .tsv files in the PlayerTSV folder, and picking one starts a chain. ImportTSV turns the file
 * into one header-keyed dictionary per row, and CreatePlayerList maps those to PlayerLargeData
 * with typed parsing. CreateCapturePlayerDataList then validates each player, gives it the
 * standing pause and a texture path, and stores the result through
 * SetCurrentCapturePlayerDataList. Missing files or data end in an error dialog, and nothing is
 * stored.
 */
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using Beltelio;
using Obtero;
using Obtero.Models.Data;

/// <summary>
/// TSVで準備する
/// </summary>
public class CaptureAvatarExporterImportPlayersView : CaptureAvatarExporterViewBase
{
    public CaptureAvatarExporterImportPlayersView() : base() { }

    /// <summary>
    /// Offered unconditionally; unlike the pause view it needs no current player list.
    /// </summary>
    public override bool CanShowMenu()
    {
        return true;
    }

    public override string GetMenuName()
    {
        return "準備玩家\n（由TSV中讀取）";
    }

    public override void BeforeChangeView(CallbackBeforeChangeView callBack)
    {
        // The path list and the display-name list are filled in step, so the index returned by the
        // pull-down selects the same file in both.
        var tsvPathList = new List<string>();
        var tsvList = new List<string>();
        // The root path is joined without a separator, so it has to end with one for the folder to
        // resolve.
        var directoryPath = GetAppRootPath() + "PlayerTSV";
        foreach (var filePath in Directory.GetFiles(directoryPath))
        {
            // The comparison is exact, so only files whose extension is exactly lowercase .tsv are
            // listed.
            if (Path.GetExtension(filePath) != ".tsv")
            {
                continue;
            }
            tsvPathList.Add(filePath);
            tsvList.Add(Path.GetFileNameWithoutExtension(filePath));
        }

        if (tsvList.Count == 0)
        {
            OpenErrorDialog("在以下資料夾中找不到檔案。\n請將要使用的檔案放入資料夾中。\n" + directoryPath);
        }
        else
        {
            // The selection runs the whole import chain. ImportTSV returns null after showing its
            // own error dialog, and in that case nothing is stored.
            OpenPullDownListWindow(tsvList, (index) => {
                var filePath = tsvPathList[index];
                var dictionaryList = ImportTSV(filePath);
                if (dictionaryList != null)
                {
                    CreateCapturePlayerDataList(tsvList[index], CreatePlayerList(dictionaryList));
                }
            }); 
        }

        // callBack is called with false in both branches, whether or not files were found.
        callBack(false);
    }

    // TSVファイルのインポート
    private List<Dictionary<string, string>> ImportTSV(string filePath)
    {
        // Stays null when the file is missing or has no non-empty lines; a header-only file yields
        // an empty list instead.
        List<Dictionary<string, string>> dictionaryList = null;

        if (!File.Exists(filePath))
        {
            OpenErrorDialog("檔案不存在");
        }
        else
        {
            // 全行読み込みリスト文字列配列リスト変換
            StreamReader reader = new StreamReader(filePath);
            var splitLineArrayList = new List<string[]>();
            while (!reader.EndOfStream)
            {
                var line = reader.ReadLine();
                // Blank lines are dropped wherever they appear, so the first non-empty line is
                // always taken as the header.
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                splitLineArrayList.Add(line.Split('\t'));
            }
            reader.Close();

            if (splitLineArrayList.Count == 0)
            {
                OpenErrorDialog("資料不正確");
            }
            else
            {
                // ヘッダー行はKeyとして保持
                string[] keyArray = splitLineArrayList[0];

                // Key、Valueを辞書登録
                dictionaryList = new List<Dictionary<string, string>>(); 
                // Index 0 is the header, so data starts at index 1. Example: with header name,
                // avatar_id, user_id, a row holding only abc and 12 gives name abc, avatar_id 12
                // and user_id as an empty string.
                for (int rowIndex = 1; rowIndex < splitLineArrayList.Count; rowIndex++)
                {
                    var dictionary = new Dictionary<string, string>();
                    string[] valueArray = splitLineArrayList[rowIndex];

                    for (int columnIndex = 0; columnIndex < keyArray.Length; columnIndex++)
                    {
                        // Keys come from the header, so cells past its width are ignored and short
                        // rows are padded with empty strings. A repeated header name keeps the
                        // later column's value.
                        dictionary[keyArray[columnIndex]] = columnIndex < valueArray.Length ? valueArray[columnIndex] : string.Empty;
                    }
                    dictionaryList.Add(dictionary);
                }
            }
        }

        return dictionaryList;
    }

    // PlayerListの生成
    private List<PlayerLargeData> CreatePlayerList(List<Dictionary<string, string>> dictionaryList)
    {
        // パラメータ文字列リストからPlayerListの生成
        var playerList = new List<PlayerLargeData>();
        foreach (var dictionaryParams in dictionaryList)
        {
            var playerLargeData = new PlayerLargeData();
            // Missing columns or unparsable cells fall back to an empty name and to 0 for the ids
            // rather than throwing.
            playerLargeData.name = GetDictionaryValueForString(dictionaryParams, "name");
            playerLargeData.avatarId = GetDictionaryValueForInt(dictionaryParams, "avatar_id");
            playerLargeData.userId = GetDictionaryValueForLong(dictionaryParams, "user_id");
            
            playerLargeData.equippedItem = new EquippedItemData();
            // Equipment slots use the nullable reader, so a blank cell and a literal 0 both leave
            // the slot null.
            playerLargeData.equippedItem.glove = GetDictionaryValueForNullableInt(dictionaryParams, "glove");
            playerLargeData.equippedItem.spike = GetDictionaryValueForNullableInt(dictionaryParams, "spike");
            playerLargeData.equippedItem.bat = GetDictionaryValueForNullableInt(dictionaryParams, "bat");
            playerLargeData.equippedItem.cap = GetDictionaryValueForNullableInt(dictionaryParams, "cap");
            playerLargeData.equippedItem.face = GetDictionaryValueForNullableInt(dictionaryParams, "face");
            playerLargeData.equippedItem.belt = GetDictionaryValueForNullableInt(dictionaryParams, "belt");
            playerLargeData.equippedItem.uniform = GetDictionaryValueForNullableInt(dictionaryParams, "uniform");
            playerLargeData.equippedItem.emblem = GetDictionaryValueForNullableInt(dictionaryParams, "emblem");
            playerList.Add(playerLargeData);
        }

        return playerList;
    }

    // TSVから取ってきた値をString
    private string GetDictionaryValueForString(Dictionary<string, string> dictionary, string key)
    {
        // Absent keys read as an empty string, which the numeric readers then turn into 0.
        return dictionary.ContainsKey(key) ? dictionary[key] : string.Empty;
    }

    // TSVから取ってきた値をLong
    private long GetDictionaryValueForLong(Dictionary<string, string> dictionary, string key)
    {
        var value = GetDictionaryValueForString(dictionary, key);
        var result = 0L;
        if (!string.IsNullOrEmpty(value)) {
            // TryParse writes 0 to result on failure, so text such as abc, or a value beyond the
            // long range, also gives 0.
            long.TryParse(value, out result);
        }
        return result;
    }

    // TSVから取ってきた値をInt
    private int GetDictionaryValueForInt(Dictionary<string, string> dictionary, string key)
    {
        var value = GetDictionaryValueForString(dictionary, key);
        var result = 0;
        if (!string.IsNullOrEmpty(value)) {
            // Same rule as the long reader: empty, non-numeric or out-of-range text gives 0.
            int.TryParse(value, out result);
        }
        return result;
    }

    // TSVから取ってきた値をInt?（0だったらnull）
    private int? GetDictionaryValueForNullableInt(Dictionary<string, string> dictionary, string key)
    {
        var result = GetDictionaryValueForInt(dictionary, key);
        // 0 is mapped to null, so a real value of 0 cannot be expressed through this reader.
        return result == 0 ? null : (int?)result;
    }

    // プレイヤーリストから CapturePlayerDataリストを作る
    private void CreateCapturePlayerDataList(string fileName, List<PlayerLargeData> playerList)
    {
        var avatarIdList = new List<int>();
        var playerIdList = new List<int>();
        var capturePlayerDataList = new List<CapturePlayerData>();

        // Loaded once and shared by every entry created below.
        var capturePauseData = ImportCapturePauseData(DEFAULT_PAUSE_NAME_STAND);

        // Example: the third row of team.tsv with user_id 1001 and name abc gives
        // TSV/team/03_1001_abc.png. Because i also counts skipped players, numbers follow row
        // order, not the count of valid entries.
        var texturePathFormat = "TSV/" + fileName + "/{0:00}_{1}_{2}.png";
        for (var i = 0; i < playerList.Count; i++)
        {
            var playerData = playerList[i];
            // Players rejected here are left out. The two id lists are handed to this check and
            // then to CheckErrorIdsPlayer.
            var isValidPlayer = CheckMasterDataPlayer<PlayerLargeData>(playerData, avatarIdList, playerIdList);
            if (!isValidPlayer)
            {
                continue;
            }

            var capturePlayerData = CapturePlayerData.Create<PlayerLargeData>(playerData, string.Format(texturePathFormat, i + 1, playerData.userId, playerData.name), DEFAULT_PAUSE_NAME_STAND, capturePauseData);
            capturePlayerDataList.Add(capturePlayerData);
        }

        // The list replaces the current one, and the confirmation dialog opens, only when
        // CheckErrorIdsPlayer returns true; otherwise nothing is stored.
        if (CheckErrorIdsPlayer(avatarIdList, playerIdList))
        {
            SetCurrentCapturePlayerDataList(capturePlayerDataList);
            SystemMessageManager.Instance.OpenDialog(
                "資訊的確認", 
                "請至「姿勢確認、分配」中確認。", 
                SystemMessageManager.DialogButtonType.Ok, null, SeId.Button, 
                SystemMessageManager.DialogButtonType.None, null, SeId.Button
            );
        }
    }

    public override void SetUp()
    {
    }

    public override void Release()
    {
    }
}
