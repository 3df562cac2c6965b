/*
 * Hosts the exchange sequence as a scene. The static Play overloads pack their arguments into a
 * SceneParam and add the scene through the scene manager, which passes the param to InitWithParam.
 * StartScene fades a white shield in, calls the fade-in callback, sets up the sequence and the
 * result text, fades the shield out and plays the sequence. A background tap skips a running
 * sequence; after it finishes, a tap fades to white, calls the fade-out callback, releases the
 * held icon and removes the scene. The two public flags are shared with
 * CollectionExchangeAnimation, which sets them when its sequence starts.
 */
using UnityEngine;
using Obtero;
using static Obtero.Const;
using Holoville.HOTween;
using Obtero.Models.Data;
using System.Collections.Generic;
using Holoville.HOTween.Core;

public class CollectionExchangeAnimationScene : SceneRoot {

    public delegate void OnComplete();

    [SerializeField] private UIPanel _whiteOutShield;
    [SerializeField] private AnimationPrefab _exchaneAnimationPrefab;
    [SerializeField] private GameObject _itemInfoDialog;
    [SerializeField] private GameObject _gameItemInfos;
    [SerializeField] private GameObject _itemInfos;
    [SerializeField] private GameObject _cardTitle;
    [SerializeField] private UILabel _itemName;
    [SerializeField] private UILabel _itemDescription;
    [SerializeField] private EquipStatusView _itemEquipParameters;
    [SerializeField] private ExperiencedItemParameters _itemExpParameters;
    [SerializeField] private PlayerAvatarAnimation _playerAvatarAnimationPrefab;

    private SceneParam _sceneParam;
    private CollectionExchangeAnimation _exchangeAnimation;

    /// <summary>
    /// isAnimationFinish is true after ResetAnimation and after the sequence completes, and false
    /// while the sequence runs. isCanSkip becomes true when the sequence starts and is cleared by
    /// the closing tap, so repeated taps cannot start a second close.
    /// </summary>
    public bool isAnimationFinish;
    public bool isCanSkip;

    private class SceneParam {
        public Obtero.Const.FieldingPositionType fieldingPositionType;
        public PlayerAvatarAnimationData avatarAnimationData;
        public List<int> itemIds;
        /// <summary>
        /// Set to true only by the medal overload of Play.
        /// </summary>
        public bool itemIsMedal = false;
        public ProductEntity incentive;
        public OnComplete onFadeInComplete;
        public OnComplete onFadeOutComplete;
        public OnComplete onComplete;
    }

    public static void Play(
        Obtero.Const.FieldingPositionType fieldingPositionType,
        PlayerAvatarAnimationData avatarAnimationData,
        List<CollectionItemData> collectionItems,
        ProductEntity incentive,
        OnComplete onFadeInComplete,
        OnComplete onFadeOutComplete,
        OnComplete onComplete) {
        //アイテム情報リストの作成
        List<int> itemIdList = new List<int>();
        // Ids keep the order of collectionItems, and that order decides which icon slot each one
        // fills.
        foreach (CollectionItemData collectionItem in collectionItems) {
            itemIdList.Add(collectionItem.itemId);
        }

        SceneParam sceneParam = new SceneParam();
        sceneParam.fieldingPositionType = fieldingPositionType;
        sceneParam.avatarAnimationData = avatarAnimationData;
        sceneParam.itemIds = itemIdList;
        sceneParam.incentive = incentive;
        sceneParam.onFadeInComplete = onFadeInComplete;
        sceneParam.onFadeOutComplete = onFadeOutComplete;
        sceneParam.onComplete = onComplete;

        Beltelio.Singleton<SceneManager>.Instance.AddScene<CollectionExchangeAnimationScene>(sceneParam: sceneParam);
    }

    //メダル専用。アイテム情報を渡す場合は↑に追加
    public static void Play(
        Obtero.Const.FieldingPositionType fieldingPositionType,
        PlayerAvatarAnimationData avatarAnimationData,
        ProductEntity incentive,
        OnComplete onFadeInComplete,
        OnComplete onFadeOutComplete,
        OnComplete onComplete) {

        //メダルは1固定
        List<int> itemIdList = new List<int> { 0 };

        // The single 0 entry only makes one icon slot visible. Its value is unused because medal
        // mode calls SetMedalData(1) instead of SetItemData.
        SceneParam sceneParam = new SceneParam();
        sceneParam.fieldingPositionType = fieldingPositionType;
        sceneParam.avatarAnimationData = avatarAnimationData;
        sceneParam.itemIds = itemIdList;
        sceneParam.incentive = incentive;
        sceneParam.onFadeInComplete = onFadeInComplete;
        sceneParam.onFadeOutComplete = onFadeOutComplete;
        sceneParam.onComplete = onComplete;
        sceneParam.itemIsMedal = true;

        Beltelio.Singleton<SceneManager>.Instance.AddScene<CollectionExchangeAnimationScene>(sceneParam: sceneParam);
    }

    public override void Awake() {
        base.Awake();
        // The scene file pointed the animation holder at the exchange animation's prefab and wired
        // the background's tap.
        _exchaneAnimationPrefab.SetAnimationPrefab(Resources.Load<CollectionExchangeAnimation>("CollectionExchangeAnimation"));
        // Taps on this object reach OnBackgroundClick by method name through UIButtonMessage.
        // Renaming that method would silently disconnect the tap.
        GameObject background = new GameObject("_background");
        background.transform.parent = transform;
        UIButtonMessage m = background.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnBackgroundClick";
    }

    public override void Init() {
        base.Init();

        // Leaves the shield active at alpha 0, hides the dialog and parks the animation prefab at
        // (1000,1000) until InitAnimation brings it back.
        ResetAnimation();
    }

    public override void InitWithParam(object sceneParam) {
        base.InitWithParam(sceneParam);

        // The param must be the SceneParam built by one of the static Play overloads.
        _sceneParam = (SceneParam)sceneParam;
    }

    public override void StartScene() {
        base.StartScene();

        if (_sceneParam != null) {
            FadeInThenPlayAnimation();
        }
        else {
            Debug.LogError("SceneParam is null.");
            base.StartScene();
        }

        if (MyUserData.Instance.IsInFirstTutorial()) {
            Beltelio.Singleton<TutorialManager>.Instance.ChangeLayer(TutorialManager.TagName.TutorialGacha);
        }
    }

    /// <summary>
    /// 白スクリーンをフェードインさせるが、
    /// フェードさせ始めの時にもう演出を投げ込んでしまっている。白から演出がば〜〜っと始まる感じになる。
    /// </summary>
    private void FadeInThenPlayAnimation() {

        // The shield rises to full white over 0.7 s. At full white, the fade-in callback runs and
        // the sequence is set up, then the shield fades to 0 over 0.5 s and the sequence starts,
        // 1.2 s after StartScene.
        ChangeWhiteShieldAlpha(1.0f, 0.7f, () => {
            _sceneParam.onFadeInComplete?.Invoke();

            InitAnimation();
            ChangeWhiteShieldAlpha(0f, 0.5f, () => {
                PlayAnimation();
            });
        });
    }

    /// <summary>
    /// 演出のリセット。
    /// </summary>
    private void ResetAnimation() {
        isCanSkip = false;
        isAnimationFinish = true;
        _whiteOutShield.alpha = 0f;
        _whiteOutShield.gameObject.SetActive(true);
        _itemInfoDialog.SetActive(false);

        _exchaneAnimationPrefab.transform.localPosition = new Vector3(1000f, 1000f, 0f);
    }

    /// <summary>
    /// 演出の初期化
    /// </summary>
    private void InitAnimation() {
        // Moves the prefab back from its parking position set in ResetAnimation.
        _exchaneAnimationPrefab.transform.localPosition = Vector3.one;

        // The prefab's animation must be the CollectionExchangeAnimation loaded in Awake for this
        // cast to succeed.
        _exchangeAnimation = (CollectionExchangeAnimation)_exchaneAnimationPrefab.animation;
        ProductEntity productEntity = _sceneParam.incentive;

        _exchangeAnimation.Setup(_sceneParam.avatarAnimationData, _sceneParam.itemIds, _sceneParam.itemIsMedal, productEntity, this);

        _itemName.text = productEntity.GetProductName();

        // The result text has three cases. A game item shows the equipment and experience panels.
        // An item shows its explanation and shows the card title only for the card category. Any
        // other product shows a localized string formatted with the product name as its only
        // argument.
        if (productEntity.productType == ProductType.GameItem) {
            _itemInfos.SetActive(false);
            _gameItemInfos.SetActive(true);
            GameItemData gameItemData = productEntity.GetGameItem();
            _itemEquipParameters.ShowCurrentParams(_sceneParam.fieldingPositionType, gameItemData);
            _itemExpParameters.SetParameter(Obtero.Const.FieldingPositionType.None, null, gameItemData, productEntity.productParameters.normalSkillId, productEntity.productParameters.activeSkillId);
        }
        else {
            _itemInfos.SetActive(true);
            _gameItemInfos.SetActive(false);

            if (productEntity.productType == ProductType.Item) {
                ItemData itemData = productEntity.GetItem();
                _itemDescription.text = itemData.explanation;
                _cardTitle.SetActive(itemData.category == ItemData.Category.CardItem);
            }
            else {
                _cardTitle.SetActive(false);
                string productDescription = Localization.instance.Get("collection_exchange_result_sunfix");
                productDescription = string.Format(productDescription, productEntity.GetProductName());
                _itemDescription.text = productDescription;
            }
        }

    }

    private void PlayAnimation() {
        // Shows the dialog and marks the run finished. isCanSkip is still true from the sequence
        // start, so the next tap closes the scene.
        _exchangeAnimation.Play(() => {
            ShowItemInfosDialog();
            isAnimationFinish = true;
        });
    }

    private void ShowItemInfosDialog() {
        _itemInfoDialog.gameObject.SetActive(true);
        _itemInfoDialog.transform.localScale = Vector3.zero;

        // The dialog pops from scale 0 to 1 over 0.5 s with EaseOutBack overshoot.
        HOTween.To(_itemInfoDialog.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
    }

    /// <summary>
    /// Linear alpha tween on the shield, shared with the sequence's skip. A null onComplete is
    /// allowed.
    /// </summary>
    public void ChangeWhiteShieldAlpha(float alpha, float duration, OnComplete onComplete) {
        HOTween.To(_whiteOutShield, duration, new TweenParms().Prop("alpha", alpha).Ease(EaseType.Linear).OnComplete(() => {
            onComplete?.Invoke();
        }));
    }

    private void OnBackgroundClick() {
        // A tap when the run is finished and skipping is allowed closes the scene, and isCanSkip
        // is cleared first so taps during the 0.6 s fade do nothing. A tap while the sequence runs
        // outside the first tutorial skips it. A tap in any other state, such as while the
        // explanation board is open, does nothing.
        if (isAnimationFinish && isCanSkip) {
            isCanSkip = false;
            ChangeWhiteShieldAlpha(1.0f, 0.6f, () => {
                _sceneParam?.onFadeOutComplete?.Invoke();

                // Returns the icon target to its original parent before the scene is removed.
                _exchangeAnimation.DetachItem();
                Remove();
            });
        }
        else {
            if (!MyUserData.Instance.IsInFirstTutorial() && !isAnimationFinish) {
                _exchangeAnimation.SkipAnimation();
            }
        }
    }

    public override void Format() {
        // onComplete fires here when the scene is formatted, not when the sequence ends. Clearing
        // the param afterwards prevents a second Format from calling it again.
        _sceneParam?.onComplete?.Invoke();

        _sceneParam = null;

        base.Format();
    }
}
