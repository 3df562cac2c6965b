/*
 * Shows the user's characters as a paged, sortable grid, with one item per existing player plus
 * one slot item per unlocked avatar that has no player yet. InitAsync builds _dataList, SortList
 * orders it with one of six comparators chosen by _currentSort, and _charaListPager is set up with
 * the list and a start page from FirstIndexOfPage. Tapping a player opens its profile. Tapping a
 * slot stores the avatar in AvatarService state and moves to the CreateNew view, whose create
 * button opens AddPlayerPositionScene and moves to the AddPlayer view. CreatedCharacter then turns
 * that slot into the new player, re-sorts and animates it, and OnGlobalNaviBack steps back through
 * these views.
 */
using System;
using System.Collections.Generic;
using static Obtero.Const;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Service;
using Beltelio;

public class CharaListScene : SceneRoot
{
    /// <summary>
    /// Scene parameter for InitWithParam; a non-null playerId makes InitAsync open the pager on the
    /// page holding that player.
    /// </summary>
    public class Param
    {
        public Param(long? playerId)
        {
            this.playerId = playerId;
        }

        public long? playerId { get; private set; }
    }

    /// <summary>
    /// Selects which of three stored positions _contentRoot sits at, and also decides the navi type
    /// and whether the page title shows.
    /// </summary>
    public enum ViewType
    {
        CharaList,
        CreateNew,
        AddPlayer
    }


    [SerializeField]
    private GameObject _contentRoot;

    [SerializeField]
    private CharaListPager _charaListPager;

    [SerializeField]
    private SortMenuButton _sortMenuButton;

    [SerializeField]
    private AvatarProfileCard _avatarProfileCard;

    /// <summary>
    /// Read by GetNaviType and OnGlobalNaviBack; only ChangeView writes it, and ChangeView ignores
    /// a request for the view already current.
    /// </summary>
    private ViewType _currentViewType;

    // 初期表示対象プレイヤーID.
    private long? initialPlayerId;

    /// <summary>
    /// InitAsync clones this into _currentSort, so later Set calls on the current sort never alter
    /// it and each init starts at rank, descending.
    /// </summary>
    private readonly SortUtil.SortInfo _defaultSort = new SortUtil.SortInfo(SortType.Rank, SortOrder.Descending);
    /// <summary>
    /// The sort keys offered by the menu window that OnTapSort opens.
    /// </summary>
    private SortType[] _sortTypes = { SortType.Rank, SortType.Total, SortType.FieldingType };
    private SortUtil.SortInfo _currentSort;

    /// <summary>
    /// Pager items for both players and free avatar slots, each a CharaListPagerItem.Param; sorted
    /// in place and handed to the pager every time it is set up.
    /// </summary>
    private List<DTFGridItemBase.GridItemParam> _dataList = new List<DTFGridItemBase.GridItemParam>();

    /// <summary>
    /// Local positions for _contentRoot, one per view, 1000 units apart along x; ChangeView moves
    /// the root to one of them.
    /// </summary>
    private static readonly Vector3 _addPlayerRootPosition = new Vector3(2000f, 0f, 0f);
    private static readonly Vector3 _createNewRootPosition = new Vector3(1000f, 0f, 0f);
    private static readonly Vector3 _charaListRootPosition = new Vector3(0f, 0f, 0f);

    public override BgmId bgmId
    {
        get { return BgmId.Common; }
    }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file wired the profile and sort buttons and the new character's create button (on its view) to these handlers.
        object[] taps = { "_profileButton", "OnTapProfile", _sortMenuButton.gameObject, "OnTapSort", "_createButton", "OnTapCreateNewCharacter" };
        // Entries come in pairs, a button (a name or an existing GameObject) followed by the
        // handler name it should call, so the loop steps by two.
        for (int i = 0; i < taps.Length; i += 2)
        {
            GameObject button = taps[i] as GameObject;
            // A name gets a new GameObject of that name; the pairs at i = 0 and 2 hang under this
            // scene, the pair at i = 4 under the avatar profile card.
            if (button == null) { button = new GameObject((string)taps[i]); button.transform.parent = i < 4 ? transform : _avatarProfileCard.transform; }
            // UIButtonMessage sends functionName to target, this scene, so the private handlers
            // below are reached by name.
            UIButtonMessage m = button.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = (string)taps[i + 1];
        }
        WireTaps("OnWikiLinkButtonClick"); // as the scene file wired: the wiki link button
    }

    public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
    {
        return SpriteNameUtil.ColorType.Blue;
    }

    public override bool triggerGC
    {
        get { return true; }
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_chara_list");
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        if(_currentViewType == ViewType.AddPlayer)
        {
            // キャラ追加の場合はチュートリアルの関係でNaviが出せない
            return CommonScene.NaviType.Empty;
        }

        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.MyPage;
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        // Any other parameter type, or none, leaves initialPlayerId unchanged, and InitAsync then
        // looks for player id 0.
        var param = sceneParam as Param;
        if(param != null)
        {
            initialPlayerId = param.playerId;
        }
    }

    public override void InitAsync(Action onComplete)
    {
        // Every init resets the sort to the default and updates the sort button's sprite to match.
        _currentSort = _defaultSort.Clone();
        _sortMenuButton.SetSprite(_currentSort);

        ChangeView(ViewType.CharaList);

        // Cleared so that a repeated init does not append to the items from an earlier run.
        _dataList.Clear();

        var avatarList = MyUserData.Instance.unlockedAvatars;
        var playerList = MyUserData.Instance.players;

        // index records insertion order, players first and then slots; every comparator uses it as
        // the final tie-break.
        var index = 0;

        PlayerLargeData mainPlayer = MyUserData.Instance.mainPlayer;
        PlayerLargeData practicePlayer = MyUserData.Instance.practicePlayer;

        // プレイヤーが存在するアバター
        foreach (var playerData in playerList)
        {
            // The last two flags mark the main player and the practice player by id.
            var param = new CharaListPagerItem.Param(
                OnClickCharaList,
                CharaListPagerItem.ItemType.Player,
                playerData.fieldingPositionType,
                playerData,
                playerData.id == mainPlayer.id,
                playerData.id == practicePlayer.id
                );

            param.index = index++;
            _dataList.Add(param);

            // Drops each unlocked avatar that already has this player's avatar, so the slot loop
            // below creates slots only for avatars without a player.
            avatarList.RemoveAll((v) => v.avatarId == playerData.avatarId);
        }

        // キャラ選択スロット（プレイヤーがいないアバター）
        foreach (var userUnlockedAvatarData in avatarList)
        {
            var param = new CharaListPagerItem.Param(
                OnClickCharaList,
                CharaListPagerItem.ItemType.Slot,
                FieldingPositionType.None,
                userUnlockedAvatarData);

            param.index = index++;
            _dataList.Add(param);
        }

        // Sorted before the pager sees the list, so the start page computed next matches the
        // displayed order.
        SortList();

        // base.InitAsync runs as the pager's completion callback, so the scene reports ready only
        // after the pager is set up; the start page is null when no player matches.
        _charaListPager.Setup(() => base.InitAsync(onComplete), _dataList, true, FirstIndexOfPage(initialPlayerId ?? 0L));
        _charaListPager.pagerEnable = true;
    }

    public override void Format()
    {
        _avatarProfileCard.Release();

        base.Format();
    }

    /// <summary>
    /// Moves _contentRoot to the view's position, shows the page title only for CharaList, and
    /// calls SetupGlobalNavi after _currentViewType is updated, because GetNaviType reads that
    /// field.
    /// </summary>
    public void ChangeView(ViewType view)
    {
        if(_currentViewType == view)
        {
            return;
        }

        _currentViewType = view;

        // These defaults cover a value outside the three cases: root at the origin and no title.
        Vector3 addPosition = Vector3.zero;
        bool isShowTitle = false;

        switch(view)
        {
            case ViewType.CharaList:
                addPosition = _charaListRootPosition;
                isShowTitle = true;
                break;
            case ViewType.CreateNew:
                addPosition = _createNewRootPosition;
                break;
            case ViewType.AddPlayer:
                addPosition = _addPlayerRootPosition;
                break;
        }

        _contentRoot.transform.localPosition = addPosition;

        CommonScene.Instance.EnablePageTitle(isShowTitle);
        SetupGlobalNavi();
    }

    void OnTapProfile()
    {
        SceneManager.Instance.ChangeScene<ProfileScene>();
    }

    /// <summary>
    /// Opens the position step of adding a player on top of this scene; AddScene's callback then
    /// moves to AddPlayer, whose navi type is Empty.
    /// </summary>
    void OnTapCreateNewCharacter()
    {
        SceneManager.Instance.AddScene<AddPlayerPositionScene>(() =>
        {
            ChangeView(ViewType.AddPlayer);    
        });
    }

    /// <summary>
    /// The window receives the allowed keys and calls OnSelectSort with the chosen sort.
    /// </summary>
    void OnTapSort()
    {
        SceneManager.Instance.AddScene<SortMenuWindow>(null,
            new SortMenuWindow.Param(_sortTypes, OnSelectSort));
    }

    void OnSelectSort(SortUtil.SortInfo sortInfo)
    {
        // A clear shield blocks input while the list is re-sorted and the pager rebuilt; the Setup
        // callback hides it again.
        ShieldManager.Instance.DisplayClearShield();

        // Set updates the existing _currentSort instance, which is separate from _defaultSort
        // because of the clone in InitAsync.
        _currentSort.Set(sortInfo);
        _sortMenuButton.SetSprite(_currentSort);
        SortList();

        // No start page is passed here, unlike in InitAsync and CreatedCharacter.
        _charaListPager.Setup(() => ShieldManager.Instance.HideClearShield(), _dataList);
    }

    /// <summary>
    /// The item's param decides the action: player data opens that player's profile on the Status
    /// tab, and unlocked-avatar data starts creating a player for that avatar. Once
    /// CreatedCharacter has swapped a slot's param for the new PlayerLargeData, tapping that item
    /// opens the profile instead.
    /// </summary>
    void OnClickCharaList(DTFGridItemBase baseItem)
    {
        var item = baseItem as CharaListPagerItem;
        if(item != null)
        {
            var param = item.GetParam();
            
            if(param.param is PlayerLargeData)
            {
                // プレイヤーのプロフィールへ
                var playerData = param.param as PlayerLargeData;
                var playerSceneParam = new ProfilePlayerScene.Param(0, playerData.id, ProfilePlayerScene.ContentsType.Status, false);
                SceneManager.Instance.ChangeScene<ProfilePlayerScene>(playerSceneParam);
            }
            else if (param.param is UserUnlockedAvatarLargeData)
            {
                // キャラ追加
                var avatarUnlockData = param.param as UserUnlockedAvatarLargeData;

                var userUnlockedAvatarId = avatarUnlockData.id;
                var avatarId = avatarUnlockData.avatarId;

                // Both ids go into the AvatarService state, and OnGlobalNaviBack clears that state
                // when the user backs out of CreateNew.
                AvatarService.New().GetState().avatarId = avatarId;
                AvatarService.New().GetState().userUnlockedAvatarId = userUnlockedAvatarId;
                _avatarProfileCard.SetUp(avatarId);

                ChangeView(ViewType.CreateNew);
            }
        }
    }

    /// <summary>
    /// Back goes one step at a time. CreateNew returns to the list. AddPlayer hands the press to
    /// whichever add-player step scene is active, checked in the order position, avatar name,
    /// check. In every other case the previous scene is restored.
    /// </summary>
    public override void OnGlobalNaviBack()
    {
        if(_currentViewType == ViewType.CreateNew)
        {
            AvatarService.New().GetState().Clear();
            ChangeView(ViewType.CharaList);
            return;
        }

        if (_currentViewType == ViewType.AddPlayer)
        {
            var positionScene = SceneManager.Instance.GetActiveScene<AddPlayerPositionScene>();
            if(positionScene != null)
            {
                positionScene.OnBackButtonClick();
                return;
            }

            var avatarNameScene = SceneManager.Instance.GetActiveScene<AddPlayerAvatarNameScene>();
            if(avatarNameScene != null)
            {
                avatarNameScene.OnBackButtonClick();
                return;
            }

            var checkScene = SceneManager.Instance.GetActiveScene<AddPlayerCheckScene>();
            if(checkScene != null)
            {
                checkScene.OnBackButtonClick();
                return;
            }
        }

        // 戻れるので戻る
        SceneManager.Instance.BackScene();
    }

    void OnWikiLinkButtonClick()
    {
        // The link opens only from the Yes button's callback; No has no callback and plays the
        // cancel sound effect.
        DialogWindow.Open(
            Localization.instance.Get("confirm"),
            Localization.instance.Get("transition_to_out_of_app_confirm_message"),
            new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel),
            new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => OpenLink(string.Empty))
            );
    }

    /// <summary>
    /// リストのソートしを行う.
    /// </summary>
    private void SortList()
    {
        // Picks one of six comparators from _currentSort's type and order; a type outside these
        // cases leaves _dataList in its current order.
        switch (_currentSort.type)
        {
            case SortType.Rank:
                if (_currentSort.order == SortOrder.Ascending)
                {
                    _dataList.Sort(SortRankA);
                }
                else
                {
                    _dataList.Sort(SortRankD);
                }
                break;
            case SortType.Total:
                if (_currentSort.order == SortOrder.Ascending)
                {
                    _dataList.Sort(SortTotalA);
                }
                else
                {
                    _dataList.Sort(SortTotalD);
                }
                break;
            case SortType.FieldingType:
                if (_currentSort.order == SortOrder.Ascending)
                {
                    _dataList.Sort(SortFieldingTypeA);
                }
                else
                {
                    _dataList.Sort(SortFieldingTypeD);
                }
                break;
        }
    }

    /// <summary>
    /// Orders by itemType's enum value, lower first, so each kind forms its own block and every
    /// comparator below sorts only within a block; both arguments must be CharaListPagerItem.Param.
    /// </summary>
    private int SortItemTypeInternal(DTFGridItemBase.GridItemParam a, DTFGridItemBase.GridItemParam b)
    {
        var typedA = a as CharaListPagerItem.Param;
        var typedB = b as CharaListPagerItem.Param;

        if (typedA.itemType > typedB.itemType)
            return 1;

        if (typedB.itemType > typedA.itemType)
            return -1;

        return 0;
    }

    /// <summary>
    /// Ascending by rank within a block, with equal ranks falling back to the insertion index; that
    /// keeps the result fixed even though List.Sort is not stable. Example: ranks 3, 1, 3 at
    /// indexes 0, 1, 2 sort to indexes 1, 0, 2.
    /// </summary>
    private int SortRankA(DTFGridItemBase.GridItemParam a, DTFGridItemBase.GridItemParam b)
    {
        var itemTypeSort = SortItemTypeInternal(a, b);
        if(itemTypeSort == 0)
        {
            var typedA = a as CharaListPagerItem.Param;
            var typedB = b as CharaListPagerItem.Param;

            if (typedA.rank > typedB.rank)
                return 1;

            if (typedB.rank > typedA.rank)
                return -1;

            // Indexes are small non-negative counters from InitAsync, so this subtraction cannot
            // overflow.
            return typedA.index - typedB.index;
        }

        return itemTypeSort;
    }

    /// <summary>
    /// Same shape as SortRankA, keyed on totalAbility.
    /// </summary>
    private int SortTotalA(DTFGridItemBase.GridItemParam a, DTFGridItemBase.GridItemParam b)
    {
        var itemTypeSort = SortItemTypeInternal(a, b);
        if(itemTypeSort == 0)
        {
            var typedA = a as CharaListPagerItem.Param;
            var typedB = b as CharaListPagerItem.Param;

            if (typedA.totalAbility > typedB.totalAbility)
                return 1;

            if (typedB.totalAbility > typedA.totalAbility)
                return -1;

            return typedA.index - typedB.index;
        }
        return itemTypeSort;
    }

    /// <summary>
    /// Same shape as SortRankA, keyed on positionType's enum value.
    /// </summary>
    private int SortFieldingTypeA(DTFGridItemBase.GridItemParam a, DTFGridItemBase.GridItemParam b)
    {
        var itemTypeSort = SortItemTypeInternal(a, b);
        if (itemTypeSort == 0)
        {
            var typedA = a as CharaListPagerItem.Param;
            var typedB = b as CharaListPagerItem.Param;

            if (typedA.positionType > typedB.positionType)
                return 1;

            if (typedB.positionType > typedA.positionType)
                return -1;

            return typedA.index - typedB.index;
        }

        return itemTypeSort;
    }

    /// <summary>
    /// Descending by rank: the key comparisons are flipped but the index tie-break still runs
    /// ascending. Example: ranks 3, 1, 3 at indexes 0, 1, 2 sort to indexes 0, 2, 1.
    /// </summary>
    private int SortRankD(DTFGridItemBase.GridItemParam a, DTFGridItemBase.GridItemParam b)
    {
        var itemTypeSort = SortItemTypeInternal(a, b);
        if (itemTypeSort == 0)
        {
            var typedA = a as CharaListPagerItem.Param;
            var typedB = b as CharaListPagerItem.Param;

            if (typedA.rank < typedB.rank)
                return 1;

            if (typedB.rank < typedA.rank)
                return -1;

            return typedA.index - typedB.index;
        }

        return itemTypeSort;
    }

    /// <summary>
    /// Descending mirror of SortTotalA, with the same ascending index tie-break.
    /// </summary>
    private int SortTotalD(DTFGridItemBase.GridItemParam a, DTFGridItemBase.GridItemParam b)
    {
        var itemTypeSort = SortItemTypeInternal(a, b);
        if (itemTypeSort == 0)
        {
            var typedA = a as CharaListPagerItem.Param;
            var typedB = b as CharaListPagerItem.Param;

            if (typedA.totalAbility < typedB.totalAbility)
                return 1;

            if (typedB.totalAbility < typedA.totalAbility)
                return -1;

            return typedA.index - typedB.index;
        }
        return itemTypeSort;
    }

    /// <summary>
    /// Descending mirror of SortFieldingTypeA, with the same ascending index tie-break.
    /// </summary>
    private int SortFieldingTypeD(DTFGridItemBase.GridItemParam a, DTFGridItemBase.GridItemParam b)
    {
        var itemTypeSort = SortItemTypeInternal(a, b);
        if (itemTypeSort == 0)
        {
            var typedA = a as CharaListPagerItem.Param;
            var typedB = b as CharaListPagerItem.Param;

            if (typedA.positionType < typedB.positionType)
                return 1;

            if (typedB.positionType < typedA.positionType)
                return -1;

            return typedA.index - typedB.index;
        }

        return itemTypeSort;
    }

    /// <summary>
    /// キャラ追加したときの後処理.
    /// </summary>
    /// <param name="unlockAvatarId">解放済みアバターのid</param>
    /// <param name="player">プレイヤーのパラメータ</param>
    public void CreatedCharacter(long unlockAvatarId, PlayerLargeData player)
    {
        // Turns the slot whose unlocked-avatar id equals unlockAvatarId into an AddPlayer item
        // holding the new player, re-sorts, opens the pager on that item's page and plays its
        // created animation; a null player returns before the shield is shown.
        if(player == null)
        {
            return;
        }

        // Input stays blocked from here until the created animation ends, or until the pager is
        // set up when no AddPlayer item is found.
        ShieldManager.Instance.DisplayClearShield();

        CharaListPagerItem.Param createdParam = null;

        var count = _dataList.Count;
        for (int i = 0; i < count; i++)
        {
            var item = _dataList[i] as CharaListPagerItem.Param;
            if (item == null)
            {
                continue;
            }

            if (item.itemType == CharaListPagerItem.ItemType.Slot)
            {   
                var unlockAvatar = item.param as UserUnlockedAvatarLargeData;
                if (unlockAvatar.id == unlockAvatarId)
                {
                    // Changing itemType moves the item to another block when SortList runs, since
                    // every comparator groups by itemType first.
                    item.itemType = CharaListPagerItem.ItemType.AddPlayer;
                    // With the player as param, later taps on this item open the profile instead
                    // of the create view.
                    item.param = player;

                    createdParam = item;

                    break;
                }
            }
        }

        SortList();

        // When no slot matched, createdParam is null, IndexOf returns -1 and the page is null.
        var page = FirstIndexOfPage(createdParam);

        _charaListPager.Setup(() =>
            {
                CharaListPagerItem targetItem = null;

                // Looks through the pager's current items for the first one of AddPlayer type;
                // when none is found the shield is hidden at once so that input is not left
                // blocked.
                var it = _charaListPager.items.GetEnumerator();
                while (it.MoveNext())
                {
                    var item = it.Current as CharaListPagerItem;
                    var param = item.GetParam();
                    if (param.itemType == CharaListPagerItem.ItemType.AddPlayer)
                    {
                        targetItem = item;
                        break;
                    }
                }

                if (targetItem != null)
                {
                    targetItem.PlayCreatedAnimation(() => ShieldManager.Instance.HideClearShield());
                }
                else
                {
                    ShieldManager.Instance.HideClearShield();
                }

            }, _dataList, true, page
            );
    }

    /// <summary>
    /// Finds the list index of the player with this id and rounds it down to its page start; slot
    /// items never match.
    /// </summary>
    private int? FirstIndexOfPage(long playerId)
    {
        var itemIndex = _dataList.FindIndex(v =>
        {
            var item = v as CharaListPagerItem.Param;
            if(item == null)
            {
                return false;
            }

            var player = item.param as PlayerLargeData;
            if(player == null)
            {
                return false;
            }

            return player.id == playerId;
        });

        return FirstIndexOfPage(itemIndex);
    }

    private int? FirstIndexOfPage(CharaListPagerItem.Param param)
    {
        return FirstIndexOfPage(_dataList.IndexOf(param));
    }

    /// <summary>
    /// Rounds an item index down to the first index of its page through integer division by
    /// showCount, and a negative index gives null. Example: showCount 6 and index 13 give 13 / 6 =
    /// 2, times 6 = 12.
    /// </summary>
    private int? FirstIndexOfPage(int itemIndex)
    {
        if(itemIndex <= -1)
        {
            return null;
        }

        return (itemIndex / _charaListPager.showCount) * _charaListPager.showCount;
    }
}
