/*
 * A bonus item that shows either a ratio number or an "up" icon, using event-specific atlas
 * sprites when they are available. UpdateAssetBundle uses the event's unique UI atlas if its
 * bundle is cached, otherwise the default single raid atlas. The one-argument Setup defaults to
 * icon mode. ShootDouble only hands off to the base shooting behaviour when the stored value is
 * positive.
 */
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Models.State;
using UnityEngine;

public class MiniGameUniqueBonus : MiniGameBonusItemBase
{
    [SerializeField] private string _iconSpriteName;
    [SerializeField] private string _txtSpriteName;
    [SerializeField] private Transform _numberTransform;
    [SerializeField] private UISprite _upIcon;
    [SerializeField] private AssetBundleSprite _assetbundleIcon;
    [SerializeField] private AssetBundleSprite _assetbundleText;
   
    private float _num;
   
    public void UpdateAssetBundle(int eventId)
    {
        var key = AssetInfo.FromEventUniqueUIAtlas(eventId);
        // If the event's bundle is not already cached, the default single raid atlas is used
        // instead of loading it.
        if (!Beltelio.Assets.AssetBundleDatabase.IsCached(key.AssetBundleName, Beltelio.Assets.AssetBundleLoadOptions.Default))
        {
            key = AssetInfo.GetDefaultSingleRaidUniqueUIAtlas();
        }
        _assetbundleIcon.UpdateSpriteName(key.AssetName, _iconSpriteName);
        _assetbundleText.UpdateSpriteName(key.AssetName, _txtSpriteName);
    }

    public override void Setup(float num)
    {
        Setup(num, false);
    }

    public void Setup(float num, bool isUseRatio)
    {
        _num = num;

        // Icon mode hides the number and shows the up icon. Ratio mode does the reverse and passes
        // the value on to the base setup.
        if (!isUseRatio)
        {
            _numberTransform.gameObject.SetActive(false);
            _shootTransform.gameObject.SetActive(false);
            _upIcon.gameObject.SetActive(true);
        }
        else
        {
            _numberTransform.gameObject.SetActive(true);
            _shootTransform.gameObject.SetActive(false);
            _upIcon.gameObject.SetActive(false);
            base.Setup(_num);
        }
    }

    public override void ShootDouble(Vector3 position, OnCompleteDelegate callback)
    {
        // In either mode, a value above 0 takes the base shoot. A value of 0 or below restores
        // icon mode and runs the callback at once, with no animation.
        if (_num > 0)
        {
            base.ShootDouble(position, callback);
        }
        else
        {
            _numberTransform.gameObject.SetActive(false);
            _shootTransform.gameObject.SetActive(false);
            _upIcon.gameObject.SetActive(true);
            if (callback != null)
            {
                callback();
            }
        }
    }
}
