/*
 * Shows item thumbnails on UISprites by loading each texture from an asset bundle into the shared
 * TextureAtlasProvider and pointing the sprite at that atlas. Show first releases the sprite's
 * previous thumbnail, then runs LoadTexture. LoadTexture either counts a use of an existing
 * sprite, or starts a loader throttled by a static worker count and waits for it. Reference counts
 * are reset on every scene change, which makes unused thumbnails evictable.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;
using Beltelio;

using Obtero.Logic;
using Obtero.Assets;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Common;

public class ThumbnailAtlasManager : Singleton<ThumbnailAtlasManager>
{
    /// <summary>
    /// テクスチャ作る奴
    /// </summary>
    [SerializeField]
    private TextureAtlasProvider _textureAtlas;

    private static int _workers;

    public override void Init()
    {
        base.Init();

        // Allows twice the processor count of loaders at once, so a 4-core device runs 8.
        _workers = UnityEngine.SystemInfo.processorCount * 2;

        Invoke("SetupDelay",1);
    }

    private void SetupDelay()
    {
        Debug.Log("ThumbnailAtlasManager Awake");
        Singleton<SceneManager>.Instance.AddOnStartChangeScene(ClearCount);
    }

    public Operation<UIAtlas> Show(UISprite sprite, ShopMultiItemLargeData shopMultiItem)
    {
        if (shopMultiItem == null) throw new ArgumentNullException("shopMultiItem");

        var assetInfo = AssetInfo.GetThumbAssetInfo(shopMultiItem);
        return Show(sprite, assetInfo);
    }

    public Operation<UIAtlas> Show(UISprite sprite, ItemData.Category itemCategory, ItemBase.ItemType itemType, int imageNumber)
    {
        var assetInfo = AssetInfo.GetThumbAssetInfo(itemCategory, itemType, imageNumber);

        return Show(sprite, assetInfo);
    }

    private Operation<UIAtlas> Show(UISprite sprite, AssetInfo assetInfo)
    {
        // Releases the thumbnail this sprite showed before, so its count is not left raised.
        Remove(sprite);

        var op = ScriptRunner.Run<UIAtlas>(LoadTexture(assetInfo));
        return op.ThenSetTo(sprite, assetInfo.AssetName);
    }

    private IEnumerator LoadTexture(AssetInfo assetInfo)
    {
        if (_textureAtlas.ExistSprite(assetInfo.AssetName))
        {
            _textureAtlas.UseSprite(assetInfo.AssetName);
            yield return _textureAtlas.altas;
            yield break;
        }

        bool done = false;
        // done is set right after AddTexture, so the atlas is returned before the bundle is
        // unloaded.
        ScriptRunner.StartCoroutine(ParallelRun(LoadImpl(assetInfo, () => done = true)));

        while (!done) yield return 0;
        yield return _textureAtlas.altas;
    }

    private IEnumerator LoadImpl(AssetInfo assetInfo, Action onComplete)
    {
        var loadItem = new AssetBundleLoadingItem<Texture2D>(assetInfo);
        if (loadItem.Result == null)
        {
            yield return StartCoroutine(loadItem.Load());
        }
        yield return 0;

        var tex = loadItem.Result;

        _textureAtlas.AddTexture(tex);

        if (onComplete != null) onComplete();

        yield return 0;

        // The bundle is unloaded only after AddTexture has copied its pixels into the atlas.
        loadItem.Unload(true);
    }

    public void Remove(UISprite sprite)
    {
        _textureAtlas.Remove(sprite);
    }

    public void ClearCount()
    {
        _textureAtlas.ClearCount();
    }

    public void Clear()
    {
        _textureAtlas.Clear();
    }

    /// <summary>
    /// Waits for a free worker slot, runs the routine in its own coroutine and frees the slot when
    /// it ends; the count is static and shared across calls.
    /// </summary>
    private static IEnumerator ParallelRun(IEnumerator routine)
    {
        if (routine == null) yield break;

        while (_workers <= 0)
        {
            yield return null;
        }

        _workers--;

        bool done = false;

        ScriptRunner.StartCoroutine(routine.ContinueWith(() =>
        {
            _workers++;
            done = true;
        }));

        while (!done)
        {
            yield return null;
        }
    }
}
