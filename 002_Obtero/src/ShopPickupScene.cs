/*
 * Shows the items of one shop pickup as a sortable list beside the player's gold and coin totals.
 * InitWithParam stores the pickup id. InitAsync reads the title and items for that id from master
 * data, and the scene does not finish loading until a gold information request answers. StartScene
 * then sorts the parameters and fills the list a frame later. The sort menu changes _currentSort
 * through OnSelectSort, which rebuilds the list. Init registers the currency refresh with
 * ShopPurchaseProcess and Format removes it, so the two stay paired.
 */
using System.Collections;
using System.Collections.Generic;
using Obtero;
using UnityEngine;

public class ShopPickupScene : SceneRoot, IDisplayCoinAndGoldScene
{
    /// <summary>
    /// CoSetForSlide starts the slide animation for this many items once the item at index
    /// SLIDE_ITEM_NUM - 1, that is 6, has been added.
    /// </summary>
    private const int SLIDE_ITEM_NUM = 7;

    [SerializeField] private ListContainer _listContainer;
    [SerializeField] private SortMenuButton _sortMenuButton;
    [SerializeField] private NumberImage currentGoldNumber;
    [SerializeField] private NumberImage currentCoinNumber;

    private delegate int SortDelegate(OtherItemListItem.Param a, OtherItemListItem.Param b, Obtero.Const.SortOrder order);
    /// <summary>
    /// SortListParam uses _baseSort to break ties whenever the chosen sort type differs from it.
    /// _defaultSort is only the starting value given to _currentSort.
    /// </summary>
    private SortUtil.SortInfo _baseSort = new SortUtil.SortInfo(Obtero.Const.SortType.Kind, Obtero.Const.SortOrder.Ascending);
    private SortUtil.SortInfo _defaultSort = new SortUtil.SortInfo(Obtero.Const.SortType.Kind, Obtero.Const.SortOrder.Ascending);
    private SortUtil.SortInfo _currentSort;
    /// <summary>
    /// These are the sort types offered in the menu window that OnTapSort opens.
    /// </summary>
    private Obtero.Const.SortType[] _sortTypes = new Obtero.Const.SortType[] { Obtero.Const.SortType.Price, Obtero.Const.SortType.Kind };
    private List<ListItemParam> _paramList;
    private int _shopPickupId;
    private string _headerTitle;

    public override SpriteNameUtil.ColorType GetSystemMessageDialogColor ()
    {
        return SpriteNameUtil.ColorType.Blue;
    }

    public override BgmId bgmId {
        get {
            return BgmId.Shop;
        }
    }

    protected override CommonScene.NaviType GetNaviType ()
    {
        return CommonScene.NaviType.Empty;
    }

    public override CommonScene.HeaderType GetHeaderType ()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader ()
    {
        return _headerTitle;
    }

    public override void Awake ()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake ();
        _currentSort = _defaultSort.Clone ();
        // as the scene file wired: the sort button taps OnTapSort, the back button OnTapBack
        WireTaps(new GameObject[] { _sortMenuButton.gameObject }, new string[] { "OnTapSort" });
        WireTaps("OnTapBack");
        // as the scene file filled: the list's item prefab
        _listContainer.SetListItemPrefab(Resources.Load<OtherItemListItem>("OtherItemListItem"));
    }

    public override void InitWithParam (object sceneParam)
    {
        base.InitWithParam (sceneParam);
        // sceneParam must be a boxed int: null throws NullReferenceException and any other type
        // throws InvalidCastException.
        _shopPickupId = (int)sceneParam;
    }

    public override void Init ()
    {
        base.Init ();
        // Both purchase events refresh gold and coin here, and Format removes these same handlers.
        ShopPurchaseProcess.Instanse.AddCompleteEvent(UpdateCurrencyDisplay);
        ShopPurchaseProcess.Instanse.AddPurchaseCurrencyEvent(UpdateCurrencyDisplay);
    }

    public override void InitAsync(System.Action onComplete)
    {
        // The empty-list placeholder stays hidden until CoSetList has filled the list.
        _listContainer.NoItemRootSetActive(false);

        var data = Obtero.Common.MasterDataManager.GetShopPickupData(_shopPickupId);
        // Without master data for the id, _headerTitle is left as it was.
        if(data != null)
        {
            _headerTitle = data.title;
        }

        _paramList = new List<ListItemParam>();
        var items = Obtero.Common.MasterDataManager.GetPickupAllShopItems(_shopPickupId);
        foreach (var target in items)
        {
            var param = new OtherItemListItem.Param(target, 
                OtherItemListItem.PriceType.Buy, OtherItemListItem.SellType.Shop, OnSelectCell);
            _paramList.Add(param);
        }
        // Loading completes only once this request answers: both branches call base.InitAsync, and
        // the error branch then passes the metadata to the system message manager. The returned
        // amounts are not read here; the totals come from MyUserData.
        Obtero.Service.MarketServiceGenerated.New().GoldInformation(false,
            (int havingAmount, int free, int paid) =>
            {
                base.InitAsync(onComplete);
            },
            (Obtero.Models.Data.Metadata metadata) =>
            {
                base.InitAsync(onComplete);
                Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
            });
    }

    public override void StartScene ()
    {
        // The button and the totals are set before base.StartScene, and ShowList fills the list
        // afterwards.
        UpdateSortButton ();
        UpdateCurrencyDisplay();

        base.StartScene ();
        SlideObject.slideDirection = SlideObject.SlideDirection.Left;
        ShowList ();
    }

    public override void Format()
    {
        base.Format();

        ShopPurchaseProcess.Instanse.RemoveCompleteEvent(UpdateCurrencyDisplay);
        ShopPurchaseProcess.Instanse.RemovePurchaseCurrencyEvent(UpdateCurrencyDisplay);
    }

    public void UpdateGoldDisplay ()
    {
        currentGoldNumber.SetNumber (Obtero.Models.Data.MyUserData.Instance.gold);
    }

    public void UpdateCoinDisplay()
    {
        currentCoinNumber.SetNumber(Obtero.Models.Data.MyUserData.Instance.coin);
    }

    private void UpdateCurrencyDisplay()
    {
        UpdateGoldDisplay();
        UpdateCoinDisplay();
    }

    private void OnSelectCell(object data)
    {
        ShopPurchaseProcess.Instanse.ShowShopItemInformation((Obtero.Models.Data.ShopItemDataEntity)data, false);
    }

    private void ShowList()
    {
        StopCoroutine("CoSetForSlide");
        SortListParam();
        StartCoroutine(CoSetList());
    }

    private IEnumerator CoSetList()
    {
        yield return new WaitForEndOfFrame();

        _listContainer.Set<OtherItemListItem>(_paramList, false);
        _listContainer.NoItemRootSetActive(true);
        _listContainer.Reposition (false, false, 0);
    }

    private IEnumerator CoSetForSlide()
    {
        var slideItemNum = SLIDE_ITEM_NUM;

        // The copy keeps the loop's count and order fixed even if _paramList is re-sorted while
        // this coroutine is paused.
        var list = new List<ListItemParam>(_paramList);

        _listContainer.Clear ();
        _listContainer.NoItemRootSetActive (false);

        // 初期化を待つ
        yield return new WaitForEndOfFrame ();

        var slideIndex = slideItemNum - 1;
        var inSlide = false;

        // Items are added one per frame. For 10 items, indices 0 to 5 are only added; at index 6
        // the whole list is repositioned and the slide starts for 7 items; indices 7 to 9 are each
        // repositioned from their own index.
        for (var i = 0; i < list.Count; i++) {
            var listItem = _listContainer.Add<OtherItemListItem> (list [i], false);

            // Activeでない場合、GetComponentがnullなのでUpdateが呼ばれない
            if (listItem.gameObject.activeSelf) {
                listItem.InitOriginalPosition ();
            }

            // Positionが反映されるのを待つ
            yield return 0;

            if (inSlide) {
                _listContainer.Reposition (false, false, i);
            } else if (i >= slideIndex) {
                yield return new WaitForEndOfFrame ();

                _listContainer.Reposition (false, true, 0);
                _listContainer.StartSlide (slideItemNum, false);

                inSlide = true;
            }

            yield return 0;
        }

        // With fewer than 7 items slideIndex is never reached, so the slide starts here once every
        // item is in place.
        if (!inSlide) {
            _listContainer.StartSlide (slideItemNum, false);
        }
    }

    private void SortListParam()
    {
        // Unknown sort types get SortDummy, which treats every pair as equal.
        var currentDelegate = GetSortDelegate(_currentSort.type);
        // The base sort breaks ties only when it is a different type, because sorting by Kind
        // needs no second pass over the same key.
        var defaultDelegate = (_currentSort.type != _baseSort.type) ? GetSortDelegate(_baseSort.type) : null;

        var currentOrder = _currentSort.order;
        var defaultOrder = _baseSort.order;

        if (defaultDelegate != null)
        {
            // For example, when sorting by Price ascending, two items both priced 100 compare
            // equal, so their Kind sortOrder, ascending, decides.
            _paramList.Sort((paramA, paramB) =>
            {
                var a = (OtherItemListItem.Param)paramA;
                var b = (OtherItemListItem.Param)paramB;

                var result = currentDelegate(a, b, currentOrder);
                if (result == 0)
                {
                    result = defaultDelegate(a, b, defaultOrder);
                }

                return result;
            });
        }
        else
        {
            _paramList.Sort((paramA, paramB) =>
            {
                var a = (OtherItemListItem.Param)paramA;
                var b = (OtherItemListItem.Param)paramB;

                return currentDelegate(a, b, currentOrder);
            });
        }
    }

    private SortDelegate GetSortDelegate(Obtero.Const.SortType type)
    {
        switch (type)
        {
            case Obtero.Const.SortType.Price:
                return SortPrice;
            case Obtero.Const.SortType.Kind:
                return SortKind;
            default:
                return SortDummy;
        }
    }

    private int SortPrice(OtherItemListItem.Param a, OtherItemListItem.Param b, Obtero.Const.SortOrder order)
    {
        return SortUtil.CompareInt(a.price, b.price, order);
    }

    private int SortKind(OtherItemListItem.Param a, OtherItemListItem.Param b, Obtero.Const.SortOrder order)
    {
        return SortUtil.CompareInt(a.sortOrder, b.sortOrder, order);
    }

    private int SortDummy(OtherItemListItem.Param a, OtherItemListItem.Param b, Obtero.Const.SortOrder order)
    {
        return 0;
    }

    private void OnTapSort()
    {
        Beltelio.Singleton<SceneManager>.Instance.AddScene<SortMenuWindow>(null,
            new SortMenuWindow.Param(_sortTypes, OnSelectSort, GetSystemMessageDialogColor()), false);
    }

    private void OnSelectSort(SortUtil.SortInfo sortInfo)
    {
        // Set stores the choice in _currentSort, and then the button and the list are redrawn.
        _currentSort.Set(sortInfo);
        UpdateSortButton();
        ShowList();
    }

    private void UpdateSortButton()
    {
        _sortMenuButton.SetSprite(_currentSort, false);
    }

    private void OnTapBack()
    {
        Beltelio.Singleton<SceneManager>.Instance.BackScene();
    }

    /// <summary>
    /// The device back button behaves the same as the on-screen back button.
    /// </summary>
    public override void OnAndroidBackButton()
    {
        OnTapBack();
    }
}
