/*
 * Shows a randomly chosen comic while a transition loads. Init picks one entry from the master
 * comic list, puts its title on the label and points the asset-bundle background at that comic's
 * image. OnDisable clears the sprite and turns off auto-show, so the next display starts empty.
 */
using System.Collections.Generic;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// loading中のマンガを表示する
/// </summary>
public class ComicLoading : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private UILabel _titleLabel; // タイトル表示ラベル
    [SerializeField]
    private AssetBundleSprite _assetbundleBackground;

    /// <summary>
    /// リストの初期化
    /// </summary>
    public override void Init()
    {
        base.Init();

        List<ComicData> comicList = Obtero.Common.MasterDataManager.GetComics();
        if (comicList.Count > 0)
        {
            // Random.Range with int arguments excludes the upper bound, so a list of 3 comics
            // yields index 0, 1 or 2; an empty list leaves the label and background untouched.
            ComicData comic = comicList[Random.Range(0, comicList.Count)];
            UpdateAssetBundle(comic);
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();

        _assetbundleBackground.ClearSpriteInformation();
        _assetbundleBackground.showAuto = false;
    }

    /// <summary>
    /// 表示するアセットバンドルを更新する
    /// </summary>
    private void UpdateAssetBundle(ComicData comic)
    {
        _titleLabel.text = comic.title;
        Obtero.Assets.AssetInfo assetInfo = Obtero.Assets.AssetInfo.GetComic(comic.imageNumber);
        _assetbundleBackground.UpdateSpriteName(assetInfo.AssetBundleName, assetInfo.AssetName, assetInfo.AssetName);
    }
}
