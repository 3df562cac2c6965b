/*
 * Runs the locker scene: a top menu and a cabinet (倉庫) list sit side by side under _slideRoot,
 * which slides left to show the list and back to zero to show the menu. _isShowCabinetList is the
 * shared state behind this: the scene parameter sets it, the cabinet button and navigation back
 * flip it, and the header, the speech line and the menu tap guards read it. Cabinet rows come from
 * the CabinetService state through SetCabinetList and CoSetCabinetList. Row taps lead to
 * CabinetScene, a rename window or a gold unlock flow, and a successful unlock rebuilds the list.
 * During the first tutorial, InitAsync runs a talk and spotlight instead of the slide setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LockerScene : SceneRoot
{
    #region Constants

    private const float _slideDuration = 0.3f; // スライド演出にかかる時間
    private const float _slideDistance = 1000f; // ロッカー→倉庫一覧にスライドする距離

    #endregion

    #region Serialize

    [SerializeField]
    private CharacterSerifScene.Param _characterSerifParam;

    [SerializeField]
    private Transform _slideRoot; // スライドで動かすオブジェクト

    [SerializeField]
    private GameObject _leagueLimit;

    [SerializeField]
    private ListContainer _cabinetList; // 倉庫一覧

    [SerializeField]
    private ItemAmountDisplay _gameItemAmount;

    #endregion
    #region 参照

    private CharacterSerifScene _characterSerif;

    #endregion

    /// <summary>
    /// Evaluates to (-1000, 0, 0): the root moves left by _slideDistance to show the cabinet list,
    /// while Vector3.zero shows the top menu.
    /// </summary>
    private readonly Vector3 _slidePosition = new Vector3(-_slideDistance, 0, 0);
    /// <summary>
    /// Set by InitWithParam and flipped by OnTapCabinet and OnGlobalNaviBack; CoSlideMenu reads it
    /// to pick its target position.
    /// </summary>
    private bool _isShowCabinetList; // 倉庫一覧を開いているか

    // リーグが中級以下かどうか
    private bool isLowerMiddle {
        get {
            // True when farmLeagueId is 1 or 2, or when it is 0 and league.id is 1. For example,
            // farmLeagueId 0 with league.id 2 gives false. The value controls whether _leagueLimit
            // is visible and whether OnTapCabinet refuses to open the list.
            return (Obtero.Models.Data.MyUserData.Instance.farmLeagueId == 0 && Obtero.Models.Data.MyUserData.Instance.league.id == 1)
                || Obtero.Models.Data.MyUserData.Instance.farmLeagueId == 1
                || Obtero.Models.Data.MyUserData.Instance.farmLeagueId == 2;
        }
    }

    public override BgmId bgmId { get { return BgmId.Common; } }

    public override void Awake()
    {
        // The header, navigation and the character's speech bar come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
        base.Awake();
        // The scene file wired the locker top's buttons (under the slid root) to these handlers.
        string[] taps = { "_equipButton", "OnTapEquip", "_avatarEquipButton", "OnTapAvaterEquip", "_otherButton", "OnTapOther",
            "_extensionAndSkillBookButton", "OnTapExtensionAndSkillBook", "_cabinetButton", "OnTapCabinet" };
        // taps holds pairs of object name and handler name, so the index steps by 2. Each pair
        // creates a child of _slideRoot whose UIButtonMessage calls the named method on this
        // GameObject, so the buttons move together with the slide.
        for (int i = 0; i < taps.Length; i += 2)
        {
            GameObject button = new GameObject(taps[i]); button.transform.parent = _slideRoot;
            UIButtonMessage m = button.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = taps[i + 1];
        }
        WireTaps("OnTapBack"); // as the scene file wired: the back button
        // The scene file gave the cabinet list its row prefab.
        _cabinetList.SetListItemPrefab(Resources.Load<LockerCabinetListItem>("LockerCabinetListItem"));
    }

    public override void Init()
    {
        base.Init();
        // With NGUI's hideInactive, inactive rows take no space in the table layout.
        _cabinetList.table.hideInactive = true;
        _leagueLimit.SetActive(isLowerMiddle);
        _gameItemAmount.Setup(Obtero.Const.ProductType.GameItem, true);
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // Only a bool parameter of true opens the scene directly on the cabinet list; null or any
        // other value opens the top menu.
        if (sceneParam != null && sceneParam is bool)
        {
            _isShowCabinetList = (bool)sceneParam;
        }
        else
        {
            _isShowCabinetList = false;
        }
    }

    public override void InitAsync(System.Action onComplete)
    {
        // In the first tutorial, the slide position and cabinet data are not touched. When the
        // talk closes, the spotlight goes to the first object tagged TutorialLocker, so at least
        // one such object must exist.
        if (Obtero.Models.Data.MyUserData.Instance.IsInFirstTutorial())
        {
            TutorialManager.Instance.ChangeCameraLayer();

            var targets = GameObject.FindGameObjectsWithTag(TutorialManager.TagName.TutorialLocker.ToString());

            var state = Obtero.Service.TutorialServiceGenerated.New().GetFirstTutorialState();
            TalkLargeScene.Open(state.storyInfo.lockerEquipmentWellcome, () =>
            {
                TutorialManager.Instance.SpotlightThenChangeLayer(targets[0].gameObject);
            });

            // base.InitAsync runs on both success and failure, so scene start-up finishes even
            // when the checkpoint call fails; on failure the error is handled afterwards.
            Obtero.Service.TutorialServiceGenerated.New().PassCheckPoint(
                Obtero.Service.TutorialService.CheckPoint.Locker,
                () => {
                    base.InitAsync(onComplete);
                },
                (Obtero.Models.Data.Metadata metadata) =>
                {
                    base.InitAsync(onComplete);
                    SystemMessageManager.Instance.HandleError(metadata);
                }
            );
        }
        else
        {
            // Placed instantly without a tween, so a scene opened on the cabinet list appears
            // already slid.
            _slideRoot.localPosition = _isShowCabinetList ? _slidePosition : Vector3.zero;
            if (_isShowCabinetList)
            {
                Obtero.Service.CabinetService service = Obtero.Service.CabinetServiceGenerated.New();
                CabinetState state = service.GetState();

                // When the state asks for a refresh, the list is fetched from the server before
                // rows are built; otherwise the cached state is used.
                if (state.isRefreshCabinetList)
                {
                    service.List(() =>
                    {
                        OpenCabinetHelpWindow();
                        SetCabinetList();
                        base.InitAsync(onComplete);
                    },
                    (Obtero.Models.Data.Metadata meta) =>
                    {
                        // On failure the scene still completes its start-up, but no list is built
                        // and the error is shown.
                        base.InitAsync(onComplete);
                        // ネットワークエラー
                        OnFailureAPI(meta);
                    });
                }
                else
                {
                    SetCabinetList();
                    base.InitAsync(onComplete);
                }
            }
            else
            {
                base.InitAsync(onComplete);
            }
        }
    }

    public override void StartScene()
    {
        base.StartScene();
        // The speech bar, a parent scene, is loaded after this scene's Init: it is set up once all have started.
        _characterSerif = SceneManager.Instance.GetScene<CharacterSerifScene>();
        _characterSerif.Setup(_characterSerifParam, null);
        // During the first tutorial the speech bar is set up but is not made to appear.
        if (Obtero.Models.Data.MyUserData.Instance.IsInFirstTutorial())
        {
        }
        else
        {
            CharacterSerifAppear();
        }
    }

    public override void Format()
    {
        // The cabinet rows are cleared before the base Format runs.
        _cabinetList.Clear();
        base.Format();
    }

    public override string GetHeader()
    {
        // The header text follows the current view: the cabinet list title or the plain locker
        // title.
        string key = _isShowCabinetList ? "header_locker_cabinet_list" : "header_locker";
        return Localization.instance.Get(key);
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return _isShowCabinetList ? CommonScene.HeaderType.Title : CommonScene.HeaderType.Title;
    }

    /// <summary>倉庫のAPI通信失敗時処理</summary>
    /// <param name="meta"></param>
    private void OnFailureAPI(Obtero.Models.Data.Metadata meta)
    {
        // ネットワークエラー
        SystemMessageManager.Instance.HandleError(meta);
    }

    /// <summary>キャラクターのセリフ表示</summary>
    private void CharacterSerifAppear()
    {
        // The speech line is chosen by the current view, and the same check runs again after each
        // slide.
        if (_isShowCabinetList)
            _characterSerif.Appear(Localization.instance.Get("locker_cabinet_serif"));
        else
            _characterSerif.Appear(Localization.instance.Get("locker_top_serif"));
    }

    /// <summary>メニューのスライド演出</summary>
    /// <returns></returns>
    private IEnumerator CoSlideMenu()
    {
        // The target comes from _isShowCabinetList, so callers set the flag before starting this
        // coroutine.
        Holoville.HOTween.Tweener tween = null;
        Vector3 slideRelativePosition = _isShowCabinetList ? _slidePosition : Vector3.zero;

        // The clear shield stays up for the length of the tween and is hidden once it completes.
        ShieldManager.Instance.DisplayClearShield();
        tween = Holoville.HOTween.HOTween.To(_slideRoot.transform, _slideDuration, new Holoville.HOTween.TweenParms().Prop("localPosition", slideRelativePosition).Ease(Holoville.HOTween.EaseType.EaseInOutExpo));

        // yield return 0 waits one frame between checks until the 0.3-second tween has finished.
        while (!tween.isComplete)
        {
            yield return 0;
        }

        ShieldManager.Instance.HideClearShield();
        ChangeHeader();
        CharacterSerifAppear();
        // Arriving at the list shows the help window and builds the rows; going back to the menu
        // empties the list.
        if (_isShowCabinetList)
        {
            OpenCabinetHelpWindow();
            SetCabinetList();
        }
        else
        {
            _cabinetList.Clear();
        }
    }


    /// <summary>倉庫ヘルプ画面を表示する</summary>
    private void OpenCabinetHelpWindow()
    {
        // 表示しない設定が記録されている場合は表示しない
        if (PlayerPrefs.HasKey("kwt_locker_cabinet_help_locked"))
        {
            // A stored value of 1 suppresses the window; a missing key or a value of 0 lets it
            // open.
            int cacheValue = PlayerPrefs.GetInt("kwt_locker_cabinet_help_locked");
            if (cacheValue == 1)
            {
                return;
            }
        }

        // SaveCabinetHelpWindowCheck is passed as the checkbox callback and stores the user's
        // choice.
        CheckBoxWindow.WindowParam param = new CheckBoxWindow.WindowParam(
            Localization.instance.Get("locker_cabinet_help_window_title"),
            Localization.instance.Get("locker_cabinet_help_window_message"),
            Localization.instance.Get("locker_cabinet_help_window_checkbox_message"),
            SaveCabinetHelpWindowCheck,
            null,
            new Button.ButtonParams("btn_txt_ok", null), null);
        SceneManager.Instance.AddScene<CheckBoxWindow>(null, param);
    }


    /// <summary>倉庫ヘルプ画面のチェック状態を記録する</summary>
    /// <param name="isChecked"></param>
    private void SaveCabinetHelpWindowCheck(bool isChecked)
    {
        // An unchecked box writes 0, so the help window opens again next time.
        int unlockValue = isChecked ? 1 : 0;
        // '倉庫ヘルプ画面は見ない'
        PlayerPrefs.SetInt("kwt_locker_cabinet_help_locked", unlockValue);
        PlayerPrefs.Save();
    }

    /// <summary>倉庫リストをセットする</summary>
    private void SetCabinetList()
    {
        // With no list in the state, the method returns and the rows already shown are left as
        // they are.
        CabinetState state = Obtero.Service.CabinetServiceGenerated.New().GetState();
        if (state.userCabinetList == null)
        {
            return;
        }

        _cabinetList.Clear();
        var itemParams = new List<ListItemParam>();

        // 既存倉庫リスト表示用データ作成
        foreach (Obtero.Models.Data.UserCabinetData cabinet in state.userCabinetList)
        {
            // Each unlocked cabinet row gets the deposit, remove and rename callbacks, a gold
            // value of 0 and no unlock callback.
            var param = new LockerCabinetListItem.Param
            (
                cabinet.id,
                cabinet.name,
                cabinet.totalItemAmount,
                cabinet.cabinetCapacity,
                cabinet.availableLeagueId,
                true, // unlockedCabinetなので、ロック状態ではない
                0,
                OnTapDeposit,
                OnTapRemove,
                OnTapRename,
                null
            );

            itemParams.Add(param);
        }

        // ロッカーにある未開封の倉庫 : 0Gの場合開封したとみなして表示 : 倉庫利用可能リーグレベル未達成も含めて表示
        if (state.lockedCabinet != null && state.lockedCabinet.gold == 0)
        {
            string name = string.Format("倉庫{0}", state.lockedCabinet.unit);
            var param = new LockerCabinetListItem.Param
            (
                state.lockedCabinet.id,
                name,
                0,                         // totalItemAmount
                600,  // 仕様上必ず残枠が空いているので固定値をセット
                state.lockedCabinet.availableLeagueId,
                true,
                state.lockedCabinet.gold,
                null,
                null,
                null,
                null
            );

            itemParams.Add(param);
        }

        // 未開封の倉庫
        if (state.lockedCabinet != null && state.lockedCabinet.availableLeagueId <= state.cabinetLeagueId)
        {
            var param = new LockerCabinetListItem.Param
            (
                state.lockedCabinet.id,
                string.Format("倉庫{0}", state.lockedCabinet.unit),
                0,
                0,
                state.lockedCabinet.availableLeagueId,
                false,
                state.lockedCabinet.gold,
                null,
                null,
                null,
                OnTapUnlockCabinet
            );

            itemParams.Add(param);
        }

        // The rows are applied in a coroutine so the list can be cleared and refilled one frame
        // later.
        StartCoroutine(CoSetCabinetList(itemParams));
    }

    IEnumerator CoSetCabinetList(List<ListItemParam> itemParams)
    {
        // Cleared again here, then filled after WaitForEndOfFrame. slideDirection is a static
        // field on SlideObject, so it is set right before StartSlide to make the rows slide in
        // from the left.
        _cabinetList.Clear();
        yield return new WaitForEndOfFrame();

        _cabinetList.Set<LockerCabinetListItem>(itemParams, false);

        SlideObject.slideDirection = SlideObject.SlideDirection.Left;

        _cabinetList.StartSlide(10, false);
    }

    /// <summary>倉庫一覧に表示されているアイテムのnode情報</summary>
    /// <param name="cabinetId"></param>
    /// <returns></returns>
    private LockerCabinetListItem GetCabinetListItem(long cabinetId, bool isUnlocked)
    {
        // A linear search that returns the first row matching both cabinetId and isUnlocked, which
        // tells apart rows sharing one id; it returns null when no row matches.
        foreach (LockerCabinetListItem item in _cabinetList.items)
        {
            if (item.cabinetId == cabinetId && item.isUnlocked == isUnlocked)
            {
                return item;
            }
        }

        return null;
    }

    #region タップ処理
    /// <summary>預けるボタンを押された時の処理</summary>
    /// <param name="cabinetId"></param>
    private void OnTapDeposit(long cabinetId)
    {
        // Deposit passes true and remove passes false to the same transition.
        ChangeSceneToCabinetScene(cabinetId, true);
    }

    /// <summary>下げるボタンを押された時の処理</summary>
    /// <param name="cabinetId"></param>
    private void OnTapRemove(long cabinetId)
    {
        ChangeSceneToCabinetScene(cabinetId, false);
    }

    /// <summary>倉庫画面へ遷移する</summary>
    /// <param name="cabinetId"></param>
    /// <param name="isDeposit"></param>
    private void ChangeSceneToCabinetScene(long cabinetId, bool isDeposit)
    {
        // 預ける/下げる時にリーグレベルで利用可能かどうかをチェックして、利用できない場合は遷移させない。
        // 一覧データと比較し、アイテムがなければ遷移させない。

        CabinetState state = Obtero.Service.CabinetServiceGenerated.New().GetState();
        // Both the state's cabinet data and a shown unlocked row are needed; if either is missing,
        // the tap does nothing.
        Obtero.Models.Data.UserCabinetData cabinetData = state.GetUserCabinetData(cabinetId);
        LockerCabinetListItem item = GetCabinetListItem(cabinetId, true);
        if (cabinetData == null || item == null)
        {
            return;
        }

        // For example, a cabinet with availableLeagueId 3 when cabinetLeagueId is 2 opens the
        // error dialog, which names the cabinet and the league it needs, and the scene does not
        // change.
        if (cabinetData.availableLeagueId > state.cabinetLeagueId)
        {
            // 「倉庫の利用できないエラー」
            string title = Localization.instance.Get("locker_cabinet_can_not_use_error_title");
            string message = string.Format(Localization.instance.Get("locker_cabinet_can_not_use_error_message_format"),
                cabinetData.name, Obtero.Common.MasterDataManager.GetLeagueData(cabinetData.availableLeagueId).name);
            DialogWindow.Open(title, message);
            return;
        }

        // The name comes from the list row, which rename updates. Each CabinetValue pairs the
        // content amount with the capacity for bats, gloves and spikes.
        CabinetScene.SceneParam param = new CabinetScene.SceneParam
        (cabinetId,
            item.cabinetName,
            isDeposit,
            new CabinetScene.CabinetValue(cabinetData.contentAmountBat, cabinetData.capacityBat),
            new CabinetScene.CabinetValue(cabinetData.contentAmountGlove, cabinetData.capacityGlove),
            new CabinetScene.CabinetValue(cabinetData.contentAmountSpike, cabinetData.capacitySpike)
        );
        SceneManager.Instance.ChangeScene<CabinetScene>(param);
    }

    /// <summary>倉庫名を変更するボタンを押された時の処理</summary>
    /// <param name="cabinetId"></param>
    private void OnTapRename(long cabinetId)
    {
        // The rename window receives the current name and 6 as its limit. On success, the row and
        // the cached state data both take the new name, so later list rebuilds and CabinetScene
        // parameters agree. The window closes after both success and failure.
        LockerCabinetListItem item = GetCabinetListItem(cabinetId, true);

        if (item == null)
        {
            return;
        }

        Button.ButtonParams cancelButtonParams = new Button.ButtonParams(
                Button.CommonButtonSpriteName.Close,
                null,
                SeId.Cancel);

        Button.ButtonParams submitButtonParams = new Button.ButtonParams(
                Button.CommonButtonSpriteName.Change,
                null,
                SeId.OK);

        UserInputLimitWindow.Open(
            Localization.instance.Get("locker_cabinet_rename_title"),
            item.cabinetName,
            6,
            Localization.instance.Get("locker_cabinet_raname_note"),
            cancelButtonParams,
            submitButtonParams,
            (name) => {
                // API : 倉庫名変更
                Obtero.Service.CabinetService service = Obtero.Service.CabinetServiceGenerated.New();
                service.RenameUnit(cabinetId, name,
                    () =>
                    {
                        item.UpdateName(name); // ListItemの更新
                        // 倉庫名更新
                        Obtero.Models.Data.UserCabinetData data = service.GetState().GetUserCabinetData(cabinetId);
                        data.name = name;
                        UserInputLimitWindow.CloseWindow(); // window閉じる
                    },
                    (Obtero.Models.Data.Metadata meta) =>
                    {
                        // ネットワークエラー
                        OnFailureAPI(meta);
                        UserInputLimitWindow.CloseWindow(); // window閉じる
                    });
            }
        );
    }

    /// <summary>倉庫を購入ボタンを押された時の処理</summary>
    /// <param name="cabinetId"></param>
    private void OnTapUnlockCabinet(long cabinetId)
    {
        // Gold is read before the purchase and passed to OnSuccsessUnlockCabinet as the amount
        // held before.
        int currentGold = Obtero.Models.Data.MyUserData.Instance.gold; // 購入前に所持していたG

        CabinetState state = Obtero.Service.CabinetServiceGenerated.New().GetState();

        LockerCabinetListItem item = GetCabinetListItem(cabinetId, false);

        // The locked cabinet must still be in the state, and its buy row (matched with isUnlocked
        // false) must be on screen.
        if (state.lockedCabinet == null || item == null)
        {
            return;
        }

        int unlockCabinetGold = state.lockedCabinet.gold;

        // ポケットGが倉庫開封に必要なゴールド未満の場合
        if (currentGold < unlockCabinetGold)
        {
            string message = string.Format(Localization.instance.Get("locker_cabinet_confirm_gold_purchase_note"), unlockCabinetGold, currentGold);
            Obtero.Logic.PurchaseLogic.Instance.OpenShortageDialog(
                Localization.instance.Get("locker_cabinet_confirm_gold_purchase_title"),
                Localization.instance.Get("locker_cabinet_confirm_gold_purchase_message"),
                message,
                Obtero.Logic.PurchaseLogic.CurrencyType.Gold, null, SpriteNameUtil.ColorType.Default);
            return;
        }

        // こっち側でロック中の倉庫情報を探してあったらＵＩを作る
        int afterPokeG = Obtero.Models.Data.MyUserData.Instance.gold;
        string unlockCabinetName = item.cabinetName;

        // The confirmation window receives the gold held now and 0. Only its action sends
        // UnlockByGold, reading the locked cabinet from the state captured above, with its id cast
        // to int.
        CabinetMultipurposeWindow.UnlockParam param = new CabinetMultipurposeWindow.UnlockParam(
                  Localization.instance.Get("locker_cabinet_unlock_title"),
                  string.Format(Localization.instance.Get("locker_cabinet_unlock_message"), unlockCabinetGold, unlockCabinetName),
                  false,
                  afterPokeG,
                  0,
                  () =>
                  {
                      // 倉庫の開封
                      Obtero.Service.CabinetService service = Obtero.Service.CabinetServiceGenerated.New();
                      service.UnlockByGold((int)state.lockedCabinet.id, state.lockedCabinet.unit,
                                           () =>
                                           {
                                               OnSuccsessUnlockCabinet(unlockCabinetName, currentGold);
                                           },
                                           OnFailureAPI
                                           );
                  }
         );

        CabinetMultipurposeWindow.Open(param);
    }

    /// <summary>倉庫を購入に成功した時のレスポンス用</summary>
    /// <param name="unlockCabinetName"></param>
    /// <param name="beforePokeG">ポケットＧ</param>
    private void OnSuccsessUnlockCabinet(string unlockCabinetName, int beforePokeG)
    {
        // 購入後の状態をＵＩに反映
        int afterPokeG = Obtero.Models.Data.MyUserData.Instance.gold;

        // The second window receives the gold after the purchase and the gold before it. Its
        // action rebuilds the list from the updated state.
        CabinetMultipurposeWindow.UnlockParam param = new CabinetMultipurposeWindow.UnlockParam(
            Localization.instance.Get("locker_cabinet_unlock_title"),
            string.Format(Localization.instance.Get("locker_cabinet_unlock_success_message"), unlockCabinetName),
            true,
            afterPokeG,
            beforePokeG,
            () =>
            {
                // 倉庫一覧を更新
                SetCabinetList();
            }
         );

        CabinetMultipurposeWindow.Open(param);
    }

    /// <summary>装備ボタンを押された時の処理</summary>
    private void OnTapEquip()
    {
        // The top menu handlers ignore taps while the cabinet list is shown.
        if (_isShowCabinetList)
            return;

        if (Obtero.Models.Data.MyUserData.Instance.IsInFirstTutorial())
        {
            // Before leaving during the tutorial, the layer change and the spotlight set up in
            // InitAsync are undone.
            TutorialManager.Instance.RevertLayer();
            TutorialManager.Instance.spotlight.Hide();
        }
        SceneManager.Instance.ChangeScene<EquipScene>();
    }

    /// <summary>アバター装備</summary>
    private void OnTapAvaterEquip()
    {
        if (_isShowCabinetList)
            return;
        SceneManager.Instance.ChangeScene<AvatarEquipScene>();
    }

    /// <summary>その他ボタンを押された時の処理</summary>
    private void OnTapOther()
    {
        if (_isShowCabinetList)
            return;
        LockerOtherScene.OpenOther(
            ItemListSceneBase.ListType.All
            );
    }

    /// <summary>拡張・スキルブックボタンを押された時の処理</summary>
    private void OnTapExtensionAndSkillBook()
    {
        if (_isShowCabinetList)
            return;
        LockerOtherScene.OpenExtensionAndSkillBook(
            ItemListSceneBase.ListType.All
            );
    }

    /// <summary>倉庫ボタンを押された時の処理</summary>
    private void OnTapCabinet()
    {
        // The state is read before the checks. _isShowCabinetList becomes true only after the data
        // is ready, so a failed fetch leaves the top menu in place.
        Obtero.Service.CabinetService service = Obtero.Service.CabinetServiceGenerated.New();

        CabinetState state = service.GetState();

        if (_isShowCabinetList)
        {
            return;
        }

        if (isLowerMiddle)
        {
            // 中級までは倉庫にアイテムを入れられない
            DialogWindow.Open(
                Localization.instance.Get("locker_cabinet_can_not_use_error_title"),
                Localization.instance.Get("locker_cabinet_error_message")
            );
            return;
        }

        // 倉庫データが無いか更新が必要なら、倉庫データをサーバから受け取る
        if (state.userCabinetList == null || state.userCabinetList.Count <= 0 || state.isRefreshCabinetList)
        {
            service.List(() =>
            {
                _isShowCabinetList = true;
                StartCoroutine(CoSlideMenu());
            },
            OnFailureAPI
            );
        }
        else
        {
            _isShowCabinetList = true;
            StartCoroutine(CoSlideMenu());
        }
    }
    #endregion

    /// <summary>
    /// Wired to the back button, this always leaves the scene, unlike the global navigation back
    /// below.
    /// </summary>
    private void OnTapBack()
    {
        SceneManager.Instance.BackScene();
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.MyPage;
    }

    public override void OnGlobalNaviBack()
    {
        // From the cabinet list, back slides to the top menu instead of leaving the scene; from
        // the top menu it leaves.
        if (_isShowCabinetList)
        {
            _isShowCabinetList = false;
            StartCoroutine(CoSlideMenu());
        }
        else
        {
            SceneManager.Instance.BackScene();
        }
    }
}
