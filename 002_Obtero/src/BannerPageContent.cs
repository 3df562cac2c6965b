/*
 * One banner page in a paged view. CoSet shows a loading placeholder sprite, starts loading the
 * banner texture through an added TextureAsSprite component, and returns the base class's
 * enumerator. OnTextureCompleted then either shows the empty placeholder or hides the placeholder
 * and sizes the texture. A tap passes the banner data to the onClick delegate held in the page
 * parameter.
 */
using System.Collections;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;
using UnityEngine;

// The banner page prefab carried a BoxCollider that receives the taps and drags.
[RequireComponent(typeof(BoxCollider))]
public class BannerPageContent : PageContent
{
    [SerializeField] private string _loadingSpriteName;
    [SerializeField] private string _emptySpriteName;

    [SerializeField] private UITexture _bannerTexture;

    [SerializeField] private UISprite _dummySprite;

    private PageContentParam _param;
    private TextureAsSprite _textureAsSprite;

    /// <summary>
    /// A zero in either component means no fixed size, and sprites keep their pixel-perfect size.
    /// </summary>
    [SerializeField] private Vector2 _bannerFixSize = Vector2.zero;

    public class PageContentParam
    {
        public BannerLargeData bannerData;
        public OnClickDelegate onClick;

        public PageContentParam(BannerLargeData bannerData, OnClickDelegate onClick)
        {
            this.bannerData = bannerData;
            this.onClick = onClick;
        }
    }

    public delegate void OnClickDelegate(BannerLargeData data);

    /// <summary>
    /// The body has no yield, so it runs as soon as CoSet is called, and the base enumerator is
    /// what gets iterated.
    /// </summary>
    protected override IEnumerator CoSet()
    {
        _dummySprite.spriteName = _loadingSpriteName;
        _dummySprite.MakePixelPerfect();
        // MakePixelPerfect runs first, so a fixed size, when set, overrides the native size.
        if (_bannerFixSize.x != 0f && _bannerFixSize.y != 0f)
        {
            _dummySprite.width = (int)_bannerFixSize.x;
            _dummySprite.height = (int)_bannerFixSize.y;
        }
        _dummySprite.gameObject.SetActive(true);
        _bannerTexture.mainTexture = null;

        // pageParam must be a PageContentParam; any other type throws InvalidCastException.
        _param = (PageContentParam) pageParam;
        string assetbundleName = _param.bannerData.assetbundleName;
        _bannerTexture.enabled = false;
        _textureAsSprite = _bannerTexture.gameObject.AddComponent<TextureAsSprite>();
        // The bundle name is passed as both the bundle name and the asset name.
        _textureAsSprite.Show(assetbundleName, assetbundleName).OnCompleted(OnTextureCompleted);
        return base.CoSet();
    }

    private void OnTextureCompleted(Operation operation)
    {
        bool hasFixSize = _bannerFixSize.x != 0f && _bannerFixSize.y != 0f;
        // If the load produced no texture, the loading placeholder is swapped for the empty one
        // and stays visible.
        if (_textureAsSprite.mainTexture == null)
        {
            _dummySprite.spriteName = _emptySpriteName;
            _dummySprite.MakePixelPerfect();
            if (hasFixSize)
            {
                _dummySprite.width = (int)_bannerFixSize.x;
                _dummySprite.height = (int)_bannerFixSize.y;
            }
            _dummySprite.gameObject.SetActive(true);
            return;
        }

        _dummySprite.gameObject.SetActive(false);
        if (hasFixSize)
        {
            _textureAsSprite.width = (int)_bannerFixSize.x;
            _textureAsSprite.height = (int)_bannerFixSize.y;
        }
        else
        {
            _textureAsSprite.MakePixelPerfect();
        }
    }

    private void OnClick()
    {
        if (_param != null && _param.onClick != null)
        {
            _param.onClick(_param.bannerData);
        }
    }

    public BannerLargeData GetBannerData()
    {
        // Null until CoSet has run.
        return _param != null ? _param.bannerData : null;
    }
}
