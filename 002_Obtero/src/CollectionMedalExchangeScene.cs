/*
 * Runs the medal exchange screen. It lists the medal exchanges from master data, and a row tap
 * opens a product detail window whose exchange button is enabled only when the player's medals
 * cover the cost. A confirmed exchange calls the collection service. On success an exchange
 * animation plays: this scene's UI and the collection scene's UI are hidden and the common scene
 * is removed, then they are restored and the list is rebuilt. InitAsync must run before
 * StartScene, because StartScene uses the scenes it looks up, and a flag blocks back navigation
 * while the animation plays.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using Beltelio;
using Obtero;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Service;

public class CollectionMedalExchangeScene : SceneRoot
{
    public override void Awake()
    {
        // The header, navigation and the character's speech bar come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
        base.Awake();
        // The scene file gave the list its item prefab.
        _listContainer.SetListItemPrefab(Resources.Load<CollectionMedalExchangeListItem>("CollectionMedalExchangeListItem"));
    }

    private delegate void OnComplete();

    [SerializeField]
    private NumberImage _currentMedalNumber;

    [SerializeField]
    private ListContainer _listContainer;

    [SerializeField]
    private GameObject _noListItemRoot;

    [SerializeField]
    private SlideInOutObject _medalExchangeHeader;

    [SerializeField]
    private GameObject _uiRoot;

    [SerializeField]
    private UIAtlas _buttonAtlas;

    private bool _isPlayingExchangeAnimation;

    private CharacterSerifScene _characterSerif;

    private CollectionScene _collectionScene;

    private CollectionTopScene _collectionTopScene;

    private List<MedalExchangeLargeData> _medalExchangeList;

    public override string GetHeader()
    {
        return Localization.instance.Get("header_collection_medal_exchange");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    protected override FooterParam GetFooterParam()
    {
        return new FooterParam(CommonScene.FooterType.Empty);
    }

    /// <summary>
    /// The header starts slid out here so that StartScene can slide it in.
    /// </summary>
    public override void Init()
    {
        _uiRoot.SetActive(true);
        _medalExchangeHeader.SlideOut(true);

        base.Init();
    }

    public override void InitAsync(System.Action onComplete)
    {
        _characterSerif = Singleton<SceneManager>.Instance.GetScene<CharacterSerifScene>();
        _collectionTopScene = Singleton<SceneManager>.Instance.GetActiveScene<CollectionTopScene>();

        base.InitAsync(onComplete);
    }

    /// <summary>
    /// _collectionScene may be null; the fade handlers check it before use.
    /// </summary>
    public override void StartScene()
    {
        base.StartScene();

        _collectionScene = Singleton<SceneManager>.Instance.GetActiveScene<CollectionScene>();
        _medalExchangeHeader.SlideIn(false);

        // Points the top scene's global back action at OnBackScene and shows its back button.
        _collectionTopScene.onGlobalBack = OnBackScene;
        _collectionTopScene.SetGlobalNaviBackButton(true);

        ShowExchangeSerif();

        RefreshList();
    }

    private void MedalExchange(MedalExchangeLargeData medalExchange)
    {
        // Success plays the exchange animation, which later rebuilds the list; failure hands the
        // error metadata to the system message manager and leaves this screen's state as it was.
        CollectionServiceGenerated.New().MedalExchange(medalExchange.id, () => PlayExchangeAnimation(medalExchange), (metadata) => Singleton<SystemMessageManager>.Instance.HandleError(metadata));
    }

    private void PlayExchangeAnimation(MedalExchangeLargeData medalExchange)
    {
        // Set before the animation starts and cleared only in OnExchangeAnimationComplete, so
        // OnBackScene ignores back presses in between.
        _isPlayingExchangeAnimation = true;

        PlayerAvatarAnimationData animationPlayer = PlayerAvatarAnimationData.Create(MyUserData.Instance.mainPlayer, PlayerAvatarAnimationData.CostumeType.Normal);
        // The three callbacks hide the UI, restore it, and rebuild the list.
        CollectionExchangeAnimationScene.Play(MyUserData.Instance.mainPlayer.fieldingPositionType,animationPlayer, medalExchange.GetIncentiveData(), OnExchangeFadeInComplete, OnExchangeFadeOutComplete, OnExchangeAnimationComplete);
    }

    private void OnExchangeAnimationComplete()
    {
        RefreshList();
        _isPlayingExchangeAnimation = false;
    }

    private void OnExchangeFadeInComplete()
    {
        _uiRoot.SetActive(false);
        if (_collectionScene != null)
        {
            _collectionScene.ActiveUI(false);
        }

        // パーツ追加時にメダル数も変わっているので再セットする
        SetCurrentMedal();
        // The common scene removed here is added back in OnExchangeFadeOutComplete; the two calls
        // must stay paired.
        Singleton<SceneManager>.Instance.RemoveScene<CommonScene>();
    }

    private void OnExchangeFadeOutComplete()
    {
        _uiRoot.SetActive(true);
        if (_collectionScene != null)
        {
            _collectionScene.ActiveUI(true);
        }

        Singleton<SceneManager>.Instance.AddScene<CommonScene>();
    }

    #region event
    private void OnExchange(MedalExchangeLargeData medalExchange, bool enableExchange)
    {
        // Without enough medals only an information dialog opens, and no exchange is requested.
        if (!enableExchange)
        {
            string title = Localization.instance.Get("collection_cant_medal_exchange_title");
            string message = Localization.instance.Get("collection_cant_medal_exchange_message");
            DialogWindow.Open(title,message);
        }
        else
        {
            string title = Localization.instance.Get("collection_medal_exchange_confirm_title");
            string message = string.Format(Localization.instance.Get("collection_medal_exchange_confirm_message"), medalExchange.GetIncentiveData().GetProductName());

            // The No button has no action; only Yes calls MedalExchange.
            DialogWindow.Open(title, message,
                new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel, false),
                new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => MedalExchange(medalExchange), SeId.OK, true));
        }
    }

    private void OnShowIncentive(object val)
    {
        MedalExchangeLargeData medalExchange = (MedalExchangeLargeData)val;
        // A null value ends here; a non-null value of another type makes the cast throw.
        if (medalExchange == null) return;

        MedalExchangeIncentiveLargeData incentive = medalExchange.GetIncentiveData();

        // Checked when the window opens. With a cost of 100 medals, holding 100 enables the
        // exchange and holding 80 does not.
        bool enableExchange = medalExchange.medalAmount <= MyUserData.Instance.medal;

        // The same flag picks the button's sound, OK or Cancel, fills two of its boolean
        // arguments, and is captured for OnExchange.
        OpenProductDetailWindow(incentive, new Button.ButtonParams(
                "btn_txt_exchange",
                () => OnExchange(medalExchange, enableExchange), enableExchange ? SeId.OK : SeId.Cancel, enableExchange, _buttonAtlas, null, null, enableExchange));
    }

    private void OnBackScene()
    {
        // Back presses are ignored while the exchange animation plays.
        if (_isPlayingExchangeAnimation) return;

        _medalExchangeHeader.SlideOut(false);

        SlideToScene<CollectionTopScene>(SlideObject.SlideDirection.Right, null, false, true);
    }
    #endregion

    #region private method
    private void ShowExchangeSerif()
    {
        string serifMessage = Localization.instance.Get("collection_medal_exchange_serif");
        _characterSerif.character.PlayMessage(serifMessage);
    }

    private void RefreshList()
    {
        StartCoroutine(CoSetListThenSlide());
    }

    /// <summary>
    /// Builds the params first, clears the list and waits one frame. It then fills the list,
    /// scrolls to the start and slides it in from the left.
    /// </summary>
    private IEnumerator CoSetListThenSlide()
    {
        var listParams = GetListParams();
        _listContainer.Clear();
        yield return null;
        SetList(listParams);
        _listContainer.SetScrollValue(Vector2.zero);
        _listContainer.StartSlide(SlideObject.SlideDirection.Left);
    }

    private List<ListItemParam> GetListParams()
    {
        var medalExchanges = new List<MedalExchangeLargeData>(); ;

        medalExchanges = MasterDataManager.GetMedalExchanges();

        List<ListItemParam> listParams = new List<ListItemParam>();

        foreach (var medalExchange in medalExchanges)
        {
            var param = new CollectionMedalExchangeListItem.Param(medalExchange, OnShowIncentive);
            listParams.Add(param);
        }

        return listParams;
    }

    private void SetList(List<ListItemParam> listParams, bool isReposition = false)
    {
        // When master data has no exchanges, the empty-list object is shown.
        _noListItemRoot.SetActive(listParams.Count <= 0);

        // The medal count is refreshed on every list fill, and also after the exchange fade-in.
        SetCurrentMedal();

        _listContainer.Set<CollectionMedalExchangeListItem>(listParams, isReposition);
    }

    private void SetCurrentMedal()
    {
        _currentMedalNumber.SetNumber(MyUserData.Instance.medal);
    }
    #endregion
}
