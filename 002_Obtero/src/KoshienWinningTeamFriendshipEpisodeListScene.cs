/*
 * Shows the episode list as a sliding window of pages, so only part of a long master list is built
 * at once. InitAsync cuts the master episodes into pages of _pageMaxRows, fills the list with the
 * page holding the requested episode, and sets the head and tail page indexes to that page. Each
 * drag that ends at the top or bottom calls InsertToHead or AddToTail. These add one neighbouring
 * page, drop the page at the far end once more than _numMaxPages are shown, and scroll back to the
 * episode the user was looking at. Tapping an item opens its detail scene.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

public class KoshienWinningTeamFriendshipEpisodeListScene : SceneRoot
{
    private const int _pageMaxRows = 30;
    private const int _listSlideCount = 9;

    [SerializeField] private ListContainer _listContainer = null;

    /// <summary>
    /// The head and tail indexes mark the first and last pages of _pageData now in the list. The
    /// list holds every page between them, in order.
    /// </summary>
    private int _currentHeadPageIndex;
    private int _currentTailPageIndex;
    /// <summary>
    /// This is set only when the scene is opened with an int episode id, for example on return from
    /// the detail scene. It makes the list open on that episode with no slide-in.
    /// </summary>
    private int? _initTargetEpisodeId;
    private int _numMaxPages = 5;
    private List<List<KoshienWinningTeamFriendshipEpisodeData>> _pageData =
        new List<List<KoshienWinningTeamFriendshipEpisodeData>>();

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file's list held a TextListItem prefab, and it wired the contribution button.
        this._listContainer.SetListItemPrefab(Resources.Load<TextListItem>("TextListItem"));
        UIButtonMessage m = new GameObject("_contributionButton").AddComponent<UIButtonMessage>(); m.transform.parent = this.transform; m.target = this.gameObject; m.functionName = "OnTapContribution";
        base.Awake();
    }

    public override void Init()
    {
        // Subscribed here and removed in Format, so a scene that is initialised again does not
        // stack handlers.
        this._listContainer.onDragFinished += this.OnDragFinished;
        base.Init();
    }

    public override void Format()
    {
        this._listContainer.onDragFinished -= this.OnDragFinished;
        this._listContainer.Clear();
        // InitAsync only appends pages, so this clear keeps a reload from holding every page
        // twice.
        this._pageData.Clear();
        this._initTargetEpisodeId = null;
        base.Format();
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        if (sceneParam is int)
        {
            this._initTargetEpisodeId = (int)sceneParam;
        }
    }

    public override void InitAsync(Action onComplete)
    {
        int startPageIndex = 0;
        var progressPageData = new List<KoshienWinningTeamFriendshipEpisodeData>();

        foreach (var friendshipEpisode in MasterDataManager.koshienWinningTeamFriendshipEpisodes)
        {
            // The check runs before the episode is added, so the page index is the number of full
            // pages so far. With 30 rows, the 45th episode is met when one page exists, which
            // gives page 1 (episodes 31 to 60). The 30th episode still gives page 0.
            if (this._initTargetEpisodeId.HasValue && this._initTargetEpisodeId.Value == friendshipEpisode.id)
            {
                startPageIndex = this._pageData.Count;
            }
            progressPageData.Add(friendshipEpisode);
            if (progressPageData.Count == _pageMaxRows)
            {
                this._pageData.Add(progressPageData);
                progressPageData = new List<KoshienWinningTeamFriendshipEpisodeData>();
            }
        }
        // The last partial page is kept. Sixty-five episodes make pages of 30, 30 and 5.
        if (0 < progressPageData.Count)
        {
            this._pageData.Add(progressPageData);
        }

        var paramList = new List<ListItemParam>();
        if (0 < this._pageData.Count)
        {
            foreach (var friendshipEpisode in this._pageData[startPageIndex])
            {
                paramList.Add(CreateListItemParam(friendshipEpisode));
            }

            // With no episodes at all, this step is skipped and the list is set empty.
            this._currentHeadPageIndex = this._currentTailPageIndex = startPageIndex;
        }

        if (this._initTargetEpisodeId.HasValue)
        {
            // This passes true when a target episode exists, paired with ScrollTo. Without a
            // target, StartScene plays the slide-in instead.
            this._listContainer.Set<TextListItem>(paramList, true);
            this.ScrollTo(this._initTargetEpisodeId.Value);
        }
        else
        {
            this._listContainer.Set<TextListItem>(paramList, false);
        }

        base.InitAsync(onComplete);
    }

    public override void StartScene()
    {
        base.StartScene();
        if (!this._initTargetEpisodeId.HasValue)
        {
            this._listContainer.StartSlide(SlideObject.SlideDirection.Left, _listSlideCount);
        }
    }

    private void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
    {
        // This ignores drags during a scene change or on an empty list, because GetItemAt and the
        // page indexes are meaningless then.
        if (Singleton<SceneManager>.Instance.isChanging || this._listContainer.Count <= 0) return;

        if (verticalScrollValue <= 0.1f && this._currentHeadPageIndex > 0)
        {
            // The current first item is the scroll anchor. After the earlier page is inserted
            // above it, ScrollTo brings that item back into view instead of jumping to the new
            // top.
            var item = this._listContainer.GetItemAt(0);
            this.InsertToHead(this.GetEpisodeId(item));
        }
        else if (verticalScrollValue >= 1.0f && this._currentTailPageIndex < this._pageData.Count - 1)
        {
            var item = this._listContainer.GetCurrentScrollHeadItem();
            var head = this._listContainer.items.IndexOf(item);
            // The anchor is the item after the current scroll head, or the head itself when it is
            // last.
            var next = this._listContainer.GetItemAt(head + 1);
            this.AddToTail(this.GetEpisodeId(next != null ? next : item));
        }
    }

    private ListItemParam CreateListItemParam(KoshienWinningTeamFriendshipEpisodeData friendshipEpisode)
    {
        return new TextListItem.TextListItemParam(friendshipEpisode.title, this.OnMoveToDetail, friendshipEpisode);
    }

    private void InsertToHead(int scrollTargetEpisodeId)
    {
        if (this._currentHeadPageIndex <= 0) return;

        var headIndex = this._currentHeadPageIndex - 1;
        var tailIndex = this._currentTailPageIndex;
        // This caps the window. If head 3 and tail 7 show five pages, a new head of 2 makes six.
        // The page 7 items are then removed from the end and the tail becomes 6.
        if (this._numMaxPages < tailIndex - headIndex + 1)
        {
            var removeCount = this._pageData[tailIndex].Count;
            this._listContainer.RemoveRange(this._listContainer.Count - removeCount, removeCount, true, true, true);
            --tailIndex;
        }
        var playIndex = 0;
        foreach (var friendshipEpisode in this._pageData[headIndex])
        {
            // The insert position counts up from 0, so the page's episodes keep their order above
            // the old first item.
            this._listContainer.Insert<TextListItem>(
                playIndex++, true, false,
                this.CreateListItemParam(friendshipEpisode));
        }
        this._currentHeadPageIndex = headIndex;
        this._currentTailPageIndex = tailIndex;

        this._listContainer.Reposition();
        this.ScrollTo(scrollTargetEpisodeId);
    }

    private void AddToTail(int scrollTargetEpisodeId)
    {
        if (this._pageData.Count - 1 <= this._currentTailPageIndex) return;

        var headIndex = this._currentHeadPageIndex;
        var tailIndex = this._currentTailPageIndex + 1;
        // This mirrors InsertToHead. Adding a tail that makes more than _numMaxPages pages drops
        // the head page's items from the front and moves the head index on by one.
        if (this._numMaxPages < tailIndex - headIndex + 1)
        {
            var removeCount = this._pageData[headIndex].Count;
            this._listContainer.RemoveRange(0, removeCount, true, true, true);
            ++headIndex;
        }
        foreach (var friendshipEpisode in this._pageData[tailIndex])
        {
            this._listContainer.Add<TextListItem>(this.CreateListItemParam(friendshipEpisode));
        }
        this._currentHeadPageIndex = headIndex;
        this._currentTailPageIndex = tailIndex;

        this._listContainer.Reposition();
        this.ScrollTo(scrollTargetEpisodeId);
    }

    private void ScrollTo(int episodeId)
    {
        var listItem = this.GetListItem(episodeId);
        this._listContainer.ScrollToItem(listItem);
    }

    private ListItemBase GetListItem(int episodeId)
    {
        // -1 is what GetEpisodeId returns for a missing item, so no list item matches it.
        if (episodeId < 0) return null;
        foreach (var listItem in this._listContainer.items)
        {
            if (GetEpisodeId(listItem) == episodeId) return listItem;
        }
        return null;
    }

    private int GetEpisodeId(ListItemBase listItem)
    {
        if (listItem != null)
        {
            // This relies on every item's param value being the episode data that
            // CreateListItemParam put there.
            var friendshipEpisode = (KoshienWinningTeamFriendshipEpisodeData)listItem.currentListItemParam.val;
            return friendshipEpisode.id;
        }
        return -1;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_koshien_winning_team_friendship_episode");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.TitleWithBackground;
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    public override void OnGlobalNaviBack()
    {
        // When there is no earlier scene to go back to, this falls back to the town scene.
        if (!Singleton<SceneManager>.Instance.BackScene())
        {
            Singleton<SceneManager>.Instance.ChangeScene<TownScene>();
        }
    }

    private void OnMoveToDetail(object val)
    {
        // This passes the episode data itself, which the detail scene's InitWithParam accepts
        // along with an int id.
        Singleton<SceneManager>.Instance.ChangeScene<KoshienWinningTeamFriendshipEpisodeScene>(
            (KoshienWinningTeamFriendshipEpisodeData)val
        );
    }

    private void OnTapContribution()
    {
        Singleton<SceneManager>.Instance.ChangeScene<KoshienWinningTeamFriendshipEpisodeContributionScene>();
    }
}
