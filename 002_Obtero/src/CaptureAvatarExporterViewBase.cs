/*
 * Base class for the exporter's views. Each subclass supplies menu visibility, a menu label, a
 * gate run before switching to it, and SetUp and Release. It also gets shared helpers. The helpers
 * open dialogs and pickers through the active CaptureAvatarExporter scene, and check players and
 * item IDs against the master data. They also read and write pose files as JSON under the app
 * root, and get or replace the scene's shared list of capture entries. CapturePauseData is a pose
 * stored on disk: animation name, facing and stop time. CapturePlayerData bundles a player's
 * animation data, output path and pose for the capture view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Beltelio;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// CaptureAvatarExporterViewBase
/// </summary>
public abstract  class CaptureAvatarExporterViewBase : Beltelio.Scene.BaseScript
{
    /// <summary>
    /// Default pose name. ImportCapturePauseData creates and saves this pose when its file is
    /// missing or cannot be parsed.
    /// </summary>
    protected const string DEFAULT_PAUSE_NAME_STAND = "呆站";

    /// <summary>
    /// Receives the view's decision: the create view passes true only after an avatar is picked,
    /// and the capture view always passes false.
    /// </summary>
    public delegate void CallbackBeforeChangeView(bool change);

    public abstract bool CanShowMenu();
    public abstract string GetMenuName();
    public abstract void BeforeChangeView(CallbackBeforeChangeView callBack);
    public abstract void SetUp();
    public abstract void Release();

    #region Helper

    /// <summary>
    /// One OK button and no close callback, so the caller cannot react to the dialog being
    /// dismissed.
    /// </summary>
    protected void OpenErrorDialog(string message)
    {
        Singleton<SystemMessageManager>.Instance.OpenDialog(
            "錯誤",
            message,
            SystemMessageManager.DialogButtonType.Ok,
            null,
            SeId.Button);
    }

    /// <summary>
    /// The window itself is opened by the active CaptureAvatarExporter scene; onClose is optional
    /// and forwarded unchanged.
    /// </summary>
    protected void OpenPullDownListWindow(List<string> items, PullDownListWindow.OnSelected onSelected,
        PullDownListWindow.OnCloseWindow onClose = null)
    {
        var scene = Singleton<SceneManager>.Instance.GetActiveScene<CaptureAvatarExporter>();
        scene.OpenPullDownListWindow(items, onSelected, onClose);
    }

    /// <summary>
    /// The submitted text goes to the callback without any checks. Cancel is on the left and OK on
    /// the right, with submit tied to the second button.
    /// </summary>
    protected void OpenUserInputWindow(string title, string caption, string initText, string note,
        UserInputWindow.OnSubmitText onSubmitText)
    {
        Button.ButtonParams leftButtonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Cancel, null, SeId.Cancel);
        Button.ButtonParams rightButtonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, null, SeId.OK);
        UserInputWindow.Open(title, caption, initText, note, 0, onSubmitText, leftButtonParams, rightButtonParams,
            UserInputWindow.SubmitButton.Button2);
    }

    /// <summary>
    /// A relative appRootPath is resolved against the process's current directory. Callers append
    /// their folder names directly to the result.
    /// </summary>
    protected string GetAppRootPath()
    {
        return Path.GetFullPath(Obtero.StandaloneToolSettings.Instance.appRootPath);
    }

    /// <summary>
    /// Checks the avatar and only the glove, bat and spike items. It does not stop at the first
    /// failure, so one call records every missing ID for that player. The ID lists are shared
    /// across calls and each ID is added once. For example, two players with the same missing bat
    /// ID add it a single time.
    /// </summary>
    protected bool CheckMasterDataPlayer<T>(T playerData, List<int> errorAvatarIds, List<int> errorGameItemIds)
        where T : Obtero.Models.Data.PlayerNormalData, Obtero.Models.Data.EquippedPlayerEntity
    {
        bool success = true;

        if (Obtero.Common.MasterDataManager.GetAvatar(playerData.avatarId) == null)
        {
            if (!errorAvatarIds.Contains(playerData.avatarId))
            {
                errorAvatarIds.Add(playerData.avatarId);
            }

            success = false;
        }

        if (playerData.equippedItem.gloveGameItem == null)
        {
            if (!errorGameItemIds.Contains(playerData.equippedItem.gloveId))
            {
                errorGameItemIds.Add(playerData.equippedItem.gloveId);
            }

            success = false;
        }

        if (playerData.equippedItem.batGameItem == null)
        {
            if (!errorGameItemIds.Contains(playerData.equippedItem.batId))
            {
                errorGameItemIds.Add(playerData.equippedItem.batId);
            }

            success = false;
        }

        if (playerData.equippedItem.spikeGameItem == null)
        {
            if (!errorGameItemIds.Contains(playerData.equippedItem.spikeId))
            {
                errorGameItemIds.Add(playerData.equippedItem.spikeId);
            }

            success = false;
        }

        return success;
    }

    /// <summary>
    /// Meant to run after CheckMasterDataPlayer has filled the lists for all players: it shows one
    /// combined dialog and returns false if either list has entries.
    /// </summary>
    protected bool CheckErrorIdsPlayer(List<int> errorAvatarIds, List<int> errorGameItemIds)
    {
        if (0 < errorAvatarIds.Count || 0 < errorGameItemIds.Count)
        {
            string message = "發現使用主檔中不存在的ID。\n請將以下環境更新至最新。\n環境：\n" + Obtero.Config.HOST + "\n";

            if (0 < errorAvatarIds.Count)
            {
                // The IDs are joined with commas, so [3, 7] is shown as "3,7".
                string[] avatarIdTexts = new string[errorAvatarIds.Count];

                for (int i = 0; i < errorAvatarIds.Count; ++i)
                {
                    avatarIdTexts[i] = errorAvatarIds[i].ToString();
                }

                message += "avatar ids：\n" + string.Join(",", avatarIdTexts) + "\n";
            }

            if (0 < errorGameItemIds.Count)
            {
                string[] gameItemIdTexts = new string[errorGameItemIds.Count];

                for (int i = 0; i < errorGameItemIds.Count; ++i)
                {
                    gameItemIdTexts[i] = errorGameItemIds[i].ToString();
                }

                message += "game item ids：\n" + string.Join(",", gameItemIdTexts) + "\n";
            }

            OpenErrorDialog(message);
            return false;
        }

        return true;
    }

    protected delegate void OnSelectEquipItemType(Obtero.Models.Data.ItemBase.ItemType itemType);

    /// <summary>
    /// The list order sets the order of the pull-down entries. No close callback is passed, so
    /// cancelling never calls onSelected.
    /// </summary>
    protected void SelectEquipItemType(OnSelectEquipItemType onSelected)
    {
        List<Obtero.Models.Data.ItemBase.ItemType> itemTypeList = new List<Obtero.Models.Data.ItemBase.ItemType>()
            {
                Obtero.Models.Data.ItemBase.ItemType.Bat,
                Obtero.Models.Data.ItemBase.ItemType.Glove,
                Obtero.Models.Data.ItemBase.ItemType.Spike,
                Obtero.Models.Data.ItemBase.ItemType.Cap,
                Obtero.Models.Data.ItemBase.ItemType.Face,
                Obtero.Models.Data.ItemBase.ItemType.Uniform,
                Obtero.Models.Data.ItemBase.ItemType.Belt,
                Obtero.Models.Data.ItemBase.ItemType.Emblem,
            };
        List<string> itemNameList = new List<string>();

        foreach (var itemType in itemTypeList)
        {
            itemNameList.Add(GetItemTypeName(itemType));
        }

        OpenPullDownListWindow(itemNameList, (index) =>
        {
            onSelected.Invoke(itemTypeList[index]);
        });
    }

    protected delegate void OnInputEquipItemId(int? itemID);

    /// <summary>
    /// A null initial ID is shown as "0". On submit, text that is not an integer shows an error,
    /// and 0 means remove, reported as null. Any other value must exist in the master data for that
    /// item type. For example, "12" reports 12 only if that item exists, while "abc" and an unknown
    /// ID show a dialog and skip the callback.
    /// </summary>
    protected void InputEquipItemId(Obtero.Models.Data.ItemBase.ItemType itemType, int? initId, OnInputEquipItemId onInput)
    {
        Button.ButtonParams leftButtonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Cancel, null, SeId.Cancel);
        Button.ButtonParams rightButtonParams = new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, null, SeId.OK);

        UserInputWindow.Open(
            GetItemTypeName(itemType),
            "請輸入道具ID。\n移除道具時請輸入0。",
            initId.HasValue ? initId.Value.ToString() : "0",
            null,
            0,
            (string inputValue) =>
            {
                int itemId;

                if (int.TryParse(inputValue, out itemId))
                {
                    if (itemId != 0)
                    {
                        if (!CheckMasterDataEquipItemId(itemType, itemId))
                        {
                            OpenErrorDialog("主檔中不存在的ID。");
                            return;
                        }
                    }

                    onInput.Invoke(itemId == 0 ? (int?)null : itemId);
                }
                else
                {
                    OpenErrorDialog("請輸入整數值。");
                }
            },
            leftButtonParams,
            rightButtonParams,
            UserInputWindow.SubmitButton.Button2);
    }

    /// <summary>
    /// Glove, bat and spike IDs are looked up as game items; cap, face, belt, uniform and emblem
    /// IDs as items. Any other type returns false.
    /// </summary>
    private bool CheckMasterDataEquipItemId(Obtero.Models.Data.ItemBase.ItemType itemType, int id)
    {
        switch (itemType)
        {
            case Obtero.Models.Data.ItemBase.ItemType.Glove:
            case Obtero.Models.Data.ItemBase.ItemType.Bat:
            case Obtero.Models.Data.ItemBase.ItemType.Spike:
                return Obtero.Common.MasterDataManager.GetGameItem(id) != null;
            case Obtero.Models.Data.ItemBase.ItemType.Cap:
            case Obtero.Models.Data.ItemBase.ItemType.Face:
            case Obtero.Models.Data.ItemBase.ItemType.Belt:
            case Obtero.Models.Data.ItemBase.ItemType.Uniform:
            case Obtero.Models.Data.ItemBase.ItemType.Emblem:
                return Obtero.Common.MasterDataManager.GetItem(id) != null;
        }

        return false;
    }

    /// <summary>
    /// Gives the label shown in the type picker and as the ID dialog title; an unlisted type gives
    /// an empty string.
    /// </summary>
    private string GetItemTypeName(Obtero.Models.Data.ItemBase.ItemType itemType)
    {
        switch (itemType)
        {
            case Obtero.Models.Data.ItemBase.ItemType.Bat:
                return "球棒";
            case Obtero.Models.Data.ItemBase.ItemType.Glove:
                return "手套";
            case Obtero.Models.Data.ItemBase.ItemType.Spike:
                return "釘鞋";
            case Obtero.Models.Data.ItemBase.ItemType.Cap:
                return "帽子";
            case Obtero.Models.Data.ItemBase.ItemType.Face:
                return "臉";
            case Obtero.Models.Data.ItemBase.ItemType.Uniform:
                return "制服";
            case Obtero.Models.Data.ItemBase.ItemType.Belt:
                return "皮帶扣";
            case Obtero.Models.Data.ItemBase.ItemType.Emblem:
                return "徽章";
        }

        return string.Empty;
    }

    /// <summary>
    /// Null means the slot is empty or the type is not one of the eight listed.
    /// </summary>
    protected int? GetPlayerEquipItemId<T>(T playerData, Obtero.Models.Data.ItemBase.ItemType itemType)
        where T : Obtero.Models.Data.PlayerNormalData, Obtero.Models.Data.EquippedPlayerEntity
    {
        switch (itemType)
        {
            case Obtero.Models.Data.ItemBase.ItemType.Bat:
                return playerData.equippedItem.bat;
            case Obtero.Models.Data.ItemBase.ItemType.Glove:
                return playerData.equippedItem.glove;
            case Obtero.Models.Data.ItemBase.ItemType.Spike:
                return playerData.equippedItem.spike;
            case Obtero.Models.Data.ItemBase.ItemType.Cap:
                return playerData.equippedItem.cap;
            case Obtero.Models.Data.ItemBase.ItemType.Face:
                return playerData.equippedItem.face;
            case Obtero.Models.Data.ItemBase.ItemType.Uniform:
                return playerData.equippedItem.uniform;
            case Obtero.Models.Data.ItemBase.ItemType.Belt:
                return playerData.equippedItem.belt;
            case Obtero.Models.Data.ItemBase.ItemType.Emblem:
                return playerData.equippedItem.emblem;
        }

        return null;
    }

    /// <summary>
    /// Passing null clears the slot; an unlisted type changes nothing.
    /// </summary>
    protected void UpdatePlayerEquipItemId<T>(T playerData, Obtero.Models.Data.ItemBase.ItemType itemType, int? itemId)
        where T : Obtero.Models.Data.PlayerNormalData, Obtero.Models.Data.EquippedPlayerEntity
    {
        switch (itemType)
        {
            case Obtero.Models.Data.ItemBase.ItemType.Bat:
                playerData.equippedItem.bat = itemId;
                break;
            case Obtero.Models.Data.ItemBase.ItemType.Glove:
                playerData.equippedItem.glove = itemId;
                break;
            case Obtero.Models.Data.ItemBase.ItemType.Spike:
                playerData.equippedItem.spike = itemId;
                break;
            case Obtero.Models.Data.ItemBase.ItemType.Cap:
                playerData.equippedItem.cap = itemId;
                break;
            case Obtero.Models.Data.ItemBase.ItemType.Face:
                playerData.equippedItem.face = itemId;
                break;
            case Obtero.Models.Data.ItemBase.ItemType.Uniform:
                playerData.equippedItem.uniform = itemId;
                break;
            case Obtero.Models.Data.ItemBase.ItemType.Belt:
                playerData.equippedItem.belt = itemId;
                break;
            case Obtero.Models.Data.ItemBase.ItemType.Emblem:
                playerData.equippedItem.emblem = itemId;
                break;
        }
    }

    /// <summary>
    /// No trailing separator is returned; the import and export helpers add "/" themselves.
    /// </summary>
    protected string GetDirectoryPathCapturePauseData()
    {
        return GetAppRootPath() + "CapturePauseData";
    }

    /// <summary>
    /// The JSON keys use the snake_case names given below.
    /// </summary>
    [Serializable]
    public class CapturePauseData
    {
        [JsonProperty("animation_name")]
        public string animationName;

        /// <summary>
        /// No converter is set here, so Json.NET writes this enum as its integer value.
        /// </summary>
        [JsonProperty("animation_direction")]
        public BaseAvatarAnimation.Direction animationDirection;

        /// <summary>
        /// Compared in the capture view with the avatar's last animation time; capture happens once
        /// playback reaches this value.
        /// </summary>
        [JsonProperty("stop_time")]
        public float stopTime;
    }

    /// <summary>
    /// Overwrites any existing file. The folder is not created here, so writing fails if it does
    /// not exist.
    /// </summary>
    protected void ExportCapturePauseData(string pauseName, CapturePauseData capturePauseData)
    {
        string json = JsonConvert.SerializeObject(capturePauseData);
        File.WriteAllText(GetDirectoryPathCapturePauseData() + "/" + pauseName + ".txt", json);
    }

    /// <summary>
    /// Reads "&lt;root&gt;/CapturePauseData/&lt;pauseName&gt;.txt" and returns null when the file
    /// is missing or its JSON cannot be parsed. The stand pose is the one exception.
    /// </summary>
    protected CapturePauseData ImportCapturePauseData(string pauseName)
    {
        string exportFile = GetDirectoryPathCapturePauseData() + "/" + pauseName + ".txt";

        CapturePauseData capturePauseData = null;

        if (File.Exists(exportFile))
        {
            string json = File.ReadAllText(exportFile);

            try {
                // A file whose content is the JSON literal null also leaves the result null.
                capturePauseData = JsonConvert.DeserializeObject<CapturePauseData>(json);
            }
            catch {
            }
        }

        // デフォルトの呆站ポーズデータがなければ、生成する
        if (capturePauseData == null && pauseName == DEFAULT_PAUSE_NAME_STAND)
        {
            capturePauseData = new CapturePauseData();
            capturePauseData.animationDirection = BaseAvatarAnimation.Direction.FrontLeft;
            capturePauseData.animationName = PlayerAvatarAnimation.AnimationName.Stand.ToString();
            // A stop time of 0 lets the capture view's wait loop end on the first check.
            capturePauseData.stopTime = 0.0f;

            // The default is saved back so that later imports read it from disk.
            ExportCapturePauseData(DEFAULT_PAUSE_NAME_STAND, capturePauseData);
        }

        // Null for any missing pose other than the stand pose; callers must handle that.
        return capturePauseData;
    }

    /// <summary>
    /// The scene keeps this list reference; the capture view copies it before exporting.
    /// </summary>
    protected void SetCurrentCapturePlayerDataList(List<CapturePlayerData> list)
    {
        var scene = Singleton<SceneManager>.Instance.GetActiveScene<CaptureAvatarExporter>();
        scene.currentCapturePlayerDataList = list;
    }

    protected List<CapturePlayerData> GetCurrentCapturePlayerDataList()
    {
        var scene = Singleton<SceneManager>.Instance.GetActiveScene<CaptureAvatarExporter>();
        return scene.currentCapturePlayerDataList;
    }

    #endregion

    public class CapturePlayerData
    {
        public Obtero.Models.Data.PlayerAvatarAnimationData animationData { get; private set; }
        public string playerName { get; private set; }
        public string outputPath { get; private set; }
        public CapturePauseData pauseData { get; private set; }
        public string pauseName { get; private set; }

        /// <summary>
        /// playerName is built as "&lt;name&gt; (uid:&lt;userId&gt;)". pauseName is emptied when
        /// pauseData is null, so an entry never names a pose it does not have.
        /// </summary>
        public static CapturePlayerData Create<T>(T playerData, string outputPath, string pauseName,
            CapturePauseData pauseData)
            where T : Obtero.Models.Data.PlayerNormalData, Obtero.Models.Data.EquippedPlayerEntity
        {
            return new CapturePlayerData()
            {
                animationData = Obtero.Models.Data.PlayerAvatarAnimationData.Create(playerData),
                playerName = string.Format("{0} (uid:{1})", playerData.name, playerData.userId),
                outputPath = outputPath,
                pauseData = pauseData,
                pauseName = pauseData != null ? pauseName : string.Empty
            };
        }

        /// <summary>
        /// Sets the pose and its name together so that the two stay in step.
        /// </summary>
        public void SetCapturePauseData(CapturePauseData pauseData, string pauseName)
        {
            this.pauseData = pauseData;
            this.pauseName = pauseName;
        }
    }
}
