/*
 * Pager that spreads a player list over PracticePlayerPageContent pages and forwards the playing,
 * selection, avatar visibility and release calls to every page. SetAllPlayers cuts the list into
 * chunks of maxItem and passes them to SetAsync. Hide and Show move the parent of the parent
 * cached in Awake down and back, remembering the first position seen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;

public class PracticePlayerPageManager : PageIndexManager
{
    public delegate void OnSelect(int index);
    public delegate void OnComplete();

    Nullable<Vector3> _originPosition;
    Transform _cacheParentTrans;

    public override void Awake()
    {
        // Hide and Show work from the parent captured here.
        _cacheParentTrans = this.transform.parent;
        base.Awake();
    }

    /// <summary>
    /// すべてのプレイヤー情報を入れつつ、ページを再構築します
    /// </summary>
    /// <param name="players">設定するプレイヤー情報</param>
    /// <param name="onComplete">ページ作成、表示完了時のコールバック</param>
    public void SetAllPlayers(List<PlayerLargeData> players, OnSelect onSelect, OnComplete onComplete = null)
    {
        var pageParams = new List<PracticePlayerPageContent.PageParam>();
        for (int i = 0; i < players.Count; i += PracticePlayerPageContent.maxItem)
        {
            // For example, 7 players give chunks starting at 0, 3 and 6 with sizes 3, 3 and 1; an
            // empty list gives no pages.
            int playerLen = Mathf.Min(players.Count - i, PracticePlayerPageContent.maxItem);
            List<PlayerLargeData> listAtThisPage = players.GetRange(i, playerLen);

            PracticePlayerPageContent.PageParam pageParam = new PracticePlayerPageContent.PageParam();
            pageParam.players = listAtThisPage;
            pageParam.onSelect = onSelect;
            pageParams.Add(pageParam);
        }

        // onComplete is optional; the wrapper calls it only when one was given.
        SetAsync(delegate()
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }, pageParams.ToArray());
    }

    /// <summary>
    /// プレイ中の選手を選択します（少し光らせる）
    /// </summary>
    /// <param name="playerId"></param>
    public void SetPlaying(long playerId)
    {
        // Every page is cast to PracticePlayerPageContent, so every page must be of that type.
        for (int i = 0; i < this.pages.Count; ++i)
        {
            ((PracticePlayerPageContent)this.pages[i]).SetPlaying(playerId);
        }
    }

    /// <summary>
    /// プレイヤーを選択状態にします
    /// </summary>
    /// <param name="playerId"></param>
    public void Select(long playerId)
    {
        for (int i = 0; i < this.pages.Count; ++i)
        {
            ((PracticePlayerPageContent)this.pages[i]).Select(playerId);
        }
    }

    /// <summary>
    /// 全てのアバターの表示状態をShow/Hideします
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowAllAvatars(bool isShow)
    {
        for (int i = 0; i < this.pages.Count; ++i)
        {
            ((PracticePlayerPageContent)this.pages[i]).ShowAllAvatars(isShow);
        }
    }

    public void ReleaseAllAvatars()
    {
        for (int i = 0; i < this.pages.Count; ++i)
        {
            ((PracticePlayerPageContent)this.pages[i]).ReleaseAllAvatars();
        }
    }

    public void Hide()
    {
        if (_originPosition == null)
        {
            // The first Hide stores the home position, so repeated Hide calls keep the same offset
            // instead of moving further down.
            _originPosition = _cacheParentTrans.parent.localPosition;
        }

        //選手を画面外へ動かす
        _cacheParentTrans.parent.localPosition = _originPosition.Value + new Vector3(0, -2000, 0);
    }

    public void Show()
    {
        // Show before any Hide does nothing, since no position has been saved yet.
        if (_originPosition != null)
        {
            _cacheParentTrans.parent.localPosition = _originPosition.Value;
        }
    }
}
