/*
 * List row for one serial campaign. SetUp stores the param and, when it carries a value, loads the
 * campaign's banner from its asset bundle. It marks the row used up when the use count has reached
 * the usable maximum. Once the banner loads, it is either forced to a fixed size or made
 * pixel-perfect.
 */
using Beltelio;
using Obtero.Models.Data;
using UnityEngine;

public class CommonSerialCampaignListItem : ListItemBase
{
    public class SerialParam : ListItemParam
    {

        /// <summary>
        /// The campaign data is passed as the value that UpdateListItem reads back through
        /// listItemParam.val.
        /// </summary>
        public SerialParam(System.Action<object> onSelect, CommonSerialCampaignData serialData)
            : base(serialData, onSelect, null)
        {
        }
    }

    [SerializeField]
    private UISprite _bannerSprite;

    [SerializeField]
    private Button _button;

    [SerializeField]
    private GameObject _codedRoot;

    [SerializeField]
    private Vector2 _bannerFixSize = Vector2.zero;

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        if (listItemParam != null && listItemParam.val != null)
        {
            UpdateListItem();
        }
    }

    private void UpdateListItem()
    {
        var serialData = listItemParam.val as CommonSerialCampaignData;
        if (serialData == null) return;

        var bundleName = Obtero.Assets.AssetInfo.FromCommonSerialCampaignId(serialData.id).AssetBundleName;

        Obtero.Assets.UIAssetBundleExtensions
                    .Show(_bannerSprite, bundleName, SpriteNameUtil.GetCommonSerialCampaignAtlasName(serialData.id), SpriteNameUtil.commonSerialCampaignBanner)
                    .OnCompleted(OnCompleteSprite);

        // With both counts set and, e.g., 3 of 3 uses made, the button is disabled and the used
        // mark shown; when either count is null the row is enabled and the mark hidden.
        if (serialData.maxUsableCount != null && serialData.useSerialCount != null)
        {
            if (serialData.useSerialCount >= serialData.maxUsableCount)
            {
                _button.SetIsEnabledWithOption(false, false);
                _codedRoot.SetActive(true);
            }
        }
        else
        {
            _button.IsEnabled = true;
            _codedRoot.SetActive(false);
        }
    }

    private void OnCompleteSprite(Operation operation)
    {
        // A fixed size applies only when both components are non-zero; the default zero vector
        // keeps the sprite's native pixel size.
        if (_bannerFixSize.x != 0 && _bannerFixSize.y != 0)
        {
            _bannerSprite.width = (int) _bannerFixSize.x;
            _bannerSprite.height = (int) _bannerFixSize.y;
        }
        else
        {
            _bannerSprite.MakePixelPerfect();
        }
    }
}
