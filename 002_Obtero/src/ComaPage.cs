/*
 * Builds one page of panels and plays them in order. SetUpComa is called once per panel. It clones
 * a ComaRoot under the controller and a ComaUI under this page, and places both with a running
 * _x/_y layout cursor. It then connects the root's camera to the UI texture through a new render
 * texture and instantiates the panel's animation prefab. Its return value tells the caller when
 * the page is full. LoadAsset sets up each panel and waits on its asset load when preloading is
 * required. Play runs each panel's entry effect, animation and optional caption in turn, then
 * calls back.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;

// コマ一枚
public class ComaPage : BaseScript
{
    [SerializeField]
    private SlideObject _slide;
    public SlideObject slide { get { return _slide; } }

    [SerializeField]
    private ComaRoot _comaRootPrefab;

    [SerializeField]
    private ComaUI _comaUIPrefab;

    private List<ComaAnimeBase> _comas = new List<ComaAnimeBase>();
    public List<ComaAnimeBase> comas { get { return _comas; } }

    public int index { get; set; }
    public string caption { get; set; }
    public int captionDisplayComaIndex { get; set; }
    public float captionDisplayTime { get; set; }
    public ComaPageDefinition.ShowNextPageType showNextPage { get; set; }
    public ComaPageDefinition.NextPageButtonName nextButtonName { get; set; }

    /// <summary>
    /// Index of this page's first panel. CoPlay counts up from here and compares the result with
    /// captionDisplayComaIndex.
    /// </summary>
    public int comaHeadIndex { get; set; }

    /// <summary>
    /// True as soon as any panel asks for preloading. CoLoadAsset then waits on the load of every
    /// panel, including panels that did not ask.
    /// </summary>
    public bool isPreLoadAsset
    {
        get
        {
            if (_comas != null)
            {
                foreach (var coma in _comas)
                {
                    if (coma.isPreLoadAsset) return true;
                }
            }
            return false;
        }
    }

    private static readonly float _smallComaPosition = 160;
    private static readonly float _comaLineHeight = 310;
    private static readonly float _comaBaseLine = 150;
    /// <summary>
    /// Worked example: 150 - 310 * 2 = -470. SetUpComa reports the page as full once _y is at or
    /// below this value. Two middle rows reach exactly that point: 150 goes to -160, then to -470.
    /// </summary>
    private static readonly float _pageEndHeight = _comaBaseLine - (_comaLineHeight * 2);

    /// <summary>
    /// Layout cursor. _x flips between 160 and -160 as small panels fill a row. _y moves down 310
    /// for each finished row.
    /// </summary>
    private float _x = _smallComaPosition;
    private float _y = _comaBaseLine;

    public bool SetUpComa(ComaController controller, ComaData coma)
    {
        var comaRoot = ObjectUtil.CloneGameObject<ComaRoot>(_comaRootPrefab, controller.transform);
        var comaUI = ObjectUtil.CloneGameObject<ComaUI>(_comaUIPrefab, transform);

        RenderTexture texture = null;
        switch (coma.size)
        {
            case ComaData.Size.Small:
                // The root's y is (-index) * 1024 + _y, so each page's roots occupy their own
                // 1024-unit band, one band lower per page index. Small roots get an x of 2 or -2,
                // chosen by the sign of _x.
                comaRoot.SetUp(index, _comas.Count + 1, coma.size.CameraScale(), new Vector4(0, 0, coma.size.Scale().x, coma.size.Scale().y),
                    new Vector3(_x < 0 ? -2 : 2, (-index) * ComaData.Size.Large.CameraScale() + _y, 0));
                comaUI.SetUp(_comas.Count + 1, coma.size.CameraScale(), new Vector4(0, 0, coma.size.Scale().x, coma.size.Scale().y),
                    new Vector3(_x, _y, 0));
                // Worked example: the first small panel sits at (160, 150) and _x flips to -160.
                // The second sits at (-160, 150). Because _x was negative, _y then drops to -160
                // and _x flips back to 160, so the pair completes one row.
                if (_x < 0)
                {
                    _y -= _comaLineHeight;
                }
                _x *= -1;
                // Small panels get a 512 by 512 texture with a depth argument of 2, clamp wrap and
                // bilinear filtering. Middle and large panels get 1024 by 1024 with depth 0,
                // repeat wrap and point filtering.
                texture = SetupRenderTexture(comaUI.texture, comaRoot.comaCamara, coma.size.CameraScale(), coma.size.CameraScale(), 2, TextureWrapMode.Clamp, FilterMode.Bilinear);
                break;
            case ComaData.Size.Middle:
                comaRoot.SetUp(index, _comas.Count + 1, coma.size.CameraScale(), new Vector4(0, 0, coma.size.Scale().x, coma.size.Scale().y),
                    new Vector3(0, (-index) * ComaData.Size.Large.CameraScale() + _y, 0));
                comaUI.SetUp(_comas.Count + 1, coma.size.CameraScale(), new Vector4(0, 0, coma.size.Scale().x, coma.size.Scale().y),
                    new Vector3(0, _y, 0));
                // A middle panel always takes a full row. _x is reset so the next small panel
                // starts a new pair, and _y drops one line.
                _x = _smallComaPosition;
                _y -= _comaLineHeight;
                texture = SetupRenderTexture(comaUI.texture, comaRoot.comaCamara, coma.size.CameraScale(), ComaData.Size.Large.CameraScale(), 0, TextureWrapMode.Repeat, FilterMode.Point);
                break;
            case ComaData.Size.Large:
                comaRoot.SetUp(index, _comas.Count + 1, coma.size.CameraScale(), new Vector4(0, 0, coma.size.Scale().x, coma.size.Scale().y),
                    new Vector3(0, (-index) * ComaData.Size.Large.CameraScale() + _y, 0));
                comaUI.SetUp(_comas.Count + 1, coma.size.CameraScale(), new Vector4(0, 0, coma.size.Scale().x, coma.size.Scale().y),
                    new Vector3(0, 0, 0));
                _x = _smallComaPosition;
                _y -= _comaLineHeight;
                texture = SetupRenderTexture(comaUI.texture, comaRoot.comaCamara, coma.size.CameraScale(), ComaData.Size.Large.CameraScale(), 0, TextureWrapMode.Repeat, FilterMode.Point);
                // Together with the line above, a large panel moves _y down 930. Starting from 150
                // that gives -780, so the page reports full right after one large panel.
                _y -= _comaLineHeight * 2;
                break;
        }

        // The animation is placed under the root's panel, on the side whose camera renders into
        // the texture that comaUI displays.
        var comaAnime = ObjectUtil.CloneGameObject<ComaAnimeBase>(coma.animePrefab, comaRoot.panel.transform);
        comaAnime.Initialize(controller, coma, comaRoot, comaUI, texture);
        _comas.Add(comaAnime);

        // The result becomes true once the cursor reaches the page end. The panel has already been
        // added to this page either way.
        return _y <= _pageEndHeight;
    }

    private RenderTexture SetupRenderTexture(UITexture texture, ComaCamera camera, int width, int height, int depth, TextureWrapMode wrapMode, FilterMode filterMode)
    {
        // The texture is created in RenderManager's format and shown on the panel's UITexture. The
        // panel camera is then pointed at it, so the UI shows whatever that camera renders.
        var renderTexture = new RenderTexture(width, height, depth, RenderManager.Instance.renderTextureFormat);
        renderTexture.antiAliasing = 1;
        renderTexture.wrapMode = wrapMode;
        renderTexture.filterMode = filterMode;
        texture.mainTexture = renderTexture;

        camera.SetRenderTexture(renderTexture);

        return renderTexture;
    }

    /// <summary>
    /// Calls SetUp on every panel. CoLoadAsset also calls SetUp on each panel, so a page loaded
    /// through LoadAsset has already been set up there.
    /// </summary>
    public void Setup()
    {
        foreach (var coma in _comas)
        {
            coma.SetUp();
        }
    }

    public Coroutine LoadAsset(Action callback)
    {
        return StartCoroutine(CoLoadAsset(callback));
    }

    /// <summary>
    /// Panels are handled one after another. When preloading is on, each panel's load has to finish
    /// before the next panel is set up. The callback runs after the last panel, and does so
    /// immediately if the page is empty.
    /// </summary>
    protected IEnumerator CoLoadAsset(Action callback)
    {
        foreach (var coma in _comas)
        {
            coma.SetUp();

            if (isPreLoadAsset)
            {
                yield return coma.LoadAsset();
            }
        }
        if (callback != null) callback();
    }

    public void Play(ComaController controller, Action callback)
    {
        StartCoroutine(CoPlay(controller, callback));
    }

    /// <summary>
    /// For each panel, it starts the slide or shake entry with a callback that clears isPlay, then
    /// plays the panel through to the end. If the running index equals captionDisplayComaIndex, it
    /// shows the caption and waits captionDisplayTime when that is above zero. Finally it stops the
    /// camera, waits one frame, and keeps waiting until the entry effect has reported completion.
    /// </summary>
    public IEnumerator CoPlay(ComaController controller, Action callback)
    {
        // The local index shadows the page's index property. It counts panels across pages,
        // starting from comaHeadIndex.
        var index = comaHeadIndex;
        foreach (var coma in _comas)
        {
            Debug.Log("PlayComa:" + coma.name);
            var isPlay = true;

            switch (coma.data.entryType)
            {
                case ComaData.EntryType.Slide:
                    SlideObject.Ready();
                    coma.SlideIn(() =>
                     {
                         isPlay = false;
                     });
                    break;
                case ComaData.EntryType.Shake:
                    coma.Shake(() =>
                    {
                        isPlay = false;
                    });
                    break;
            }

            yield return coma.Play();

            // An empty or null caption skips both the display and the wait, whatever the caption
            // index is.
            if (!string.IsNullOrEmpty(caption))
            {
                if (index == captionDisplayComaIndex)
                {
                    controller.ShowCaption(caption);

                    if (captionDisplayTime > 0)
                    {
                        yield return new WaitForSeconds(captionDisplayTime);
                    }
                }
            }
            index++;

            coma.StopCamera();

            yield return 0;

            while (isPlay)
            {
                yield return 0;
            }
        }

        // A half-second pause after the last panel. The caption stays up until this pause has
        // passed, then the callback runs.
        yield return new WaitForSeconds(0.5f);

        controller.HideCaption();

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Hands release on to each panel. The page's own list is kept as it is.
    /// </summary>
    public void Release()
    {
        foreach (var coma in _comas)
        {
            coma.Release();
        }
    }
}
