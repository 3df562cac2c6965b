/*
 * Adds the team fishing area to the practice area list and handles its selection. AddAreaItem
 * appends an item with the fishing practice data and maps TeamFishing to a new handler;
 * Dictionary.Add throws on a duplicate key. On selection, FishingLogic.CheckExpired decides
 * whether fishing has expired and is given the list reload as its callback. If it has not expired,
 * the caller is told NextSceneType.TeamFishing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 釣りエリア選択イベント処理.
/// </summary>
public class PracticeSpecialAreaFishing : PracticeSpecialAreaItemBase
{
    /// <summary>
    /// エリアアイテム追加.
    /// </summary>
    /// <param name="areaItemParams"></param>
    /// <param name="specialAreas"></param>
    static public void AddAreaItem(List<PracticeListAreaItemBase.AreaItemParam> areaItemParams, Dictionary<PracticeListAreaItemBase.AreaItemType, PracticeSpecialAreaItemBase> specialAreas)
    {
        // 修練状態取得.
        Obtero.Models.State.PracticeState practiceState = Obtero.Service.PracticeServiceGenerated.New().GetState();
        PracticeListAreaItemBase.AreaItemParam areaParam = new PracticeListAreaItemBase.AreaItemParam(PracticeListAreaItemBase.AreaItemType.TeamFishing, practiceState.fishingPracticeData);

        // エリア追加処理.
        areaItemParams.Add(areaParam);
        specialAreas.Add(PracticeListAreaItemBase.AreaItemType.TeamFishing, new PracticeSpecialAreaFishing());
    }

    public override void OnSelectArea(ToggleListItem.ToggleItemParam toggleParam, SuccessDelegate onSuccess, Action reloadCurrentAreaList)
    {
        Obtero.Models.State.PracticeState practiceState = Obtero.Service.PracticeServiceGenerated.New().GetState();

        // 釣り期限切れチェック
        bool isExpired = FishingLogic.CheckExpired(practiceState.fishingPracticeData, delegate (Obtero.Models.Data.Metadata meta)
        {
            // The metadata passed in is ignored; the callback only reloads the current area list.
            reloadCurrentAreaList();
        });
        if (isExpired)
        {
            // An expired area never reports success, so no scene change is requested.
            return;
        }

        if (onSuccess != null)
        {
            onSuccess(PracticeListScene.NextSceneType.TeamFishing); 
        }
    }
}
