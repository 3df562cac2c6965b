/*
 * A page of up to three player slots in the practice player pager. Awake creates the slots from a
 * Resources prefab, and Set stores the page's players. Avatars are set up only while the page is
 * within one page of the current page, and released when a page change moves it further away.
 * _isAvatarSetUpped keeps SetUpAllAvatars and ReleaseAllAvatars from running twice in a row.
 */
using Obtero.Models.Data;
using System.Collections.Generic;
using UnityEngine;

public class PracticePlayerPageContent : PageContent
{
    public class PageParam
    {
        public List<PlayerLargeData> players;
        public PracticePlayerPageManager.OnSelect onSelect;
    }

    /// <summary>
    /// PracticePlayerPageManager also uses this value to split the player list into pages.
    /// </summary>
    public const int maxItem = 3;
    const int _avatarSetUpRange = 1;

    [SerializeField]
    PracticePlayerItemPlayer[] _playerItems;

    PageParam _param;
    bool _isAvatarSetUpped;

    public override void Awake()
    {
        // as the prefab filled: a row (tapped by its collider) for each of the page's three players
        _playerItems = new PracticePlayerItemPlayer[maxItem];
        for (int i = 0; i < maxItem; i++) { _playerItems[i] = Instantiate(Resources.Load<PracticePlayerItemPlayer>("PracticePlayerItemPlayer"), transform); _playerItems[i].name = "_playerItem" + i; _playerItems[i].gameObject.AddComponent<BoxCollider>(); }
        base.Awake();
    }

    protected override bool Set()
    {
        _param = (PageParam)this.pageParam;

        // For example, with current page 2, pages 1, 2 and 3 set up avatars and page 4 does not.
        if (Mathf.Abs(this.pageManager.CurrentPage - this.index) <= _avatarSetUpRange)
        {
            SetUpAllAvatars();
        }
        return true;
    }

    public void SetPlaying(long playerId)
    {
        //全部ループして、playerIdに該当するやつがあったら光らせる
        for (int i = 0; i < _playerItems.Length; ++i)
        {
            _playerItems[i].SetPlaying(playerId);
        }
    }

    public void Select(long playerId)
    {
        //全部ループして、playerIdに該当するやつを選択状態にする
        for (int i = 0; i < _playerItems.Length; ++i)
        {
            _playerItems[i].Select(playerId);
        }
    }

    /// <summary>
    /// リストのページ変更(ごまかしページング)が発生した時のコールバック
    /// </summary>
    /// <param name="currentIndex"></param>
    public override void OnPageChange(int currentIndex)
    {
        base.OnPageChange(currentIndex);

        if (Mathf.Abs(currentIndex - this.index) <= _avatarSetUpRange)
        {
            SetUpAllAvatars();
        }
        else
        {
            ReleaseAllAvatars();
        }
    }

    private void SetUpAllAvatars()
    {
        if (_param == null || _isAvatarSetUpped)
        {
            return;
        }

        for (int i = 0; i < _playerItems.Length; i++)
        {
            // Slots past the page's player count get null and show as empty, so a last page with
            // one player empties slots 1 and 2.
            var player = i < _param.players.Count ? _param.players[i] : null;
            // Index across the whole list: slot 1 on page 2 is 2 × 3 + 1 = 7, the position
            // onSelect reports.
            int playerIndex = this.index * maxItem + i;
            _playerItems[i].Setup(this, playerIndex, player, _param.onSelect);
        }
        _isAvatarSetUpped = true;
    }

    public void ShowAllAvatars(bool isShow)
    {
        for (int i = 0; i < _playerItems.Length; i++)
        {
            _playerItems[i].ShowAvatar(isShow);
        }
    }

    /// <summary>
    /// ページ上のキャラを全て返却する
    /// </summary>
    public void ReleaseAllAvatars()
    {
        if (!_isAvatarSetUpped)
        {
            return;
        }

        for (int i = 0; i < _playerItems.Length; i++)
        {
            _playerItems[i].ReleaseAvatar();
        }
        // Clearing the flag lets a later page change set the avatars up again.
        _isAvatarSetUpped = false;
    }

    public override void Release()
    {
        for (int i = 0; i < _playerItems.Length; i++)
        {
            _playerItems[i].Release();
        }
        _param = null;
        _isAvatarSetUpped = false;
        base.Release();
    }
}
