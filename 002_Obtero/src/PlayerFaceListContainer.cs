/*
 * Renders player faces only for rows around the visible range. After each drag it finds the first
 * and last active rows and skips the work if they lie inside the last loaded range. Otherwise it
 * widens the range by _preloadItemNumber on each side and clamps it to the list. RenderManager
 * then draws all those faces in one batch, and the resulting atlas is shown on each face row.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;

/// <summary>
/// プレイヤーの顔画面のリスト
/// Andorid端末で動かした時にメモリ及びCPUがひっ迫して、動かないという問題に対応するための処理
/// </summary>
public class PlayerFaceListContainer : ListContainer
{
    [SerializeField]
    protected int _preloadItemNumber;

    /// <summary>
    /// -1 marks that nothing is loaded yet; with no active rows both indexes are -1, so the first
    /// check returns at once.
    /// </summary>
    private int _startIndex = -1;
    private int _endIndex = -1;

    protected override void OnDragFinishedInternal()
    {
        base.OnDragFinishedInternal();

        LoadAvatarFace();
    }

    protected void LoadAvatarFace()
    {
        var startIndex = items.FindIndex(item => item.gameObject.activeSelf);
        var endIndex = items.FindLastIndex(item => item.gameObject.activeSelf);

        // 現在表示中範囲のメモリ、CPU負荷をなくさない
        if (_startIndex <= startIndex && endIndex <= _endIndex) {
            return;
        }
        //前後１ページ分プリレンダ
        if (_preloadItemNumber > 0) {
            // Example: with rows 3–8 active and a preload of 5, the range becomes 0–13 after
            // clamping, provided at least 14 rows exist.
            startIndex -= _preloadItemNumber;
            endIndex += _preloadItemNumber;
        }
        LoadAvatarFace(startIndex, endIndex);
    }

    public virtual void LoadAvatarFace(int startIndex, int endIndex)
    {
        startIndex = Mathf.Max(startIndex, 0);
        endIndex = Mathf.Min(endIndex, items.Count - 1);

        _startIndex = startIndex;
        _endIndex = endIndex;

        var showFaceItems = items.GetRange(startIndex, endIndex - startIndex + 1);
        var renderData = new List<PlayerAvatarAnimationData>();
        foreach (var item in showFaceItems) {
            if (item is PlayerFaceListItemBase) {
                var animationData = ((item as PlayerFaceListItemBase)).avatarAnimationData;
                renderData.Add(animationData);
            }
        }
        Beltelio.Singleton<RenderManager>.Instance.RenderAvatarFaces(faceAtlas => {
            foreach (var item in showFaceItems) {
                if (item != null && item is PlayerFaceListItemBase) {
                    (item as PlayerFaceListItemBase).ShowFace(faceAtlas, BaseAvatarAnimation.Face.Normal);
                }
            }
        }, renderData);
    }
}
