/*
 * Holds one game-item list setting, made of a sort type and order plus lock, skill player type,
 * skill name and weather filters, and applies it to a list: GetList keeps the items that pass
 * IsFilterMatch, then sorts them by a primary key, a tie-breaker and the game item id. Only
 * sortType and sortOrder reach the saved JSON, because the position and filter properties are
 * marked JsonIgnore, so after a load the filters are as the parameterless constructor leaves them.
 * The static part keeps one saved setting per item type, scene key and fielding position. It loads
 * that setting from a JSON file or, when the file is absent or unreadable, builds a default and
 * saves it at once.
 */
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲームアイテム一覧画面の並び順状態
/// </summary>
public class GameItemListSettingInfo : IExportable
{
    public enum LockFilter
    {
        None,
        Lock,
        Unlock
    }

    /// <summary>
    /// Fallback sort of name ascending: the start value of new settings and the secondary key in
    /// GetList for total and default sorts.
    /// </summary>
    readonly SortUtil.SortInfo _baseSort = new SortUtil.SortInfo(SortType.Name, SortOrder.Ascending);

    /// <summary>
    /// The only state that sortType and sortOrder read and write; every constructor gives it its
    /// own instance, so copies never share it.
    /// </summary>
    SortUtil.SortInfo _sortInfo;

    /// <summary>
    /// Not serialized; LoadSetting sets it after import. GetList uses it to pick pitcher or fielder
    /// totals, and the windows use it to get ability types.
    /// </summary>
    Obtero.Const.FieldingPositionType _fieldingPositionType;

    /// <summary>
    /// The only public constructor, so it is the one available to the JSON import; it leaves
    /// filterWeatherAttribute and the position at their default values.
    /// </summary>
    public GameItemListSettingInfo()
    {
        _sortInfo = _baseSort.Clone();
        lockFilter = LockFilter.None;
        skillPlayerMatchingType = SkillPlayerType.None;
        filterSkillName = string.Empty;
        showAllWeatherAttribute = true;
    }

    GameItemListSettingInfo(Obtero.Const.FieldingPositionType positionType,
                            SortType sortType,
                            SortOrder sortOrder)
    {
        _fieldingPositionType = positionType;
        _sortInfo = new SortUtil.SortInfo(sortType, sortOrder);
        lockFilter = LockFilter.None;
        skillPlayerMatchingType = SkillPlayerType.None;
        filterSkillName = string.Empty;
        filterWeatherAttribute = WeatherAttribute.None;
        showAllWeatherAttribute = true;
    }

    /// <summary>
    /// A null sort info falls back to a copy of the name-ascending base sort.
    /// </summary>
    GameItemListSettingInfo(Obtero.Const.FieldingPositionType positionType, SortUtil.SortInfo sortInfo)
    {
        _fieldingPositionType = positionType;
        if (sortInfo != null)
        {
            _sortInfo = sortInfo.Clone();
        }
        else
        {
            _sortInfo = _baseSort.Clone();
        }
        lockFilter = LockFilter.None;
        skillPlayerMatchingType = SkillPlayerType.None;
        filterSkillName = string.Empty;
        filterWeatherAttribute = WeatherAttribute.None;
        showAllWeatherAttribute = true;
    }

    /// <summary>
    /// Copy constructor behind Clone: the sort info is cloned and the rest are enum, bool or string
    /// values, so the copy can be edited on its own.
    /// </summary>
    GameItemListSettingInfo(GameItemListSettingInfo original)
    {
        _fieldingPositionType = original.fieldingPositionType;
        _sortInfo = original._sortInfo.Clone();
        lockFilter = original.lockFilter;
        skillPlayerMatchingType = original.skillPlayerMatchingType;
        filterSkillName = original.filterSkillName;
        filterWeatherAttribute = original.filterWeatherAttribute;
        showAllWeatherAttribute = original.showAllWeatherAttribute;
    }

    public GameItemListSettingInfo Clone()
    {
        return new GameItemListSettingInfo(this);
    }

    [Newtonsoft.Json.JsonIgnore]
    public Obtero.Const.FieldingPositionType fieldingPositionType
    {
        get
        {
            return _fieldingPositionType;
        }
    }

    public SortType sortType
    {
        get
        {
            return _sortInfo.type;
        }
        set
        {
            _sortInfo.type = value;
        }
    }

    public SortOrder sortOrder
    {
        get
        {
            return _sortInfo.order;
        }
        set
        {
            _sortInfo.order = value;
        }
    }

    [Newtonsoft.Json.JsonIgnore]
    public LockFilter lockFilter { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public SkillPlayerType skillPlayerMatchingType { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public string filterSkillName { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public WeatherAttribute filterWeatherAttribute { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public bool showAllWeatherAttribute {get; set; }

    /// <summary>
    /// True when any filter differs from its neutral value: a lock filter, a single weather shown,
    /// a skill player type, or a skill name that is not empty once the localized none-selection
    /// text is removed. Example: a name that is only that text counts as unfiltered. The weather
    /// value itself is ignored while showAllWeatherAttribute is true.
    /// </summary>
    public bool IsFiltered()
    {
        if (lockFilter != LockFilter.None)
        {
            return true;
        }
        if (showAllWeatherAttribute == false)
        {
            return true;
        }
        if (skillPlayerMatchingType != SkillPlayerType.None)
        {
            return true;
        }
        var filterSkillName = this.filterSkillName.Replace(Localization.instance.Get("select_none"), string.Empty);
        if (string.IsNullOrEmpty(filterSkillName) == false)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// An item passes when its normal or active skill matches the skill name, its normal or active
    /// skill matches the player type, and both the weather and lock checks pass; null items are
    /// dropped.
    /// </summary>
    bool IsFilterMatch(UserGameItemLargeData gameItem)
    {
        if (gameItem == null)
        {
            return false;
        }

        bool isMatchNormalPlayerType = IsMatchSkillName(gameItem.normalSkillData);
        bool isMatchActivePlayerType = IsMatchSkillName(gameItem.activeSkillData);
        bool isMatchNormalSkillName = IsMatchSkillPlayerType(gameItem.normalSkillData);
        bool isMatchActiveSkillName = IsMatchSkillPlayerType(gameItem.activeSkillData);
        bool isMatchWeatherAttribute = IsMatchWeatherAttribute(gameItem);
        bool isMatchLock = IsMatchLock(gameItem);

        return (isMatchNormalPlayerType || isMatchActivePlayerType) && (isMatchNormalSkillName || isMatchActiveSkillName) && isMatchWeatherAttribute && isMatchLock;
    }

    /// <summary>
    /// With no lock filter every item passes; otherwise Lock keeps only locked items and Unlock
    /// only unlocked ones.
    /// </summary>
    bool IsMatchLock(UserGameItemLargeData userGameLargeData)
    {
        if (lockFilter != LockFilter.None)
        {
            return (userGameLargeData.isLocked && lockFilter == LockFilter.Lock)
                || (!userGameLargeData.isLocked && lockFilter == LockFilter.Unlock);
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// An empty name passes every skill. A name that is only the none-selection text reduces to
    /// empty and also passes, even for a null skill; any other name needs a non-null skill whose
    /// name is exactly equal.
    /// </summary>
    bool IsMatchSkillName(SkillData skillData)
    {
        if (!string.IsNullOrEmpty(filterSkillName))
        {
            var filterSkillName = this.filterSkillName.Replace(Localization.instance.Get("select_none"), string.Empty);
            if (skillData != null && !string.IsNullOrEmpty(filterSkillName))
            {
                return skillData.name.Equals(filterSkillName);
            }
            else
            {
                return string.IsNullOrEmpty(filterSkillName);
            }
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Without a player type filter any skill passes, null included; with one, a null skill fails
    /// and any other must have that player type.
    /// </summary>
    public bool IsMatchSkillPlayerType(SkillData skillData)
    {
        if (skillPlayerMatchingType == SkillPlayerType.None)
        {
            return true;
        }
        else if (skillData != null)
        {
            return skillData.playerType == skillPlayerMatchingType;
        }
        return false;
    }

    /// <summary>
    /// When all weathers are shown, no master lookup happens; otherwise the item's master record
    /// must exist and carry the chosen weather attribute.
    /// </summary>
    public bool IsMatchWeatherAttribute(UserGameItemLargeData userGameItem)
    {
        if (showAllWeatherAttribute)
        {
            return true;
        }

        var gameItem = MasterDataManager.GetGameItem(userGameItem.gameItemId);
        if (gameItem == null)
        {
            return false;
        }

        return gameItem.itemWeatherAttribute == filterWeatherAttribute;
    }

    /// <summary>
    /// ソート順で設定されているリストを取得する
    /// </summary>
    public List<UserGameItemLargeData> GetList(List<UserGameItemLargeData> list)
    {
        // FindAll returns a new list, so the caller's list keeps its order; an empty result is
        // returned before any sorting.
        var outList = list.FindAll(o => IsFilterMatch(o));
        if (outList.Count <= 0)
            return outList;

        // Every branch sorts by three keys: the chosen key in the chosen order, a tie-breaker, and
        // last the game item id. Skill sorts break ties with the grade sort, total sorts pick
        // pitcher or fielder totals by position and break ties by name ascending, weather breaks
        // ties by grade descending, and every other type breaks ties by name ascending.
        switch (_sortInfo.type)
        {
            case SortType.SkillActive:
            case SortType.SkillNormal:
                SortUtil.ExecuteSort(outList,
                                     _sortInfo.type.GetSortDelegate(), _sortInfo.order,
                                     SortUtil.gradeSort.type.GetSortDelegate(), SortUtil.gradeSort.order,
                                     SortGameItemId, SortOrder.Descending);
                break;
            case SortType.Total:
                if (fieldingPositionType == FieldingPositionType.Pitcher)
                {
                    SortUtil.ExecuteSort(outList,
                                        SortExt.SortPitcherTotal, _sortInfo.order,
                                        _baseSort.type.GetSortDelegate(), _baseSort.order,
                                        SortGameItemId, SortOrder.Descending);
                }
                else
                {
                    SortUtil.ExecuteSort(outList,
                                        SortExt.SortFielderTotal, _sortInfo.order,
                                        _baseSort.type.GetSortDelegate(), _baseSort.order,
                                        SortGameItemId, SortOrder.Descending);
                }
                break;
            case SortType.Weather:
                SortUtil.ExecuteSort(outList,
                     _sortInfo.type.GetSortDelegate(), _sortInfo.order,
                     SortUtil.gradeSort.type.GetSortDelegate(), SortOrder.Descending,
                     SortGameItemId, SortOrder.Ascending);
                break;
            default:
                SortUtil.ExecuteSort(outList,
                                        _sortInfo.type.GetSortDelegate(), _sortInfo.order,
                                        _baseSort.type.GetSortDelegate(), _baseSort.order,
                                        SortGameItemId, SortOrder.Descending);

                break;
        }

        return outList;
    }

    /// <summary>
    /// Compares the ids ascending itself and does not read its order argument; both entries are
    /// cast to UserGameItemLargeData.
    /// </summary>
    public static int SortGameItemId(SortItemDataEntity a, SortItemDataEntity b, SortOrder order)
    {
        int aGameItemId = ((UserGameItemLargeData)a).gameItemId;
        int bGameItemId = ((UserGameItemLargeData)b).gameItemId;
        return SortUtil.CompareInt(aGameItemId, bGameItemId, SortOrder.Ascending);
    }

    #region static

    /// <summary>
    /// Joins the scene key, item type and position, then lowercases the result. Example: scene key
    /// "List", Bat and Pitcher give "listbatpitchersettingdict".
    /// </summary>
    static string GetJsonKey(ItemBase.ItemType type, string sceneKey, Obtero.Const.FieldingPositionType positionType)
    {
        var key = string.Format("{0}{1}{2}SettingDict", sceneKey, type.ToString(), positionType.ToString());
        return key.ToLower();
    }

    /// <summary>
    /// Loads one setting each for bat, glove and spike under the given scene and position; any
    /// missing one is created and saved along the way.
    /// </summary>
    public static Dictionary<ItemBase.ItemType, GameItemListSettingInfo> LoadSettingDict(string sceneKey,
                                                                                    Obtero.Const.FieldingPositionType positionType)
    {
        var settingDict = new Dictionary<ItemBase.ItemType, GameItemListSettingInfo>();
        var typeList = new List<ItemBase.ItemType>() { ItemBase.ItemType.Bat,
                                                       ItemBase.ItemType.Glove,
                                                       ItemBase.ItemType.Spike };

        foreach (var type in typeList)
        {
            settingDict.Add(type, LoadSetting(type, sceneKey, positionType));
        }

        return settingDict;
    }

    static GameItemListSettingInfo LoadSetting(ItemBase.ItemType type, string sceneKey, Obtero.Const.FieldingPositionType positionType)
    {
        GameItemListSettingInfo info = null;
        string key = GetJsonKey(type, sceneKey, positionType);
        // A failed import is logged and treated like a missing file, so the default then
        // overwrites the unreadable file.
        if (JsonExporter.ExistsJsonFile(key))
        {
            try
            {
                info = JsonExporter.ImportJsonFile<GameItemListSettingInfo>(key);
            }
            catch
            {
                Debug.LogError("GameItemListSettingInfo import failed.");
                info = null;
            }
        }

        if (info == null)
        {
            info = GetSetting(type, positionType);
            SaveSetting(type, info, sceneKey);
        }
        else
        {
            // The position is not part of the JSON, so it is restored from the caller's argument
            // after import.
            info._fieldingPositionType = positionType;
        }

        return info;
    }

    public static void SaveSetting(ItemBase.ItemType type, GameItemListSettingInfo info, string sceneKey)
    {
        // The key uses the setting's own position, so a setting goes back to the file it was
        // loaded from when the scene key is the same.
        string key = GetJsonKey(type, sceneKey, info.fieldingPositionType);
        JsonExporter.ExportJsonFile(key, info);
    }

    static GameItemListSettingInfo GetSetting(ItemBase.ItemType type, Obtero.Const.FieldingPositionType positionType)
    {
        // Defaults come from the position's sort info for this item type, in descending order.
        var info = new GameItemListSettingInfo(positionType, positionType.GetSortInfoFromItemType(type, SortOrder.Descending));
        return info;
    }

    #endregion static
}
