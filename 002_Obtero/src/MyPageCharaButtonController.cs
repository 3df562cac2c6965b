/*
 * Loads a per-event prefab chosen by event id and, once loading finishes, clones it under this
 * object and runs the shared setup passes over its children.
 */
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero.Assets;
using UnityEngine;

/// <summary>
/// マイページの動的配置用controller
/// </summary>
public class MyPageCharaButtonController : BaseScript
{
  public void SetUpAssetCharaButton(int eventId)
  {
    // The event id selects the asset bundle and asset name to load.
    var info = AssetInfo.FormGroundCharaButton(eventId);
    
    //アセットの読み込み
    this.GetContext().BeginLoad<GameObject>(info.AssetBundleName, info.AssetName)
      .ContinueWith((operation) =>
      {
        // 読み込み完了時にオブジェクトが破棄済み、または結果がnullのときは何もしない
        GameObject prefab = operation.Result;
        if (!isDestroiedObject && prefab != null)
        {
          // The clone is parented to this transform before the setup helpers search its children.
          GameObject originalObject = ObjectUtil.CloneGameObject(prefab, transform);
          UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(originalObject);
          ComponentSetupper.FindAndSetupButtonInChildren(originalObject);
          ComponentSetupper.FindAndSetupAlignObjectInChildren(originalObject);
          ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(originalObject);
        }
      });
  }
}
