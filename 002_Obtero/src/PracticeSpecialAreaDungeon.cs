/*
 * Adds the dungeon as a special area in the practice area list and handles its selection.
 * AddAreaItem appends an item built from the dungeon practice data and maps the Dungeon type to a
 * new handler. Dictionary.Add throws if Dungeon is already a key, so it must run once per
 * dictionary. On selection, the caller is told NextSceneType.None; DungeonLogic is set up with the
 * event id and the practice player, and the switch to DungeonScene happens inside the common
 * scene's transition.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ダンジョンエリア選択処理.
/// </summary>
public class PracticeSpecialAreaDungeon : PracticeSpecialAreaItemBase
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
        PracticeListAreaItemBase.AreaItemParam areaParam = new PracticeListAreaItemBase.AreaItemParam(PracticeListAreaItemBase.AreaItemType.Dungeon, practiceState.dungeonPracticeData);

        // エリア追加処理.
        areaItemParams.Add(areaParam);

        // エリアタイプのダンジョンがデフォで対象とする.
        specialAreas.Add(PracticeListAreaItemBase.AreaItemType.Dungeon, new PracticeSpecialAreaDungeon());
    }

    /// <summary>
    /// Unlike the fishing handler, this reports NextSceneType.None and changes scenes itself.
    /// </summary>
    public override void OnSelectArea(ToggleListItem.ToggleItemParam toggleParam, SuccessDelegate onSuccess, Action reloadCurrentAreaList)
    {
        if(onSuccess != null)
        {
            onSuccess(PracticeListScene.NextSceneType.None);
        }

        // ダンジョンシーン.
        Obtero.Models.State.PracticeState practiceState = Obtero.Service.PracticeServiceGenerated.New().GetState();
        // The event id is read from the state at selection time, not from toggleParam.
        var practiceToDungeonEventId = practiceState.dungeonPracticeData.eventId;

        // ロジック初期化.
        DungeonLogic.Setup(practiceToDungeonEventId, Obtero.Models.Data.MyUserData.Instance.practicePlayer);

        // 演出付き遷移.
        var common = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<CommonScene>();
        // The scene change runs as the transition callback, after DungeonLogic.Setup above has
        // already run.
        common.StartTransition(delegate ()
        {
            Beltelio.Singleton<SceneManager>.Instance.ChangeScene<DungeonScene>();
        });
    }
}
