/*
 * Selects, from the user's game items and unattached extensions, the base-and-material pairs
 * offered for easy composition, and orders them for display. GetEasyCompositionList drives the
 * work. It first narrows items by the item type derived from attribute and by IsFilterMatch(item),
 * which combines IsMatchSkillName and IsMatchSkillPlayerType. It then pairs each remaining base
 * with the materials that the skill-id overloads of IsFilterMatch accept under skillMatchingType.
 * The four settable properties are the whole state, so a caller can change them between calls and
 * each call rereads them along with MyUserData.
 */
using System;
using System.Collections.Generic;

using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// It Make Easy EasyCompositionFilter .<br/>
/// </summary>
public class EasyCompositionFilter
{
    /// <summary>
    /// Chooses which skill ids the four-int IsFilterMatch compares between a base and a material.
    /// </summary>
    public enum SkillMatchingType
    {
        /// <summary>
        /// Both the normal and the active ids must be equal; missing ids count as 0, so a base and
        /// a material that both have no skills also match.
        /// </summary>
        FullMatch,
        /// <summary>
        /// Only normal ids are compared, and a base without a normal skill (id 0) never matches.
        /// </summary>
        NormalMatch,
        /// <summary>
        /// Only active ids are compared, and a base without an active skill (id 0) never matches.
        /// </summary>
        ActiveMatch
    }

    /// <summary>
    /// Stores the four settings unchanged and checks none of them; filterSkillName must be non-null
    /// because IsMatchSkillName calls Replace on it.
    /// </summary>
    public EasyCompositionFilter(ElementalAttribute attribute, SkillPlayerType skillPlayerMatchingTypee,
        SkillMatchingType skillMatchingType, string filterSkillName)
    {
        this.attribute = attribute;
        this.skillPlayerMatchingType = skillPlayerMatchingTypee;
        this.skillMatchingType = skillMatchingType;
        this.filterSkillName = filterSkillName;
    }
    /// <summary>
    /// Picks the item type searched in GetEasyCompositionList: Red, Blue and Green map to Bat,
    /// Glove and Spike, and anything else maps to Bat.
    /// </summary>
    public ElementalAttribute attribute{ get; set; }
    /// <summary>
    /// SkillPlayerType.None turns the position check off; any other value must equal a skill's
    /// playerType.
    /// </summary>
    public SkillPlayerType skillPlayerMatchingType{ get; set; }
    public SkillMatchingType skillMatchingType{ get; set; }
    /// <summary>
    /// Holds either a skill name or the localized select_none text; that text is removed before
    /// comparing, so on its own it means no name filter.
    /// </summary>
    public string filterSkillName { get; set; }

    public bool IsFilterMatch(UserGameItemLargeData gameItem)
    {
        if (gameItem == null) return false;

        // The name test passes when the chosen name is on either the normal or the active skill;
        // with no name chosen, both calls return true.
        bool isMatchSkillNam = this.IsMatchSkillName(gameItem.normalSkillData);
        bool isMatchSkillName = this.IsMatchSkillName(gameItem.activeSkillData);

        // 適性
        bool isMatchPositionType = this.IsMatchSkillPlayerType(gameItem.normalSkillData);
        // Likewise, the position test passes when either skill has the required playerType, and
        // always when the type is None.
        bool isMatchPositionName = this.IsMatchSkillPlayerType(gameItem.activeSkillData);

        // Both tests must hold, but different skills may satisfy them: for example, the name on
        // the normal skill and the position only on the active skill still passes.
        return ((isMatchSkillNam || isMatchSkillName) && (isMatchPositionType || isMatchPositionName));
    }

    public bool IsFilterMatch(UserGameItemLargeData baseItem, UserExtensionLargeData source)
    {
        // Adapts a game-item base and an extension material to the id comparison; absent ids or
        // absent skill data become 0.
        if (baseItem == null || source == null) return false;

        return IsFilterMatch(baseItem.normalSkillId.HasValue ? baseItem.normalSkillId.Value : 0,
            baseItem.activeSkillId.HasValue ? baseItem.activeSkillId.Value : 0, source.normalSkillData != null ? source.normalSkillData.id : 0, source.activeSkillData != null ? source.activeSkillData.id : 0);
    }

    /// <summary>
    /// Does the same for a game item used as a material; both sides read nullable skill ids and
    /// turn null into 0.
    /// </summary>
    public bool IsFilterMatch(UserGameItemLargeData baseItem, UserGameItemLargeData source)
    {
        if (baseItem == null || source == null) return false;

        return IsFilterMatch(baseItem.normalSkillId.HasValue ? baseItem.normalSkillId.Value : 0,
           baseItem.activeSkillId.HasValue ? baseItem.activeSkillId.Value : 0, source.normalSkillId.HasValue ? source.normalSkillId.Value : 0, source.activeSkillId.HasValue ? source.activeSkillId.Value : 0);
    }


    /// <summary>
    /// Example under NormalMatch: base normal 12 and source normal 12 give true, while base normal
    /// 0 gives false whatever the source holds. Under FullMatch there is no 0 guard, so base 0/0
    /// against source 0/0 gives true.
    /// </summary>
    public bool IsFilterMatch(int baseNormalSkillId, int baseActiveSkillId, int sourceNormalSkillId, int sourceActiveSkillId)
    {
        bool isMatchNormalSkill = (baseNormalSkillId == sourceNormalSkillId);
        bool isMatchActiveSkill = (baseActiveSkillId == sourceActiveSkillId);

        switch (this.skillMatchingType)
        {
            case SkillMatchingType.FullMatch:
                return (isMatchNormalSkill && isMatchActiveSkill);
            case SkillMatchingType.NormalMatch:
                if (baseNormalSkillId == 0) return false;
                return isMatchNormalSkill;
            case SkillMatchingType.ActiveMatch:
                if (baseActiveSkillId == 0) return false;
                return isMatchActiveSkill;
            default:
                // Unknown matching types accept nothing.
                return false;
        }
    }

    public string FilterPrefixString(ElementalAttribute attribute)
    {
        // Returns the localized prefix for Red, Blue or Green; other attributes get an empty
        // string.
        switch (attribute)
        {
            case ElementalAttribute.Red:
                return Localization.instance.Get("easy_composition_filter_prefix_bat");
            case ElementalAttribute.Blue:
                return Localization.instance.Get("easy_composition_filter_prefix_glove");
            case ElementalAttribute.Green:
                return Localization.instance.Get("easy_composition_filter_prefix_spike");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// スキル名が一致しているかの是非.
    /// 未選択も「一致している」扱いにする.
    /// </summary>
    /// <returns>true 一致 / false 不一致</returns>
    /// <param name="skillData">Skill data.</param>
    private bool IsMatchSkillName(SkillData skillData)
    {
        // Strips every occurrence of the select_none text, so a filter that holds only that text,
        // or nothing, becomes empty and matches any item.
        string filterName = this.filterSkillName.Replace(Localization.instance.Get("select_none"), string.Empty);
        // スキルあり/filterornullチェック
        if (skillData != null && string.IsNullOrEmpty(filterName) == false)
        {
            // Compares the whole name exactly, with case-sensitive ordinal equality.
            return (skillData.name.Equals(filterName));
        }
        else
        {
            // Reached when there is no skill or no filter. No filter matches anything, even a
            // missing skill, while a set filter never matches a missing skill.
            return string.IsNullOrEmpty(filterName);
            // スキル名が未選択でスキルなし
        }
    }

    /// <summary>
    /// 守備位置
    /// </summary>
    /// <param name="skillData">Skill data.</param>
    public bool IsMatchSkillPlayerType(SkillData skillData)
    {
        // 「なし」と設定したスキルは何でもマッチする
        if (this.skillPlayerMatchingType == SkillPlayerType.None)
        {
            // None returns before the null check, so items with no skill also pass.
            return true;
        }

        if (skillData != null)
        {
            return (skillData.playerType == this.skillPlayerMatchingType);
        }
        else
        {
            // A required position can never be met by a missing skill.
            return false;
        }
    }

    /// <summary>
    /// 属性からアイテム種別を返す
    /// </summary>
    private ItemBase.ItemType AttributeToItemType(ElementalAttribute attribute)
    {
        switch (attribute)
        {
            case ElementalAttribute.Red:    return ItemBase.ItemType.Bat;
            case ElementalAttribute.Blue:   return ItemBase.ItemType.Glove;
            case ElementalAttribute.Green:  return ItemBase.ItemType.Spike;
            // Unlisted attributes fall back to Bat, so the search still runs on bats.
            default:                        return ItemBase.ItemType.Bat;
        }
    }

    /// <summary>
    /// コンポジション用にソートした一覧を返す
    /// </summary>
    public List<TrainingRoomGameItemDataSet> GetEasyCompositionList()
    {
        // 表用のリストを初期化
        ItemBase.ItemType itemType = this.AttributeToItemType(this.attribute);
        // Stays empty and is returned as is when no item passes the filter.
        List<TrainingRoomGameItemDataSet> easyBuildList = new List<TrainingRoomGameItemDataSet>();

        // 種類を絞りこむ
        List<UserGameItemLargeData> filterItems = MyUserData.Instance.userGameItems.FindAll(o => (o.masterData.type == itemType && this.IsFilterMatch(o)));

        if (filterItems.Count > 0)
        {
            // The first matching item's element decides which extensions are considered for every
            // base; only extensions of that element whose attachment id is null or 0 are kept.
            ElementalAttribute itemElement = filterItems[0].gameItem.elementalAttribute;
            // 拡張アイテム
            List<UserExtensionLargeData> extensionItems = MyUserData.Instance.userExtensions.FindAll(extension => (extension.elementalAttribute == itemElement && ((extension.attachedUserGameItemId.HasValue == false || extension.attachedUserGameItemId.Value == 0)))); // ロックはここではオミット

            // ユニークにスキルだけ
            List<UserExtensionLargeData> uniqueExtensionItems = new List<UserExtensionLargeData>();
            // Only the first unlocked material of each SameItem group is kept, so an identical material
            // never produces more than one row for the same base.
            foreach (UserExtensionLargeData extension in extensionItems)
            {
                if (extension.isLocked) continue;
                UserExtensionLargeData extensionData = uniqueExtensionItems.Find(m => (m != null && m.SameItem(extension)));
                if (extensionData != null) continue;

                uniqueExtensionItems.Add(extension);
            }

            // Both comparison lambdas below share this variable; each step overwrites it before
            // reading it, so no value carries over between comparisons.
            int compareResult = 0;

            // ソート
            filterItems.Sort(
            (first, second) =>
            {
                // グレード比較
                compareResult = (second.gameItem.GetSortGrade()).CompareTo(first.gameItem.GetSortGrade());
                // Sorts by higher GetSortGrade first, then by more experience, so among identical
                // bases the stronger one is processed first and claims its pairs.
                if (compareResult != 0) return compareResult;

                // 経験値比較
                compareResult = second.experiencePoint.CompareTo(first.experiencePoint);
                if (compareResult != 0) return compareResult;

                // Ties keep no defined order, because List.Sort is not stable.
                return 0;
            });

            List<TrainingRoomGameItemDataSet> sameItemList = new List<TrainingRoomGameItemDataSet>();
            // 組み合わせを合体
            foreach (var baseItem in filterItems) // 元
            {
                // Initial items, and bases whose extension slots are full, produce no rows.
                if (baseItem.isInitialItem) continue; // 初期アイテムはオミット

                if (baseItem.IsFullExtensionSlot() == false)
                {
                    // 同じ強化を使い回してないか優先使用チェック
                    TrainingRoomGameItemDataSet findSameExtensionItem = easyBuildList.Find(m => m.gameItem.SameItem(baseItem));
                    // Skips a base when an earlier base that SameItem treats as identical already
                    // produced a row; a look-alike that produced no rows blocks nothing.
                    if (findSameExtensionItem != null) continue;

                    // Every unique material is tried for each base, so the same extension can pair
                    // with several bases.
                    foreach (UserExtensionLargeData extension in uniqueExtensionItems) // 素材
                    {
                        //--素材チェック--
                        // ロック中の素材は使わない
                        if (extension.isLocked) continue;
                        // スキル（ポジション)一致しているか
                        if (IsFilterMatch(baseItem, extension) == false) continue;
                        // 素材AddCell
                        TrainingRoomGameItemDataSet extensionPair = new TrainingRoomGameItemDataSet();
                        // An extension-material row sets extensionData and leaves
                        // extensionGameItem null; the pull-down and the final sort tell the row
                        // kinds apart by these fields.
                        extensionPair.gameItem = baseItem;
                        extensionPair.extensionData = extension;
                        extensionPair.extensionGameItem = null;
                        easyBuildList.Add(extensionPair);
                    }

                    // GameItemを含んだ拡張
                    foreach (UserGameItemLargeData extensionItem in filterItems)
                    {
                        // 自分自身経験値アイテムは含まない
                        if (baseItem.id == extensionItem.id) continue;

                        // ベースアイテム以下のレアリティのアイテムのみ(レアリティ無視の拡張機能アイテムは無視)
                        if ((extensionItem.gameItem.IsExtensionGameItem() == false && (
                        extensionItem.isEquipped ||
                        extensionItem.isRegisteredEquipmentSet ||
                        extensionItem.isLocked ||
                        (extensionItem.isMaxExperiencePoint == false) ||
                        (baseItem.gameItem.grade < extensionItem.gameItem.grade)
                        ))) continue;

                        // 同じ強化を使い回してないか優先使用チェック
                        findSameExtensionItem = sameItemList.Find(m => (m.extensionGameItem != null && m.extensionGameItem.SameItem(extensionItem)));
                        // sameItemList holds only the current base's rows, so an identical
                        // material item is offered once per base but can appear again under
                        // another base.
                        if (findSameExtensionItem != null) continue;

                        // スキル（ポジション）一致しているか
                        if (IsFilterMatch(baseItem, extensionItem) == false) continue;

                        // 素材AddCell
                        TrainingRoomGameItemDataSet gameItemPair = new TrainingRoomGameItemDataSet();
                        // Materials reaching this point passed the eligibility test. Items whose
                        // IsExtensionGameItem is true skip that test entirely. Others must be
                        // unequipped, outside any equipment set, unlocked, at maximum experience
                        // and of a grade no higher than the base.
                        gameItemPair.gameItem = baseItem;
                        gameItemPair.extensionData = null;
                        gameItemPair.extensionGameItem = extensionItem;
                        easyBuildList.Add(gameItemPair);
                        sameItemList.Add(gameItemPair);
                    }
                    // Clearing after each base is what limits the duplicate check to one base.
                    sameItemList.Clear();
                }
            }

            // 優先度ソート
            easyBuildList.Sort(
            (first, second) =>
            {
                // 優先度
                compareResult = second.gameItem.priority.CompareTo(first.gameItem.priority);
                // Rows are ordered by their base first, with higher priority first.
                if (compareResult != 0) return compareResult;

                // 装備セットに登録アイテム
                compareResult = second.gameItem.isRegisteredEquipmentSet.CompareTo(first.gameItem.isRegisteredEquipmentSet);
                // Bool CompareTo ranks true above false, and second is compared to first, so rows
                // whose base is in an equipment set come first; for example, true.CompareTo(false)
                // is 1, which puts the second row ahead.
                if (compareResult != 0) return compareResult;

                // ロック中かロックしてないか
                compareResult = second.gameItem.isLocked.CompareTo(first.gameItem.isLocked);
                // Locked bases come before unlocked ones in the same way.
                if (compareResult != 0) return compareResult;

                // グレード比較
                compareResult = (second.gameItem.GetSortGrade()).CompareTo(first.gameItem.GetSortGrade());
                if (compareResult != 0) return compareResult;

                // スキルID比較
                int firstNormalSkillId = (first.gameItem.normalSkillId.HasValue ? first.gameItem.normalSkillId.Value : 0);
                int secondNormalSkillId = (second.gameItem.normalSkillId.HasValue ? second.gameItem.normalSkillId.Value : 0);

                compareResult = secondNormalSkillId.CompareTo(firstNormalSkillId);
                // Skill ids sort descending with missing ids as 0, so among otherwise tied rows,
                // bases with skills precede bases without them.
                if (compareResult != 0) return compareResult;

                // スキルID比較
                int firstActiveSkillId = (first.gameItem.activeSkillId.HasValue ? first.gameItem.activeSkillId.Value : 0);
                int secondActiveSkillId = (second.gameItem.activeSkillId.HasValue ? second.gameItem.activeSkillId.Value : 0);

                compareResult = secondActiveSkillId.CompareTo(firstActiveSkillId);
                if (compareResult != 0) return compareResult;

                // アイテムID比較
                compareResult = second.gameItem.gameItemId.CompareTo(first.gameItem.gameItemId);
                // Then game item id, weather attribute and total ability are compared, all
                // descending.
                if (compareResult != 0) return compareResult;

                // 天候補正属性（攻守走投）
                compareResult = (second.gameItem.gameItem.itemWeatherAttribute).CompareTo(first.gameItem.gameItem.itemWeatherAttribute);
                if (compareResult != 0) return compareResult;

                int firstValue = first.gameItem.GetTotalAllAbilityValue();
                int secondValue = second.gameItem.GetTotalAllAbilityValue();

                // アビリティ値比較
                compareResult = (secondValue).CompareTo(firstValue);
                if (compareResult != 0) return compareResult;

                //--最後に素材アイテムの比較--
                // アイテムの場合
                if (compareResult == 0 && second.extensionGameItem != null && first.extensionGameItem != null)
                {
                    // グレード比較
                    compareResult = (first.extensionGameItem.GetSortGrade()).CompareTo(second.extensionGameItem.GetSortGrade());
                    // When both rows hold material game items, lower-grade materials come first,
                    // the reverse of the base ordering, and then higher extensionPercent.
                    if (compareResult != 0) return compareResult;

                    compareResult = (second.extensionGameItem.gameItem.extensionPercent).CompareTo(first.extensionGameItem.gameItem.extensionPercent);
                    if (compareResult != 0) return compareResult;
                }

                // 経験値量順
                compareResult = second.gameItem.experiencePoint.CompareTo(first.gameItem.experiencePoint);
                // Base experience, descending.
                if (compareResult != 0) return compareResult;

                // 素材のアビリティ値比較
                int firstExtensionValue = 0;
                // Material ability comes from whichever material the row holds, and is 0 if it
                // holds neither.
                if (first.extensionGameItem != null)
                {
                    firstExtensionValue = first.extensionGameItem.GetTotalAllAbilityValue();
                }
                else if (first.extensionData != null)
                {
                    firstExtensionValue = first.extensionData.GetTotalAllAbilityValue();
                }

                int secondExtensionValue = 0;
                if (second.extensionGameItem != null)
                {
                    secondExtensionValue = second.extensionGameItem.GetTotalAllAbilityValue();
                }
                else if (second.extensionData != null)
                {
                    secondExtensionValue = second.extensionData.GetTotalAllAbilityValue();
                }

                compareResult = secondExtensionValue.CompareTo(firstExtensionValue);

                // Returns 0 for rows equal on every key, leaving them in no defined order.
                return compareResult;
            });
        }
        // A new list is built on each call; callers may re-sort it, as OnTapPullDown does.
        return easyBuildList;
    }
}
