/*
 * Builds pager pages at runtime from tip atlases, one for each id in the user's showing tip list.
 * Each loaded sprite becomes a UISprite page in the content table. The base Init runs only after
 * every load has answered. If no page results, this object hides itself and the local tip object
 * is shown instead. Navigation wraps at both ends, and the arrows stay visible whenever they are
 * used.
 */
using System.Collections.Generic;
using Beltelio;
using Obtero.Assets;
using UnityEngine;

public class AssetBundleTipPageManager : AssetBundlePageWithTabManager
{
    [SerializeField]
    GameObject _localTipManager;
    [SerializeField]
    UISprite _depthTarget;

    public override void Init()
    {
        // Loading starts here; base.Init counts pages in FinishInit once every load has completed.
        UpdatePage();
    }

    void FinishInit()
    {
        base.Init();

        // Checked after base.Init has taken the sprites added by the loads as pages.
        if (TotalPage <= 0)
        {
            ShowLocalTip();
        }
    }

    void UpdatePage()
    {
        List<int> ids = Obtero.Models.Data.MyUserData.Instance.showingTipIds;
        if (ids == null || ids.Count == 0)
        {
            FinishInit();
            return;
        }
        // Counts answers, not successes, so a failed load or missing sprite still lets FinishInit
        // run once the last answer arrives. Pages are added as children in completion order.
        int remaining = ids.Count;
        foreach (var id in ids)
        {
            var asset = AssetInfo.GetTipAtlas(id);
            this.GetContext()
                .BeginLoad<UIAtlas>(asset.AssetBundleName, asset.AssetName)
                .OnCompleted((op) =>
                {
                    // AtlasがNGUIのUnpacked Texture Atlasである場合には、GetSprite()でアセットに存在しない名前を指定してもnullが取れない
                    if (op.Result != null && op.Result.GetSprite(asset.AssetName) != null)
                    {
                        var pageObj = NGUITools.AddChild<UISprite>(_contentTable.gameObject);
                        pageObj.atlas = op.Result;
                        pageObj.name = asset.AssetName;
                        pageObj.spriteName = asset.AssetName;
                        // The banner component forwards press and drag to the pager. The collider
                        // lets NGUI send those events and is kept sized to the sprite.
                        pageObj.autoResizeBoxCollider = true;
                        pageObj.gameObject.AddComponent<AssetBundleBannerContent>();
                        pageObj.gameObject.AddComponent<BoxCollider>();
                        pageObj.MakePixelPerfect();
                        // ディレクターより：イベントTOPのサイズは899x350、クエストTOPのサイズは899x450で左右センター、
                        //                   クエスト選択画面に戻ってくるとサイズが変わってしまうので、depthを飾りの同じに指定しておくという対処
                        if (_depthTarget != null)
                        {
                            pageObj.depth = _depthTarget.depth;
                        }
                    }
                    if (--remaining == 0)
                    {
                        FinishInit();
                    }
                });
        }
    }

    void ShowLocalTip()
    {
        this.gameObject.SetActive(false);
        _localTipManager.SetActive(true);
    }

    protected override void UpdatePageButton()
    {
        // ディレクター指示
        if (usePageButton)
        {
            // Both arrows stay on whenever they are used, since navigation wraps instead of
            // stopping at the ends.
            arrowButtonPrev.SetActive(true);
            arrowButtonNext.SetActive(true);
        }
    }

    protected override void GoToPage(int page, bool isInstantly = false)
    {
        // ディレクター指示
        if (page < 0)
        {
            page = TotalPage - 1;
        }
        else if (page >= TotalPage)
        {
            page = 0;
        }

        base.GoToPage(page, isInstantly);
    }
}
