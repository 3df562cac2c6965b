/*
 * Lists team members' order wishes under a pitcher tab and a fielder tab. InitAsync opens on the
 * tab that matches the user's main player position and requests the member list. It fills the rows
 * for that position and only then completes the base init; on failure it completes with an empty
 * list. Each tab change rebuilds the rows from the stored list, swaps the column title and slides
 * the rows in the direction of travel. Tapping a row opens that member's profile dialog.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class TeamMemberOrderWishListScene : SceneRoot
{ 
    [SerializeField] private CharacterPicture _characterPicture;
    [SerializeField] private ScrollViewListContainer _listContainer;
    [SerializeField] private TeamMemberOrderWishListItem _itemPrefab;
    [SerializeField] private GameObject _noItemRoot;
    [SerializeField] private TabController _tabController;
    [SerializeField] private UILabel _columnPositionLabel;

    /// <summary>
    /// Assigned only inside the InitAsync callbacks; SetList iterates it, so it must be assigned
    /// before any tab change.
    /// </summary>
    private List<TeamMemberOrderWishData> _memberList;
    /// <summary>
    /// 0 for pitchers, 1 for fielders; read before each change to choose the slide direction.
    /// </summary>
    private int _currentTabIndex;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file held the pitcher and fielder tabs, reporting to OnSelectTab.
        _tabController.AddLabelTabs("_pitcherTab", "_fielderTab");
        _tabController.SetReceiver(gameObject, "OnSelectTab");
        // The scene file's row prefab was a prefab, not a row of the scene.
        Destroy(_itemPrefab.gameObject); _itemPrefab = Resources.Load<TeamMemberOrderWishListItem>("TeamMemberOrderWishListItem");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }
    public override string GetHeader()
    {
        return Localization.instance.Get("header_team_member_order_wish_list");
    }
    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }
    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.MyPage;
    }


    /// <summary>
    /// Only index 1 means fielders; 0 and any other index fall back to Pitcher.
    /// </summary>
    private FieldingPositionType GetFieldingPositionTypeByTabIndex(int index)
    {
        if (index == 1)
        {
            //野手
            return FieldingPositionType.Fielder;
        }
        return FieldingPositionType.Pitcher;
    }
    /// <summary>
    /// Inverse mapping: Fielder to 1 and every other type to 0, so Pitcher goes to 0 and back to
    /// Pitcher.
    /// </summary>
    private int GetTabIndexByFieldingPositionType(FieldingPositionType type)
    {
        if (type == FieldingPositionType.Fielder)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Every type other than Fielder gets the pitcher column text.
    /// </summary>
    private void UpdateColumnPositionLabel(FieldingPositionType type)
    {
        if (type == FieldingPositionType.Fielder)
        {
            _columnPositionLabel.text = Localization.instance.Get("team_member_order_wish_list_column_position_fielder");
        }
        else
        {
            _columnPositionLabel.text = Localization.instance.Get("team_member_order_wish_list_column_position_pitcher");
        }
    }

    /// <summary>
    /// Each param carries the member data as its value, which is what OnSelectListItem casts back.
    /// </summary>
    private List<ListItemParam> CreateListItemParamList(List<TeamMemberOrderWishData> list)
    {
        List<ListItemParam> paramList = new List<ListItemParam>();
        foreach (var item in list)
        {
            paramList.Add(new ListItemParam(item, OnSelectListItem, null));
        }
        return paramList;
    }


    public override void InitAsync(Action onComplete)
    {
        _characterPicture.SetUp(101, CharacterPicture.Size.Normal);


        // The opening tab follows the user's main player: a fielder opens on tab 1, any other
        // position on tab 0.
        var currentPosition = MyUserData.Instance.mainPlayer.fieldingPositionType;
        _currentTabIndex = GetTabIndexByFieldingPositionType(currentPosition);

        _tabController.ChangeTabView(_currentTabIndex, true);

        // 通信
        OrderWishServiceGenerated.New().TeamMemberList((members) =>
        {
            _memberList = members;
            // Rows are built before the base InitAsync, so the scene finishes loading with its
            // list in place.
            SetList(currentPosition);
            base.InitAsync(onComplete);
        },
        (metadata) =>
        {
            // On error the scene still completes its init so loading does not hang; _memberList
            // is left empty, so a later tab switch shows the empty state.
            _memberList = new List<TeamMemberOrderWishData>();
            base.InitAsync(onComplete);
            SystemMessageManager.Instance.HandleError(metadata);
        }
        );
    }

    private void SetList(FieldingPositionType fieldingPositionType)
    {
        List<IScrollViewListContainerItem> itemList = new List<IScrollViewListContainerItem>();

        foreach (var item in _memberList)
        {
            // Only members whose fielding position equals the given type get a row.
            if (item.playerData.fieldingPositionType == fieldingPositionType)
            {
                // Rows are obtained from the container through the prefab, and SetUp then sets
                // every part the row shows.
                var itemObj = (TeamMemberOrderWishListItem)_listContainer.GetListItemObject(_itemPrefab);
                itemObj.SetUp(item);
                itemList.Add(itemObj);
            }
        }
        // The empty-state object is shown exactly when no member matched.
        _noItemRoot.SetActive(itemList.Count == 0);


        // The rows are set, laid out, and the scroll view is reset, in that order, each time the
        // list is rebuilt.
        _listContainer.Set(itemList);
        _listContainer.Reposition();
        _listContainer.ResetScrollView();

        UpdateColumnPositionLabel(fieldingPositionType);
    }

    public override void StartScene()
    {
        base.StartScene();
        // On entering the scene the rows slide in with the Left direction.
        StartSlide(SlideObject.SlideDirection.Left);
    }

    private void OnSelectListItem(object val)
    {
        // val is the member data placed in the param, and its player id opens the profile dialog.
        var memberData = (TeamMemberOrderWishData)val;

        var property = new ProfileDialogWindow.ProfileDialogSetting(0, memberData.playerData.id);
        SceneManager.Instance.AddScene<ProfileDialogWindow>(null, property);
    }

    private void OnSelectTab(int tabIndex)
    {
        var nextType = GetFieldingPositionTypeByTabIndex(tabIndex);

        SlideObject.SlideDirection direction;
        {
            // Direction is taken before the index is stored: 0 to 1 gives Right, 1 to 0 gives
            // Left, and the same tab gives Right.
            direction = _currentTabIndex <= tabIndex ? SlideObject.SlideDirection.Right : SlideObject.SlideDirection.Left;
            _currentTabIndex = tabIndex;
        }

        SetList(nextType);
        StartSlide(direction);
    }

    private void StartSlide(SlideObject.SlideDirection slideDirection)
    {
        // The direction lives in a static on SlideObject and is set before the animation coroutine
        // starts.
        SlideObject.slideDirection = slideDirection;

        StartCoroutine(UIAnimationUtil.CoListContainerItemSlideAnimation(_listContainer, 8));
    }

    public override void OnGlobalNaviBack()
    {
        SceneManager.Instance.BackScene();
    }
}
