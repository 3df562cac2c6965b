/*
 * Shows the reward list of an event-point scene: the player's current point total at the top and,
 * below it, every reward section followed by its products. InitWithParam reads all of this from
 * the EventRewardSceneBase passed as the scene param and flattens it into _itemDataList. The list
 * container then calls GetListItemObjectDelegate for each index to build a row from that list. The
 * delegate is attached in Awake and detached in Format.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;

public class EventRewardContentScene : SceneRoot
{
    /// <summary>
    /// One entry of the flattened list. data holds either a section, shown as a header row, or a
    /// product; isGet is only set for products.
    /// </summary>
    public struct ItemData
    {
        public object data;
        public bool isGet;
    }

    /// <summary>
    /// Passed as the item count to the slide-in coroutine started in StartScene.
    /// </summary>
    private const int NUM_SLIDE_ITEM = 12	;

    [SerializeField]
    private AutoGenerateScrollViewListContainer _listContainer;

    [SerializeField]
    private ScrollViewListContainerTextItem _sectionItemPrefab;

    [SerializeField]
    private ScrollViewListContainerProductItem _productItemPrefab;

    [SerializeField]
    private ScrollViewListContainerProductItem _productGetItemPrefab;

    [SerializeField]
    private UIPanel _listPanel;

    [SerializeField]
    private UILabel _valueName;

    [SerializeField]
    private NumberImage _value;

    [SerializeField]
    private UILabel _valuePrefix;

    [SerializeField]
    private UILabel _valueUnit;

    [SerializeField]
    private AlignObject _valueAlignObject;

    /// <summary>
    /// The visible list height: 920 when the device has a safe area, otherwise 876.
    /// </summary>
    private readonly int _listPanelHeight = (CameraManager.hasSafeArea ? 920 : 876);
    private List<ItemData> _itemDataList = new List<ItemData>();

    public override void Awake()
    {
        base.Awake();

        // The delegate is set before UpdateCacheSetting runs.
        _listContainer.getListItemObjectDelegate = GetListItemObjectDelegate;
        _listContainer.UpdateCacheSetting();
    }

    public override void InitWithParam(object sceneParam)
    {
        // The cast throws unless the param is an EventRewardSceneBase.
        EventRewardSceneBase scene = (EventRewardSceneBase)sceneParam;
        long pointValue = scene.GetPointValue();
        _valueUnit.text = scene.GetPointUnit();
        _valuePrefix.text = scene.GetPointPrefix();
        _valueName.text = scene.GetPointValueName();
        _value.SetNumber(pointValue);
        _valueAlignObject.Reposition();

        List<Obtero.Models.Data.EventSectionBase> eventSections = scene.GetEventSections();
        foreach(Obtero.Models.Data.EventSectionBase eventSection in eventSections)
        {
            _itemDataList.Add(new ItemData() {data = eventSection});
            long sectionPoint = eventSection.GetPoint();
            List<EventSectionProductBase> eventSectionProducts = scene.GetEventSectionProducts(eventSection.id);
            foreach(EventSectionProductBase eventSectionProduct in eventSectionProducts)
            {
                // A product counts as got when its section's point is non-negative and has been
                // reached. For example, 500 points against a 300-point section gives true, while a
                // section point of -1 always gives false.
                _itemDataList.Add(new ItemData() {data = eventSectionProduct, isGet = (sectionPoint >= 0) && (pointValue >= sectionPoint)});
            }
        }
        // Only the count is passed; rows are built on demand through the delegate.
        _listContainer.Set(_itemDataList.Count);

        base.InitWithParam(sceneParam);
    }

    public override void StartScene()
    {
        base.StartScene();

        if(_listPanel != null)
        {
            // The NGUI clip range is centre x, centre y, width, height. Centring y at minus half
            // the height puts the top edge at 0: a height of 876 gives a centre of -438 and a span
            // from 0 to -876.
            _listPanel.clipRange = new Vector4(0f, _listPanelHeight * -0.5f, _listPanel.clipRange.z, _listPanelHeight);
        }

        StartCoroutine(UIAnimationUtil.CoListContainerItemSlideAnimation(_listContainer, NUM_SLIDE_ITEM));
    }

    public override void Format()
    {
        _listContainer.Clear();
        _listContainer.getListItemObjectDelegate = null;

        base.Format();
    }

    private IScrollViewListContainerItem GetListItemObjectDelegate(int index)
    {
        ItemData itemData = _itemDataList[index];
        if(itemData.data is Obtero.Models.Data.EventSectionBase)
        {
            Obtero.Models.Data.EventSectionBase eventSection = (Obtero.Models.Data.EventSectionBase)itemData.data;

            // Section rows use the text prefab and show the section's name.
            ScrollViewListContainerTextItem item = (ScrollViewListContainerTextItem)_listContainer.GetListItemObject(_sectionItemPrefab);
            item.SetUp(eventSection.GetName());

            return item;
        }
        else
        {
            EventSectionProductBase product = (EventSectionProductBase)itemData.data;
            ItemBase itemBase = product.GetItemBase();
            // Products without an item base get an empty explanation.
            string itemExplanation = itemBase != null ? itemBase.explanation : string.Empty;
            // Got rewards use their own prefab rather than a flag on a shared one.
            ScrollViewListContainerProductItem prefabItem = itemData.isGet ? _productGetItemPrefab : _productItemPrefab;
            ScrollViewListContainerProductItem item = (ScrollViewListContainerProductItem)_listContainer.GetListItemObject(prefabItem);
            item.SetUp(product, new string[] { product.GetProductName(), itemExplanation });

            return item;
        }
    }
}
