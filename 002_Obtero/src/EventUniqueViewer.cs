/*
 * Shows an event-specific background, plus the up text with the number image hidden, until the
 * expiry time passes; after that it slides out when a slider is set and deactivates itself.
 */
using System;
using UnityEngine;
using Beltelio.Assets;
using Obtero.Assets;

public class EventUniqueViewer : RemainingTimeViewer
{
    [SerializeField]
    private string _backgroundSpriteName;
    [SerializeField]
    private AssetBundleSprite _assetbundleBackground;

    [SerializeField]
    private NumberImage _number;
    [SerializeField]
    private UISprite _uptxt;

    /// <summary>
    /// 背景のUpdata
    /// </summary>
    /// <param name="eventId"></param>
    void UpdateAssetBundle(int eventId)
    {
        AssetInfo info = AssetInfo.FromEventUniqueUIAtlas(eventId);
        // The event's own atlas bundle is used only when it is already cached, and the default
        // single-raid atlas is used otherwise. In both cases the sprite name is the serialized
        // _backgroundSpriteName.
        _assetbundleBackground.UpdateSpriteName(AssetBundleDatabase.IsCached(info.AssetName, AssetBundleLoadOptions.Default) ? info.AssetBundleName : AssetInfo.GetDefaultSingleRaidUniqueUIAtlas().AssetBundleName , _backgroundSpriteName);
    }


    public void Setup(int eventId, DateTime? expiredAt, float ratio)
    {
        Setup(expiredAt);

        UpdateAssetBundle(eventId);

        //ユニーク前は上昇幅出す
        bool flg = (isExpired == false);

        if (flg)
        {
            _number.gameObject.SetActive(false);
            _uptxt.gameObject.SetActive(true);
        }
        else if (_slideInOut != null)
        {
            _slideInOut.SlideOut();
        }

        if (gameObject != null)
        {
            gameObject.SetActive(flg);
        }
    }
}
