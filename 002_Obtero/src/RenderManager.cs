/*
 * Combines many separately loaded Texture2D pieces into one RenderTexture. It lays the pieces out
 * as UITextures on a dedicated panel, then turns on a normally inactive camera for a single frame
 * so it draws that panel into the texture. One coroutine rebuilds an avatar texture from named
 * textures placed at their atlas UV rects. The other loads face, head, hair, cap, emblem and
 * glasses pieces, packs them into a grid of 100-unit cells and installs the result, with matching
 * sprite rects, into the face atlas. Both use the same camera, panel, UIRoot and UITexture pool,
 * so _isRendering makes them run one at a time and defers RenderTexture destruction until no
 * render is running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SmoothMoves;
using Beltelio;
using Obtero.Assets;
using Obtero.Models.Data;

public class RenderManager : Beltelio.Singleton<RenderManager>
{

    /// <summary>
    /// Counted up by IncreaseAndCheckUnusedRenderTextureCount and never reset in this class.
    /// </summary>
    public int unusedRenderTextureCount = 0;
    private const int kRenderTextureWeakReferencesTolerateCount = 25;

    [SerializeField]
    private UIRoot _uiRoot = null;

    [SerializeField]
    private Camera _renderCamera = null;

    [SerializeField]
    private UIPanel _renderPanel = null;

    [SerializeField]
    private UITexture _uiTexturePrefab = null;

    [SerializeField]
    private UIAtlas _avatarFaceAtlas = null;

    /// <summary>
    /// True from the moment a render coroutine claims the shared camera and panel until it has
    /// called its callback. Other render requests wait on it, and queued destroys are held back
    /// while it is set.
    /// </summary>
    private bool _isRendering = false;

    private RenderTextureFormat _format = RenderTextureFormat.Default;
    /// <summary>
    /// RenderTextures waiting for Release and Destroy; drained only while no render is in progress.
    /// </summary>
    private Queue<RenderTexture> _renderTexturesToDestroy = new Queue<RenderTexture>();

    /// <summary>
    /// Pool of deactivated UITextures under the render panel. GetUITexture moves entries from here
    /// to _usingTextures, and releaseUITextures moves them all back.
    /// </summary>
    private List<UITexture> _poolingTextures = new List<UITexture>();
    private List<UITexture> _usingTextures = new List<UITexture>();

    /// <summary>
    /// hasTextureError is true when at least one named texture was null or did not match its atlas
    /// rect size; the texture is still delivered in that case.
    /// </summary>
    public delegate void OnRenderComplete(RenderTexture texture, bool hasTextureError);
    public delegate void OnRenderAtlasComplete(UIAtlas atlas);

    public RenderTextureFormat renderTextureFormat
    {
        get
        {
            return _format;
        }
    }

    public UIAtlas avatarFaceAtlas
    {
        get
        {
            return _avatarFaceAtlas;
        }
    }

    /// <summary>
    /// Both render paths use the format chosen here for their RenderTextures; it stays Default when
    /// the device does not support ARGB4444.
    /// </summary>
    public override void Init()
    {
        base.Init();

        if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB4444))
        {
            _format = RenderTextureFormat.ARGB4444; // メモリ不足で落ちるユーザーがいるらしいので16bitで対応中
        }
    }

    /// <summary>
    /// アバターのテクスチャを一枚のテクスチャにレンダリング
    /// </summary>
    public void RenderAvatars(OnRenderComplete callback, Dictionary<string, CommonLoadingItem<Texture2D>> loadingItems, TextureAtlas textureAtlas)
    {
        StartCoroutine(CoRenderAvatars(callback, loadingItems, textureAtlas));
    }

    /// <summary>
    /// Waits for any other render to finish and makes sure every texture is loaded. It places each
    /// texture at its atlas rect, renders one frame into a new RenderTexture of the atlas
    /// material's size, then unloads all items and empties loadingItems before calling back.
    /// </summary>
    private IEnumerator CoRenderAvatars(OnRenderComplete callback, Dictionary<string, CommonLoadingItem<Texture2D>> loadingItems, TextureAtlas textureAtlas)
    {
        // Polls once per frame until the other coroutine clears the flag. The check and the set
        // below run in the same step, so two waiters cannot both claim it.
        while (_isRendering)
        {
            yield return new WaitForEndOfFrame();
        }

        _isRendering = true;
        var textureDic = new Dictionary<string, Texture2D>();

        var works = new List<IEnumerator>(loadingItems.Count);
        var finished = 0;
        foreach (var item in loadingItems)
        {
            var loadingItem = item.Value;
            var pair = item.Key;
            // Items without a result are loaded in parallel coroutines; the continuation receives
            // the dictionary entry, so its texture is stored under the same key.
            if (loadingItem.Result == null)
            {
                works.Add(loadingItem.Load().ContinueWith((p) => {
                    textureDic.Add(p.Key, p.Value.Result);
                    finished++;
                }, item));
                continue;
            }
            else
            {
                var texture = loadingItem.Result;
                if (texture == null)
                {
                    continue;
                }
                textureDic.Add(pair, texture);
            }
        }

        // Only deferred loads increase finished, so the wait below compares it with the number of
        // started works rather than with loadingItems.Count.
        var wCount = works.Count;
        for (var i = 0; i < wCount; i++)
        {
            StartCoroutine(works[i]);
        }

        while (finished < wCount)
        {
            yield return null;
        }

        works.Clear();
        works = null;

        // レンダーテクスチャへのUITextureの表示を開始
        yield return new WaitForEndOfFrame();

        // The output size is the size of the atlas material's main texture, so every rect in
        // textureAtlas.uvs maps onto that pixel grid.
        var originalMaterial = textureAtlas.material;

        var atlasWidth = originalMaterial.mainTexture.width;
        var atlasHeight = originalMaterial.mainTexture.height;

        // Pinning UIRoot's height to the atlas height keeps the UI's vertical scale equal to the
        // atlas height in pixels.
        _uiRoot.minimumHeight = atlasHeight;
        _uiRoot.maximumHeight = atlasHeight;
        // Moves the panel origin from the view centre to its top-left corner, so child positions
        // can be given as pixel offsets from that corner.
        _renderPanel.transform.localPosition = new Vector3(-atlasWidth / 2, atlasHeight / 2);
        var renderTexture = new RenderTexture(atlasWidth, atlasHeight, 0, renderTextureFormat);
        _renderCamera.targetTexture = renderTexture;
        _renderCamera.aspect = (float)atlasWidth / atlasHeight;

        var isError = false;
        // textureNames and uvs are indexed in parallel. Names with no entry in textureDic are
        // skipped without marking an error.
        for (var i = 0; i < textureAtlas.textureNames.Count; i++)
        {
            // テクスチャを配置
            var key = textureAtlas.textureNames[i];
            var rect = textureAtlas.uvs[i];

            Texture2D texture = null;
            if (!textureDic.TryGetValue(key, out texture))
            {
                continue;
            }

            if (texture == null)
            {
                isError = true;
                Debug.LogError("no texture for " + key);
                continue;
            }

            // Converts normalized UV rects to pixels. For example, with width 512, xMin 0.25 and
            // xMax 0.5 give x = 128 and w = 256 - 128 = 128.
            var x = Mathf.RoundToInt(rect.xMin * atlasWidth);
            var w = Mathf.RoundToInt(rect.xMax * atlasWidth) - x;
            // UV y counts up from the bottom. With height 512, yMin 0.75 and yMax 1.0 give y = 512
            // - 128 = 384 and h = 512 - 0 - 384 = 128.
            var y = atlasHeight - Mathf.RoundToInt((1f - rect.yMin) * atlasHeight);
            var h = atlasHeight - Mathf.RoundToInt((1f - rect.yMax) * atlasHeight) - y;
            // A texture is drawn only when its pixel size matches its rect exactly; otherwise it
            // is left out and the result is flagged.
            if (w != texture.width || h != texture.height)
            {
                isError = true;
                Debug.LogError("invalid texture size for " + key);
                continue;
            }

            var uiTexture = GetUITexture();

            uiTexture.mainTexture = texture;
            // y + h - H turns the bottom-up position into an offset below the panel's top edge.
            // For the 384/128 example above it gives 0, which means flush with the top.
            uiTexture.transform.localPosition = new Vector3(x, y - atlasHeight + h, 0f);

            uiTexture.width = w;
            uiTexture.height = h;
        }
        // The camera renders only during the single frame it is active; clearing targetTexture
        // afterwards stops later renders from drawing into the returned texture.
        _renderCamera.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        _renderCamera.gameObject.SetActive(false);
        _renderCamera.targetTexture = null;

        textureDic.Clear();
        textureDic = null;

        // Unloads happen only after the camera frame, because the UITextures still reference these
        // textures until then.
        foreach (var loadingItem in loadingItems.Values)
        {
            loadingItem.Unload(true);
        }
        loadingItems.Clear();
        loadingItems = null;

        // Returns every UITexture used in this render to the pool before the next render can
        // start.
        releaseUITextures();

        if (isError)
        {
            Debug.LogError("texture error");
        }
        // The flag is still set during the callback, so a RenderTexture passed to
        // DestroyRenderTexture from inside it is only queued. It is freed by the flush after the
        // flag is cleared.
        callback(renderTexture, isError);

        _isRendering = false;

        DestroyRenderTexturesInQueue();
    }

    /// <summary>
    /// アバターの表情アイコンをレンダリングしてユニティアトラスにして返却
    /// </summary>
    public void RenderAvatarFaces(OnRenderAtlasComplete callback, List<PlayerAvatarAnimationData> dataList)
    {
        StartCoroutine(CoRenderAvatarFaces(callback, dataList));
    }

    /// <summary>
    /// Builds the face atlas in four stages: it dedupes the parts, picks an atlas size, loads the
    /// textures one avatar at a time and lays out the cells. Then it renders, frees the loaded
    /// textures and swaps the new RenderTexture and sprite list into _avatarFaceAtlas. Unlike
    /// CoRenderAvatars, it gives no error flag to the callback.
    /// </summary>
    private IEnumerator CoRenderAvatarFaces(OnRenderAtlasComplete callback, List<PlayerAvatarAnimationData> dataList)
    {
        while (_isRendering)
        {
            yield return new WaitForEndOfFrame();
        }

        _isRendering = true;
        // Dictionaries keyed by each part's GetKey, so avatars that share a combination produce
        // one cell. For example, two entries with the same avatarId and glassesId give a single
        // face cell.
        var faceParts = new Dictionary<string, FacePart>();
        var headParts = new Dictionary<string, HeadPart>();
        var capParts = new Dictionary<string, CapPart>();

        foreach (var data in dataList)
        {
            var facePart = new FacePart(data);
            faceParts[facePart.GetKey()] = facePart;

            var headPart = new HeadPart(data);
            headParts[headPart.GetKey()] = headPart;

            // Uses the same capId value that HeadPart.wearCap treats as false, so no cap cell is
            // made in that case.
            if (data.capId != 70000)
            {
                var capPart = new CapPart(data);
                capParts[capPart.GetKey()] = capPart;
            }
        }

        // One grid cell per unique head, face and cap; each face cell is split into four half-size
        // quadrants below.
        var totalCount = faceParts.Count + headParts.Count + capParts.Count;

        var horizontalIndex = 0;
        var verticalIndex = 0;
        var unitSize = 100;
        // Each size gives size / unitSize whole cells per side through integer division: 1, 2, 5,
        // 10 and 20.
        var atlasSizes = new List<int>() { 128, 256, 512, 1024, 2048 };
        // Grows the width first, then the height, and stops at the first size that fits. For 7
        // parts: 1x1, 2x1, 2x2 and then 5x2 cells = 10 ≥ 7, so the atlas is 512 wide and 256 high.
        // Zero parts stop at 128x128.
        for (var i = 0; i < atlasSizes.Count; i++)
        {
            horizontalIndex = i;
            if (atlasSizes[verticalIndex] / unitSize * (atlasSizes[horizontalIndex] / unitSize) >= totalCount)
            {
                break;
            }

            verticalIndex = i;
            if (atlasSizes[verticalIndex] / unitSize * (atlasSizes[horizontalIndex] / unitSize) >= totalCount)
            {
                break;
            }

            // Beyond 400 cells (20x20), it releases the flag and ends without calling the
            // callback.
            if (i == atlasSizes.Count - 1)
            {
                Debug.LogError("atlas size limit");
                _isRendering = false;
                yield break;
            }
        }

        var atlasWidth = atlasSizes[horizontalIndex];
        var atlasHeight = atlasSizes[verticalIndex];
        var horizontalCount = atlasWidth / unitSize;

        _uiRoot.minimumHeight = atlasHeight;
        _uiRoot.maximumHeight = atlasHeight;
        _renderPanel.transform.localPosition = new Vector3(-atlasWidth / 2, atlasHeight / 2, 0f);

        // One texture bucket per layer. Face buckets exist only for face1, face3, face4 and face5,
        // so every enabled face must cast to one of those numbers.
        var keys = new List<string>() { "face1", "face3", "face4", "face5", "head", "hair_back", "hair_top", "cap", "cap_emblem", "glasses" };
        var texture2Ds = new Dictionary<string, Dictionary<int, Texture2D>>();

        foreach (var key in keys)
        {
            texture2Ds.Add(key, new Dictionary<int, Texture2D>());
        }

        var rootPath = "Textures/AvatarAnimation/PlayerAvatarAnimation/front/";
        string path = null;

        var loadingItems = new List<CommonLoadingItem<Texture2D>>();
        CommonLoadingItem<Texture2D> loadItem = null;
        var works = new List<IEnumerator>();
        var faceLoadItems = new Dictionary<int, CommonLoadingItem<Texture2D>>();
        var finished = 0;

        // Switches the asset bundle manager's global UseAsync flag off before any loads in this
        // coroutine; nothing here turns it back on.
        Beltelio.Assets.AssetBundleManager.UseAsync = false;

        // Loads are batched per data entry: finished is reset, the entry's deferred loads are
        // started and the coroutine waits for them before the next entry. Later entries can
        // therefore see earlier results in the ContainsKey checks.
        foreach (var data in dataList)
        {
            finished = 0;

            // The face1 bucket stands in for all head-level textures. Once an avatarId is present
            // there, its faces, head and hair are not loaded again.
            if (!texture2Ds["face1"].ContainsKey(data.avatarId))
            {
                foreach (var face in AvatarFaceIcon.enabledFaces)
                {
                    // Builds paths from a three-digit, zero-padded avatarId and the numeric face
                    // value.
                    path = rootPath + "head/" + data.avatarId.ToString("000") + "/front_face_" + data.avatarId.ToString("000") + "_" + (int)face;
                    loadItem = CommonLoadingItem<Texture2D>.FromResourcesPath(path);
                    faceLoadItems.Add((int)face, loadItem);
                }

                foreach (var pair in faceLoadItems)
                {
                    var key = pair.Key;
                    var faceLoadItem = pair.Value;

                    if (faceLoadItem.Result == null)
                    {
                        works.Add(faceLoadItem.Load().ContinueWith((p) =>
                        {
                            texture2Ds["face" + p.Key].Add(data.avatarId, p.Value.Result);
                            finished++;
                        }, pair));
                    }
                    else
                    {
                        texture2Ds["face" + key].Add(data.avatarId, faceLoadItem.Result);
                    }

                    // Each item is kept in loadingItems so it can be unloaded after the render,
                    // whether or not it needed loading.
                    loadingItems.Add(faceLoadItem);
                }

                path = rootPath + "head/" + data.avatarId.ToString("000") + "/front_head_" + data.avatarId.ToString("000");
                loadItem = CommonLoadingItem<Texture2D>.FromResourcesPath(path);
                if (loadItem.Result == null)
                {
                    works.Add(loadItem.Load().ContinueWith((l) =>
                    {
                        texture2Ds["head"].Add(data.avatarId, l.Result);
                        finished++;
                    }, loadItem));
                }
                else
                {
                    texture2Ds["head"].Add(data.avatarId, loadItem.Result);
                }
                loadingItems.Add(loadItem);

                path = rootPath + "head/" + data.avatarId.ToString("000") + "/front_hair_back_" + data.avatarId.ToString("000");
                loadItem = CommonLoadingItem<Texture2D>.FromResourcesPath(path);
                if (loadItem.Result == null)
                {
                    works.Add(loadItem.Load().ContinueWith((l) =>
                    {
                        texture2Ds["hair_back"].Add(data.avatarId, l.Result);
                        finished++;
                    }, loadItem));
                }
                else
                {
                    texture2Ds["hair_back"].Add(data.avatarId, loadItem.Result);
                }
                loadingItems.Add(loadItem);

                path = rootPath + "head/" + data.avatarId.ToString("000") + "/front_hair_top_" + data.avatarId.ToString("000");
                loadItem = CommonLoadingItem<Texture2D>.FromResourcesPath(path);
                if (loadItem.Result == null)
                {
                    works.Add(loadItem.Load().ContinueWith((l) =>
                    {
                        texture2Ds["hair_top"].Add(data.avatarId, l.Result);
                        finished++;
                    }, loadItem));
                }
                else
                {
                    texture2Ds["hair_top"].Add(data.avatarId, loadItem.Result);
                }
                loadingItems.Add(loadItem);
            }

            if (!texture2Ds["cap"].ContainsKey(data.capId))
            {
                path = rootPath + "cap/front_cap_" + data.capId;
                loadItem = CommonLoadingItem<Texture2D>.FromResourcesPath(path);
                if (loadItem.Result == null)
                {
                    works.Add(loadItem.Load().ContinueWith((l) =>
                    {
                        texture2Ds["cap"].Add(data.capId, l.Result);
                        finished++;
                    }, loadItem));
                }
                else
                {
                    texture2Ds["cap"].Add(data.capId, loadItem.Result);
                }
                loadingItems.Add(loadItem);
            }

            if (!texture2Ds["cap_emblem"].ContainsKey(data.emblemId))
            {
                path = rootPath + "emblem/front_cap_emblem_" + data.emblemId;
                loadItem = CommonLoadingItem<Texture2D>.FromResourcesPath(path);
                if (loadItem.Result == null)
                {
                    works.Add(loadItem.Load().ContinueWith((l) =>
                    {
                        texture2Ds["cap_emblem"].Add(data.emblemId, l.Result);
                        finished++;
                    }, loadItem));
                }
                else
                {
                    texture2Ds["cap_emblem"].Add(data.emblemId, loadItem.Result);
                }
                loadingItems.Add(loadItem);
            }

            if (!texture2Ds["glasses"].ContainsKey(data.glassesId))
            {
                path = rootPath + "glasses/front_glasses_" + data.glassesId;
                loadItem = CommonLoadingItem<Texture2D>.FromResourcesPath(path);
                if (loadItem.Result == null)
                {
                    works.Add(loadItem.Load().ContinueWith((l) =>
                    {
                        texture2Ds["glasses"].Add(data.glassesId, l.Result);
                        finished++;
                    }, loadItem));
                }
                else
                {
                    texture2Ds["glasses"].Add(data.glassesId, loadItem.Result);
                }
                loadingItems.Add(loadItem);
            }

            var wCount = works.Count;
            for (var i = 0; i < wCount; i++)
            {
                StartCoroutine(works[i]);
            }

            while (finished < wCount)
            {
                yield return null;
            }

            works.Clear();
            // faceLoadItems is keyed by face number, so it has to be emptied before the next
            // avatar adds the same keys.
            faceLoadItems.Clear();
        }

        works.Clear();
        works = null;
        loadItem = null;
        faceLoadItems = null;

        var counter = 0;

        UITexture uiTexture = null;
        UISpriteData sprite = null;
        var sprites = new List<UISpriteData>();

        // Cells are handed out row-major from one counter shared by heads, then faces, then caps.
        // With 5 columns, counter 7 gives x = 200 and y = 100.
        foreach (var headPart in headParts.Values)
        {
            var x = counter % horizontalCount * unitSize;
            var y = counter / horizontalCount * unitSize;

            counter++;

            sprite = new UISpriteData();
            // Sprite rects use top-down pixel coordinates, while the UITexture below is placed at
            // -y on the panel, so both refer to the same cell.
            sprite.SetRect(x, y, unitSize, unitSize);
            sprite.name = AvatarFaceIcon.GetHeadSpriteName(headPart.avatarId, headPart.capId);
            sprites.Add(sprite);

            var sp = 0.35f;
            uiTexture = GetUITexture();
            uiTexture.mainTexture = texture2Ds["hair_back"][headPart.avatarId];
            // Moves the back hair down by (0.5 - 0.35) * 100 = 15 units and shifts its UV origin
            // up by 0.65. releaseUITextures resets uvRect later, since pooled textures are reused.
            uiTexture.transform.localPosition = new Vector3(x, -y + (0.5f - sp) * unitSize, 0f);
            uiTexture.uvRect = new Rect(0f, 1f - sp, 1f, 1f);
            uiTexture.width = unitSize;
            uiTexture.height = unitSize;
            // Depths within a head cell: back hair 0, top hair 1, head 2.
            uiTexture.depth = 0;

            uiTexture = GetUITexture();
            uiTexture.mainTexture = texture2Ds["head"][headPart.avatarId];
            uiTexture.transform.localPosition = new Vector3(x, -y, 0f);
            uiTexture.width = unitSize;
            uiTexture.height = unitSize;
            uiTexture.depth = 2;

            if (!headPart.wearCap)
            {
                uiTexture = GetUITexture();
                uiTexture.mainTexture = texture2Ds["hair_top"][headPart.avatarId];
                uiTexture.transform.localPosition = new Vector3(x, -y, 0f);
                uiTexture.width = unitSize;
                uiTexture.height = unitSize;
                uiTexture.depth = 1;
            }
        }

        foreach (var facePart in faceParts.Values)
        {
            var x = counter % horizontalCount * unitSize;
            var y = counter / horizontalCount * unitSize;

            counter++;

            // Reads enabledFaces[0..3], so at least four faces must be enabled. i / 2 picks the
            // column and i % 2 the row: 0→(0,0), 1→(0,50), 2→(50,0), 3→(50,50).
            for (var i = 0; i < 4; i++)
            {
                var face = AvatarFaceIcon.enabledFaces[i];

                var sx = x + i / 2 * (unitSize / 2);
                var sy = y + i % 2 * (unitSize / 2);

                sprite = new UISpriteData();
                sprite.SetRect(sx, sy, unitSize / 2, unitSize / 2);
                sprite.name = AvatarFaceIcon.GetFaceSpriteName(facePart.avatarId, facePart.glassesId, face);
                sprites.Add(sprite);

                uiTexture = GetUITexture();
                uiTexture.mainTexture = texture2Ds["face" + (int)face][facePart.avatarId];
                uiTexture.transform.localPosition = new Vector3(sx, -sy, 0f);
                uiTexture.width = unitSize / 2;
                uiTexture.height = unitSize / 2;
                uiTexture.depth = 0;

                if (facePart.wearGlasses)
                {
                    uiTexture = GetUITexture();
                    uiTexture.mainTexture = texture2Ds["glasses"][facePart.glassesId];
                    uiTexture.transform.localPosition = new Vector3(sx, -sy, 0f);
                    uiTexture.width = unitSize / 2;
                    uiTexture.height = unitSize / 2;
                    uiTexture.depth = 1;
                }
            }
        }

        foreach (var capPart in capParts.Values)
        {
            var x = counter % horizontalCount * unitSize;
            var y = counter / horizontalCount * unitSize;

            counter++;

            sprite = new UISpriteData();
            sprite.SetRect(x, y, unitSize, unitSize);
            sprite.name = AvatarFaceIcon.GetCapSpriteName(capPart.capId, capPart.emblemId);
            sprites.Add(sprite);

            uiTexture = GetUITexture();
            uiTexture.mainTexture = texture2Ds["cap"][capPart.capId];
            uiTexture.transform.localPosition = new Vector3(x, -y, 0f);
            uiTexture.width = unitSize;
            uiTexture.height = unitSize;
            uiTexture.depth = 3;

            // Caps whose emblemId equals this value get no emblem layer; otherwise a 25-unit
            // emblem is drawn at a fixed offset of (32, -17) from the cell corner.
            if (capPart.emblemId != 110000)
            {
                uiTexture = GetUITexture();
                uiTexture.mainTexture = texture2Ds["cap_emblem"][capPart.emblemId];
                uiTexture.transform.localPosition = new Vector3(x + 32, -y - 17, 0f);
                uiTexture.width = 25;
                uiTexture.height = 25;
                uiTexture.depth = 4;
            }
        }

        // レンダーテクスチャへのUITextureの表示を開始
        yield return new WaitForEndOfFrame();

        // レンダリング
        var renderTexture = new RenderTexture(atlasWidth, atlasHeight, 0, _format);
        _renderCamera.targetTexture = renderTexture;
        _renderCamera.aspect = (float)atlasWidth / atlasHeight;
        _renderCamera.gameObject.SetActive(true);

        // ユーザーのレンダリングが間に合わず表示が不完全になるケースの対応
        _renderPanel.alpha = 1f;

        yield return new WaitForEndOfFrame();
        _renderCamera.gameObject.SetActive(false);
        _renderCamera.targetTexture = null;

        // 使用済みテクスチャ、画像を開放
        texture2Ds.Clear();
        texture2Ds = null;
        // The pieces are unloaded only after the camera frame has drawn them.
        var length = loadingItems.Count;
        for (var i = 0; i < length; i++)
        {
            loadingItems[i].Unload(true);
        }
        loadingItems.Clear();
        loadingItems = null;

        releaseUITextures();

        // レンダリング結果をアトラスにセットしてコールバック
        _avatarFaceAtlas.spriteList = sprites;

        // The previous atlas texture is queued rather than destroyed right away, because the flag
        // is still set. It is freed in the flush at the end, after the new texture has been
        // installed and the callback has run.
        if (_avatarFaceAtlas.spriteMaterial.mainTexture != null)
        {
            DestroyRenderTexture(_avatarFaceAtlas.spriteMaterial.mainTexture as RenderTexture);
        }
        _avatarFaceAtlas.spriteMaterial.mainTexture = renderTexture;

        callback(_avatarFaceAtlas);

        _isRendering = false;

        DestroyRenderTexturesInQueue();
    }

    /// <summary>
    /// UITextureを取得
    /// </summary>
    private UITexture GetUITexture()
    {
        // Reuses the first pooled UITexture when there is one; otherwise it clones the prefab
        // under the render panel and gives it the panel's layer. Either way the texture is marked
        // in use and activated.
        UITexture texture = null;

        if (_poolingTextures.Count > 0)
        {
            texture = _poolingTextures[0];
            _poolingTextures.RemoveAt(0);
        }
        else
        {
            texture = Beltelio.Util.ObjectUtil.CloneGameObject<UITexture>(_uiTexturePrefab, _renderPanel.transform);
            texture.gameObject.layer = _renderPanel.gameObject.layer;
        }

        _usingTextures.Add(texture);
        texture.gameObject.SetActive(true);

        return texture;
    }

    /// <summary>
    /// UITextureを解放
    /// </summary>
    private void releaseUITextures()
    {
        // Clears each texture's image, hides it and resets its uvRect to full before pooling, so
        // no setting from one render carries over to the next.
        foreach (var texture in _usingTextures)
        {
            texture.mainTexture = null;
            texture.gameObject.SetActive(false);
            texture.uvRect = new Rect(0, 0, 1, 1);
            _poolingTextures.Add(texture);
        }

        _usingTextures.Clear();
    }

    /// <summary>
    /// Once the count reaches 25, every later call asks the scene manager to clean resources, since
    /// this class never lowers the count.
    /// </summary>
    public void IncreaseAndCheckUnusedRenderTextureCount()
    {
        unusedRenderTextureCount++;
        if (unusedRenderTextureCount >= kRenderTextureWeakReferencesTolerateCount)
        {
            SceneManager.Instance.CleanResources();
        }
    }

    /// <summary>
    /// Null is ignored. Otherwise the texture is queued and destroyed right away if no render is
    /// running, or by the flush at the end of the current render.
    /// </summary>
    public void DestroyRenderTexture(RenderTexture renderTexture)
    {
        if (renderTexture == null)
        {
            return;
        }

        _renderTexturesToDestroy.Enqueue(renderTexture);
        DestroyRenderTexturesInQueue();
    }

    /// <summary>
    /// Release frees the GPU storage before Destroy removes the object; both are skipped while
    /// _isRendering is set.
    /// </summary>
    private void DestroyRenderTexturesInQueue()
    {
        if (_isRendering)
        {
            return;
        }

        while (_renderTexturesToDestroy.Count > 0)
        {
            var current = _renderTexturesToDestroy.Dequeue();
            current.Release();
            Destroy(current);
        }
    }

    private class FacePart
    {
        public int avatarId;
        public int glassesId;

        public FacePart(PlayerAvatarAnimationData data)
        {
            this.avatarId = data.avatarId;
            this.glassesId = data.glassesId;
        }

        public bool wearGlasses
        {
            get
            {
                return this.glassesId != 80000;
            }
        }

        /// <summary>
        /// Combination of avatar and glasses that decides whether two entries share a face cell.
        /// </summary>
        public string GetKey()
        {
            return this.avatarId + "_" + this.glassesId;
        }
    }

    private class HeadPart
    {
        public int avatarId;
        public int capId;

        public HeadPart(PlayerAvatarAnimationData data)
        {
            this.avatarId = data.avatarId;
            this.capId = data.capId;
        }

        public bool wearCap
        {
            get
            {
                return this.capId != 70000;
            }
        }

        /// <summary>
        /// Uses wearCap instead of capId, so all capped entries of one avatar share one head cell,
        /// and capless entries share another.
        /// </summary>
        public string GetKey()
        {
            return this.avatarId + "_" + this.wearCap;
        }
    }

    private class CapPart
    {
        public int capId;
        public int emblemId;

        public CapPart(PlayerAvatarAnimationData data)
        {
            this.capId = data.capId;
            this.emblemId = data.emblemId;
        }

        /// <summary>
        /// One cap cell per cap and emblem pair.
        /// </summary>
        public string GetKey()
        {
            return this.capId + "_" + this.emblemId;
        }
    }
}
