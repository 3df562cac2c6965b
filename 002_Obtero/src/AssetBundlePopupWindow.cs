/*
 * Shows a popup window whose content is an asset bundle named by the scene parameter.
 * InitWithParam stores that name. InitAsync resolves it with AssetInfo.FromEventPopup and loads
 * the prefab through a context taken from the scene manager or the bundle cache. If nothing loads,
 * it uses a child of _popupRoot that has the bundle's name. The chosen popup gets a PopObject and
 * runs the child setup passes before the base initialisation is signalled. If neither source
 * exists, an error dialog is shown and loading is cancelled.
 */
using System;
using Beltelio;
using Beltelio.Assets;
using Beltelio.Util;
using Obtero.Assets;
using Obtero.Common;
using UnityEngine;

public class AssetBundlePopupWindow : WindowSceneRoot
{
    private string _assetbundleName;
    [SerializeField]
    private Transform _popupRoot;
    private GameObject _popup;
    public override void InitWithParam(object sceneParam)
    {
        // sceneParam must be a string or null; any other type throws InvalidCastException here.
        _assetbundleName = (string)sceneParam;
        base.InitWithParam(sceneParam);
    }

    #region IContext
    /// <summary>
    /// Prefers the scene registered for this window type as the load context, and falls back to the
    /// asset bundle manager's cache context when no such scene is found.
    /// </summary>
    private IContext GetThisContext()
    {
        var sceneManager = SceneManager.Instance;
        IContext context = null;
        var type = typeof(AssetBundlePopupWindow);
        if (type != null)
        {
            context = sceneManager.GetScene(type);
        }
        if (context == null)
        {
            context = AssetBundleManager.GetContext(AssetBundleLoadOptions.Cache);
        }
        return context;
    }
    #endregion IContext

    public override void InitAsync(Action onComplete)
    {
        // With no name there is nothing to load, so initialisation completes at once and _popup
        // stays null.
        if (string.IsNullOrEmpty(_assetbundleName))
        {
            base.InitAsync(onComplete);
            return;
        }
        var assetInfo = AssetInfo.FromEventPopup(_assetbundleName);
        GetThisContext().BeginLoad<GameObject>(assetInfo.AssetBundleName, assetInfo.AssetName).ContinueWith(op => {
            // イベントポップアップはあるもの
            GameObject bundle = op.Result;
            if(bundle==null)
            {
                // ハードコードされたポップアップへ移行
                var hardTrans = _popupRoot.Find(assetInfo.AssetBundleName);
                if(hardTrans==null)
                {
                    // どっちも見つからなければエラーを投げる
                    Debug.LogError(assetInfo.AssetBundleName + "沒找到");
                    var dialogTitle = Localization.instance.Get("error_title");
                    var dialogMessage = MasterDataManager.GetErrorData(15021).message;
                    // base.InitAsync runs only in the dialog's callback, so the scene finishes
                    // initialising only after the dialog is dismissed and loading has been
                    // cancelled.
                    SystemMessageManager.Instance.OpenDialog(dialogTitle, dialogMessage, SystemMessageManager.DialogButtonType.Ok, null, SeId.Button, SystemMessageManager.DialogButtonType.None, null, SeId.Button, () =>
                    {
                        SceneManager.Instance.CancelLoading();
                        base.InitAsync(onComplete);
                    });
                    return;
                }
                // The found child is used in place, not cloned.
                _popup = hardTrans.gameObject;
            }
            else
            {
                // The clone is parented under _popupRoot, and its position and scale are reset so
                // it sits at the root's origin at unit size whatever the prefab stored.
                _popup = bundle.CloneGameObject(_popupRoot);
                _popup.transform.localPosition = Vector3.zero;
                _popup.transform.localScale = Vector3.one;
                
            }
            if (null != _popup)
            {
                // popObject is an inherited field; an existing PopObject on the popup is reused,
                // and one is added only when it is missing.
                popObject = _popup.GetComponent<PopObject>();
                if (null == popObject)
                {
                    popObject = _popup.AddComponent<PopObject>();
                }
            }

            UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(_popup);
            ComponentSetupper.FindAndAddComponentInChildren(_popup);
            // Buttons inside the popup are wired against this window's gameObject, so their
            // handlers resolve on this scene root.
            ComponentSetupper.FindAndSetupButtonInChildren(_popup, gameObject);
            ActiveSwitcherConditionProcess.FindAndSetReplaceFunctionInChildren(_popup);
            base.InitAsync(onComplete);
        });
    }

    /// <summary>
    /// Closing is never refused; the window closes and reports true.
    /// </summary>
    public override bool TryClose()
    {
        Close();
        return true;
    }
}
